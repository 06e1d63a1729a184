/*
 * Keeps objects in a dictionary keyed by name and hands them back filtered by type. The typed
 * remove, lookup and existence check act only when the stored object is of the requested type. A
 * missing name or a type mismatch makes GetInstance return the type's default instead of throwing.
 */
using WELTERIX.Common.Servicies.Interface.ObjectStorage;
using System;
using System.Collections.Generic;

namespace WELTERIX.Common.Servicies.ObjectServiceLocator
{
    public class ObjectStorageService : IObjectStorageService
    {
        private readonly Dictionary<String, Object> _objectStorage = new Dictionary<string, object>();

        public ObjectStorageService()
        {
        }

        public void AddInstance(String name, Object obj)
        {
            // Dictionary.Add throws on a duplicate name, so re-registering a name needs
            // RemoveInstance first.
            _objectStorage.Add(name, obj);
        }

        public void RemoveInstance<T>(String name)
        {
            if (_objectStorage.ContainsKey(name) && _objectStorage[name] is T)
            {
                _objectStorage.Remove(name);
            }
        }

        public void RemoveInstance(String name)
        {
            if (_objectStorage.ContainsKey(name))
            {
                _objectStorage.Remove(name);
            }
        }

        public T GetInstance<T>(String name)
        {
            if (_objectStorage.ContainsKey(name))
            {
                Object obj = _objectStorage[name];

                // A stored null fails the is test, so GetInstance returns default for it as well.
                if (_objectStorage[name] is T)
                {
                    return (T) obj;
                }
            }

            return default(T);
        }

        public bool HasInstance<T>(String name)
        {
            if (_objectStorage.ContainsKey(name) && _objectStorage[name] is T)
            {
                return true;
            }

            return false;
        }
    }
}
