/*
 * Destroys its own game object on wake-up when no Kongregate control instance exists, and leaves
 * it in place otherwise.
 */
using UnityEngine;

namespace Belritia.Analytics
{
	public class KongregateAnalyticsController : MonoBehaviour
	{
		private void Awake()
		{
			if (Belritia.Kongregate.KongregateControl.Instance == null)
			{
				Destroy(gameObject);
				return;
			}
		}
    }
}
