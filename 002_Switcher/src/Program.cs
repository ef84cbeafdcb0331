using System;
using System.Windows.Forms;

namespace Switcher
{
	/// <summary>
	/// Starts Switcher.
	/// </summary>
	internal static class Program
	{
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
		}
	}
}
