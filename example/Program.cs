using System;
using UnityEngine;

/// <summary>
/// The start: builds the scenes, loads scene 0 and reads a player's input, one command a line.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Console.OutputEncoding = System.Text.Encoding.UTF8;
		Player.Start();
		string line;
		while (Host.quit == false && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Console.Write(Player.Run(line));
		}
	}
}
