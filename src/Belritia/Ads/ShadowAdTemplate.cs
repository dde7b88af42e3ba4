/*
 * Scene-placed overlay that imitates an ad. Show activates a panel and schedules Hide after the
 * given number of seconds, while the incomplete button calls HideError instead. Both hide paths
 * deactivate the panel and raise their event, after a random delay when maxDelay is at least 1.
 * Instance is set in Awake, so the component must be in a loaded scene before anything uses it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Belritia.Ads
{
	public class ShadowAdTemplate : MonoBehaviour
	{
		public delegate void Action();

		public event Action HiddenEvent;

		public event Action HiddenErrorEvent;

		private static ShadowAdTemplate instance;

		[SerializeField]
		private GameObject go;

		[SerializeField]
		private Button incompleteBtn;
		
		/// <summary>
		/// Upper bound in seconds for the random delay before the hidden events fire.
		/// </summary>
		private int maxDelay = 1;

		public static ShadowAdTemplate Instance
		{
			get
			{
				if (instance == null)
				{
					Debug.LogError("You need to add the ShadowAdTemplte prefab to a canvas object.");
					return null;
				}

				return instance;
			}
		}

		private void Awake()
		{
			instance = this;

			go.SetActive(false);

			incompleteBtn.onClick.AddListener(() => HideError());
		}

		public void Show(int hideSecondsDelay)
		{
			go.SetActive(true);

			Invoke("Hide", hideSecondsDelay);
		}

		public void Hide()
		{
			go.SetActive(false);

			// A maxDelay below 1 raises the event at once, with no coroutine.
			if (maxDelay < 1)
			{
				if (HiddenEvent != null)
				{
					HiddenEvent();
				}
			}
			else
			{
				StartCoroutine(delayedInvoke(() =>
				{
					if (HiddenEvent != null)
					{
						HiddenEvent();
					}
				}));
			}
		}

		public void HideError()
		{
			// Cancels the pending Hide so an aborted ad does not also report a finished one.
			CancelInvoke();

			go.SetActive(false);

			if (maxDelay < 1)
			{
				if (HiddenErrorEvent != null)
				{
					HiddenErrorEvent();
				}
			}
			else
			{
				StartCoroutine(delayedInvoke(() =>
				{
					if (HiddenErrorEvent != null)
					{
						HiddenErrorEvent();
					}
				}));
			}
		}

		private IEnumerator delayedInvoke(System.Action callback)
		{
			// With maxDelay 1 the delay falls between 0.2 and 1 second.
			float randomDelay = UnityEngine.Random.Range(0.2f, maxDelay);

			yield return new WaitForSeconds(randomDelay);

			callback();
		}
	}
}
