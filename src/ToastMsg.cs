/*
 * Shows a short message that fades in, stays, then fades out. One shared instance is used, loaded
 * from Resources when none exists. Show moves it under the given parent, on top of its siblings,
 * and restarts the fade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace SOLVITIX
{
	public class ToastMsg : MonoBehaviour
	{
		private const float BG_MAX_ALPHA	=0.5f;
		[SerializeField]	private Image		mBG;
		[SerializeField]	private UITextFont	mUITextFont;

        private static ToastMsg	mInst	=null;
		public static ToastMsg Instance
		{
			get
			{
				if (mInst == null)
				{
					GameObject	clone	=(GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Menu/ToastMsg"));
					mInst	=clone.GetComponent<ToastMsg>();
				}

				return	mInst;
			}
		}



		void Awake()
		{
			// Each instance registers itself here; OnDestroy clears it, so the next access loads a
			// new one.
			mInst		=this;
		}

		void OnDestroy()
		{
			mInst		=null;
		}



		public void	Show(RectTransform _parent, string _msg, float _delay=1f)
		{
			gameObject.SetActive(true);

			RectTransform	_trans	=GetComponent<RectTransform>();
			_trans.SetParent(_parent);
			_trans.localScale	=Vector3.one;
			_trans.localPosition	=Vector3.zero;
			_trans.SetAsLastSibling();

			mUITextFont.TEXT	=_msg;
			// The background pads the text by 100 in width and 50 in height.
			mBG.rectTransform.sizeDelta	=new Vector2(mUITextFont.WIDTH+100f, mUITextFont.HEIGHT+50f);
			
			// Stops any running fade so a new message restarts the timing.
			StopAllCoroutines();
			StartCoroutine(UpdateShow(_delay));
		}

		private IEnumerator UpdateShow(float _delay)
		{
			SetAlpha(0);
			float	t		=0f;
			// Fade in and fade out each last 0.1 seconds, with a hold of _delay real seconds
			// between them.
			float	max_t	=0.1f;
			Color	color	=Color.white;


			WaitForEndOfFrame	endOfFrame	=new WaitForEndOfFrame();
			// 이 스크립트는 타임스케일이 0일때 다른 게임의 ToastMsg로 사용되기 때문에 Unscaled 타임을 사용해야한다
			while (t < max_t)
			{
				yield return endOfFrame;

				t	+=Time.unscaledDeltaTime;
				SetAlpha(Mathf.Lerp(0f, 1f, t/max_t));
			}

			yield return new WaitForSecondsRealtime(_delay);

			t	=0f;
			while (t < max_t)
			{
				yield return endOfFrame;

				t	+=Time.unscaledDeltaTime;
				SetAlpha(Mathf.Lerp(1f, 0f, t/max_t));
			}

			gameObject.SetActive(false);
		}

		private void SetAlpha(float _a)
		{
			Color	color	=mBG.color;
			// The background is capped at 0.5 while the text reaches full alpha; at 0.8 the
			// background stays at 0.5 and the text is 0.8.
			color.a			=_a<BG_MAX_ALPHA?_a:BG_MAX_ALPHA;
			mBG.color		=color;
			mUITextFont.ALPHA	=_a;
		}
	}
}
