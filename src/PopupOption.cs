/*
 * Runs the options popup, which extends the pause popup with language, help, support, cloud save
 * and load, and platform login controls. Show fills the labels from User.SAVE_DATA and GameCenter
 * state, and each action refreshes only the labels it can change through the three Refresh
 * methods. Save and load first call User.LoginGameCenter and touch cloud data only inside its
 * callback. Menu's activity indicator stays up until a result arrives.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace SOLVITIX
{
	public class PopupOption : PopupPause
	{
		[SerializeField]	private UITextFont	mTextLastSaveTime;
		[SerializeField]	private GameObject	mButtonLogin;
		[SerializeField]	private GameObject	mButtonLogout;
		[SerializeField]	private Text		mTextUserID;
		[SerializeField]	private Text		mTextVer;
		private UITextFont[]	mUITextFonts	=null;
		/// <summary>
		/// Set while the support coroutine runs, so repeated taps start only one lookup and one
		/// support popup.
		/// </summary>
		private bool			IsClickSupport	=false;



		void OnDestroy()
		{
			mUITextFonts	=null;
		}



		public override void Show(RectTransform _parent, System.Action _onClose)
		{
			// Passes null as the exit callback, so only _onClose is kept for closing.
			Show(_parent, null, _onClose);

			// Cached so the language popup's close callback can refresh every text font in this
			// popup after a language change.
			mUITextFonts	=GetComponentsInChildren<UITextFont>();

			mTextVer.text	=string.Format("Android ver {0}", Application.version);
			
			IsClickSupport	=false;

			RefreshLastSaveTime();
			RefreshUserID();
			RefreshLoginState();
		}
		public void ClickLanguage()
		{
			PopupLanguage p	=Popup.Make<PopupLanguage>("PopupLanguage");
			p.Show(PARENT, ()=>
			{
				if (mUITextFonts != null)
				{
					for (int i=0; i<mUITextFonts.Length; ++i)
						mUITextFonts[i].Refresh();
				}
			});
		}

		public void ClickHelp()
		{
			PopupHelp	p	=Popup.Make<PopupHelp>("PopupHelp");
			p.Show(PARENT);
		}

		public void ClickSave()
		{
			Menu.ShowActivityIndicator(PARENT);
			User.LoginGameCenter((bool _login)=>
			{
				if (_login)
				{
					// The new timestamp is written before SaveDataToCloudData so the uploaded data
					// carries it. The old value is kept so it can be restored if the upload fails.
					long	prev_save_time	=User.SAVE_DATA.cloud_save_time;
					User.SAVE_DATA.cloud_save_time	=System.DateTime.Now.Ticks;
					GameCenter.SaveGame("cloud_save.dat", SaveDataMgr.SaveDataToCloudData(), (bool _success)=>
					{
						Menu.HideActivityIndicator();
						if (_success)
						{
							// The local save happens only after a successful upload, so a failed
							// upload leaves the stored timestamp unchanged.
							User.Save();
							RefreshLastSaveTime();
							ToastMsg.Instance.Show(PARENT, TextData.GetText(58), 1.0f);
						}
						else
						{
							User.SAVE_DATA.cloud_save_time	=prev_save_time;
							ToastMsg.Instance.Show(PARENT, TextData.GetText(59), 1.0f);
						}
					});
				}
				else
				{
					Menu.HideActivityIndicator();
					ToastMsg.Instance.Show(PARENT, TextData.GetText(59), 1.0f);
				}
			});
		}

		public void ClickLoad()
		{
			PopupYesNo	pop	=Popup.Make<PopupYesNo>("PopupYesNo");
			pop.Show(PARENT, true, TextData.GetText(20), TextData.GetText(62), LoadCloud, null);
		}

		private void LoadCloud()
		{
			Menu.ShowActivityIndicator(PARENT);
			User.LoginGameCenter((bool _login)=>
			{
				if (_login)
				{
					GameCenter.LoadGame("cloud_save.dat", (string _datas)=>
					{
						Menu.HideActivityIndicator();
						// A null or empty payload is treated as a failed load.
						if (!string.IsNullOrEmpty(_datas))
						{
							SaveDataMgr.CloudDataToSaveData(_datas);
							RefreshLastSaveTime();
							RefreshUserID();
							ToastMsg.Instance.Show(PARENT, TextData.GetText(60), 1.0f);
						}
						else
							ToastMsg.Instance.Show(PARENT, TextData.GetText(61), 1.0f);
					});
					RefreshLoginState();
				}
				else
				{
					Menu.HideActivityIndicator();
					ToastMsg.Instance.Show(PARENT, TextData.GetText(61), 1.0f);
				}
			});
		}

		public void ClickSupport()
		{
			if (IsClickSupport)
				return;

			IsClickSupport	=true;
			StartCoroutine(WaitForSupport());
		}

		private System.Collections.IEnumerator WaitForSupport()
		{
			// With no stored id, this waits for GameBoost.GetCS and refreshes the id label only
			// when GameBoost reports no error. The support popup opens either way.
			if (string.IsNullOrEmpty(User.SAVE_DATA.id))
			{
				yield return StartCoroutine(GameBoost.Instance.GetCS());
				if (!GameBoost.IsError)
					RefreshUserID();
			}

			var popup	=Popup.Make<PopupCSCenter>("PopupCSCenter");
			popup.Show(PARENT);
			IsClickSupport	=false;
		}

		private void RefreshUserID()
		{
			mTextUserID.gameObject.SetActive(false);
			if (!string.IsNullOrEmpty(User.SAVE_DATA.id))
			{
				mTextUserID.gameObject.SetActive(true);
				mTextUserID.text	=string.Format("USER ID({0})", User.SAVE_DATA.id);
			}
		}
		public void ClickLogin()
		{
			Menu.ShowActivityIndicator(PARENT);
			User.LoginGameCenter((bool _success)=>
			{
				Menu.HideActivityIndicator();
				RefreshLoginState();
			});
		}
		public void ClickLogout()
		{
			GameCenter.Logout();
			User.SAVE_DATA.is_login	=false;
			User.Save();
			
			RefreshLoginState();
		}
		private void RefreshLoginState()
		{
			if (GameCenter.Authenticated)
			{
				mButtonLogin.SetActive(false);
				mButtonLogout.SetActive(true);
			}
			else
			{
				mButtonLogin.SetActive(true);
				mButtonLogout.SetActive(false);
			}
		}
		private void RefreshLastSaveTime()
		{
			long	last_save_time	=User.SAVE_DATA.cloud_save_time;
			// Zero or negative ticks mean there is no cloud save yet, so the label's parent
			// container is hidden.
			if (last_save_time <= 0)
				mTextLastSaveTime.transform.parent.gameObject.SetActive(false);
			else
			{
				mTextLastSaveTime.transform.parent.gameObject.SetActive(true);
				System.DateTime	date_time	=new System.DateTime(last_save_time);
				// D2 zero-pads each part after the year, so month 3 and minute 5 appear as 03 and
				// 05.
				mTextLastSaveTime.TEXT	=string.Format("{0}-{1:D2}-{2:D2} {3:D2}:{4:D2}:{5:D2}",
					date_time.Year, date_time.Month, date_time.Day, date_time.Hour, date_time.Minute, date_time.Second);
			}
		}
	}
}
