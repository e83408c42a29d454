// Starts the console host: builds the layouts and the scene, then runs typed commands until input ends or the application quits.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main()
		{
			Host.Build();
			bool quit = false;
			Application.quitting += () => quit = true;
			Console.WriteLine("save: " + Application.persistentDataPath + "\ncommands: show <Name> [arg ...] | click <Method> [n] | wait <seconds>");
			string line;
			while (!quit && (line = Console.ReadLine()) != null)
			{
				try
				{
					Host.Run(line);
				}
				catch (Exception e)
				{
					Console.WriteLine("error: " + e.Message);
				}
				Console.Write(Host.Screen());
			}
		}
	}
}
