// Stand-in for the platform's sign-in and cloud saves: signs in locally, keeps saves in a folder.
using System;
using System.IO;
using UnityEngine;

public static class GameCenter
{
	public static bool Authenticated { get; private set; }

	public static void Login(Action<bool> _onResult)
	{
		// Sign-in never fails here, and the callback runs before Login returns, unlike a real
		// platform sign-in, which answers later and can fail.
		Authenticated = true;
		Console.WriteLine("game center: signed in");
		_onResult(true);
	}

	public static void Logout()
	{
		Authenticated = false;
		Console.WriteLine("game center: signed out");
	}

	private static string GetPath(string _name)
	{
		return Path.Combine(Application.persistentDataPath, "cloud", _name);
	}

	public static void SaveGame(string _name, string _data, Action<bool> _onResult)
	{
		bool ok = true;
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(GetPath(_name)));
			File.WriteAllText(GetPath(_name), _data);
		}
		catch (IOException)
		{
			ok = false;
		}
		catch (UnauthorizedAccessException)
		{
			ok = false;
		}
		Console.WriteLine("game center: save {0} {1}", _name, ok ? "done" : "failed");
		_onResult(ok);
	}

	/// <summary>Answers the saved text, or null when nothing was saved.</summary>
	public static void LoadGame(string _name, Action<string> _onResult)
	{
		string data = File.Exists(GetPath(_name)) ? File.ReadAllText(GetPath(_name)) : null;
		Console.WriteLine("game center: load {0} {1}", _name, data != null ? "done" : "nothing saved");
		_onResult(data);
	}

	public static void ReportScore(long _score)
	{
		Console.WriteLine("game center: score {0}", _score);
	}

	public static void ReportProgress(string _id, double _progress)
	{
		Console.WriteLine("game center: achievement {0} {1}", _id, _progress);
	}
}
