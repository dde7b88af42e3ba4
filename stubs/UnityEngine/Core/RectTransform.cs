// Stand-in for UnityEngine.RectTransform (no engine here): every GameObject's transform; anchoredPosition is the local position, the rect's size is sizeDelta plus the parent's size between the anchors.
using System;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        private Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        internal RectTransform()
        {
            anchorMin = new Vector2(0.5f, 0.5f);
            anchorMax = new Vector2(0.5f, 0.5f);
            pivot = new Vector2(0.5f, 0.5f);
        }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        /// <summary>
        /// Here this is always the same as localPosition; in Unity the two differ once the anchors'
        /// reference point is away from the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get
            {
                Vector3 p = localPosition;
                return new Vector2(p.x, p.y);
            }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            get
            {
                float width = sizeDeltaValue.x;
                float height = sizeDeltaValue.y;
                RectTransform parentRect = parentTransform as RectTransform;
                if (parentRect != null)
                {
                    Rect p = parentRect.rect;
                    width += p.width * (anchorMax.x - anchorMin.x);
                    height += p.height * (anchorMax.y - anchorMin.y);
                }
                return new Rect(-pivot.x * width, -pivot.y * height, width, height);
            }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - sizeDeltaValue.x * pivot.x, a.y - sizeDeltaValue.y * pivot.y);
            }
            set
            {
                Vector2 current = offsetMin;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x - dx, sizeDeltaValue.y - dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * (1f - pivot.x), a.y + dy * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + sizeDeltaValue.x * (1f - pivot.x), a.y + sizeDeltaValue.y * (1f - pivot.y));
            }
            set
            {
                Vector2 current = offsetMax;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x + dx, sizeDeltaValue.y + dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * pivot.x, a.y + dy * pivot.y);
            }
        }
    }
}
