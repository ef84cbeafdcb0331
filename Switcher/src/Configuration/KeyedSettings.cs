using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;

namespace Switcher.Configuration {
    /// <summary>Event arguments used for a setting value updated event.</summary>
    public class KeyedSettingUpdatedEventArgs<TKey> : EventArgs {
        /// <summary>The key of the setting value that has been updated.</summary>
        public readonly TKey Key;
        /// <summary>Old value of the setting value.</summary>
        public readonly object OldValue;
        /// <summary>New value of the setting value.</summary>
        public readonly object NewValue;
        /// <summary>Initializes a new instance of the <see cref="KeyedSettingUpdatedEventArgs{TKey}"/> class.</summary>
        public KeyedSettingUpdatedEventArgs(TKey key, object oldValue, object newValue) {
            Key = key;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    /// <summary>Enhances the standard .NET strongly typed Settings class by maintaining access to all setting values.</summary>
    public class KeyedSettings<TKey> {
        #region Members
        private readonly System.Configuration.ApplicationSettingsBase _baseSettings;
        private readonly TKey _firstStartKey;
        private Dictionary<TKey, object> _values;
        private bool _dirty;
        private IWin32Window _parentWindow;

        private int _suspendUpdates;
        private bool _suspendUpdatesRaiseOnResume;
        #endregion

        #region Constructor
        /// <summary>Initializes a new instance of the <see cref="KeyedSettings{TKey}"/> class.</summary>
        public KeyedSettings(ApplicationSettingsBase baseSettings, TKey firstStartKey) : this(baseSettings, firstStartKey, EqualityComparer<TKey>.Default) {
        }
        /// <summary>Initializes a new instance of the <see cref="KeyedSettings{TKey}"/> class.</summary>
        public KeyedSettings(ApplicationSettingsBase baseSettings, TKey firstStartKey, IEqualityComparer<TKey> comparer) {
            if (baseSettings == null) throw new ArgumentNullException("baseSettings");
            if (comparer == null) throw new ArgumentNullException("comparer");

            // The comparer is fixed at construction, so every key lookup in the cache uses it.
            _values = new Dictionary<TKey, object>(comparer);

            _baseSettings = baseSettings;
            _firstStartKey = firstStartKey;
            InitialLoad();
        }
        private void InitialLoad() {
            // Determine if it's a first start
            string firstStartName = NameFromKey(_firstStartKey);
            // The first-start setting must exist and be a bool; a missing name or another type
            // throws here.
            bool firstStart = (bool)_baseSettings[firstStartName];
            if (firstStart) {
                try {
                    // First start - upgrade the settings from the previous version (if any) and then 
                    // clear FirstStart so it's not called again
                    _baseSettings.Upgrade();
                    _baseSettings.Reload();
                }
                catch (Exception ex) {
                    Utility.ShowExceptionDialog(_parentWindow, "Switcher was unable to upgrade your settings.", "An error has occurred while upgrading settings from a previous version of Switcher. The default settings have been loaded.", ex);
                    // After a failed upgrade the stored settings go back to defaults instead of
                    // staying partly upgraded.
                    _baseSettings.Reset();
                }
                finally {
                    // This runs in finally, so the upgrade is tried only once even when it fails.
                    // The false value is held in memory until Save.
                    _baseSettings[firstStartName] = false;
                }
            }

            // Synchronize all values with the base settings
            UpdateCache();
        }
        #endregion
        #region Events
        /// <summary>Occurs when values change.</summary>
        public event Action Updated;
        /// <summary>Occurs when a value changes, in addition to the <see cref="Updated" /> event.</summary>
        public event Action<KeyedSettingUpdatedEventArgs<TKey>> ValueUpdated;
        /// <summary>Raises the <see cref="Updated"/> event.</summary>
        protected virtual void OnUpdated() {
            if (Updated != null) Updated();
        }
        /// <summary>Raises the <see cref="ValueUpdated"/> event.</summary>
        protected virtual void OnValueUpdated(KeyedSettingUpdatedEventArgs<TKey> e) {
            if (ValueUpdated != null) ValueUpdated(e);
        }
        /// <summary>Subscribes an event handler to the object's <see cref="Updated" /> event
        /// and executes the event handler immediately.</summary>
        public void RegisterAndRunComponentUpdateHandler(IComponent owner, Action updateHandler) {
            if (owner == null) throw new ArgumentNullException("owner");
            if (updateHandler == null) throw new ArgumentNullException("updateHandler");

            // The subscription is tied to the component's lifetime and removed when it is
            // disposed, so the settings do not keep disposed components alive.
            Updated += updateHandler;
            EventHandler disposedHandler = null;
            disposedHandler = delegate {
                Updated -= updateHandler;
                // The Disposed handler removes itself too, so it runs no more than once.
                owner.Disposed -= disposedHandler;
            };
            owner.Disposed += disposedHandler;
            // The handler runs at once, so a new component picks up the current values without
            // waiting for a change.
            updateHandler();
        }
        #endregion

        #region Methods
        /// <summary>Reload runtime settings from persistent storage.</summary>
        public void Load() {
            _baseSettings.Reload();
            UpdateCache();
        }
        /// <summary>Load default settings without saving around current settings.</summary>
        public void LoadDefaults() {
            _baseSettings.Reset();
            // Reset makes FirstStart true again; the next start would then upgrade the settings of
            // an earlier version over these. The false value is held in memory until Save.
            _baseSettings[NameFromKey(_firstStartKey)] = false;
            // Reset writes the defaults to storage, yet the instance is still marked dirty so the
            // UI treats the change as unsaved.
            _dirty = true;
            UpdateCache();
        }
        /// <summary>Save values to persistent storage.</summary>
        public void Save() {
            _baseSettings.Save();
            _dirty = false;
            UpdateCache();
        }
        /// <summary>Retrieve a value from the base settings.</summary>
        public T GetValue<T>(TKey key) {
            object result;
            if (_values.TryGetValue(key, out result))
                return (T)result;
            return default(T);
        }
        /// <summary>Sets the specified value with the specified name into both  the settings store and the cache.</summary>
        public void SetValue<T>(TKey key, T value, SettingSaveMode saveMode) {
            string name = NameFromKey(key);
            object oldValue;

            switch (saveMode) {
                case SettingSaveMode.None:
                case SettingSaveMode.Dirty:
                case SettingSaveMode.Immediate:
                    oldValue = _values.ContainsKey(key) ? _values[key] : null;
                    // Equals on boxed values compares by value, so setting an equal value raises
                    // no events and changes no state.
                    if (!Equals(oldValue, value)) {
                        // Update the value in the cache
                        _values[key] = value;
                        // Update the value in the base settings
                        _baseSettings[name] = value;
                        // Handle the save mode
                        switch (saveMode) {
                            case SettingSaveMode.Dirty: _dirty = true; break;
                            // Save calls UpdateCache, which raises Updated; RaiseUpdated below
                            // then raises it again unless updates are suspended.
                            case SettingSaveMode.Immediate: Save(); break;
                            case SettingSaveMode.None: break;
                        }
                        // Notify settings subscribers
                        OnValueUpdated(new KeyedSettingUpdatedEventArgs<TKey>(key, oldValue, value));
                        RaiseUpdated();
                    }
                    break;
                // Only the three listed modes are accepted; any other value, such as a cast
                // integer, throws here.
                default: throw new ArgumentException("saveMode");
            }
        }
        /// <summary>Forces a value updated event for the specified key.</summary>
        public void SetDirty(TKey key) {
            object value = _values.ContainsKey(key) ? _values[key] : null;
            // Old and new values are the same object, so listeners must not compare them to detect
            // a change.
            OnValueUpdated(new KeyedSettingUpdatedEventArgs<TKey>(key, value, value));
            RaiseUpdated();
        }
        /// <summary>Update all settings cache grouping values.</summary>
        public void UpdateCache() {
            foreach (SettingsProperty prop in _baseSettings.Properties) {
                // Every setting name must parse as a member of TKey; a setting with no matching
                // member throws here, which means TKey must be an enum.
                TKey key = KeyFromName(prop.Name);
                object newValue = _baseSettings[prop.Name];
                object oldValue = _values.ContainsKey(key) ? _values[key] : null;
                if (!Equals(oldValue, newValue)) {
                    // Notify settings subscribers
                    _values[key] = newValue;
                    OnValueUpdated(new KeyedSettingUpdatedEventArgs<TKey>(key, oldValue, newValue));
                }
            }
            // Updated is raised even when nothing changed, unlike ValueUpdated.
            RaiseUpdated();
        }
        /// <summary>Suspend raising <see cref="Updated" /> events until <see cref="ResumeUpdates" /> is called.</summary>
        public void SuspendUpdates() {
            _suspendUpdates++;
        }
        /// <summary>Resume <see cref="Updated" /> events.</summary>
        public void ResumeUpdates() {
            _suspendUpdates--;
            // The counter is decremented before it is checked, so after an unmatched ResumeUpdates
            // it stays at -1 and events stay suppressed until the next SuspendUpdates.
            if (_suspendUpdates < 0) throw new InvalidOperationException();
            if (_suspendUpdates == 0 && _suspendUpdatesRaiseOnResume) {
                _suspendUpdatesRaiseOnResume = false;
                RaiseUpdated();
            }
        }
        #endregion

        #region Properties
        /// <summary>Returns whether the settings instance is dirty.</summary>
        public bool IsDirty { get { return _dirty; } }
        /// <summary>Gets or sets the parent window for error messages during load (e.g. for first load, if old settings fail to load).</summary>
        public IWin32Window ParentWindow { get { return _parentWindow; } set { _parentWindow = value; } }
        #endregion

        #region Helpers
        private void RaiseUpdated() {
            if (_suspendUpdates == 0)
                OnUpdated();
            else
                _suspendUpdatesRaiseOnResume = true;
        }
        private static string NameFromKey(TKey index) {
            string result = index.ToString();
            if (result == null) throw new ArgumentException("index");
            return result;
        }
        private static TKey KeyFromName(string name) {
            // Enum.Parse is case-sensitive here, so setting names must match the member names
            // exactly.
            return (TKey)Enum.Parse(typeof(TKey), name);
        }
        #endregion
    }
}
