#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>Turns the whole save into the cloud's string and back.</summary>
	public class SaveDataMgr
	{
		#region FUNCTION
		public static string SaveDataToCloudData()
		{
			return JsonUtility.ToJson(User.SAVE_DATA);
		}

		public static void CloudDataToSaveData(string _data)
		{
			User.SAVE_DATA = JsonUtility.FromJson<User.SaveData>(_data);
			User.Save();
		}
		#endregion // FUNCTION
	}
} // end namespace
