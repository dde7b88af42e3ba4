using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Cards
{
    /// <summary>
    /// Flip animation for the card when the player select one.
    /// </summary>
    public class UICard : MonoBehaviour
    {
        public delegate void ClosedAction();

        public ClosedAction cardClosed;

        /// <summary>
        /// Particles reference for the turn animation of the card.
        /// </summary>
        public ParticleSystem particles;

        /// <summary>
        /// Card GO reference for card flipping.
        /// </summary>
        public GameObject Card;

        /// <summary>
        /// Invisible GO over the card to detect the input.
        /// </summary>
        public Button ClickArea;

        private bool _flipped;
        private ParticleSystem.EmissionModule emission;

        /// <summary>
        /// Scale and rotation targets reused by the tweens; zero scale shrinks the card away and
        /// zero rotation shows its face.
        /// </summary>
        private Vector3 zero = new Vector3(0, 0, 0);
        private Vector3 one = new Vector3(1, 1, 1);
        private Quaternion back = Quaternion.Euler(0, 180, 0);

        private void Start()
        {
            ClickArea.onClick.AddListener(OnSelect);

            emission = particles.emission;

            Setup();
        }

        /// <summary>
        /// Resets the card face down with particles on, so a closed card can be shown again for
        /// another pick.
        /// </summary>
        public void Setup()
        {
            emission.enabled = true;

            ClickArea.interactable = true;

            _flipped = false;

            Card.transform.localRotation = back;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// The first click flips the card face up, the second shrinks it away; input stays disabled
        /// while a tween runs so a double click cannot start both.
        /// </summary>
        private void OnSelect()
        {
            ClickArea.interactable = false;
            if (!_flipped)
            {
                emission.enabled = false;

                LeanTween.rotateLocal(Card, zero, 1f).setOnComplete(OnTurn);

                _flipped = true;
            }
            else
            {
                LeanTween.scale(Card, zero, 1f).setOnComplete(OnScale);
            }
        }

        private void OnTurn()
        {
            ClickArea.interactable = true;
        }

        /// <summary>
        /// Scale is restored before hiding so the next Setup shows the card at full size.
        /// </summary>
        private void OnScale()
        {
            Card.transform.localScale = one;
            gameObject.SetActive(false);

            if (cardClosed != null)
            {
                cardClosed();
            }
        }
    }
}
