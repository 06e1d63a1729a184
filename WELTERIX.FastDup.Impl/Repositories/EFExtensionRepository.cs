using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using WELTERIX.FastDup.Impl.Extensions;
using WELTERIX.FastDup.Interfaces.Extensions;

namespace WELTERIX.FastDup.Impl.Repositories
{
    /// <summary>
    ///     Holds list of <see cref="EFExtensionGroup" />. Supports serialization/deserialization to xml file.
    /// </summary>
    public class EFExtensionRepository : IEFExtensionRepository
    {
        /// <summary>
        /// Replaced entirely by a successful load, so callers should not keep the old list.
        /// </summary>
        private List<EFExtensionGroup> mExtensionGroups;

        #region Construction

        public EFExtensionRepository()
        {
            mExtensionGroups = new List<EFExtensionGroup>();
            // Loading in the constructor means every instance reads the disk once on creation.
            LoadRepository();
        }

        #endregion

        #region IEFExtensionRepository implementation

        IEnumerable<IEFExtensionGroup> IEFExtensionRepository.GetExtensionGroups()
        {
            return mExtensionGroups;
        }

        public void SetExtensionGroups(IEnumerable<IEFExtensionGroup> groups)
        {
            // Every group must be an EFExtensionGroup; the cast fails for other implementations.
            mExtensionGroups.Clear();
            mExtensionGroups.AddRange(groups.Cast<EFExtensionGroup>());
        }

        public IEFExtensionGroup CreateExtensionGroup()
        {
            return new EFExtensionGroup();
        }

        #endregion

        #region Load/Save

        /// <summary>
        ///     Loads the extension groups from the user's file in the application data folder.
        ///     If not successful, loads them from the default file.
        /// </summary>
        private void LoadRepository()
        {
            var appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

            var fullFileName = Path.Combine(appDataFolder, EncodedStringTable.ResolveString(1609287644));
            // The user's file in application data wins; the default file is read only if it cannot
            // be read.
            if (!LoadFile(fullFileName))
                LoadFile(EncodedStringTable.ResolveString(1609287659));
        }

        /// <summary>
        ///     Loads the repository from a given repository file.
        /// </summary>
        /// <param name="fullName">The repository file full name.</param>
        /// <returns><c>True</c> if the file was read.</returns>
        private bool LoadFile(string fullName)
        {
            List<EFExtensionGroup> list = null;

            try
            {
                var serializer = new XmlSerializer(typeof (List<EFExtensionGroup>));
                // Any error makes the load report failure.
                using (TextReader reader = new StreamReader(fullName))
                    list = (List<EFExtensionGroup>) serializer.Deserialize(reader);
            }
            catch
            {
                return false;
            }

            // A successful read that yields null keeps the current groups but still reports
            // success.
            if (list != null)
                mExtensionGroups = list;
            return true;
        }

        /// <summary>
        ///     Resets the repository to its default values.
        /// </summary>
        public void Reset()
        {
            // Reloads the default list and then overwrites the user's file with it.
            LoadFile(EncodedStringTable.ResolveString(1609287659));
            Save();
        }

        public void Save()
        {
            // Any failure while saving is swallowed, so callers get no signal the file was not
            // written.
            try
            {
                var appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

                var serializer = new XmlSerializer(typeof (List<EFExtensionGroup>));
                using (TextWriter writer = new StreamWriter(Path.Combine(appDataFolder, EncodedStringTable.ResolveString(1609287644))))
                    serializer.Serialize(writer, mExtensionGroups);
            }
            catch
            {
            }
        }

        #endregion
    }
}
