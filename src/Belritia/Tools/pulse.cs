/*
 * Scales the object to 1.1 times its size and back, looping with elastic easing.
 */
namespace Belritia.Tools
{
    using UnityEngine;

    public class pulse : MonoBehaviour {
        // Use this for initialization
        void Start () {
		    LeanTween.scale(this.gameObject, this.transform.localScale * 1.1f, 0.85f).setEaseInElastic().setLoopPingPong();
    	}
    }
}
