// Stand-in for the analytics service: prints each event.
using System;

public static class Flurry
{
	public static void SendEvent(string _event, string _key, string _value)
	{
		Console.WriteLine("analytics: {0} {1}={2}", _event, _key, _value);
	}
}
