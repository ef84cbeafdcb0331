/*
 * Contract for an editor that exposes an InputTrigger and raises TriggerUpdated.
 */
using System;

namespace Switcher.Input
{
    public interface IInputTriggerEditor
    {
        InputTrigger Trigger { get; set; }
        event EventHandler TriggerUpdated;
    }
}
