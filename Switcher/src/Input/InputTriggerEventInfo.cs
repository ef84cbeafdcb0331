using System;

namespace Switcher.Input
{
    /// <summary>
    /// None is 0, so an unset result passes the message along untouched.
    /// </summary>
    public enum InputTriggerEventResult
    {
        /// <summary>
        /// Nothing is done about the message.
        /// </summary>
        None,
        /// <summary>
        /// The message should be consumed, and not passed along to other windows.
        /// </summary>
        Consume,
        /// <summary>
        /// The command should be executed, but we don't need to tell the source window to obey the message.
        /// </summary>
        Execute
    }

    /// <summary>
    /// Local is 0, the default scope.
    /// </summary>
    public enum InputTriggerScope
    {
        Local,
        Global
    }

    /// <summary>
    /// Options combine bitwise. For example, 3 means ExcludeScope together with EmptyAsNone.
    /// </summary>
    [Flags]
    public enum InputTriggerTextOptions
    {
        None = 0,
        ExcludeScope = 1,
        EmptyAsNone = 2
    }
}
