/*
 * Reads and changes environment variables of the current process only, since every call uses the
 * overloads without an EnvironmentVariableTarget.
 */
using System;
using System.Collections;

namespace RenraTec.Helper
{
	public class SystemEnvironment
	{
		/// <summary>
		/// Appends with a ';' separator; if PATH is unset, the result starts with ';'.
		/// </summary>
		public static void AppendToPATH(string newPath)
		{
			string variableValue = Environment.GetEnvironmentVariable("PATH");
			Environment.SetEnvironmentVariable("PATH", variableValue + ";" + newPath);
		}
		public static string Path()
		{
			return Environment.GetEnvironmentVariable("PATH");
		}

		public static void AddEnvironmentVariable(string EnvironmentVariable, string value)
		{
			DeleteEnvironmentVariable(EnvironmentVariable);
			Environment.SetEnvironmentVariable(EnvironmentVariable, value);
		}
		public static void DeleteEnvironmentVariable(string EnvironmentVariable)
		{
			// Setting a variable to an empty string removes it from the process environment.
			Environment.SetEnvironmentVariable(EnvironmentVariable, string.Empty);
		}
		public static void PrintEnvironmentVariables()
		{
			foreach (DictionaryEntry item in Environment.GetEnvironmentVariables()) {
			}
		}
	}
}
