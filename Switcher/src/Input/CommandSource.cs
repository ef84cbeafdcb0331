/*
 * Identifies where a command execution came from by an immutable description string, which is
 * never null; the shared Default instance and the parameterless constructor, with an empty
 * description, cover the unnamed cases.
 */
using System;
namespace Switcher.Input
{
	public sealed class CommandSource
	{
		public static readonly CommandSource Default = new CommandSource("Default");
		readonly string _description;

		public CommandSource(): this(string.Empty)
		{
		}
		
		public CommandSource(string description)
		{
			if (description == null)
				throw new ArgumentNullException("description");
			_description = description;
		}

		public string Description
		{
			get { return _description; }
		}
	}
}
