/*
 * Loads the XML config named by the first argument, optionally replaces its script path with the
 * second, and prints the script path, returning 1 on usage or load errors.
 */
using System;
using Configuration;

namespace ConfigExample
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.WriteLine("usage: ConfigExample FILE [NEW_SCRIPT_PATH]");
				return 1;
			}

			Config config = new Config();
			if (!config.load(args[0]))
			{
				Console.WriteLine(config.ErrorMessage);
				return 1;
			}

			if (args.Length > 1)
			{
				config.ScriptPath = args[1];
			}

			Console.WriteLine(config.ScriptPath);
			return 0;
		}
	}
}
