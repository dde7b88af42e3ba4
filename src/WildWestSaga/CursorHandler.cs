/*
 * Spawns cursor effects on a canvas. Each frame it checks Fire1; on a press it places a click
 * animation at the pointer under the canvas with a random rotation. Pointer positions are turned
 * from screen space into the canvas's local space through the canvas camera. Other code reaches
 * the static Instance and calls SpawnBuyParticle, which emits a money particle at the pointer when
 * the pool allows one.
 */
using UnityEngine;

namespace WildWestSaga
{
    /// <summary>
    /// Custom cursor controller class.
    /// </summary>
    public class CursorHandler : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last instance to wake wins; it is null before any Awake.
        /// </summary>
        private static CursorHandler instance;
        public static CursorHandler Instance
        {
            get
            {
                return instance;
            }
        }

        [SerializeField, Tooltip("Canvas to set as parent to objects.")]
        private Canvas canvas;
        [SerializeField, Tooltip("Spritesheet animation to spawn when mouse is down.")]
        private GameObject cursorAnimation;
        [SerializeField]
        private ParticleMoneyPool particleMoney;

        private void Awake()
        {
            instance = this;
            // Gives the pool the canvas transform once, at Awake.
            particleMoney.Initialise(canvas.GetComponent<Transform>());
        }

        private void Update()
        {
            checkInput();
        }

        private Vector2 getMousePosToCanvas()
        {
            Vector2 posInCanvas;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.GetComponent<RectTransform>(),
                                                                    Input.mousePosition,
                                                                    canvas.worldCamera,
                                                                    out posInCanvas);
            return posInCanvas;
        }

        private void checkInput()
        {
            if (Input.GetButtonDown("Fire1"))
            {
                Vector2 posInCanvas = getMousePosToCanvas();

                GameObject newGO = Instantiate(cursorAnimation);
                // Passing false keeps local values, so the anchoredPosition set next is in the
                // canvas's local space.
                newGO.transform.SetParent(canvas.transform, false);
                newGO.GetComponent<RectTransform>().anchoredPosition = posInCanvas;
                newGO.transform.rotation = Quaternion.Euler(0, 0, Random.Range(0, 360f));
            }
        }

        public void SpawnBuyParticle()
        {
            if (particleMoney.CanSpawn())
            {
                Vector2 posInCanvas = getMousePosToCanvas();
                // The pool is given a world position: the canvas-local point goes back through the
                // canvas transform.
                particleMoney.Spawn(canvas.transform.TransformPoint(posInCanvas));
            }
        }
    }
}
