/*
 * Downloads every card image one at a time. StartLoading starts the chain only once, and only when
 * card data exists. Each completion callback marks the current id and starts the next id that is
 * not yet loaded.
 */
using System.Collections.Generic;
using Belritia.ImageDownloader;
using WildWestSaga.SaveLoadData;

namespace WildWestSaga.Cards
{
    public class CardsDownloader
    {
        private HashSet<int> loaded;
        private int currentid;
        private ImageDownloader imgDownloader;

        public CardsDownloader(ImageDownloader newImgDownloader)
        {
            imgDownloader = newImgDownloader;
        }

        public void StartLoading()
        {
            if (GameDataHandler.Instance.CardInfos != null && loaded == null)
            {
                loaded = new HashSet<int>();
                loadNext();
            }
        }

        /// <summary>
        /// Rescans from the start on each call and stops when every id is loaded. Only one download
        /// runs at once, since currentid holds a single id.
        /// </summary>
        private void loadNext()
        {
            foreach (var item in GameDataHandler.Instance.CardInfos)
            {
                if (!loaded.Contains(item.Key))
                {
                    currentid = item.Key;
                    imgDownloader.JustDownload(item.Value.img, onLoaded);
                    break;
                }
            }
        }

        private void onLoaded()
        {
            loaded.Add(currentid);
            loadNext();
        }
    }
}
