/*
 * Keeps the program's list of input bindings, each pairing a command from ApplicationCommands with
 * a key, screen-mouse or window-mouse trigger. It moves that list to and from an XML file in the
 * user's application data folder. Load rebuilds the list from the file, or from LoadDefaults when
 * the file is missing or yields no bindings, and Save writes it back in the shape Load reads. Load
 * and LoadDefaults both clear the list first, so each call replaces rather than merges, and any
 * failure inside Load or Save surfaces as an InputSettingsException.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using Switcher.Input;

namespace Switcher
{
    public class InputSettings
    {
        /// <summary>
        /// Shared by loading, saving and default-building; Bindings hands out this same instance,
        /// which is only cleared and refilled, never reassigned.
        /// </summary>
        private InputBindingCollection _bindings =
            new InputBindingCollection();
   
        /// <summary>
        /// Both the XPath queries in Load and the elements written by Save use this namespace; a
        /// file whose elements sit in another namespace matches no query and falls back to the
        /// defaults.
        /// </summary>
        private const string FlatInputSettingsNamespace =
            "http://schemas.switcher.example/Switcher/FlatInputSettings";

        /// <summary>
        /// Reads triggers in three passes, one per trigger class, so the rebuilt list is ordered by
        /// class before file order: all key triggers, then screen-mouse, then window-mouse.
        /// </summary>
        public void Load()
        {
            try
            {
                // Cleared up front so a reload never keeps bindings from a previous call.
                _bindings.Clear();
                if (!File.Exists(ConfigFilename))
                {
                    LoadDefaults();
                    return;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(ConfigFilename);

                // setup the namespace to use with queries
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                // The prefix only has to match the one used in the queries below; the file itself
                // may use any prefix or a default namespace, as long as the URI is the same.
                nsmgr.AddNamespace("flat", FlatInputSettingsNamespace);

                // load key triggers
                string keyTriggerName = typeof(KeyTrigger).Name;
                // Only direct children of the root element named after the class are picked up, so
                // the element name Save writes via GetType().Name must equal typeof(...).Name
                // here.
                foreach(XmlElement triggerElem in
                        doc.SelectNodes("/flat:InputSettings/flat:" + keyTriggerName, nsmgr))
                {
                    KeyTrigger trigger = new KeyTrigger();
                    // A missing attribute or an unknown name makes Enum.Parse throw, so one bad
                    // element aborts the whole load. Flag values round-trip through the comma form
                    // that ToString produces: for example, Tab with Shift is saved as "Tab, Shift"
                    // and parses back to the same Keys value.
                    trigger.Scope = (InputTriggerScope)
                        Enum.Parse(typeof(InputTriggerScope),
                                    triggerElem.GetAttribute("Scope"));
                    trigger.EventType = (KeyEventType)
                        Enum.Parse(typeof(KeyEventType),
                                    triggerElem.GetAttribute("EventType"));
                    trigger.Key = (Keys)
                        Enum.Parse(typeof(Keys),
                                    triggerElem.GetAttribute("Key"));
                    // bool.Parse accepts True or False in any letter case and throws on anything
                    // else.
                    trigger.EndSessionOnUp = bool.Parse(
                        triggerElem.GetAttribute("EndSessionOnUp"));
                    // An unknown command name throws inside GetCommand, which also ends the load.
                    AddTrigger<KeyTrigger>(
                        triggerElem.GetAttribute("Command"), trigger
                    );
                }

                // load screen mouse triggers
                string screenMouseTriggerName = typeof(ScreenMouseTrigger).Name;
                foreach(XmlElement triggerElem in
                        doc.SelectNodes("/flat:InputSettings/flat:" + screenMouseTriggerName, nsmgr))
                {
                    ScreenMouseTrigger trigger = new ScreenMouseTrigger();
                    trigger.Scope = (InputTriggerScope)
                        Enum.Parse(typeof(InputTriggerScope),
                                    triggerElem.GetAttribute("Scope"));
                    trigger.EventType = (MouseEventType)
                        Enum.Parse(typeof(MouseEventType),
                                    triggerElem.GetAttribute("EventType"));
                    // CornerEdge is stored only for screen-mouse triggers; window-mouse triggers
                    // carry Region instead.
                    trigger.CornerEdge = (CornerEdges)
                        Enum.Parse(typeof(CornerEdges),
                                    triggerElem.GetAttribute("CornerEdge"));
                    trigger.Button = (MouseButtons)
                        Enum.Parse(typeof(MouseButtons),
                                    triggerElem.GetAttribute("Button"));
                    AddTrigger<ScreenMouseTrigger>(
                        triggerElem.GetAttribute("Command"), trigger
                    );
                }

                // load window mouse triggers
                string windowMouseTriggerName = typeof(WindowMouseTrigger).Name;
                foreach(XmlElement triggerElem in
                        doc.SelectNodes("/flat:InputSettings/flat:" + windowMouseTriggerName, nsmgr))
                {
                    WindowMouseTrigger trigger = new WindowMouseTrigger();
                    trigger.Scope = (InputTriggerScope)
                        Enum.Parse(typeof(InputTriggerScope),
                                    triggerElem.GetAttribute("Scope"));
                    trigger.EventType = (MouseEventType)
                        Enum.Parse(typeof(MouseEventType),
                                    triggerElem.GetAttribute("EventType"));
                    trigger.Button = (MouseButtons)
                        Enum.Parse(typeof(MouseButtons),
                                    triggerElem.GetAttribute("Button"));
                    trigger.Region = (WindowMouseRegion)
                        Enum.Parse(typeof(WindowMouseRegion),
                                    triggerElem.GetAttribute("Region"));
                    AddTrigger<WindowMouseTrigger>(
                        triggerElem.GetAttribute("Command"), trigger
                    );
                }

                // A file that parses but contains no matching elements, such as an empty root,
                // leaves the list empty and is treated like a missing file.
                if(_bindings.Count == 0)
                {
                    LoadDefaults();
                }
            }
            catch(Exception ex)
            {
                // Whatever was added before the failure is discarded, so after an exception the
                // list is empty, not defaulted; refilling it, for example with LoadDefaults, is up
                // to the caller.
                _bindings.Clear();
                throw new InputSettingsException(
                    "Exception while loading input settings", ex);
            }
        }

        /// <summary>
        /// Writes every binding to the settings file, one element per binding named after its
        /// trigger's class, with enum values stored by name. On failure the in-memory bindings stay
        /// as they are and an InputSettingsException wraps the cause.
        /// </summary>
        public void Save()
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                // create root element with namespace
                XmlElement rootElem = doc.CreateElement(
                    "InputSettings", FlatInputSettingsNamespace
                );
                doc.AppendChild(rootElem);

                // Bindings are written in list order, but Load will regroup them by trigger class
                // when it reads them back.
                foreach(InputBinding binding in _bindings)
                {
                    // create the binding element
                    XmlElement bindingElem = doc.CreateElement(
                        binding.Trigger.GetType().Name,
                        FlatInputSettingsNamespace
                    );
                    rootElem.AppendChild(bindingElem);

                    // The command is stored by Name, which Load resolves back through
                    // ApplicationCommands.GetCommand.
                    bindingElem.SetAttribute("Command",
                        binding.Command.Name);
                    bindingElem.SetAttribute("Scope",
                        binding.Trigger.Scope.ToString());

                    // Each branch writes exactly the attributes that the matching loop in Load
                    // reads; adding a field to one side without the other breaks the round trip.
                    if(binding.Trigger is KeyTrigger)
                    {
                        KeyTrigger keyTrigger = (KeyTrigger)binding.Trigger;
                        bindingElem.SetAttribute("EventType",
                            keyTrigger.EventType.ToString());
                        bindingElem.SetAttribute("Key",
                            keyTrigger.Key.ToString());
                        bindingElem.SetAttribute("EndSessionOnUp",
                            keyTrigger.EndSessionOnUp.ToString());
                    }
                    else if(binding.Trigger is ScreenMouseTrigger)
                    {
                        ScreenMouseTrigger screenMouseTrigger =
                            (ScreenMouseTrigger)binding.Trigger;
                        bindingElem.SetAttribute("EventType",
                            screenMouseTrigger.EventType.ToString());
                        bindingElem.SetAttribute("CornerEdge",
                            screenMouseTrigger.CornerEdge.ToString());
                        bindingElem.SetAttribute("Button",
                            screenMouseTrigger.Button.ToString());
                    }
                    else if(binding.Trigger is WindowMouseTrigger)
                    {
                        WindowMouseTrigger windowMouseTrigger =
                            (WindowMouseTrigger)binding.Trigger;
                        bindingElem.SetAttribute("EventType",
                            windowMouseTrigger.EventType.ToString());
                        bindingElem.SetAttribute("Button",
                            windowMouseTrigger.Button.ToString());
                        bindingElem.SetAttribute("Region",
                            windowMouseTrigger.Region.ToString());
                    }
                    else
                    {
                        // No other trigger class has an element format; this exception is wrapped
                        // below, and no file is written because doc.Save has not run yet.
                        throw new InvalidOperationException();
                    }
                }

                // The file is only touched after the whole document has been built.
                doc.Save(ConfigFilename);
            }
            catch(Exception ex)
            {
                // A failed save leaves the in-memory bindings as they are.
                throw new InputSettingsException(
                    "Exception while saving input settings", ex);
            }
        }
        
        /// <summary>
        /// Replaces the list with a fixed set of bindings; Load calls it when the file is missing
        /// or empty, and it can also be called directly to reset.
        /// </summary>
        public void LoadDefaults()
        {
            _bindings.Clear();

            // Key used for the tilde-based chords below: Keys.Oemtilde normally, or Keys.Oem8 when
            // the current input language's culture equals en-GB, in which case the first
            // SessionBegin binding combines Oem8 with Utility.WindowsModifier.
            Keys tildeKey = Keys.Oemtilde;
            if(InputLanguage.CurrentInputLanguage.Culture.Equals(
                CultureInfo.GetCultureInfo("en-gb")))
            {
                tildeKey = Keys.Oem8;
            }

            // Session triggers
            AddTrigger<KeyTrigger>(ApplicationCommands.SessionBegin,
                new KeyTrigger(KeyEventType.Down,
                    tildeKey | Utility.WindowsModifier),
                InputTriggerScope.Global
            );
            // The three-argument overload sets Scope to Global, and the returned trigger lets
            // EndSessionOnUp be set on the Capital binding only, leaving the tilde binding
            // unchanged.
            AddTrigger<KeyTrigger>(ApplicationCommands.SessionBegin,
                new KeyTrigger(KeyEventType.Down,
                    Keys.Capital | Utility.WindowsModifier),
                InputTriggerScope.Global
            ).EndSessionOnUp = true;
            AddTrigger<KeyTrigger>(ApplicationCommands.SessionEndActivate,
                new KeyTrigger(KeyEventType.Down, Keys.Enter));
            AddTrigger<KeyTrigger>(ApplicationCommands.SessionEndActivate,
                new KeyTrigger(KeyEventType.Down, Keys.Enter | Utility.ExtendedKey));
            AddTrigger<ScreenMouseTrigger>(ApplicationCommands.SessionEndActivate,
                new ScreenMouseTrigger(MouseEventType.Up,
                MouseButtons.Left, CornerEdges.None));
            AddTrigger<ScreenMouseTrigger>(ApplicationCommands.SessionEndMinimizeOthers,
                new ScreenMouseTrigger(MouseEventType.Up,
                MouseButtons.Middle, CornerEdges.None));
            AddTrigger<KeyTrigger>(ApplicationCommands.SessionEndMinimizeAll,
                new KeyTrigger(KeyEventType.Down, Keys.D | Utility.WindowsModifier));
            AddTrigger<KeyTrigger>(ApplicationCommands.SessionEndMinimizeAll,
                new KeyTrigger(KeyEventType.Down, Keys.M | Utility.WindowsModifier));
            AddTrigger<WindowMouseTrigger>(ApplicationCommands.SessionEndMinimizeAll,
                new WindowMouseTrigger(MouseEventType.Up, MouseButtons.Left,
                WindowMouseRegion.Background));

            // View triggers
            AddTrigger<KeyTrigger>(ApplicationCommands.ViewTile,
                new KeyTrigger(KeyEventType.Down, Keys.F1));
            AddTrigger<KeyTrigger>(ApplicationCommands.ViewDock,
                new KeyTrigger(KeyEventType.Down, Keys.F2));
            AddTrigger<KeyTrigger>(ApplicationCommands.ViewPrevious,
                new KeyTrigger(KeyEventType.Down, Keys.PageUp));
            AddTrigger<ScreenMouseTrigger>(ApplicationCommands.ViewPrevious,
                new ScreenMouseTrigger(MouseEventType.Up,
                MouseButtons.XButton1, CornerEdges.None));
            AddTrigger<KeyTrigger>(ApplicationCommands.ViewNext,
                new KeyTrigger(KeyEventType.Down, Keys.PageDown));
            AddTrigger<ScreenMouseTrigger>(ApplicationCommands.ViewNext,
                new ScreenMouseTrigger(MouseEventType.Up,
                MouseButtons.XButton2, CornerEdges.None));

            // Window triggers
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowPrevious,
                new KeyTrigger(KeyEventType.Down,
                Keys.Tab | Keys.Shift));
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowPrevious,
                new KeyTrigger(KeyEventType.Down, Keys.Left));
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowPrevious,
                new KeyTrigger(KeyEventType.Down, Keys.Up));
            // The tilde and Capital chords with Shift added select the previous window, mirroring
            // the WindowNext chords below.
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowPrevious,
                new KeyTrigger(KeyEventType.Down, tildeKey | Utility.WindowsModifier | Keys.Shift));
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowPrevious,
                new KeyTrigger(KeyEventType.Down, Keys.Capital | Utility.WindowsModifier | Keys.Shift));
            // Wheel triggers pass MouseButtons.None; WheelUp maps to the previous window and
            // WheelDown to the next.
            AddTrigger<ScreenMouseTrigger>(ApplicationCommands.WindowPrevious,
                new ScreenMouseTrigger(MouseEventType.WheelUp,
                MouseButtons.None, CornerEdges.None));
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowNext,
                new KeyTrigger(KeyEventType.Down, Keys.Tab));
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowNext,
                new KeyTrigger(KeyEventType.Down, Keys.Right));
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowNext,
                new KeyTrigger(KeyEventType.Down, Keys.Down));
            // These chords share keys with the two SessionBegin bindings but are added without an
            // explicit scope.
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowNext,
                new KeyTrigger(KeyEventType.Down, tildeKey | Utility.WindowsModifier));
            AddTrigger<KeyTrigger>(ApplicationCommands.WindowNext,
                new KeyTrigger(KeyEventType.Down, Keys.Capital | Utility.WindowsModifier));
            AddTrigger<ScreenMouseTrigger>(ApplicationCommands.WindowNext,
                new ScreenMouseTrigger(MouseEventType.WheelDown,
                MouseButtons.None, CornerEdges.None));
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made through it are what Save writes.
        /// </summary>
        public InputBindingCollection Bindings
        {
            get { return _bindings; }
        }

        /// <summary>
        /// Leaves the trigger's Scope untouched and returns the same trigger, so callers can set
        /// more properties on it.
        /// </summary>
        private T AddTrigger<T>(string commandName, T trigger)
            where T : InputTrigger
        {
            _bindings.Add(new InputBinding(
                ApplicationCommands.GetCommand(commandName),
                trigger));
            return trigger;
        }

        private T AddTrigger<T>(string commandName, T trigger,
            InputTriggerScope scope)
            where T : InputTrigger
        {
            _bindings.Add(new InputBinding(
                ApplicationCommands.GetCommand(commandName),
                trigger));
            trigger.Scope = scope;
            return trigger;
        }

        /// <summary>
        /// Computed on each access from Application.UserAppDataPath, so Load and Save always agree
        /// on the same per-user file.
        /// </summary>
        private static string ConfigFilename
        {
            get
            {
                return Path.Combine(
                    Application.UserAppDataPath, "InputSettings.xml");
            }
        }
    }
}
