/*
 * Interface that resolves a Command from its string name.
 */
using Switcher.Input;

namespace Switcher.Configuration
{
    public interface ICommandLoader
    {
        Command GetCommand(string name);
    }
}
