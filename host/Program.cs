// The example Unity player: builds the scenes, runs the frame loop and reads commands (a file named on the command line, else standard input).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Console.Write(HostCommands.Start());
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			Console.Write(HostCommands.Run(line));
		}
		return EngineLoop.ErrorCount > 0 ? 1 : 0;
	}
}
