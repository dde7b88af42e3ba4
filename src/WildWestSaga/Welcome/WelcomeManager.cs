/*
 * Runs the loading screen. Awake loads maps and cards, tries to connect the social service, and
 * 0.3 seconds later starts loading the Main scene asynchronously. Update copies the load progress
 * onto the slider. A coroutine replaces the quote text with a random entry every 3.5 seconds until
 * the scene changes.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace WildWestSaga.Welcome
{
    public class WelcomeManager : MonoBehaviour
    {
        [SerializeField]
        private Slider slider;
        public Text quoteText;
        private AsyncOperation loading;

        private readonly string[] quotes =
        {
            "Chewing some tobacco…", "Riding off into the sunset…", "Gold mining by the river…",
            "Entering a grand duel…", "Chatting with Django…", "Finding a bullet for the general…",
            "Running with Cuchillo…", "Saddling your horse…", "Spitting from the window…",
            "Joining the magnificent seven…", "Reaching for your revolver…",
            "Crossing the red river…", "Polishing your spurs…"
        };

        private void Awake()
        {
            this.slider.value = 0;
            GameManager.LoadMaps();
            GameManager.LoadCards();

            try
            {
                // A failed connect is only logged as a warning, so loading goes on.
                Belritia.Social.SocialManager.Instance.Connect(null);
            }
            catch
            {
                Debug.LogWarning("Social didn't start");
            }

            // The scene load starts 0.3 seconds later, called by method name.
            Invoke("loadMain", 0.3f);
        }

        private void Update()
        {
            if (loading != null)
            {
                // The slider shows 0 until loadMain has created the operation.
                this.slider.value = loading.progress;
            }
            else
            {
                this.slider.value = 0;
            }
        }

        private void Start()
        {
            StartTextChange();
        }

        private void loadMain()
        {
            loading = SceneManager.LoadSceneAsync("Main");
        }

        private void StartTextChange()
        {
            StartCoroutine(changeText());
        }

        private IEnumerator changeText()
        {
            // The integer Range excludes its upper bound, so index 0 to 12 of the 13 quotes can be
            // picked, and the same quote can come up twice in a row.
            quoteText.text = quotes[Random.Range(0, quotes.Length)];

            yield return new WaitForSeconds(3.5f);
            
            // Each pass starts a new coroutine and ends, so one chain of quote changes runs at a
            // time.
            StartTextChange();
        }
    }
}
