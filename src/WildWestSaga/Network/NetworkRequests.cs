/*
 * Builds the player, store and score request groups around the one NetworkManagerAdapter passed
 * in, so all their calls go through that adapter's shared queue.
 */
using Belritia.Network;
using UnityEngine;
using Belritia.Tools;
using Newtonsoft.Json.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

namespace WildWestSaga.Network
{ 
    public class NetworkRequests
    {
        public NetworkManagerAdapter NetMan { get; private set; }

        public PlayerRequests RequestsPlayer;
        public StoreRequests RequestsStore;
        public ScoreRequests RequestsScore;

        public NetworkRequests(NetworkManagerAdapter newNetMan)
        {
            NetMan = newNetMan;
            RequestsPlayer = new PlayerRequests(NetMan);
            RequestsStore = new StoreRequests(NetMan);
            RequestsScore = new ScoreRequests(NetMan);
        }
    }
}
