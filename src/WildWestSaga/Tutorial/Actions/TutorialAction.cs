/*
 * Base tutorial action; HasAction stays false unless a subclass overrides it.
 */
namespace WildWestSaga.Tutorial.Actions
{
    using UnityEngine;

    public abstract class TutorialAction : ITutorialAction
    {
        public virtual bool HasAction()
        {
            return false;
        }
    }
}
