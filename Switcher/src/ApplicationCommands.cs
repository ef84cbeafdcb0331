/*
 * Builds a fixed registry of ten Input.Command objects, keyed by name, once in the static
 * constructor. The rest of the program can then fetch one command by name or walk all of them. The
 * constants supply the names that callers use: InputSettings.LoadDefaults passes them to
 * GetCommand, and InputSettings.Load passes whatever name the settings file holds. Each command is
 * tagged with one of three group strings. The registry is filled before GetCommand or
 * GetCommandEnumerator first runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Switcher
{
    /// <summary>
    /// Represents the commands of the application, and provides easy
    /// access to them.
    /// </summary>
    public static class ApplicationCommands
    {
        /// <summary>
        /// These strings are the lookup keys for GetCommand and are what InputSettings.Save writes
        /// to each binding's Command attribute, so renaming one makes previously saved files fail
        /// to load.
        /// </summary>
        public const string SessionBegin = "Session.Begin";
        public const string SessionEndActivate = "Session.EndActivate";
        public const string SessionEndMinimizeOthers = "Session.EndMinimizeOthers";
        public const string SessionEndMinimizeAll = "Session.EndMinimizeAll";
        public const string SessionEnd_All = "Session.End";
        public const string ViewDock = "View.BeginDock";
        public const string ViewTile = "View.BeginTile";
        public const string ViewPrevious = "View.Previous";
        public const string ViewNext = "View.Next";
        public const string WindowPrevious = "Window.Previous";
        public const string WindowNext = "Window.Next";

        public const string SessionGroup = "Session";
        public const string ViewGroup = "View";
        public const string WindowGroup = "Window";

        /// <summary>
        /// Filled once by the static constructor and never replaced; enumeration follows the order
        /// of the Add calls.
        /// </summary>
        private static CommandDictionary s_commands;

        private class CommandDictionary
            : KeyedCollection<string, Input.Command>
        {
            /// <summary>
            /// Keys each command by the Name it reports, so adding two commands with the same name
            /// throws ArgumentException.
            /// </summary>
            protected override string GetKeyForItem(Input.Command item)
            {
                return item.Name;
            }
        }

        /// <summary>
        /// Yields commands in registration order: the Session group first, then View, then Window.
        /// </summary>
        public static IEnumerator<Input.Command> GetCommandEnumerator()
        {
            return s_commands.GetEnumerator();
        }

        public static Input.Command GetCommand(string name)
        {
            // An unregistered name throws KeyNotFoundException rather than returning null.
            return s_commands[name];
        }

        static ApplicationCommands()
        {
            s_commands = new CommandDictionary();
            s_commands.Add(new Input.Command(
                SessionBegin, "Begin", "Starts a Switcher session",
                SessionGroup
            ));
            s_commands.Add(new Input.Command(
                SessionEndActivate, "End and Activate",
                "Ends Switcher by activating the selected window",
                SessionGroup
            ));
            s_commands.Add(new Input.Command(
                SessionEndMinimizeOthers, "End and Minimize Others",
                "Ends Switcher by activating the selected window and minimizing all other windows",
                SessionGroup
            ));
            s_commands.Add(new Input.Command(
                SessionEndMinimizeAll, "End and Minimize All",
                "Ends Switcher by minimizing all windows",
                SessionGroup
            ));
            s_commands.Add(new Input.Command(
                ViewDock, "Dock View", "Activates the dock view", ViewGroup
            ));
            s_commands.Add(new Input.Command(
                ViewTile, "Tile View", "Activates the tile view", ViewGroup
            ));
            s_commands.Add(new Input.Command(
                ViewPrevious, "Previous View",
                "Activates the previous view", ViewGroup
            ));
            s_commands.Add(new Input.Command(
                ViewNext, "Next View", "Activates the next view", ViewGroup
            ));
            s_commands.Add(new Input.Command(
                WindowPrevious, "Previous Window",
                "Selects the previous window", WindowGroup
            ));
            s_commands.Add(new Input.Command(
                WindowNext, "Next Window", "Selects the next window",
                WindowGroup)
            );
        }
    }
}
