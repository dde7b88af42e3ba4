/*
 * Rebuilds the news list: NewsContent holds one title and body, empty by default, and UpdateNews
 * replaces every child of parentT with one prefab copy per entry, passing the texts to its
 * NewsHandler.
 */
using UnityEngine;

namespace WildWestSaga.Profile
{
    [System.Serializable]
    public class NewsContent
    {
        public string Title;
        public string Body;

        public NewsContent()
        {
            Title = string.Empty;
            Body = string.Empty;
        }

        public NewsContent(string newTitle, string newBody)
        {
            Title = newTitle;
            Body = newBody;
        }
    }

    public class NewsController : MonoBehaviour
    {
        [SerializeField]
        private RectTransform parentT;

        [SerializeField]
        private GameObject newsPrefab;

        public void UpdateNews(NewsContent[] newNews)
        {
            //Destroy all first
            foreach (Transform child in parentT)
            {
                // Destroy is carried out at the end of the frame, so the old entries are gone by
                // the next frame.
                Destroy(child.gameObject);
            }

            for (int i = 0; i < newNews.Length; i++)
            {
                GameObject go = Instantiate(newsPrefab);
                go.transform.SetParent(parentT);
                // SetParent keeps world transforms, so the scale is reset to one to match the
                // parent.
                go.transform.localScale = Vector3.one;

                NewsHandler newsHandler = go.GetComponent<NewsHandler>();
                newsHandler.UpdateNews(newNews[i].Title, newNews[i].Body);
            }
        }
    }
}
