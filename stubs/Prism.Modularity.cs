// Stand-in for Prism's modularity (Microsoft.Practices.Prism.Modularity), which no registry
// serves: a module, its catalog entry by type name, and the catalog.
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Modularity
{
    public interface IModule
    {
        void Initialize();
    }

    public class ModuleInfo
    {
        public ModuleInfo(string name, string type)
        {
            ModuleName = name;
            ModuleType = type;
        }

        public string ModuleName { get; private set; }

        /// <summary>
        /// The module's assembly-qualified type name.
        /// </summary>
        public string ModuleType { get; private set; }
    }

    public class ModuleCatalog
    {
        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>();

        public IEnumerable<ModuleInfo> Modules
        {
            get { return _modules; }
        }

        public ModuleCatalog AddModule(ModuleInfo moduleInfo)
        {
            _modules.Add(moduleInfo);
            return this;
        }
    }
}
