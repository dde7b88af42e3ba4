/*
 * Writes a news title and body into their two text fields, called once per entry by
 * NewsController.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga.Profile
{
    public class NewsHandler : MonoBehaviour
    {
        [SerializeField]
        private Text titleText;

        [SerializeField]
        private Text bodyText;

        public void UpdateNews(string title, string body)
        {
            titleText.text = title;
            bodyText.text = body;
        }
    }
}
