/*
 * Shared command sources marking an execution as coming from keyboard or mouse input.
 */
namespace Switcher.Input
{
	public static class InputCommandSources
	{
		public static readonly CommandSource Key = new CommandSource("InputCommandSources.Key");
		public static readonly CommandSource Mouse = new CommandSource("InputCommandSources.Mouse");
	}
}
