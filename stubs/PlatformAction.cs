// Stand-in for the platform bridge (outside code that the game hands actions to, such as eating or
// pausing): it records each action and prints it.
using System;
using System.Collections.Generic;

public static class PlatformAction
{
	public static List<string> actions = new List<string>();

	public static void DoAction(string id)
	{
		actions.Add(id);
		Console.WriteLine("platform action: " + id);
	}
}
