/*
 * Exposes the shared SwitcherCommands lookup through the configuration command-loader interface;
 * the struct holds no state.
 */
namespace Switcher
{
	public struct SwitcherCommandLoader: Configuration.ICommandLoader
	{
		public Input.Command GetCommand(string name)
		{
			return SwitcherCommands.GetCommand(name);
		}
	}
}
