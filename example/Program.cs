// The example host: plays the engine's part. Loads a scene, runs frames and reads typed
// commands from standard input, one a line (see README.md).
using System;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var commands = new Commands(args.Length > 0 ? args[0] : Commands.StartScene);
			string line;
			while (!commands.Quit && (line = Console.ReadLine()) != null)
				Console.Write(commands.Execute(line));
		}
	}
}
