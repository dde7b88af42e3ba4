// Stand-in for UnityEngine.CanvasGroup (no engine here): the group's alpha and input flags, as plain values.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        public CanvasGroup()
        {
            interactable = true;
            blocksRaycasts = true;
        }

        public float alpha
        {
            get { return groupAlpha; }
            set { groupAlpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; }

        public bool blocksRaycasts { get; set; }
    }
}
