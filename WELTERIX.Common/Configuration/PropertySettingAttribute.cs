using System;

namespace WELTERIX.Common.Configuration
{
    /// <summary>
    /// Marks a property that ApplicationSettings keeps between runs.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertySettingAttribute : Attribute
    {
        /// <summary>
        /// The value that Load gives the property when nothing is stored, and that a reset restores.
        /// </summary>
        public object DefaultValue { get; set; }

        /// <summary>
        /// "Binary" stores the value with the BinaryFormatter; anything else, or nothing, with the
        /// XmlSerializer.
        /// </summary>
        public string SerializeAs { get; set; }

        /// <summary>
        /// The property accepts null.
        /// </summary>
        public bool Nullable { get; set; }
    }
}
