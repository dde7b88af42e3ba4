/*
 * Tutorial condition met whenever WindowHandlerBase reports no open window; it needs no Init and
 * keeps no state of its own.
 */
namespace WildWestSaga.Tutorial.Conditions
{
    using WildWestSaga.WindowHandlers;
    using UnityEngine;

    /// <summary>
    /// Check if all windows are closed.
    /// </summary>
    [CreateAssetMenu(menuName = "Tutorial/TutorialAllWindowsClosed")]
    public class TutorialAllWindowsClosed : TutorialCondition, ITutorialCondition
    {
        public override bool IsMet()
        {
            return !WindowHandlerBase.HasOpenWindows();
        }
    }
}
