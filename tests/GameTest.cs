using System;
using System.IO;
using UnityEngine;
using SOLVITIX;
using Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Each test: a fresh save folder and game scene, the game's statics as at start, what is printed kept.</summary>
	public abstract class GameTest
	{
		protected readonly StringWriter Out = new StringWriter();

		protected GameTest()
		{
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "popups-test-" + Guid.NewGuid().ToString("N")));
			Console.SetOut(Out);
			User.SAVE_DATA = null;
			TextData.Load(User.SAVE_DATA.language);
			User.UseFreeContinueCnt = 0;
			PopupGameOver.ResetContinueCount();
			PopupSkillCharge.SetTutorial(false);
			GameCenter.Logout();
			AdsMgr.Instance.SkipVideo = false;
			IAPMgr.Instance.WillPay = false;
			Host.RealTime = false;
			Host.Build();
		}

		/// <summary>Runs the host's commands and answers the screen after them.</summary>
		protected static string Run(params string[] _lines)
		{
			foreach (string line in _lines)
				Host.Run(line);
			return Host.Screen();
		}

		protected static string SaveFile(string _name) => File.ReadAllText(Path.Combine(Application.persistentDataPath, _name));
	}
}
