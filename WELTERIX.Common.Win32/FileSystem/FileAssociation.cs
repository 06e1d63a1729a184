/*
 * Reads and writes Windows file-type associations under HKEY_CLASSES_ROOT. An instance wraps one
 * extension key and gets or sets its default value, the ProgID. The static helpers register a
 * ProgID's open command and icon, point the extension at it or clear it, and check whether the
 * extension currently maps to an expected ProgID. Each method catches every exception, so failures
 * surface only as false, an empty string or no effect.
 */
using Microsoft.Win32;
using System;

namespace WELTERIX.Common.Win32.FileSystem {
    #region Datatypes

    public class FileAssociation {
        private readonly string _extension;

        public FileAssociation(string extension) {
            _extension = extension;
        }

        /// <summary>
        /// The key is opened read-only and closed again at once; an exception while opening, such
        /// as access denied, also counts as absent.
        /// </summary>
        public bool Exists {
            get {
                try {
                    RegistryKey regKeyClasses = Registry.ClassesRoot;
                    RegistryKey regKey = regKeyClasses.OpenSubKey(_extension);
                    if (regKey == null) {
                        return false;
                    }
                    regKey.Close();
                } catch {
                    return false;
                }
                return true;
            }
        }

        public void Create() {
            try {
                RegistryKey regKeyClasses = Registry.ClassesRoot;
                regKeyClasses.CreateSubKey(_extension).Close();
            } catch {
            }
        }

        public void Delete() {
            try {
                RegistryKey regKeyClasses = Registry.ClassesRoot;
                regKeyClasses.DeleteSubKeyTree(_extension);
            } catch {
            }
        }

        /// <summary>
        /// A missing key or a missing default value makes the ToString call throw inside the try,
        /// so both cases return an empty string; unexpanded text is returned for expandable values.
        /// </summary>
        public string GetProgID() {
            try {
                RegistryKey regKeyClasses = Registry.ClassesRoot;
                using (RegistryKey regKey = regKeyClasses.OpenSubKey(_extension)) {
                    return regKey.GetValue(string.Empty, null, RegistryValueOptions.DoNotExpandEnvironmentNames).ToString();
                }
            } catch {
                return string.Empty;
            }
        }

        /// <summary>
        /// Only opens an existing key for writing; if the key is absent the null key throws and the
        /// call silently does nothing.
        /// </summary>
        public void SetProgID(string progId) {
            try {
                RegistryKey regKeyClasses = Registry.ClassesRoot;
                regKeyClasses = regKeyClasses.OpenSubKey(_extension, true);
                regKeyClasses.SetValue(string.Empty, progId, RegistryValueKind.String);
                regKeyClasses.Close();
            } catch {
            }
        }

        #region Static Methods

        public static void AssociateFiles(bool bAssociate, string fileType, string path, string progID) {
            try {
                if (bAssociate) {
                    RegistryKey regKeyClasses = Registry.ClassesRoot;
                    RegistryKey regKeyProgRef = regKeyClasses.CreateSubKey(progID);
                    RegistryKey regKeyCommand = regKeyProgRef.CreateSubKey(@"shell\open\command");
                    // Quoting keeps paths with spaces intact: C:\My App\a.exe gives "C:\My
                    // App\a.exe" "%1".
                    regKeyCommand.SetValue(null, "\"" + path + "\" \"%1\"");
                    regKeyCommand.Close();
                    RegistryKey regKeyIcon = regKeyProgRef.CreateSubKey("DefaultIcon");
                    // The ",0" suffix selects the first icon resource in the executable.
                    regKeyIcon.SetValue(null, path + ",0", RegistryValueKind.ExpandString);
                    regKeyIcon.Close();
                    regKeyProgRef.Close();
                }
                FileAssociation fa = new FileAssociation(fileType);
                // Needed before SetProgID, which cannot create the key itself.
                if (!fa.Exists) {
                    fa.Create();
                }
                if (bAssociate) {
                    fa.SetProgID(progID); // Associate  
                } else {
                    fa.SetProgID(string.Empty); // Remove association  
                }
                // Notifies the shell that associations changed so existing windows pick up the new
                // mapping.
                WinAPI.SHChangeNotify(0x8000000, 0x2000, IntPtr.Zero, IntPtr.Zero);
            } catch {
            }
        }

        public static bool IsFilesAssociated(string fileType, string progID) {
            try {
                FileAssociation fa = new FileAssociation(fileType);
                if (!fa.Exists) {
                    return false;
                }
                // Ordinal, case-sensitive comparison, so a ProgID differing only in case is
                // reported as not associated.
                if (fa.GetProgID() != progID) {
                    return false;
                }
            } catch {
                return false;
            }
            return true;
        }
        #endregion

        #endregion
    }
}
