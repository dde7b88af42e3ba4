/*
 * Drives a tutorial overlay that dims the screen around a target object, leaving a circular or
 * square cutout with a pulsing border, an optional arrow and a tutor character with a speech
 * bubble. Activate records the target, converts its position to canvas units, sizes the cutout,
 * lays out the four surrounding panels and starts a pulse that shrinks from an expanded size to
 * the final one. Each frame Update repositions everything if the target has moved and advances the
 * pulse, showing the arrow once the pulse ends. Deactivate or DeactivateInstantly lead to Poof,
 * which hides the object unless a newer Activate has claimed it again. Tutor separately plays the
 * character's idle animation on a random timer drawn from the overlay's range.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Belritia.Tutorial {
    public partial class Overlay : MonoBehaviour {
    
         /// <summary>
         /// Seconds one pulse takes; 0 gives an infinite step, so the pulse ends after its first
         /// frame.
         /// </summary>
         public float animationTime = 1f;
         /// <summary>
         /// Pulse start size as a multiple of the final cutout: 100 by 100 starts at 125 by 125
         /// with the default 1.25.
         /// </summary>
         public float animationExpandFactor = 1.25f;
         public Color color;
         public float arrowScale = 1f;
         public int fontSize = 18;
         public float tutorScale = 1f;
         /// <summary>
         /// Read only by Tutor, as the minimum (x) and maximum (y) seconds between idle animations.
         /// </summary>
         public Vector2 tutorAnimationRange;
         /// <summary>
         /// Bubble offset before tutor scaling; SetTutorScale multiplies both components by
         /// tutorScale.
         /// </summary>
         public Vector2 bubblePosition = new Vector2(-120f, 50f);
        [TooltipAttribute("Defautl shape to be used for this game. Don't select DEFAULT option.")]
         public Shape defaultShape;
         [TooltipAttribute("Pass here the sprites from texture folder for the highlighted area. See the Shape enum in Overlay script for order (ignore DEFAULT option).")]
         public Sprite[] images;
         /// <summary>
         /// Activate resets its alpha to 1.
         /// </summary>
         public CanvasGroup TutOverlayCanvasGroup;
        [HideInInspector] public GameObject target, clickTarget;
        [HideInInspector] public Vector2 dimensions = new Vector2(100f, 100f);
        [HideInInspector] public ArrowDirection arrowDirection;
        [HideInInspector] public String tutorMessage;
        [HideInInspector] public bool isTutorFacingRight;
        [HideInInspector] public bool isBgActive;
    
         GameObject circle, arrow, top, left, right, bottom, tutorSkip;
        RectTransform overlayRT, containerRT, clickTargetRT, circleRT, topRT, bottomRT, rightRT, leftRT, arrowRT, tutorFrameRT, tutorRT, tutorTextRT, tutorBubbleFrameRT, tutorSkipRT;
        Text tutorTextUI;
        HorizontalOrVerticalLayoutGroup tutorBubbleLayout;
        Canvas _canvas;
        /// <summary>
        /// Pulse start size, set by Activate as dimensions times animationExpandFactor.
        /// </summary>
        Vector2 dMax;
        /// <summary>
        /// Pulse progress from 0 to just over 1; reset to 0 when a pulse starts or ends.
        /// </summary>
        float t;
        bool animate;
        Shape shape;
        /// <summary>
        /// World position from the last ScreenPosition call, compared against the target each
        /// frame.
        /// </summary>
        Vector3 targetCachedPosition;
        /// <summary>
        /// Set by Activate and cleared by both deactivations; Poof hides the object only while it
        /// is false.
        /// </summary>
        bool neededForOtherTutorialStep;
    
         /// <summary>
         /// Null until Awake has run.
         /// </summary>
         public Canvas canvas {
            get { return _canvas; }
        }
    
         /// <summary>
         /// Inside Overlay the name Action refers to this parameterless delegate, not
         /// System.Action.
         /// </summary>
         public delegate void Action();
    
         public event Action InteractionEvent;
    
         /// <summary>
         /// With no subscribers it only logs a warning instead of throwing.
         /// </summary>
         public void FireInteraction() {
            if (InteractionEvent != null) {
                InteractionEvent();
            } else {
                Debug.LogWarning("Fire Interaction Needed. Add function to delegate Overlay.InteractionEvent");
            }
        }
    
         /// <summary>
         /// The order matters: RotateArrow turns each value into a multiple of 90 degrees and uses
         /// its parity to choose the offset axis.
         /// </summary>
         public enum ArrowDirection { DOWN, RIGHT, UP, LEFT, DEFAULT, OFF };
    
         public enum Shape { CIRCLE, SQUARE, DEFAULT };
    
         /// <summary>
         /// Needs the child hierarchy Container/Circle/{Top,Left,Right,Bottom}, ClickTarget/Arrow
         /// and TutorFrame/{Tutor,Skip,BubbleFrame/BubbleBg/Text}; a missing name makes Find return
         /// null and the following .gameObject throw.
         /// </summary>
         void Awake () {
            // shortcuts
            GameObject container = transform.Find("Container").gameObject;
            // This local is the ClickTarget child, separate from the clickTarget field that holds
            // the object to click.
            GameObject clickTarget = transform.Find("ClickTarget").gameObject;
            circle = container.transform.Find("Circle").gameObject;
            arrow = clickTarget.transform.Find("Arrow").gameObject;
            top = circle.transform.Find("Top").gameObject;
            left = circle.transform.Find("Left").gameObject;
            right = circle.transform.Find("Right").gameObject;
            bottom = circle.transform.Find("Bottom").gameObject;
            GameObject tutorFrame = transform.Find("TutorFrame").gameObject;
            GameObject tutor = tutorFrame.transform.Find("Tutor").gameObject;
            GameObject bubbleFrame = tutorFrame.transform.Find("BubbleFrame").gameObject;
            GameObject bubbleBg = bubbleFrame.transform.Find("BubbleBg").gameObject;
            GameObject text = bubbleBg.transform.Find("Text").gameObject;
            tutorSkip = tutorFrame.transform.Find("Skip").gameObject;
            // go to rect components
            overlayRT = gameObject.GetComponent<RectTransform>();
            containerRT = container.GetComponent<RectTransform>();
            clickTargetRT = clickTarget.GetComponent<RectTransform>();
            circleRT = circle.GetComponent<RectTransform>();
            topRT = top.GetComponent<RectTransform>();
            bottomRT = bottom.GetComponent<RectTransform>();
            rightRT = right.GetComponent<RectTransform>();
            leftRT = left.GetComponent<RectTransform>();
            arrowRT = arrow.GetComponent<RectTransform>();
            tutorFrameRT = tutorFrame.GetComponent<RectTransform>();
            tutorRT = tutor.GetComponent<RectTransform>();
            tutorTextRT = text.GetComponent<RectTransform>();
            tutorBubbleFrameRT = bubbleFrame.GetComponent<RectTransform>();
            tutorSkipRT = tutorSkip.GetComponent<RectTransform>();
            tutorTextUI = text.GetComponent<Text>();
            tutorBubbleLayout = bubbleBg.GetComponent<HorizontalOrVerticalLayoutGroup>();
            // _canvas has to be set here, because ScreenPosition divides by its scaleFactor.
            GetParentCanvas(out _canvas);
            Colorize();
            ScaleArrow();
            SetFontSize(fontSize);
            SetTutorScale(tutorScale);
            shape = defaultShape;
        }
    
         /// <summary>
         /// Following a moved target comes before the pulse, so a frame's pulse sizing uses the
         /// refreshed position.
         /// </summary>
         void Update() {
            CheckForMovingTarget();
            AnimatePulse();
        }
    
         void CheckForMovingTarget() {
            if (target != null && PositionAltered()) {
                SetPosition(target, clickTarget);
            }
        }
    
         /// <summary>
         /// Uses the sum of the per-axis distances, not the straight-line distance: a move of (0.1,
         /// 0.05, 0.1) sums to 0.25 and counts as moved, while 0.2 or less does not.
         /// </summary>
         bool PositionAltered() {
            var cachedPosition = target.transform.position;
            var dx = Mathf.Abs(cachedPosition.x - targetCachedPosition.x);
            var dy = Mathf.Abs(cachedPosition.y - targetCachedPosition.y);
            var dz = Mathf.Abs(cachedPosition.z - targetCachedPosition.z);
            return dx + dy + dz > .2f;
        }
    
         /// <summary>
         /// Returns the object's centre in canvas units and, as a side effect, caches its world
         /// position in targetCachedPosition.
         /// </summary>
         Vector2 ScreenPosition(GameObject obj) {
            targetCachedPosition = obj.transform.position;
            if (obj.transform is RectTransform) {
                RectTransform RT = obj.GetComponent<RectTransform>();
                var anchoredPosition = RT.anchoredPosition;
                // Shifts the rect so its transform position sits at the rect centre whatever the
                // pivot, then restores it after conversion; for pivot (0,0) and size 100 by 40 the
                // shift is (50, 20).
                RT.anchoredPosition += new Vector2(RT.rect.width * (.5f - RT.pivot.x), RT.rect.height * (.5f - RT.pivot.y));
                var v = Camera.main.WorldToScreenPoint(obj.transform.position);
                RT.anchoredPosition = anchoredPosition;
                // Screen pixels are divided by the canvas scale factor to get canvas units, in
                // both branches.
                return new Vector2(v.x, v.y)/_canvas.scaleFactor;
            }
            var vec = Camera.main.WorldToScreenPoint(obj.transform.position);
            return new Vector2(vec.x, vec.y)/_canvas.scaleFactor;
        }
    
         void Colorize() {
            circle.GetComponent<Image>().color = color;
            top.GetComponent<Image>().color = color;
            bottom.GetComponent<Image>().color = color;
            left.GetComponent<Image>().color = color;
            right.GetComponent<Image>().color = color;
        }
    
         /// <summary>
         /// Lerps the cutout from dMax down to dimensions over animationTime seconds; with
         /// dimensions 100 and dMax 125, t = 0.5 gives 112.5.
         /// </summary>
         void AnimatePulse () {
            if (animate) {
                var width = Mathf.Lerp(dMax.x, dimensions.x, t);
                var height = Mathf.Lerp(dMax.y, dimensions.y, t);
                // Width and height are taken before t advances, so the last frame sized uses the t
                // from just before it passes 1.
                t += (1 / animationTime) * Time.deltaTime;
                UpdateSquareDimensions(width, height);
                if (t > 1) {
                    t = 0f;
                    animate = false;
                    // The arrow appears only after the pulse has finished, never during it.
                    if (arrowDirection != ArrowDirection.OFF) {
                        ActivateArrow();
                    }
                }
            }
        }
    
         /// <summary>
         /// Both calls overwrite targetCachedPosition, so the cache is left holding clickTarget's
         /// position.
         /// </summary>
         void UpdatePosition() {
                containerRT.anchoredPosition = ScreenPosition(target);
                clickTargetRT.anchoredPosition = ScreenPosition(clickTarget);
        }
    
         void UpdateDimensions (Vector2 dimensions) {
            this.dimensions = dimensions;
            UpdateSquareDimensions(dimensions.x, dimensions.y);
        }
    
         /// <summary>
         /// Makes the cutout 10% larger than the target's rect: 200 by 80 becomes 220 by 88.
         /// </summary>
         void UpdateDimensions (GameObject target) {
            RectTransform targetRT = target.GetComponent<RectTransform>();
            dimensions = new Vector2(targetRT.rect.width, targetRT.rect.height) * 1.1f;
            UpdateSquareDimensions(dimensions.x, dimensions.y);
        }
    
         /// <summary>
         /// Picks the sprite for the current shape, then applies width and height to the container,
         /// circle and side panels; top and bottom are sized in UpdateLayout instead.
         /// </summary>
         void UpdateSquareDimensions(float width, float height) {   
            switch (shape) {
                case Shape.SQUARE:
                    circle.GetComponent<Image>().sprite = images[1];
                    break;
                case Shape.CIRCLE:
                default:
                    // Only the dimensions field is squared to its larger side, while the width and
                    // height passed in are applied as given.
                    var max = Mathf.Max(dimensions.x, dimensions.y);
                    dimensions = new Vector2(max, max);
                    circle.GetComponent<Image>().sprite = images[0];
                    break;
            }
            containerRT.sizeDelta = new Vector2(width, height);
            circleRT.sizeDelta = new Vector2(width, height);
            rightRT.sizeDelta = new Vector2(rightRT.sizeDelta.x, height);
            leftRT.sizeDelta = new Vector2(leftRT.sizeDelta.x, height);
        }
    
         /// <summary>
         /// Sizes the four panels around the container so together they cover the overlay outside
         /// the cutout; it reads the container's offsets and position, so it must run after both
         /// have been set.
         /// </summary>
         void UpdateLayout() {
            var topRectHeight = overlayRT.rect.height - containerRT.offsetMax.y;
            var bottomRectHeight = containerRT.offsetMin.y;
            var rhs = GetCircleCenterRightMargin();
            var lhs = GetCircleCenterLeftMargin();
            // Extra canvas units added to each panel so they overlap and leave no gaps at the
            // edges.
            var fill = 100f;
            topRT.sizeDelta = new Vector2(overlayRT.rect.width + fill, topRectHeight + fill);
            // Top and bottom are children of Circle, so their x is relative to it: overlay width
            // 1000 with container x 300 gives 200.
            topRT.anchoredPosition = new Vector2 (overlayRT.rect.width * .5f - containerRT.anchoredPosition.x, 0);
            bottomRT.sizeDelta = new Vector2(overlayRT.rect.width + fill, bottomRectHeight + fill);
            bottomRT.anchoredPosition = new Vector2 (overlayRT.rect.width * .5f - containerRT.anchoredPosition.x, 0);
            // The right panel spans from the container centre to the overlay's right edge: 1000 −
            // 300 + 100 gives 800.
            rightRT.sizeDelta = new Vector2(rhs + fill, rightRT.sizeDelta.y);
            leftRT.sizeDelta = new Vector2(lhs + fill, leftRT.sizeDelta.y);
        }
    
         float GetCircleCenterRightMargin() {
            return overlayRT.rect.width - containerRT.anchoredPosition.x;
        }
    
         float GetCircleCenterLeftMargin() {
            return containerRT.anchoredPosition.x;
        }
    
         /// <summary>
         /// DOWN, RIGHT, UP and LEFT give 0, 90, 180 and 270 degrees, and the arrow is pushed 15%
         /// of the cutout size along the matching axis.
         /// </summary>
         void RotateArrow() {
            float angle = (int)arrowDirection * 90;
            arrowRT.rotation = Quaternion.Euler(0f, 0f, angle);
            // Even values move the arrow vertically (UP up, others down) and odd ones horizontally
            // (LEFT left, others right); dimensions.y of 100 with UP gives y +15.
            if ((int)arrowDirection % 2 == 0) {
                arrowRT.anchoredPosition = new Vector2(0f, (arrowDirection == ArrowDirection.UP ? 1 : -1) * dimensions.y * .15f);
            } else {
                arrowRT.anchoredPosition = new Vector2((arrowDirection == ArrowDirection.LEFT ? -1 : 1) * dimensions.x * .15f, 0f);
            }
        }
    
         void ScaleArrow() {
            arrowRT.localScale = new Vector3(arrowScale, arrowScale, 1f);
        }
    
         void ActivateArrow() {
            RotateArrow();
            arrow.SetActive(true);
        }
    
         /// <summary>
         /// With a null clickTarget the target doubles as the click target; nothing is resized and
         /// no pulse is started.
         /// </summary>
         public void SetPosition (GameObject target, GameObject clickTarget) {
            this.target = target;
            this.clickTarget = target;
            if (clickTarget != null) this.clickTarget = clickTarget;
            UpdatePosition();
            UpdateLayout();
        }
    
         /// <summary>
         /// Resizes the cutout and relays the panels without restarting the pulse.
         /// </summary>
         public void SetDimensions (Vector2 dimensions) {
            UpdateDimensions(dimensions);
            UpdateLayout();
        }
    
         public void SetColor (Color color) {
            this.color = color;
            Colorize();
        }
    
         public void SetArrowScale (float scale) {
            arrowScale = scale;
            ScaleArrow();
        }
    
         public void SetTutorText(String text){
            tutorTextUI.text = text;
             
        }
    
         public void SetFontSize(int size) {
            tutorTextUI.fontSize = size;
        }
    
         /// <summary>
         /// The frame takes the tutor's own size times scale, and the bubble offset scales too:
         /// (-120, 50) at scale 2 becomes (-240, 100).
         /// </summary>
         public void SetTutorScale(float scale) {
            tutorScale = scale;
            tutorRT.localScale = new Vector3 (scale, scale, 1f);
            tutorFrameRT.sizeDelta = new Vector2(tutorRT.sizeDelta.x*scale, tutorRT.sizeDelta.y*scale);
            tutorBubbleFrameRT.anchoredPosition = new Vector2(bubblePosition.x*tutorScale, bubblePosition.y*tutorScale);
        
        }
    
         /// <summary>
         /// Facing right mirrors the whole frame, and the text and Skip button are mirrored back so
         /// they stay readable.
         /// </summary>
         public void SetTutorParams(String tutorMessage, bool isFacingRight){
            tutorTextUI.text = tutorMessage;
            if(isFacingRight){
                // Places the frame half its width in from the left, or (in the other branch) at
                // the overlay width minus half the frame width: 1000 and 300 give 150 or 850.
                tutorFrameRT.anchoredPosition = new Vector2(tutorFrameRT.sizeDelta.x*0.5f, 0);
                tutorFrameRT.localScale = new Vector3(-1f, 1f, 1f);
                tutorTextRT.localScale = new Vector3(-1f, 1f, 1f);
                tutorSkipRT.localScale = new Vector3(-1f, 1f, 1f);
                tutorBubbleLayout.childAlignment = TextAnchor.UpperRight;
            }else{
                tutorFrameRT.anchoredPosition = new Vector2(overlayRT.rect.width - tutorFrameRT.sizeDelta.x*0.5f, 0);
                tutorFrameRT.localScale = new Vector3(1f, 1f, 1f);
                tutorTextRT.localScale = new Vector3(1f, 1f, 1f);
                tutorSkipRT.localScale = new Vector3(1f, 1f, 1f);
                tutorBubbleLayout.childAlignment = TextAnchor.UpperLeft;
            }
        }
    
         /// <summary>
         /// The order of steps matters: shape is set before sizing so the right sprite is chosen,
         /// the layout runs after both position and size, and dMax is taken from the final
         /// dimensions.
         /// </summary>
         public void Activate (GameObject target, GameObject clickTarget, Vector2 dimensions, ArrowDirection arrowDirection, String tutorMessage, bool isTutorFacingRight, bool isBgActive = false, Shape shape = Shape.DEFAULT) {
            gameObject.SetActive(true);
            neededForOtherTutorialStep = true;
            TutOverlayCanvasGroup.alpha = 1;
            this.target = target;
            this.clickTarget = target;
            if (target != null) {
                if (clickTarget != null) this.clickTarget = clickTarget;
                UpdatePosition();
                // DEFAULT is swapped for the configured defaultShape; with a null target the
                // previous shape is kept.
                this.shape = (shape == Shape.DEFAULT) ? defaultShape : shape;
                if (dimensions != Vector2.zero) {
                    UpdateDimensions(dimensions);
                } else {
                    UpdateDimensions(target);
                }
            } else {
                // A null target collapses the cutout to zero and forces the arrow off.
                UpdateDimensions(Vector2.zero);
                arrowDirection = ArrowDirection.OFF;
            }
            UpdateLayout();
            ChangeBgActive(isBgActive);
            arrow.SetActive(false);
            // Passing DEFAULT keeps the previous direction, which is OFF after either
            // deactivation.
            if (arrowDirection != ArrowDirection.DEFAULT) {
                this.arrowDirection = arrowDirection;
            }
            dMax = this.dimensions * animationExpandFactor;
            animate = true;
            t = 0f;
            SetTutorParams(tutorMessage, isTutorFacingRight);
            
            // Puts the overlay last among its siblings so it is drawn above them.
            overlayRT.SetAsLastSibling();
        }
    
         /// <summary>
         /// The Skip button is shown exactly when the background flag is on.
         /// </summary>
         public void ChangeBgActive(bool isBgActive) {
            this.isBgActive = isBgActive;
            tutorSkip.SetActive(isBgActive);    
        }
    
         /// <summary>
         /// Does nothing if the object is already inactive.
         /// </summary>
         public void Deactivate (){
            if(gameObject.activeSelf){
                isBgActive = false;
                arrowDirection = ArrowDirection.OFF;
                arrow.SetActive(false);
                neededForOtherTutorialStep = false;
                // Poof runs when this half-second tween completes; an Activate in between sets
                // neededForOtherTutorialStep again, so the overlay stays visible.
                LeanTween.value(0f, TutOverlayCanvasGroup.alpha, 0.5f).setEaseOutQuart().setOnComplete(Poof);
            }
         }
    
         /// <summary>
         /// Same state reset as Deactivate, but it hides the overlay at once with no tween.
         /// </summary>
         public void DeactivateInstantly (){
            if(gameObject.activeSelf){
                isBgActive = false;
                arrowDirection = ArrowDirection.OFF;
                arrow.SetActive(false);
                neededForOtherTutorialStep = false;
                Poof();
            }
        }
    
         /// <summary>
         /// Public so it can serve as the tween's completion callback.
         /// </summary>
         public void Poof(){
             if(!neededForOtherTutorialStep)  gameObject.SetActive(false);
         }
    }
    
     /// <summary>
     /// Plays the tutor's "tutoring" animation when an idle timer expires, and starts the next
     /// random wait when EndTutoring is called.
     /// </summary>
     public class Tutor : MonoBehaviour {
    
        Animator animator;
        
         public GameObject overlayGO;
        Overlay overlay;
        
        // Use this for initialization
         void Awake () {
            animator = GetComponent<Animator>();
            overlay = overlayGO.GetComponent<Overlay>();
            // The range is copied once here, so later changes to the overlay's field are not
            // picked up.
            reschedulingTimeRange = overlay.tutorAnimationRange;
            
        }
        Vector2 reschedulingTimeRange;
    
         float tutorIdleAnimationTimer;
        float tutorIdleAnimationFire;
    
         /// <summary>
         /// The timer runs only while a fire time above 0 is set, which first happens after
         /// EndTutoring; once it is reached, StartTutoring is called every frame until the next
         /// reschedule.
         /// </summary>
         void Update(){
            
            if (tutorIdleAnimationFire > 0f)
            {
                tutorIdleAnimationTimer += Time.deltaTime;
                if (tutorIdleAnimationTimer >= tutorIdleAnimationFire)
                {
                    StartTutoring();
                }
            }
            
        }
    
         /// <summary>
         /// Picks a wait between the range's x and y, for example about 7 seconds from (5, 10), and
         /// restarts the count.
         /// </summary>
         void RescheduleIdleAnimation() {
            tutorIdleAnimationFire = UnityEngine.Random.Range(reschedulingTimeRange.x, reschedulingTimeRange.y);
            tutorIdleAnimationTimer = 0f;
        }
        
 
         /// <summary>
         /// Clears the animator flag and starts a new random wait before the idle animation plays
         /// again.
         /// </summary>
         public void EndTutoring(){
            animator.SetBool("tutoring", false);
            RescheduleIdleAnimation();
        }
    
         /// <summary>
         /// Only sets the animator flag; the timer keeps running until EndTutoring resets it.
         /// </summary>
         public void StartTutoring(){
            animator.SetBool("tutoring", true);
        }
    }
}
