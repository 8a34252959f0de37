// The start: boots the game through Host, then plays the commands typed on standard input, one a line.
using System;
using System.Linq;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var host = new Host();
			Console.Write(host.Boot(japanese: args.Contains("--ja")));
			while (true)
			{
				if (!Console.IsInputRedirected)
				{
					Console.Write("> ");
				}
				var line = Console.ReadLine();
				if (line == null)
				{
					break;
				}
				if (Console.IsInputRedirected)
				{
					Console.WriteLine("> " + line);
				}
				Console.Write(host.Run(line));
			}
			host.Quit();
		}
	}
}
