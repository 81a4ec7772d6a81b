// Stand-in for the analytics service: each event is kept in a public list and printed on one line.
using System;
using System.Collections.Generic;

public static class Analytics
{
	public static List<string> Events = new List<string> ();

	public static void LogEvent (string category, string action, string label, long value)
	{
		string line = category + " | " + action + " | " + label + " | " + value;
		Events.Add (line);
		Console.WriteLine ("Analytics: " + line);
	}
}
