/*
 * Holds input bindings in insertion order and finds the first binding that reacts to a key,
 * screen-mouse or window-mouse event, given its trigger is in the requested scope and of the
 * matching trigger type. The Add overloads wrap a command and trigger in a new binding and hand
 * the same trigger back, typed as T, so the caller can keep configuring it.
 */
using System;
using System.Collections.ObjectModel;
namespace Switcher.Input
{
	public class InputBindingCollection: Collection<InputBinding>
	{
		public T Add<T>(Command command, T trigger) where T: InputTrigger
		{
			if (command == null)
				throw new ArgumentNullException("command");
			
			if (trigger == null)
				throw new ArgumentNullException("trigger");
			
			Add(new InputBinding(command, trigger));
			return trigger;
		}
		
		/// <summary>
		/// Scope is set after the binding is added; the stored binding holds the same trigger
		/// reference, so it sees the new scope.
		/// </summary>
		public T Add<T>(Command command, T trigger, InputTriggerScope scope) where T: InputTrigger
		{
			Add<T>(command, trigger);
			trigger.Scope = scope;
			return trigger;
		}
		
		/// <summary>
		/// Scans in insertion order and stops at the first key trigger whose ProcessEvent returns
		/// anything other than None, so an earlier binding wins over a later one for the same event
		/// and later triggers never process it. Bindings in another scope or with a non-key trigger
		/// are skipped. With no match, foundBinding stays null and None is returned.
		/// </summary>
		public InputTriggerEventResult GetKeyBinding(InputTriggerScope scope, KeyTriggerEventArgs e, out InputBinding foundBinding)
		{
			foundBinding = null;
			for (int i = 0; i < Count; i++)
			{
				var b = this[i];
				// Filter by scope
				if (b.Trigger.Scope == scope)
				{
					// Only process triggers of type KeyTrigger
					var keyTrigger = b.Trigger as KeyTrigger;
					if (keyTrigger != null)
					{
						// Process the event
						var result = keyTrigger.ProcessEvent(e);
						if (result != InputTriggerEventResult.None)
						{
							foundBinding = b;
							return result;
						}
					}
				}
			}
			return InputTriggerEventResult.None;
		}
		
		/// <summary>
		/// Same first-match scan as GetKeyBinding, limited to ScreenMouseTrigger bindings in the
		/// given scope.
		/// </summary>
		public InputTriggerEventResult GetScreenMouseBinding(InputTriggerScope scope, ScreenMouseTriggerEventArgs e, out InputBinding foundBinding)
		{
			foundBinding = null;
			for (int i = 0; i < Count; i++)
			{
				var b = this[i];
				// Filter by scope
				if (b.Trigger.Scope == scope)
				{
					// Only process triggers of type ScreenMouseTrigger
					var screenMouseTrigger = b.Trigger as ScreenMouseTrigger;
					if (screenMouseTrigger != null)
					{
						// Process the event
						var result = screenMouseTrigger.ProcessEvent(e);
						if (result != InputTriggerEventResult.None)
						{
							foundBinding = b;
							return result;
						}
					}
				}
			}
			return InputTriggerEventResult.None;
		}
		
		/// <summary>
		/// Same first-match scan as GetKeyBinding, limited to WindowMouseTrigger bindings in the
		/// given scope.
		/// </summary>
		public InputTriggerEventResult GetWindowMouseBinding(InputTriggerScope scope, WindowMouseTriggerEventArgs e, out InputBinding foundBinding)
		{
			foundBinding = null;
			for (int i = 0; i < Count; i++)
			{
				var b = this[i];
				// Filter by scope
				if (b.Trigger.Scope == scope)
				{
					// Only process triggers of type WindowMouseTrigger
					var windowMouseTrigger = b.Trigger as WindowMouseTrigger;
					if (windowMouseTrigger != null)
					{
						// Process the event
						var result = windowMouseTrigger.ProcessEvent(e);
						if (result != InputTriggerEventResult.None)
						{
							foundBinding = b;
							return result;
						}
					}
				}
			}
			return InputTriggerEventResult.None;
		}
	}
}
