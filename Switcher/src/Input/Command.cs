using System;
namespace Switcher.Input
{
	/// <summary>
	/// Named action whose handlers run through the Executed event; Name and Text must be non-empty,
	/// while Description and Group default to empty strings.
	/// </summary>
	public class Command
	{
		public Command(string name, string text)
		{
			Name = name;
			Text = text;
		}

		public Command(string name, string text, string description) : this(name, text)
		{
			Description = description;
		}

		public Command(string name, string text, string description, string group) : this(name, text, description)
		{
			Group = group;
		}

		/// <summary>
		/// Executes the command, causing all command handlers to be invoked.
		/// </summary>
		/// <param name="source">The source of command execution. Use the objects defined in InputCommandSources to identify the source of commands. Cannot be null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
		public void Execute(CommandSource source)
		{
			OnExecuted(source);
		}
		
		/// <summary>
		/// Raises the <see cref="Executed"/> event.
		/// </summary>
		/// <param name="source">The commmand source. Cannot be null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="source"/> is null.</exception>
		protected void OnExecuted(CommandSource source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			
			// Execute command handlers, read once so a handler removed meanwhile cannot leave null
			Action<CommandSource> executed = _executed;
			if (executed != null)
				executed(source);
		}
		
		/// <summary>
		/// Occurs when the command is executed.
		/// </summary>
		public event Action<CommandSource> Executed
		{
			// Synchronized locks on this instance so concurrent subscribe and unsubscribe calls do
			// not lose handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { _executed += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { _executed -= value; }
		}
		
		Action<CommandSource> _executed;
		string _name;
		string _text;
		string _description = "";
		string _group = "";

		public string Name
		{
			get { return _name; }
			set
			{
				// Empty names are rejected too, since the name is the lookup key in command
				// tables.
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");
				_name = value;
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				if (string.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");
				_text = value;
			}
		}
		
		public string Description
		{
			get { return _description; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				_description = value;
			}
		}
		
		public string Group
		{
			get { return _group; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				_group = value;
			}
		}
		
		/// <summary>
		/// Identity equality, sealed so subclasses cannot make two distinct command objects compare
		/// equal.
		/// </summary>
		public sealed override bool Equals(object obj)
		{
			return object.ReferenceEquals(this, obj);
		}
		
		public sealed override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
