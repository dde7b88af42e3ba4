using Belritia.Network;
using Belritia.Tools;
using CodeStage.AntiCheat.ObscuredTypes;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WildWestSaga.Network;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests
    {
        [Fact]
        public void AdapterHandsOnTheDecryptedReplyAndAppliesItsFlags()
        {
            // Fresh comes before Start, since the server is handed Application.persistentDataPath.
            Play.Fresh();
            using (Server server = Server.Start(Application.persistentDataPath))
            {
                LoadingOverlay overlay = new GameObject("Loading").AddComponent<LoadingOverlay>();
                NetworkRequests requests = new NetworkRequests(new NetworkManagerAdapter(server.Url, overlay));
                JObject response = null;
                requests.RequestsPlayer.Login((reply) => response = reply);

                // The callback runs on a later frame, so frames are pumped until the reply
                // arrives.
                Play.Until(() => response != null);
                Assert.Equal(0, (int)response["familySize"]);
                Assert.Equal(378, ((JArray)response["cards"]).Count);
                Assert.Equal(1, (int)response["maps"][0]["id"]);
                // The uid the server assigns is eight characters long, and Login keeps it in
                // ObscuredPrefs under "uid".
                Assert.Equal(8, ((string)response["uid"]).Length);
                Assert.Equal((string)response["uid"], ObscuredPrefs.GetString("uid"));

                // A request waiting in the queue keeps its own fields when the next call is made.
                JObject voucher = null;
                // Three calls queued back to back. The voucher call in the middle must still send
                // its own code and get its own reply.
                requests.RequestsPlayer.Login((reply) => { });
                requests.RequestsPlayer.ClaimVoucher((reply) => voucher = reply, "WELCOME50");
                requests.RequestsPlayer.Collect((reply) => { });
                Play.Until(() => voucher != null);
                Assert.Equal(50, (int)voucher["voucherReward"]);
            }
        }
    }
}
