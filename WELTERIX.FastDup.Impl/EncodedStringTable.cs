using System.Globalization;

/////////////////////////////////////////////////////////////////////////

/// <summary>
/// The table of the program's hidden strings is not part of this source. Each id resolves to a
/// name formed from its decimal digits alone, so distinct ids give distinct names.
/// </summary>
static class EncodedStringTable
{
    /////////////////////////////////////////////////////////////////////////

    public static string ResolveString(int id)
    {
        return id.ToString(CultureInfo.InvariantCulture);
    }

    /////////////////////////////////////////////////////////////////////////
}
