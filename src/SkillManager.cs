#region USING

using UnityEngine;

#endregion // USING

namespace SOLVITIX
{
	/// <summary>The skill in use; ITEM_SKILL_CODE is the one item 3 switches on.</summary>
	public class SkillManager : MonoBehaviour
	{
		#region PROPERTY
		public const int ITEM_SKILL_CODE = 11111;
		public static SkillManager Instance = null;
		private int mSkillCode = 0;
		#endregion // PROPERTY

		#region FUNCTION
		private void Awake()
		{
			Instance = this;
		}

		public int GetSkillCode()
		{
			return mSkillCode;
		}

		public void SetSkillCode(int _code)
		{
			mSkillCode = _code;
		}
		#endregion // FUNCTION
	}
} // end namespace
