/*
 * Factory that hands out duplicate finders by resolving EFDupFinder from the Unity container it
 * was given, so the finder's dependencies come from that container's registrations.
 */
using WELTERIX.FastDup.Impl;
using WELTERIX.FastDup.Interfaces;
using Unity;

/////////////////////////////////////////////////////////////////////////

sealed class DuplicateFinderFactory : IEFDupFinderConstructor
{
    /////////////////////////////////////////////////////////////////////////

    private readonly IUnityContainer _container;

    /////////////////////////////////////////////////////////////////////////

    public DuplicateFinderFactory(IUnityContainer container)
    {
        _container = container;
    }

    /////////////////////////////////////////////////////////////////////////

    public IEFDupFinder CreateFinder()
    {
        // Whether each call yields a new finder or a shared one depends on how EFDupFinder is
        // registered in the container.
        return _container.Resolve<EFDupFinder>();
    }
    
    /////////////////////////////////////////////////////////////////////////
}
