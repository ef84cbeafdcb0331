/*
 * Pairs one command with one trigger; the constructor assigns through the property setters, so a
 * null command or trigger throws ArgumentNullException at construction as well as on later
 * assignment.
 */
using System;
namespace Switcher.Input
{
	public class InputBinding
	{
		public InputBinding(Command command, InputTrigger trigger)
		{
			Command = command;
			Trigger = trigger;
		}
		
		/// <summary>
		/// The copy shares the same Command instance but gets its own trigger from Trigger.Clone.
		/// </summary>
		public InputBinding Clone()
		{
			return new InputBinding(_command, _trigger.Clone());
		}
		
		public Command Command
		{
			get { return _command; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				_command = value;
			}
		}
		
		public InputTrigger Trigger
		{
			get { return _trigger; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				_trigger = value;
			}
		}
		
		InputTrigger _trigger;
		Command _command;
	}
}
