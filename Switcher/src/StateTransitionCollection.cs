/*
 * Set of allowed state transitions stored as dictionary keys with a placeholder true value. Add
 * throws ArgumentException when the same source and destination pair is added twice.
 */
using System.Collections.Generic;
namespace Switcher
{
	public class StateTransitionCollection<T> where T: struct
	{
		public void Add(T source, T destination)
		{
			_transitions.Add(new StateTransition<T>(source, destination), true);
		}
		
		public bool Contains(T source, T destination)
		{
			return _transitions.ContainsKey(new StateTransition<T>(source, destination));
		}
		
		Dictionary<StateTransition<T>, bool> _transitions = new Dictionary<StateTransition<T>, bool>();
	}
}
