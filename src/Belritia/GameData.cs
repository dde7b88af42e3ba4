using System;

namespace Belritia
{
    /// <summary>
    /// One of the studio's games: its name, image and store page.
    /// </summary>
    [Serializable]
    public class GameData
    {
        public string Name;
        public string ImageLink;
        public string storeLink;
    }
}
