// Stand-in for UnityEngine.RectTransformUtility (no engine here): screen points map to a rect's space with no camera or scaling.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null)
            {
                return false;
            }
            Vector3 origin = rect.position;
            localPoint = new Vector2(screenPoint.x - origin.x, screenPoint.y - origin.y);
            return true;
        }
    }
}
