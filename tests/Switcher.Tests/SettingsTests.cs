using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Switcher.Configuration;
using Switcher.Input;
using Switcher.UI.Controls;
using Xunit;

namespace Switcher.Tests
{
    /// <summary>
    /// Each test works on its own instance of the application's settings class, held in memory:
    /// nothing here saves to the settings file, and Settings.Default is not touched.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// Settings that have been started before (so no upgrade reloads them from the file), with
        /// the given input settings value.
        /// </summary>
        private static KeyedSettings<SwitcherSettingKey> StartedSettings(string inputSettings)
        {
            Switcher.Properties.Settings settings = new Switcher.Properties.Settings();
            settings.FirstStart = false;
            settings.InputSettings = inputSettings;
            return new KeyedSettings<SwitcherSettingKey>(settings, SwitcherSettingKey.FirstStart);
        }

        private static string[] Describe(InputBindingCollection bindings)
        {
            return bindings.Select(b => b.Command.Name + " " + b.Trigger.GetType().Name + " " + b.Trigger.Scope).ToArray();
        }

        private static void AssertDefaultBindings(InputBindingCollection bindings)
        {
            InputBindingCollection defaults = new InputBindingCollection();
            SwitcherInputSettings.AddDefaultBindings(defaults);

            Assert.Equal(Describe(defaults), Describe(bindings));
            Assert.Contains("Session.Begin KeyTrigger Global", Describe(bindings));
        }

        [Fact]
        public void SavedBindingsLoadBackThroughAFreshInputSettings()
        {
            KeyedSettings<SwitcherSettingKey> settings = StartedSettings("");
            SwitcherInputSettings input = new SwitcherInputSettings(settings);
            input.Bindings.Clear();
            input.Bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowClose),
                new KeyTrigger(KeyEventType.Down, Keys.W | Keys.Shift | Utility.WindowsModifier));
            input.Bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.ViewGrid),
                new ScreenMouseTrigger(MouseEventType.Up, MouseButtons.Middle, RectangleRegion.None), InputTriggerScope.Global);
            input.Bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.FilterHideWindow),
                new WindowMouseTrigger(MouseEventType.Down, MouseButtons.Right, WindowMouseRegion.Background));
            input.Save();

            InputBindingCollection loaded = new SwitcherInputSettings(settings).Bindings;

            Assert.Equal(new[] {
                "Window.Close KeyTrigger Local",
                "View.BeginGrid ScreenMouseTrigger Global",
                "Filter.HideWindow WindowMouseTrigger Local" }, Describe(loaded));
            Assert.Equal(Keys.W | Keys.Shift | Utility.WindowsModifier, ((KeyTrigger)loaded[0].Trigger).Key);
            Assert.Equal(MouseButtons.Middle, ((ScreenMouseTrigger)loaded[1].Trigger).Button);
            Assert.Equal(WindowMouseRegion.Background, ((WindowMouseTrigger)loaded[2].Trigger).Region);
        }

        public class Holder<T>
        {
            public ArrayList Items { get; set; }
        }

        [Fact]
        public void XmlLoaderReadsBackTheChildElementOfAGenericObjectsProperty()
        {
            // A value with no string form is saved as a child element named after the type.
            XmlLoader loader = new XmlLoader(new XmlDocument(), "urn:switcher-tests");
            loader.AddNamespace("System.Collections");
            XmlElement element = loader.Save(new Holder<int> { Items = new ArrayList() });
            Holder<int> loaded = new Holder<int>();

            loader.Load(element, loaded);

            Assert.NotNull(loaded.Items);
        }

        [Fact]
        public void DefaultBindingsAreThereOnFirstStart()
        {
            // A new settings instance has FirstStart set, so this takes the upgrade path.
            KeyedSettings<SwitcherSettingKey> settings =
                new KeyedSettings<SwitcherSettingKey>(new Switcher.Properties.Settings(), SwitcherSettingKey.FirstStart);

            AssertDefaultBindings(new SwitcherInputSettings(settings).Bindings);
        }

        [Fact]
        public void MalformedInputSettingsFallBackToTheDefaults()
        {
            // The error dialog goes through NativeMethods.TaskDialogIndirect, which the stand-in
            // answers at once.
            SwitcherInputSettings input = new SwitcherInputSettings(StartedSettings("<InputBindingCollection"));

            AssertDefaultBindings(input.Bindings);
        }
    }
}
