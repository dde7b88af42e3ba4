/*
 * Sets this object's Image sprite to an era's background, a sprite named bg_ plus the era number
 * padded to three digits, taken from the main asset bundle. When the bundle isn't loaded yet, the
 * load waits for the bundle's LoadedEvent.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace WildWestSaga
{
    public class BackgroundHandler : MonoBehaviour
    {
        int eraIndex = 0;

        public void ChangeEra(int newEra)
        {
            // Skips only a request for era 0 while already at era 0; any other call reloads, even
            // for the same era.
            if (eraIndex > 0 || eraIndex != newEra)
            {
                eraIndex = newEra;

                if (GameManager.AssetBundleMapHandler.Loaded)
                {
                    loadBackground();
                }
                else
                {
                    // Removing before adding keeps a single subscription when ChangeEra runs
                    // repeatedly before the bundle loads, and the deferred load uses the latest
                    // eraIndex.
                    GameManager.AssetBundleMapHandler.LoadedEvent -= onLoadedBackgrounds;
                    GameManager.AssetBundleMapHandler.LoadedEvent += onLoadedBackgrounds;
                }
            }
        }

        void onLoadedBackgrounds()
        {
            // Unsubscribes first, so each pending request loads only once.
            GameManager.AssetBundleMapHandler.LoadedEvent -= onLoadedBackgrounds;
            loadBackground();
        }

        void loadBackground()
        {
            StringBuilder builder = new StringBuilder(string.Empty);
            builder.Append("bg_");
            
            // Pads to three digits: era 7 gives bg_007, era 42 gives bg_042 and era 123 gives
            // bg_123.
            if (eraIndex < 10)
            {
                builder.Append("00" + eraIndex);
            }
            else if (eraIndex < 100)
            {
                builder.Append("0" + eraIndex);
            }
            else
            {
                builder.Append(eraIndex);
            }

            GetComponent<Image>().sprite = GameManager.AssetBundleMapHandler.MainBundle.LoadAsset<Sprite>(builder.ToString());
        }
    }
}
