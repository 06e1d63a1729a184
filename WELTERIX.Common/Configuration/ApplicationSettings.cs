/*
 * Keeps the properties of an object that carry PropertySettingAttribute between runs, in one XML
 * file per owner type. The owner creates an ApplicationSettings and registers properties through
 * Settings.AddAll. Load and Save then walk those registrations, so properties must be registered
 * before either call. Each PropertySetting reads and writes its property by reflection and turns
 * the value into text with the XmlSerializer, or with the BinaryFormatter for "Binary". A stored
 * entry is matched to its property by the property name alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace WELTERIX.Common.Configuration
{
    /// <summary>
    /// The settings of one object: its registered properties, stored per user in the application
    /// data folder in a file named after the object's type.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Only the owner's type chooses the file; AddAll may register properties of any other
        /// object.
        /// </summary>
        private readonly object _owner;

        public ApplicationSettings(object owner)
        {
            _owner = owner;
            Settings = new PropertySettingCollection();
        }

        public PropertySettingCollection Settings { get; private set; }

        private string StorePath
        {
            get
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WELTERIX");
                // An owner of type Ns.Foo gives the file "Ns.Foo.xml" in the WELTERIX folder under
                // the roaming application data folder.
                return Path.Combine(folder, _owner.GetType().FullName + ".xml");
            }
        }

        /// <summary>
        /// Sets each registered property from its stored value, or to its DefaultValue when none is
        /// stored or the stored one cannot be read.
        /// </summary>
        public void Load()
        {
            var stored = new Dictionary<string, string>();
            if (File.Exists(StorePath))
            {
                // A corrupt file, a Setting element without a Name, or two elements with the same
                // Name makes this throw. The dictionary then stays empty and every property takes
                // its default.
                try
                {
                    stored = XDocument.Load(StorePath).Root.Elements()
                        .ToDictionary(e => (string)e.Attribute("Name"), e => e.Value);
                }
                catch
                {
                }
            }

            foreach (var setting in Settings)
            {
                string text;
                object value = setting.Attribute.DefaultValue;
                if (stored.TryGetValue(setting.Property.Name, out text))
                {
                    // A failure here only affects this one setting, which falls back to its
                    // DefaultValue.
                    try
                    {
                        value = setting.Deserialize(text);
                    }
                    catch
                    {
                    }
                }
                // A DefaultValue whose type does not fit the property throws from SetValue,
                // outside any catch.
                setting.Value = value;
            }
        }

        /// <summary>
        /// Writes the current values; a null value is left out, so it loads as its DefaultValue.
        /// </summary>
        public void Save()
        {
            // XElement reads the query at once, so a failing Serialize throws here, before the
            // folder or file is touched. The XmlSerializer output is itself an XML document; it is
            // stored as escaped text and read back whole through e.Value.
            var root = new XElement("Settings",
                Settings.Where(s => s.Value != null)
                    .Select(s => new XElement("Setting", new XAttribute("Name", s.Property.Name), s.Serialize())));
            // The folder is created if missing, so the first Save of a new user succeeds.
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            new XDocument(root).Save(StorePath);
        }

        internal void Reset()
        {
            foreach (var setting in Settings)
            {
                // Only the live properties change; the file keeps the old values until the next
                // Save.
                setting.Value = setting.Attribute.DefaultValue;
            }
        }
    }

    public class PropertySettingCollection : List<PropertySetting>
    {
        /// <summary>
        /// Registers every property of target that carries PropertySettingAttribute, private
        /// setters included.
        /// </summary>
        public void AddAll(object target)
        {
            // Calling this twice for one target registers each property twice; Load and Save then
            // handle it twice.
            foreach (var property in target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var attribute = (PropertySettingAttribute)Attribute.GetCustomAttribute(property, typeof(PropertySettingAttribute));
                if (attribute != null)
                {
                    Add(new PropertySetting(target, property, attribute));
                }
            }
        }
    }

    public class PropertySetting
    {
        private readonly object _target;

        internal PropertySetting(object target, PropertyInfo property, PropertySettingAttribute attribute)
        {
            _target = target;
            Property = property;
            Attribute = attribute;
        }

        public PropertyInfo Property { get; private set; }

        public PropertySettingAttribute Attribute { get; private set; }

        /// <summary>
        /// Goes through the property's own getter and setter; null sets a value type to its default.
        /// </summary>
        public object Value
        {
            get { return Property.GetValue(_target, null); }
            set { Property.SetValue(_target, value, null); }
        }

        internal string Serialize()
        {
            // The match is exact and case-sensitive; "binary" goes through the XmlSerializer.
            if (Attribute.SerializeAs == "Binary")
            {
                using (var stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, Value);
                    // Base64 lets the raw bytes stand as XML element text.
                    return Convert.ToBase64String(stream.ToArray());
                }
            }
            using (var writer = new StringWriter())
            {
                new XmlSerializer(Property.PropertyType).Serialize(writer, Value);
                return writer.ToString();
            }
        }

        internal object Deserialize(string text)
        {
            if (Attribute.SerializeAs == "Binary")
            {
                using (var stream = new MemoryStream(Convert.FromBase64String(text)))
                {
                    return new BinaryFormatter().Deserialize(stream);
                }
            }
            using (var reader = new StringReader(text))
            {
                // Text written in the other format fails here, and Load then uses the default.
                return new XmlSerializer(Property.PropertyType).Deserialize(reader);
            }
        }
    }
}
