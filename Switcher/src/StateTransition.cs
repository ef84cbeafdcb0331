/*
 * Value type naming one directed move between two states of a struct type, such as two enum
 * values. A to B and B to A are different transitions, and equality compares both ends with
 * Equals.
 */
using System;
namespace Switcher
{
	public struct StateTransition<T> where T: struct
	{
		public StateTransition(T source, T destination)
		{
			_source = source;
			_destination = destination;
		}
		
		public override bool Equals(object obj)
		{
			if (obj is StateTransition<T>)
			{
				var transition = (StateTransition<T>) obj;
				return _source.Equals(transition._source) && _destination.Equals(transition._destination);
			}
			return false;
		}
		
		public override int GetHashCode()
		{
			// Multiplying the destination by 7 makes the hash order-sensitive: source hash 1 and
			// destination hash 2 give 1 + 14 = 15, while the swapped pair gives 2 + 7 = 9.
			return _source.GetHashCode() + _destination.GetHashCode() * 7;
		}
		
		public static bool operator ==(StateTransition<T> a, StateTransition<T> b)
		{
			return a._source.Equals(b._source) && a._destination.Equals(b._destination);
		}
		
		public static bool operator !=(StateTransition<T> a, StateTransition<T> b)
		{
			return !a._source.Equals(b._source) || !a._destination.Equals(b._destination);
		}
		
		public T Source
		{
			get { return _source; }
		}
		
		public T Destination
		{
			get { return _destination; }
		}
		
		readonly T _source;
		readonly T _destination;
	}
}
