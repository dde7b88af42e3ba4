namespace WildWestSaga.Tutorial.Actions
{
    using Belritia.Tutorial;
    using static Belritia.Tutorial.Overlay;
    using UnityEngine;
    using UnityEngine.Serialization;

    /// <summary>
    /// Arrow hint pointing at a scene object, with an optional larger click target and a click area
    /// shape.
    /// </summary>
    [System.Serializable]
    public class TutorialActionArrow : TutorialAction, ITutorialAction
    {
        /// <summary>
        /// Reference of the game object to look at.
        /// </summary>
        [Tooltip("Reference of the game object to look at.")]
        [SerializeField] protected GameObject goToLookAt;

        /// <summary>
        /// The GameObject that will be click target if there is a bigger view than the clickable object.
        /// </summary>
        [Tooltip("(Optional)The GameObject that will be click target if there is a bigger view than the clickable object.")]
        [SerializeField] protected GameObject goClickTarget;

        /// <summary>
        /// Side the arrow will point from
        /// </summary>
        [Tooltip("Side the arrow will point from")]
        [SerializeField] protected ArrowDirection side;

        /// <summary>
        /// Shape of the clickable area drawn around the target.
        /// </summary>
        [SerializeField] private Shape clickAreaShape;

        // Public property accessors

        /// <summary>
        /// Getter for the game object to look at
        /// </summary>
        public GameObject GoToLookAt => goToLookAt;

        /// <summary>
        /// Getter for the goClickTarget
        /// </summary>
        public GameObject GoClickTarget => goClickTarget;

        /// <summary>
        /// Getter for the arrow direction type.
        /// </summary>
        public ArrowDirection Side => side;

        /// <summary>
        /// Getter for the click area shape.
        /// </summary>
        public Shape ClickAreaShape => clickAreaShape;



        /// <summary>
        /// An arrow only counts as an action once a target is assigned, either in the inspector or
        /// through SetGoToLookAt.
        /// </summary>
        public override bool HasAction()
        {
            return goToLookAt != null;
        }
        /// <summary>
        /// Setter for the game object to look at
        /// </summary>
        public void SetGoToLookAt(GameObject newLookAt)
        {
            // Lets the target be supplied at runtime when it cannot be set in the inspector.
            goToLookAt = newLookAt;
        }
    }
}
