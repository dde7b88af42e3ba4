using UnityEngine;

namespace WildWestSaga
{ 
    /// <summary>
    /// Awake applies the lists only outside of the editor, as the tooltips say. Enabling happens
    /// before disabling, so an object in both lists ends up inactive.
    /// </summary>
    public class EnableBuildGameObjects : MonoBehaviour
    {
        [Tooltip("Objects to enable on awake when run outside of the editor.")]
        [SerializeField] private GameObject[] ToEnableInBuild;

        [Tooltip("Objects to disable on awake when run outside of the editor.")]
        [SerializeField] private GameObject[] ToDisableInBuild;

        private void Awake()
        {
#if !UNITY_EDITOR
            for (int i = 0; i < ToEnableInBuild.Length; i++)
            {
                // A null slot in either list throws and stops the rest of Awake.
                ToEnableInBuild[i].SetActive(true);
            }

            for (int j = 0; j < ToDisableInBuild.Length; j++)
            {
                ToDisableInBuild[j].SetActive(false);
            }
#endif
        }
    }
}
