using System;
using UnityEngine;

/// <summary>
/// The host: builds the chosen game's levels in code, loads the first, then reads lines of
/// "FRAMES [name[=value] ...]" and prints one status line after each.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Console.Error.WriteLine("usage: example ad|sa|ys < input");
		return 2;
	}
}
