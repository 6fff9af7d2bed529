/*
 * Writes console messages only when no debugger is attached: TimeStamped prefixes the local time,
 * d prefixes just ": ", and StringMessage returns the stamped text without printing it.
 */
using System;
using System.Diagnostics;

namespace RenraTec.Helper
{
	public static class TimeStamped
	{
		public static void WriteLine(string s)
		{
			DateTime currentTime = DateTime.Now;
			if (!Debugger.IsAttached) {
				Console.WriteLine(currentTime.ToLocalTime().ToString() + ": " + s);
			}
		}
		public static string StringMessage(string s)
		{
			DateTime currentTime = DateTime.Now;
			return currentTime.ToLocalTime().ToString() + ": " + s;
		}
	}
	public static class d
	{
		public static void WriteLine(string s)
		{
			if (!Debugger.IsAttached) {
				Console.WriteLine(": " + s);
			}
		}
	}
}
