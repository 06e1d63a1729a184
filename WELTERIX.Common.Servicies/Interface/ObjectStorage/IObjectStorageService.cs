using System;

namespace WELTERIX.Common.Servicies.Interface.ObjectStorage
{
    /// <summary>
    /// Objects kept under a name, such as the open windows.
    /// </summary>
    public interface IObjectStorageService
    {
        void AddInstance(String name, Object obj);
        void RemoveInstance<T>(String name);
        void RemoveInstance(String name);
        T GetInstance<T>(String name);
        bool HasInstance<T>(String name);
    }
}
