/*
 * Static registry of the program's built-in commands, keyed by dotted name strings. The static
 * constructor fills one keyed collection before the first call to GetCommand or
 * GetCommandEnumerator, and both methods then read from it. Each name maps to a single shared
 * Command instance, so handlers attached to its Executed event fire for every caller that looks
 * that name up and executes it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Switcher.Input;
namespace Switcher
{
	public static class SwitcherCommands
	{
		public const string SessionBegin = "Session.Begin";
		public const string SessionBeginNext = "Session.BeginNext";
		public const string SessionEndActivate = "Session.EndActivate";
		public const string SessionEndMinimizeOthers = "Session.EndMinimizeOthers";
		public const string SessionEndMinimizeAll = "Session.EndMinimizeAll";
		public const string SessionEnd_All = "Session.End";
		
		public const string ViewDock = "View.BeginDock";
		public const string ViewTile = "View.BeginTile";
		public const string ViewGrid = "View.BeginGrid";
		public const string ViewPrevious = "View.Previous";
		public const string ViewNext = "View.Next";
		
		public const string WindowPrevious = "Window.Previous";
		public const string WindowNext = "Window.Next";
		public const string WindowClose = "Window.Close";
		
		public const string FilterClear = "Filter.Clear";
		public const string FilterToggleExcludeMinimized = "Filter.ToggleExcludeMinimized";
		public const string FilterHideWindow = "Filter.HideWindow";
		public const string FilterApplication = "Filter.Application";
		public const string FilterSearchClear = "Filter.SearchClear";
		public const string FilterSearchBegin = "Filter.SearchBegin";
		
		/// <summary>
		/// Group names stored on each registered command; each equals the prefix before the dot in
		/// the names of its commands.
		/// </summary>
		public const string SessionGroup = "Session";
		public const string ViewGroup = "View";
		public const string WindowGroup = "Window";
		public const string FilterGroup = "Filter";
		
		/// <summary>
		/// Indexes commands by their Name while keeping insertion order; adding a second command
		/// with an existing name throws ArgumentException, so each name can be registered only
		/// once.
		/// </summary>
		class CommandDictionary: KeyedCollection<string, Command>
		{
			protected override string GetKeyForItem(Command item)
			{
				return item.Name;
			}
		}
		
		static CommandDictionary s_commands;
		
		
		/// <summary>
		/// The Add order here is the order GetCommandEnumerator yields. Every command gets a name,
		/// display text, description and group, and none of these is empty.
		/// </summary>
		static SwitcherCommands()
		{
			s_commands = new CommandDictionary();
			s_commands.Add(new Command(SessionBegin, "Begin", "Starts a Switcher session and selects the active window", SessionGroup));
			s_commands.Add(new Command(SessionBeginNext, "Begin and Select Next", "Starts a Switcher session and selects the next window", SessionGroup));
			s_commands.Add(new Command(SessionEndActivate, "End and Activate", "Ends Switcher by activating the selected window", SessionGroup));
			s_commands.Add(new Command(SessionEndMinimizeOthers, "End and Minimize Others", "Ends Switcher by activating the selected window and minimizing all other windows", SessionGroup));
			s_commands.Add(new Command(SessionEndMinimizeAll, "End and Minimize All", "Ends Switcher by minimizing all windows", SessionGroup));
			s_commands.Add(new Command(ViewDock, "Dock View", "Activates the dock view", ViewGroup));
			s_commands.Add(new Command(ViewTile, "Tile View", "Activates the tile view", ViewGroup));
			s_commands.Add(new Command(ViewGrid, "Grid View", "Activates the grid view", ViewGroup));
			s_commands.Add(new Command(ViewPrevious, "Previous View", "Activates the previous view", ViewGroup));
			s_commands.Add(new Command(ViewNext, "Next View", "Activates the next view", ViewGroup));
			s_commands.Add(new Command(WindowPrevious, "Previous Window", "Selects the previous window", WindowGroup));
			s_commands.Add(new Command(WindowNext, "Next Window", "Selects the next window", WindowGroup));
			s_commands.Add(new Command(WindowClose, "Close Window", "Closes the selected window", WindowGroup));
			s_commands.Add(new Command(FilterClear, "Clear Filters", "Clears all window filters", FilterGroup));
			s_commands.Add(new Command(FilterToggleExcludeMinimized, "Toggle Show Minimized", "Toggles the visibility of minimized windows", FilterGroup));
			s_commands.Add(new Command(FilterHideWindow, "Hide Selected Window", "Hides the selected window", FilterGroup));
			s_commands.Add(new Command(FilterApplication, "Show Application Only", "Shows only the windows belonging to the selected application", FilterGroup));
			s_commands.Add(new Command(FilterSearchClear, "Clear Search", "Clears the search text", FilterGroup));
			s_commands.Add(new Command(FilterSearchBegin, "Begin Search", "Activates the search text box", FilterGroup));
		}
		
		/// <summary>
		/// Each call returns a fresh enumerator over the same shared collection, yielding commands
		/// in registration order.
		/// </summary>
		public static IEnumerator<Command> GetCommandEnumerator()
		{
			return s_commands.GetEnumerator();
		}
		
		/// <summary>
		/// Looks up by exact, case-sensitive name through the collection indexer, which throws
		/// KeyNotFoundException for an unknown name and ArgumentNullException for null rather than
		/// returning null.
		/// </summary>
		public static Command GetCommand(string name)
		{
			return s_commands[name];
		}
	}
}
