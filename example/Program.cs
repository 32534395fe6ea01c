using System;
using System.Text;

public static class Program
{
	// Starts TitleScene (or the scene named as the argument) and reads one command a line until the input ends.
	public static void Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		Host.Start(args.Length > 0 ? args[0] : "TitleScene");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Host.Command(line);
		}
	}
}
