/*
 * Fills the application's input binding collection with its default key and mouse triggers. The
 * base class links the setting to the InputSettings key; when it resets the value, the override
 * refills the emptied collection. AddDefaultBindings is public and static, so it can fill any
 * InputBindingCollection. It first picks one keyboard key from the current input language, then
 * adds bindings grouped into session, view and window commands. Several commands get more than one
 * trigger, and the two window-step commands get matching forward and backward sets.
 */
using System.Globalization;
using System.Windows.Forms;
using Switcher.Input;
using Switcher.UI.Controls;

namespace Switcher.Configuration
{
    /// <summary>
    /// The application's input bindings, stored under the InputSettings key. An empty value and a
    /// reset both give the default bindings.
    /// </summary>
    public class SwitcherInputSettings : InputSettings<SwitcherSettingKey, SwitcherCommandLoader>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SwitcherInputSettings"/> class.
        /// </summary>
        /// <param name="settings">The settings container this setting object belongs to.</param>
        public SwitcherInputSettings(KeyedSettings<SwitcherSettingKey> settings)
            : base(settings, SwitcherSettingKey.InputSettings)
        {
        }

        /// <summary>
        /// Adds the default bindings to the specified collection. Commands may have several
        /// triggers; for example Window.Next is bound to Tab, Right, Down, two modified keys and
        /// wheel down.
        /// </summary>
        /// <param name="bindings">The collection the bindings are added to.</param>
        public static void AddDefaultBindings(InputBindingCollection bindings)
        {
            // Shared by three bindings: SessionBegin, WindowNext, and WindowPrevious with Shift.
            // Changing it here changes all three.
            Keys tildeKey = Keys.Oemtilde;
            // Only a current input language whose culture equals en-gb switches to Oem8; every
            // other culture, other English ones included, keeps Oemtilde. The test runs each time
            // defaults are added, so it follows the input language active at that moment.
            if (InputLanguage.CurrentInputLanguage.Culture.Equals(CultureInfo.GetCultureInfo("en-gb")))
            {
                tildeKey = Keys.Oem8;
            }

            // Session triggers
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionBegin),
                new KeyTrigger(KeyEventType.Down, tildeKey | Utility.WindowsModifier), InputTriggerScope.Global);
            // Only the two SessionBegin bindings pass InputTriggerScope.Global; every other
            // binding here uses the overload without a scope. EndSessionOnUp is set on the binding
            // that Add returns, and only this Caps Lock one of the two session-begin bindings gets
            // it.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionBegin),
                new KeyTrigger(KeyEventType.Down, Keys.Capital | Utility.WindowsModifier), InputTriggerScope.Global).EndSessionOnUp = true;
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndActivate),
                new KeyTrigger(KeyEventType.Down, Keys.Enter));
            // The same Enter with the ExtendedKey flag makes a separate trigger, so both forms are
            // bound to the same command.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndActivate),
                new KeyTrigger(KeyEventType.Down, Keys.Enter | Utility.ExtendedKey));
            // Left and middle button releases end the session in different ways: the left one
            // activates and the middle one minimizes the others.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndActivate),
                new ScreenMouseTrigger(MouseEventType.Up, MouseButtons.Left, RectangleRegion.None));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndMinimizeOthers),
                new ScreenMouseTrigger(MouseEventType.Up, MouseButtons.Middle, RectangleRegion.None));
            // SessionEndMinimizeAll gets three triggers: D and M with the Windows modifier, and a
            // left-button release on the window background.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndMinimizeAll),
                new KeyTrigger(KeyEventType.Down, Keys.D | Utility.WindowsModifier));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndMinimizeAll),
                new KeyTrigger(KeyEventType.Down, Keys.M | Utility.WindowsModifier));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.SessionEndMinimizeAll),
                new WindowMouseTrigger(MouseEventType.Up, MouseButtons.Left, WindowMouseRegion.Background));

            // View triggers
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.ViewTile),
                new KeyTrigger(KeyEventType.Down, Keys.F1));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.ViewDock),
                new KeyTrigger(KeyEventType.Down, Keys.F2));
            // Each view-step command gets a key and a side mouse button: XButton1 steps to the
            // previous view and XButton2 to the next.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.ViewPrevious),
                new KeyTrigger(KeyEventType.Down, Keys.PageUp));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.ViewPrevious),
                new ScreenMouseTrigger(MouseEventType.Up, MouseButtons.XButton1, RectangleRegion.None));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.ViewNext),
                new KeyTrigger(KeyEventType.Down, Keys.PageDown));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.ViewNext),
                new ScreenMouseTrigger(MouseEventType.Up, MouseButtons.XButton2, RectangleRegion.None));

            // Window triggers. The Shift-added forms of the session-begin keys step backwards while
            // the unshifted forms (bound to Window.Next) step forwards.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowPrevious),
                new KeyTrigger(KeyEventType.Down, Keys.Tab | Keys.Shift));
            // WindowPrevious and WindowNext get six triggers each, in mirrored pairs: Shift+Tab
            // and Tab, Left and Right, Up and Down, the two session-begin shortcuts with and
            // without Shift, and wheel up and wheel down.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowPrevious),
                new KeyTrigger(KeyEventType.Down, Keys.Left));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowPrevious),
                new KeyTrigger(KeyEventType.Down, Keys.Up));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowPrevious),
                new KeyTrigger(KeyEventType.Down, tildeKey | Utility.WindowsModifier | Keys.Shift));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowPrevious),
                new KeyTrigger(KeyEventType.Down, Keys.Capital | Utility.WindowsModifier | Keys.Shift));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowPrevious),
                new ScreenMouseTrigger(MouseEventType.WheelUp, MouseButtons.None, RectangleRegion.None));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowNext),
                new KeyTrigger(KeyEventType.Down, Keys.Tab));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowNext),
                new KeyTrigger(KeyEventType.Down, Keys.Right));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowNext),
                new KeyTrigger(KeyEventType.Down, Keys.Down));
            // These two are the same combinations as the SessionBegin bindings, without a scope,
            // so each of those presses is bound to two commands.
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowNext),
                new KeyTrigger(KeyEventType.Down, tildeKey | Utility.WindowsModifier));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowNext),
                new KeyTrigger(KeyEventType.Down, Keys.Capital | Utility.WindowsModifier));
            bindings.Add(SwitcherCommands.GetCommand(SwitcherCommands.WindowNext),
                new ScreenMouseTrigger(MouseEventType.WheelDown, MouseButtons.None, RectangleRegion.None));
        }

        /// <summary>
        /// Loads the default bindings, in place of the empty collection the base class leaves.
        /// </summary>
        protected override void ResetValue()
        {
            // The base call leaves the empty collection, so the defaults must be added after it;
            // if they were added first, the reset would drop them.
            base.ResetValue();
            AddDefaultBindings(Bindings);
        }
    }
}
