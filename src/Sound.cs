#region USING

using UnityEngine;

using System.Collections.Generic;
#endregion // USING

namespace SOLVITIX
{
	/// <summary>Music and effects through two AudioSources on one "Sound" object; clips from Resources/Sound.</summary>
	public class Sound
	{
		#region CLASS
		public enum eType
		{
			FX_CLICK,
			FX_OCTOPUS_INK,
			FX_BUBBLE_FIRE,
			FX_PLUS_BUBBLE,
			FX_FIRECRACKER,
			BG_RESULT_FAILED,
			BG_RESULT_SUCCESS,
		}
		#endregion // CLASS

		#region PROPERTY
		public static eType CURR_BGM;
		private static AudioSource mBgm = null;
		private static AudioSource mEff = null;
		private static bool mBgmPaused = false;
		private static Dictionary<eType, AudioClip> mClips = new Dictionary<eType, AudioClip>();
		#endregion // PROPERTY

		#region FUNCTION
		private static AudioClip GetClip(eType _type)
		{
			if (mBgm == null)
			{
				GameObject obj = new GameObject("Sound");
				mBgm = obj.AddComponent<AudioSource>();
				mEff = obj.AddComponent<AudioSource>();
			}
			if (!mClips.ContainsKey(_type))
			{
				mClips[_type] = Resources.Load<AudioClip>("Sound/" + _type);
			}
			return mClips[_type];
		}

		public static void PlayEff(eType _type, bool _loop = false)
		{
			if (!User.SAVE_DATA.is_fx)
			{
				return;
			}

			AudioClip clip = GetClip(_type);
			if (_loop)
			{
				mEff.clip = clip;
				mEff.loop = true;
				mEff.Play();
			}
			else
			{
				mEff.PlayOneShot(clip);
			}
		}

		/// <summary>The clip becomes the current music even while music is off, so turning it on plays it.</summary>
		public static void PlayBgm(eType _type, bool _loop)
		{
			CURR_BGM = _type;
			AudioClip clip = GetClip(_type);
			mBgm.clip = clip;
			mBgm.loop = _loop;
			mBgmPaused = false;
			if (User.SAVE_DATA.is_bgm)
			{
				mBgm.Play();
			}
		}

		public static void PauseBgm(eType _type)
		{
			if (mBgm == null)
			{
				return;
			}
			mBgmPaused = mBgm.isPlaying;
			mBgm.Pause();
		}

		/// <summary>Unpauses the current music, or plays it again when it was not playing; nothing before any music.</summary>
		public static void ResumeBgm(eType _type)
		{
			if (!User.SAVE_DATA.is_bgm || mBgm == null || mBgm.clip == null)
			{
				return;
			}

			if (mBgmPaused)
			{
				mBgm.UnPause();
			}
			else
			{
				mBgm.Play();
			}
			mBgmPaused = false;
		}
		#endregion // FUNCTION
	}
} // end namespace
