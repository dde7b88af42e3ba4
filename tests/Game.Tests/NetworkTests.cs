using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Belritia.Crypt;
using Belritia.Network;
using Belritia.Tools;
using CodeStage.AntiCheat.ObscuredTypes;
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
            Play.Fresh();
            string secret = (string)typeof(NetworkManagerAdapter).GetField("encryptionSecret", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            using (HttpListener server = new HttpListener())
            {
                server.Prefixes.Add("http://127.0.0.1:" + port + "/");
                server.Start();
                Task answer = Task.Run(() =>
                {
                    // One request: the form's crypt field holds the encrypted fields; the reply
                    // echoes the player's id as the uid flag.
                    HttpListenerContext context = server.GetContext();
                    string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                    JObject fields = JObject.Parse(Crypt.Decrypt(WebUtility.UrlDecode(form.Substring("crypt=".Length)), secret));
                    string reply = new JObject
                    {
                        ["success"] = true,
                        ["crypt"] = Crypt.Encrypt(new JObject { ["uid"] = fields["id"], ["familySize"] = 3, ["path"] = context.Request.Url.AbsolutePath }.ToString(), secret)
                    }.ToString();
                    byte[] body = System.Text.Encoding.UTF8.GetBytes(reply);
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });

                LoadingOverlay overlay = new GameObject("Loading").AddComponent<LoadingOverlay>();
                NetworkRequests requests = new NetworkRequests(new NetworkManagerAdapter("http://127.0.0.1:" + port + "/api/", overlay));
                JObject response = null;
                requests.RequestsPlayer.Login((reply) => response = reply);

                Play.Until(() => response != null);
                answer.Wait();
                Assert.Equal("/api/player/login", (string)response["path"]);
                Assert.Equal(3, (int)response["familySize"]);
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, ObscuredPrefs.GetString("uid"));
            }
        }
    }
}
