// Stand-in for the support server: hands out user ids and the rewards waiting in a mailbox file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using SOLVITIX;

public class GameBoost
{
	private static readonly string[] ITEMS = { "item1", "item2", "item3" };

	public static readonly GameBoost Instance = new GameBoost();
	public static bool IsError;
	/// <summary>The rewards of the last request by type ("gold", "item1" ...).</summary>
	public static Dictionary<string, int> REWARD_CNT = new Dictionary<string, int>();

	/// <summary>Takes the mailbox (a line each, such as "gold 500" or "item1 2"), credits it and empties it.</summary>
	public IEnumerator GetCS()
	{
		yield return null;

		IsError = false;
		if (string.IsNullOrEmpty(User.SAVE_DATA.id))
		{
			User.SAVE_DATA.id = Guid.NewGuid().ToString("N").Substring(0, 10).ToUpperInvariant();
		}

		REWARD_CNT.Clear();
		string path = Path.Combine(Application.persistentDataPath, "cs_mailbox.txt");
		if (File.Exists(path))
		{
			foreach (string line in File.ReadAllLines(path))
			{
				string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				int cnt;
				if (words.Length < 2 || !int.TryParse(words[1], out cnt))
				{
					continue;
				}

				int prev;
				REWARD_CNT.TryGetValue(words[0], out prev);
				REWARD_CNT[words[0]] = prev + cnt;
				if (words[0] == "gold")
				{
					User.GOLD += cnt;
				}
				else if (Array.IndexOf(ITEMS, words[0]) >= 0)
				{
					Item.AddCnt((Item.eItem)(Array.IndexOf(ITEMS, words[0]) + 1), cnt);
				}
			}
			File.WriteAllText(path, "");
		}
		User.Save();
		Console.WriteLine("support: user {0}, {1} reward(s)", User.SAVE_DATA.id, REWARD_CNT.Count);
	}
}
