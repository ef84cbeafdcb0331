/*
 * Starts the program, hands a fixed donation page address to Process.Start, and returns without
 * waiting.
 */
using System.Diagnostics;

namespace Donate
{
    internal class Program
    {
        private static void Main()
        {
            Process.Start("http://donations.example/donate.aspx?p=deskdrive");
        }
    }
}
