using System;

namespace Switcher.Configuration
{
    /// <summary>
    /// When overriden in a derived class, performs the save and load functions for a <see cref="KeyedSettingObject&lt;TKey, TValue&gt;"/>.
    /// </summary>
    public abstract class KeyedSettingObject<TKey, TValue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyedSettingObject&lt;TKey, TValue&gt;"/> class.
        /// </summary>
        /// <param name="settings">The keyed settings container this setting object belongs to.</param>
        /// <param name="objectKey">The key associated with the setting object.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="settings"/> is <see langword="null"/>.</para>
        /// </exception>
        protected KeyedSettingObject(KeyedSettings<TKey> settings, TKey objectKey)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }
            _settings = settings;
            // Load runs from this constructor, so a derived LoadValue executes before the derived
            // constructor bodies. Anything they set, such as ParentWindow, is still unset during
            // this first load.
            _objectKey = objectKey;

            // Initial load from storage
            Load();
        }

        /// <summary>
        /// Loads the settings for this setting object from its save strategy.
        /// </summary>
        public void Load()
        {
            // Get raw value from settings
            TValue value = _settings.GetValue<TValue>(_objectKey);

            // Give value to the object
            LoadValue(value);
        }

        /// <summary>
        /// Resets the settings for this setting object and forces a save.
        /// </summary>
        public void Reset()
        {
            // The defaults are written back at once, so storage matches the object.
            ResetValue();
            Save();
        }

        /// <summary>
        /// Saves the settings for this setting object using its save strategy.
        /// </summary>
        public void Save()
        {
            TValue value = SaveValue();  // Get raw value
            // The container receives the value in Dirty mode, and this object is then back in sync
            // with it.
            _settings.SetValue(_objectKey, value, SettingSaveMode.Dirty);
            _dirty = false;
        }

        /// <summary>
        /// Forces the dirty state of this object and the owner container.
        /// </summary>
        public void SetDirty()
        {
            // Both are marked, so the container knows this key needs saving.
            _dirty = true;
            _settings.SetDirty(_objectKey);
        }

        /// <summary>
        /// When overriden in a derived class, sets the value this setting object will retrieve values from.
        /// </summary>
        /// <param name="value">
        /// The raw value from which to retrieve individual setting values from. Can be <see langword="null"/>
        /// or empty for default settings.
        /// </param>
        protected abstract void LoadValue(TValue value);

        /// <summary>
        /// When overriden in a derived class, loads the settings for this setting object to their
        /// defaults.
        /// </summary>
        protected abstract void ResetValue();

        /// <summary>
        /// When overriden in a derived class, gets a raw value created from the individual settings
        /// values of this setting object.
        /// </summary>
        /// <returns>A raw value of the individual settings.</returns>
        protected abstract TValue SaveValue();

        /// <summary>
        /// Gets a value indicating whether this object is ouf of sync with the underlying
        /// source.
        /// </summary>
        public bool IsDirty
        {
            get { return _dirty; }
        }

        private readonly KeyedSettings<TKey> _settings;
        private readonly TKey _objectKey;

        private bool _dirty;
    }
}
