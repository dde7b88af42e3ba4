using UnityEngine;

namespace Belritia.Utils
{
    /// <summary>
    /// Runs coroutines for classes that are not MonoBehaviours. Created on first use and kept
    /// across scenes.
    /// </summary>
    public class CoroutineUtil : MonoBehaviour
    {
        private static CoroutineUtil instance;

        public static CoroutineUtil Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("CoroutineUtil");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<CoroutineUtil>();
                }

                return instance;
            }
        }
    }
}
