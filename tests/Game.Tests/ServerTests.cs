using System;
using Belritia.Network;
using Belritia.Tools;
using GameServer;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WildWestSaga.Network;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The server stand-in answers the game's own request classes.
    /// </summary>
    public class ServerTests
    {
        static NetworkRequests connect(Server server)
        {
            LoadingOverlay overlay = new GameObject("Loading").AddComponent<LoadingOverlay>();
            return new NetworkRequests(new NetworkManagerAdapter(server.Url, overlay));
        }

        static JObject ask(Action<Action<JObject>> request)
        {
            JObject reply = null;
            request(r => reply = r);
            Play.Until(() => reply != null);
            return reply;
        }

        [Fact]
        public void ASaveIsLoadedBackAfterARestart()
        {
            Play.Fresh();
            using (Server server = Server.Start(Application.persistentDataPath))
            {
                PlayerRequests player = connect(server).RequestsPlayer;
                ask(done => player.Save(done, new JObject { ["cityIndex"] = 7, ["username"] = "Ada" }.ToString(), false));
            }
            using (Server server = Server.Start(Application.persistentDataPath))
            {
                PlayerRequests player = connect(server).RequestsPlayer;
                JObject reply = ask(done => player.Load(done));
                Assert.Equal(7, (int)reply["forceLoad"]["cityIndex"]);
                Assert.Equal("Ada", (string)reply["forceLoad"]["username"]);
            }
        }

        [Fact]
        public void TheDailyLoginStreakCountsConsecutiveDaysAndRestartsAfterAGap()
        {
            Play.Fresh();
            using (Server server = Server.Start(Application.persistentDataPath))
            {
                PlayerRequests player = connect(server).RequestsPlayer;
                DateTime day = new DateTime(2030, 3, 1, 12, 0, 0);
                server.Clock = () => day;
                Assert.Equal(1, (int)ask(done => player.Collect(done))["continuousLoginCount"]);
                day = day.AddDays(1);
                Assert.Equal(2, (int)ask(done => player.Collect(done))["continuousLoginCount"]);

                JObject again = ask(done => player.Collect(done));
                Assert.False((bool)again["continuousLogin"]);
                Assert.Equal("2030-03-02", (string)again["collectedOn"]);

                day = day.AddDays(1);
                Assert.Equal(3, (int)ask(done => player.Collect(done))["continuousLoginCount"]);
                day = day.AddDays(2);
                JObject afterGap = ask(done => player.Collect(done));
                Assert.True((bool)afterGap["continuousLogin"]);
                Assert.Equal(1, (int)afterGap["continuousLoginCount"]);
            }
        }

        [Fact]
        public void AVoucherIsGrantedOnceAndRefusedTheSecondTime()
        {
            Play.Fresh();
            using (Server server = Server.Start(Application.persistentDataPath))
            {
                PlayerRequests player = connect(server).RequestsPlayer;
                Assert.Equal(50, (int)ask(done => player.ClaimVoucher(done, "WELCOME50"))["voucherReward"]);
                JObject second = ask(done => player.ClaimVoucher(done, "WELCOME50"));
                Assert.Equal(2, (int)second["voucher_error"]);
                Assert.NotNull(second["redeemed"]);
                Assert.Null(second["voucherReward"]);
                Assert.Equal(1, (int)ask(done => player.ClaimVoucher(done, "NOSUCHCODE"))["voucher_error"]);
                Assert.Equal(3, (int)ask(done => player.ClaimVoucher(done, "OLDTIMER"))["voucher_error"]);
            }
        }
    }
}
