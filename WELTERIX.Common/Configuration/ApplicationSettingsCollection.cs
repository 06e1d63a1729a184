using System.Collections.Generic;

namespace WELTERIX.Common.Configuration
{
    /// <summary>
    /// The settings of every object of one profile, saved and reset together.
    /// </summary>
    public class ApplicationSettingsCollection
    {
        private readonly List<ApplicationSettings> _settings = new List<ApplicationSettings>();

        public ApplicationSettings Create(object owner)
        {
            var settings = new ApplicationSettings(owner);
            _settings.Add(settings);
            return settings;
        }

        public void Save()
        {
            _settings.ForEach(s => s.Save());
        }

        /// <summary>
        /// Puts every registered property back to its DefaultValue; nothing is saved.
        /// </summary>
        public void Reset()
        {
            _settings.ForEach(s => s.Reset());
        }
    }
}
