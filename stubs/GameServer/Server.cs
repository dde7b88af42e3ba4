// Stands in for the game's web server: the player, score, auth, store and dev-tools endpoints of
// Belritia/Network/NetworkManagerAdapter's protocol, and the assets host. Each POST carries one
// form field "crypt" (the request's fields, encrypted with the game's secret); each reply is
// {success, crypt, error} with the reply encrypted the same way. The state (players, accounts,
// maps, orders) is kept in one JSON file in the state folder, so it survives a restart.
//
// Voucher codes this stand-in knows (invented for it), see vouchers below:
//   WELCOME50  50 gold                   PATENTPACK  card pack 1
//   FULLHOUSE  100 gold and card pack 2  OLDTIMER    expired (error 3)
// Store catalogue (real-money gold packs): gold_100, gold_550, gold_1200.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Belritia.Crypt;
using Belritia.Network;
using Newtonsoft.Json.Linq;
using WildWestSaga;
using WildWestSaga.Cards;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        static readonly (string code, int gold, int pack, DateTime expires)[] vouchers =
        {
            ("WELCOME50", 50, -1, new DateTime(2100, 1, 1)),
            ("PATENTPACK", 0, 1, new DateTime(2100, 1, 1)),
            ("FULLHOUSE", 100, 2, new DateTime(2100, 1, 1)),
            ("OLDTIMER", 50, -1, new DateTime(2000, 1, 1)),
        };

        static readonly (int gold, string cost)[] catalogue = { (100, "$0.99"), (550, "$4.99"), (1200, "$9.99") };

        const int AREAS = 2;
        const string DATE = "yyyy-MM-dd HH:mm:ss";

        static readonly string secret = (string)typeof(NetworkManagerAdapter).GetField("encryptionSecret", BindingFlags.NonPublic | BindingFlags.Static).GetRawConstantValue();

        // A blank 1x1 PNG, the body of every asset download.
        static readonly byte[] blank = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        HttpListener listener;
        readonly object gate = new object();
        string file;
        JObject state;
        Dictionary<string, Func<JObject, JObject, JObject>> handlers;

        public string Url { get; private set; }
        public string AssetsUrl { get { return Url + "assets/"; } }

        /// <summary>
        /// The date the daily login and vouchers count with (UTC); tests may move it.
        /// </summary>
        public Func<DateTime> Clock { get; set; } = () => DateTime.UtcNow;

        /// <summary>
        /// The oldest game version served as current; replies to an older one also carry
        /// getLatestVersion. Kept in the state file ("minVersion"), so it can be raised there.
        /// </summary>
        public int MinVersion
        {
            get { return (int?)state["minVersion"] ?? 0; }
            set { state["minVersion"] = value; }
        }

        public static Server Start(string stateFolder)
        {
            Server s = new Server();
            Directory.CreateDirectory(stateFolder);
            s.file = Path.Combine(stateFolder, "gameserver.json");
            s.state = File.Exists(s.file) ? JObject.Parse(File.ReadAllText(s.file)) : new JObject();
            foreach (string part in new[] { "players", "accounts", "links", "orders" })
            {
                if (s.state[part] == null) s.state[part] = new JObject();
            }
            if (s.state["maps"] == null) s.state["maps"] = makeMaps();
            if (s.state["cardsThumbVersion"] == null) s.state["cardsThumbVersion"] = 1;
            s.handlers = s.makeHandlers();

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            s.Url = "http://127.0.0.1:" + port + "/";
            s.listener = new HttpListener();
            s.listener.Prefixes.Add(s.Url);
            s.listener.Start();
            new Thread(s.serve) { IsBackground = true }.Start();
            return s;
        }

        /// <summary>
        /// Stops listening once a request that is being answered has its state written; no
        /// request is answered after.
        /// </summary>
        public void Dispose()
        {
            lock (gate)
            {
                listener.Close();
            }
        }

        void serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] body;
                string type = "application/json";
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                try
                {
                    if (path.StartsWith("assets/"))
                    {
                        body = blank;
                        type = "image/png";
                    }
                    else
                    {
                        string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                        lock (gate)
                        {
                            if (!listener.IsListening)
                            {
                                return;
                            }
                            body = Encoding.UTF8.GetBytes(answer(path, System.Web.HttpUtility.ParseQueryString(form), context.Request.QueryString).ToString());
                            // Written beside the file, then moved into place: an end cut short
                            // leaves the old state, never a broken file.
                            File.WriteAllText(file + ".tmp", state.ToString());
                            File.Move(file + ".tmp", file, true);
                        }
                    }
                }
                catch (Exception e)
                {
                    body = Encoding.UTF8.GetBytes(new JObject { ["success"] = false, ["error"] = e.Message }.ToString());
                }
                try
                {
                    context.Response.ContentType = type;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // The client went away.
                }
            }
        }

        JObject answer(string path, System.Collections.Specialized.NameValueCollection form, System.Collections.Specialized.NameValueCollection query)
        {
            if (path == "dev-tools/load-map-info")
            {
                return loadMapInfo(query["map"]);
            }
            if (path == "dev-tools/save-map-info")
            {
                return saveMapInfo(form["map"], form["data"]);
            }
            if (!handlers.TryGetValue(path, out var handler))
            {
                return refuse("Unknown endpoint: " + path);
            }
            if (form["crypt"] == null)
            {
                return refuse("No crypt field");
            }
            JObject q = JObject.Parse(Crypt.Decrypt(form["crypt"], secret));
            JObject reply = handler(q, player(q));
            if ((int?)q["version"] < MinVersion) reply["getLatestVersion"] = true;
            if (reply["refused"] != null)
            {
                return refuse((string)reply["error"]);
            }
            // Every reply carries the player's family id and parent; the adapter deletes a
            // parent that a reply leaves out. The handler may have signed the request in.
            JObject p = player(q);
            reply["uid"] = p["uid"];
            if (p["parent"] != null) reply["parent"] = p["parent"];
            return new JObject { ["success"] = true, ["crypt"] = Crypt.Encrypt(reply.ToString(), secret), ["error"] = "" };
        }

        static JObject refuse(string error)
        {
            return new JObject { ["success"] = false, ["error"] = error };
        }

        JObject players { get { return (JObject)state["players"]; } }
        JObject links { get { return (JObject)state["links"]; } }
        JArray maps { get { return (JArray)state["maps"]; } }
        string today { get { return Clock().ToString("yyyy-MM-dd"); } }

        /// <summary>
        /// The player a request belongs to: the one its account (belritia, facebook or google)
        /// is linked to, else the device's own.
        /// </summary>
        JObject player(JObject q)
        {
            string key = (string)q["id"];
            foreach (string field in new[] { "belritiaId", "facebookId", "googleId" })
            {
                string value = (string)q[field];
                if (!string.IsNullOrEmpty(value))
                {
                    if (field == "googleId" && links[field + ":" + value] == null) links[field + ":" + value] = key;
                    if (links[field + ":" + value] != null)
                    {
                        key = (string)links[field + ":" + value];
                        break;
                    }
                }
            }
            if (players[key] == null)
            {
                string uid = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(key))).Substring(0, 8);
                players[key] = new JObject { ["key"] = key, ["uid"] = uid, ["username"] = "", ["days"] = new JArray(), ["vouchers"] = new JObject() };
            }
            return (JObject)players[key];
        }

        IEnumerable<JObject> children(JObject p)
        {
            return players.Properties().Select(x => (JObject)x.Value).Where(c => (string)c["parent"] == (string)p["uid"]);
        }

        static int resets(JObject p)
        {
            return p["save"] is JObject save ? (int?)save["resets"] ?? 0 : 0;
        }

        int childResets(JObject p)
        {
            return children(p).Sum(resets);
        }

        /// <summary>
        /// Stores a save; the device it came from holds it.
        /// </summary>
        void store(JObject q, JObject p)
        {
            p["save"] = JObject.Parse((string)q["save"]);
            p["holders"] = new JArray(q["id"]);
        }

        /// <summary>
        /// Whether the device holds the player's latest save: it stored it, or was sent it since
        /// (a load or a sync prompt). A save from any other device is a conflict.
        /// </summary>
        static bool holds(JObject q, JObject p)
        {
            return p["holders"] is JArray holders && holders.Any(d => (string)d == (string)q["id"]);
        }

        static void hold(JObject q, JObject p)
        {
            if (!(p["holders"] is JArray holders)) p["holders"] = holders = new JArray();
            if (!holds(q, p)) holders.Add(q["id"]);
        }

        Dictionary<string, Func<JObject, JObject, JObject>> makeHandlers()
        {
            return new Dictionary<string, Func<JObject, JObject, JObject>>
            {
                ["player/login"] = (q, p) =>
                {
                    if (p["deleteOn"] != null && DateTime.Parse((string)p["deleteOn"], CultureInfo.InvariantCulture) <= Clock())
                    {
                        players.Remove((string)p["key"]);
                        p = player(q);
                    }
                    JObject r = new JObject
                    {
                        ["news"] = news(p),
                        ["maps"] = new JArray(maps.Select(m => gameMap((JObject)m))),
                        ["cards"] = cards(),
                        ["familySize"] = children(p).Count(),
                        ["cardsThumbVersion"] = state["cardsThumbVersion"],
                        ["dailyCards"] = dailyCards(),
                        ["cardsCosts"] = "{\"leader\":30,\"normal\":10,\"precious\":20,\"rare\":40}",
                    };
                    if (p["deleteOn"] != null) r["deleteAccount"] = p["deleteOn"];
                    if ((string)p["username"] != "") r["username"] = p["username"];
                    if (children(p).Any()) r["childCount"] = children(p).Count();
                    return r;
                },
                ["player/collect-daily-login"] = (q, p) =>
                {
                    // days holds the current streak of collected days; a gap starts it again.
                    JArray days = (JArray)p["days"];
                    if (days.Any(d => (string)d == today))
                    {
                        return new JObject { ["continuousLogin"] = false, ["collectedOn"] = today };
                    }
                    if (days.Count > 0 && (string)days.Last != Clock().AddDays(-1).ToString("yyyy-MM-dd"))
                    {
                        days.Clear();
                    }
                    days.Add(today);
                    return new JObject { ["continuousLogin"] = true, ["continuousLoginCount"] = days.Count };
                },
                ["player/save"] = (q, p) =>
                {
                    if (p["save"] != null && !holds(q, p) && (string)q["force"] != "1")
                    {
                        hold(q, p);
                        return new JObject { ["promptSync"] = true, ["latestSave"] = p["save"] };
                    }
                    store(q, p);
                    return new JObject();
                },
                ["player/load"] = (q, p) =>
                {
                    if (p["save"] == null) return new JObject();
                    hold(q, p);
                    return new JObject { ["forceLoad"] = p["save"] };
                },
                ["player/check-user-save"] = (q, p) =>
                {
                    store(q, p);
                    return new JObject();
                },
                ["player/can-reset"] = (q, p) =>
                {
                    store(q, p);
                    // city is the one-based current city, so it is also the index of the next one.
                    int map = int.Parse((string)q["city"]) / GameProgressStatics.CITIES_PER_MAP;
                    if (map >= maps.Count)
                    {
                        return new JObject { ["mapNotAvailable"] = true };
                    }
                    int earned = childResets(p);
                    JObject r = new JObject
                    {
                        ["cardsThumbVersion"] = state["cardsThumbVersion"],
                        ["child_resets"] = earned - ((int?)p["childResetsClaimed"] ?? 0),
                        ["map"] = gameMap((JObject)maps[map]),
                    };
                    p["childResetsClaimed"] = earned;
                    return r;
                },
                ["player/reset"] = (q, p) =>
                {
                    store(q, p);
                    return new JObject();
                },
                ["player/claim-voucher"] = (q, p) =>
                {
                    string code = ((string)q["voucherCode"] ?? "").Trim().ToUpperInvariant();
                    var v = vouchers.FirstOrDefault(x => x.code == code);
                    if (v.code == null) return new JObject { ["voucher_error"] = 1 };
                    if (p["vouchers"][code] != null) return new JObject { ["voucher_error"] = 2, ["redeemed"] = p["vouchers"][code] };
                    if (v.expires <= Clock()) return new JObject { ["voucher_error"] = 3, ["expired"] = v.expires.ToString(DATE) };
                    p["vouchers"][code] = Clock().ToString(DATE);
                    JObject r = new JObject();
                    if (v.gold > 0) r["voucherReward"] = v.gold;
                    if (v.pack >= 0) r["voucherCardReward"] = v.pack;
                    return r;
                },
                ["player/edit-username"] = (q, p) =>
                {
                    string name = ((string)q["username"] ?? "").Trim();
                    if (name == "") return new JObject { ["username_error"] = 1, ["error"] = "The username can not be empty." };
                    if (players.Properties().Any(x => x.Value != p && string.Equals((string)x.Value["username"], name, StringComparison.OrdinalIgnoreCase)))
                    {
                        return new JObject { ["username_error"] = 2, ["error"] = "The username " + name + " is already taken." };
                    }
                    p["username"] = name;
                    return new JObject { ["username"] = name };
                },
                ["player/erase-progress"] = (q, p) =>
                {
                    p["save"] = new JObject { ["username"] = p["username"], ["familySize"] = children(p).Count(), ["Platform"] = q["platform"], ["lastSaveTs"] = Clock().Ticks };
                    p["holders"] = new JArray(q["id"]);
                    p["score"] = 0;
                    ((JArray)p["days"]).Clear();
                    return new JObject { ["progressErased"] = p["save"] };
                },
                ["player/delete-account"] = (q, p) =>
                {
                    p["deleteOn"] = Clock().AddDays(14).ToString(DATE);
                    return new JObject { ["deleteAccount"] = p["deleteOn"] };
                },
                ["player/cancel-delete-account"] = (q, p) =>
                {
                    p.Remove("deleteOn");
                    return new JObject();
                },
                ["player/parent"] = (q, p) =>
                {
                    string uid = ((string)q["parentUid"] ?? "").Trim().ToUpperInvariant();
                    JObject parent = players.Properties().Select(x => (JObject)x.Value).FirstOrDefault(x => (string)x["uid"] == uid);
                    // No unknown parent, no own id, and no loop (the parent may not be one's child).
                    if (parent == null || parent == p || (string)parent["parent"] == (string)p["uid"])
                    {
                        return new JObject { ["error"] = "No family with the id " + uid + "." };
                    }
                    p["parent"] = uid;
                    return new JObject();
                },
                ["player/cancel-parent"] = (q, p) =>
                {
                    p.Remove("parent");
                    return new JObject();
                },
                ["player/check"] = (q, p) =>
                {
                    JObject r = new JObject { ["familySize"] = children(p).Count(), ["child_resets"] = childResets(p) };
                    JObject parent = players.Properties().Select(x => (JObject)x.Value).FirstOrDefault(x => (string)x["uid"] == (string)p["parent"]);
                    if (parent != null)
                    {
                        r["parentFamilySize"] = children(parent).Count();
                        r["parentChildResets"] = childResets(parent);
                    }
                    return r;
                },
                ["score/submit"] = (q, p) =>
                {
                    string text = (string)q["score"];
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out double score))
                    {
                        score = double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                    p["score"] = score;
                    return new JObject { ["rank"] = ranking("score").FindIndex(x => x.p == p) + 1 };
                },
                ["score/fetch"] = (q, p) =>
                {
                    string type = (string)q["rankingType"];
                    var list = ranking(type);
                    int range = int.Parse((string)q["range"]);
                    int target = q["username"] != null
                        ? Math.Max(1, list.FindIndex(x => string.Equals(name(x.p), (string)q["username"], StringComparison.OrdinalIgnoreCase)) + 1)
                        : Math.Max(1, int.Parse((string)q["rank"]));
                    int min = Math.Max(1, target - range), max = Math.Min(list.Count, target + range);
                    JArray users = new JArray();
                    for (int rank = min; rank <= max; rank++)
                    {
                        users.Add(new JObject { ["rank"] = rank, ["username"] = name(list[rank - 1].p), [type] = list[rank - 1].value });
                    }
                    return new JObject { ["rankings"] = new JObject { ["minRank"] = min, ["maxRank"] = max, ["target"] = target, ["users"] = users } };
                },
                ["auth/belritia"] = (q, p) =>
                {
                    JObject account = (JObject)state["accounts"][((string)q["username"] ?? "").Trim().ToLowerInvariant()];
                    if (account == null || (string)account["pass"] != hash((string)q["pass"]))
                    {
                        return new JObject { ["error"] = "Wrong e-mail or password." };
                    }
                    q["belritiaId"] = account["belritiaId"];
                    return new JObject { ["belritiaId"] = account["belritiaId"] };
                },
                ["belritia/create-account"] = (q, p) =>
                {
                    string email = ((string)q["email"] ?? "").Trim().ToLowerInvariant();
                    if (!email.Contains('@') || email.StartsWith("@") || email.EndsWith("@"))
                    {
                        return new JObject { ["error"] = "Please enter a valid e-mail address." };
                    }
                    if (((string)q["pass"] ?? "").Length < 6)
                    {
                        return new JObject { ["error"] = "The password must have at least 6 characters." };
                    }
                    if (state["accounts"][email] != null)
                    {
                        return new JObject { ["error"] = "This e-mail is already registered." };
                    }
                    string id = "B" + (((JObject)state["accounts"]).Count + 1).ToString("D6");
                    state["accounts"][email] = new JObject { ["pass"] = hash((string)q["pass"]), ["belritiaId"] = id };
                    links["belritiaId:" + id] = p["key"];
                    q["belritiaId"] = id;
                    return new JObject { ["belritiaId"] = id };
                },
                ["auth/forgot-password"] = (q, p) =>
                {
                    // No mail is sent; an unknown e-mail is refused.
                    if (state["accounts"][((string)q["email"] ?? "").Trim().ToLowerInvariant()] == null)
                    {
                        return new JObject { ["error"] = "No account is registered with this e-mail." };
                    }
                    return new JObject();
                },
                ["auth/facebook"] = (q, p) =>
                {
                    string fb = (string)q["fbUid"];
                    if (string.IsNullOrEmpty(fb)) return new JObject { ["error"] = "Facebook login failed." };
                    if (links["facebookId:" + fb] == null) links["facebookId:" + fb] = p["key"];
                    q["facebookId"] = fb;
                    return new JObject();
                },
                ["store/item-list"] = (q, p) => new JObject
                {
                    ["items"] = new JArray(catalogue.Select(x => new JObject
                    {
                        ["id"] = "gold_" + x.gold, ["title"] = x.gold + " Gold", ["description"] = "A sack of " + x.gold + " gold coins", ["cost"] = x.cost,
                    })),
                },
                ["store/request-order"] = (q, p) =>
                {
                    if (!catalogue.Any(x => "gold_" + x.gold == (string)q["productId"]))
                    {
                        return new JObject { ["refused"] = true, ["error"] = "Unknown product " + q["productId"] };
                    }
                    return new JObject { ["orderId"] = order(p, q, false) };
                },
                ["store/finalize-order"] = (q, p) =>
                {
                    JObject o = (JObject)state["orders"][(string)q["orderId"] ?? ""];
                    if (o == null || (string)o["player"] != (string)p["key"] || o["finalized"] != null)
                    {
                        return new JObject { ["refused"] = true, ["error"] = "Unknown order " + q["orderId"] };
                    }
                    // Only a paid order grants its gold.
                    o["finalized"] = Clock().ToString(DATE);
                    o["paid"] = (string)q["success"] == "1";
                    if (!(bool)o["paid"]) return new JObject();
                    return new JObject { ["gold"] = int.Parse(((string)o["productId"]).Substring(5)) };
                },
                ["player/order"] = (q, p) => new JObject { ["orderId"] = order(p, q, true) },
                ["store/inventory"] = (q, p) => new JObject
                {
                    ["items"] = new JArray(((JObject)state["orders"]).Properties().Where(x => (string)x.Value["player"] == (string)p["key"])
                        .Select(x => new JObject { ["orderId"] = x.Name, ["productId"] = x.Value["productId"], ["paid"] = x.Value["paid"] })),
                },
            };
        }

        string order(JObject p, JObject q, bool platform)
        {
            JObject orders = (JObject)state["orders"];
            string id = "O" + (orders.Count + 1).ToString("D6");
            orders[id] = new JObject { ["player"] = p["key"], ["productId"] = q["productId"], ["transactionId"] = platform ? q["transactionId"] : null, ["paid"] = false };
            return id;
        }

        static string hash(string pass)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(pass ?? "")));
        }

        static string name(JObject p)
        {
            return (string)p["username"] != "" ? (string)p["username"] : "Pioneer " + p["uid"];
        }

        /// <summary>
        /// Players who have submitted a score, best first, by the given value.
        /// </summary>
        List<(JObject p, double value)> ranking(string type)
        {
            return players.Properties().Select(x => (JObject)x.Value).Where(x => x["score"] != null)
                .Select(x => (p: x, value: type == "resets" ? resets(x) : type == "familyResets" ? childResets(x) : (double)x["score"]))
                .OrderByDescending(x => x.value).ThenBy(x => (string)x.p["uid"]).ToList();
        }

        JArray news(JObject p)
        {
            var best = ranking("score").FirstOrDefault();
            return new JArray
            {
                new JObject { ["Title"] = "Howdy, " + name(p) + "!", ["Body"] = players.Count + " pioneers have gone West so far, with " + players.Properties().Sum(x => resets((JObject)x.Value)) + " resets between them." },
                new JObject { ["Title"] = "Richest pioneer", ["Body"] = best.p == null ? "Nobody has made a fortune yet." : name(best.p) + " leads with $" + best.value.ToString("N0", CultureInfo.InvariantCulture) + "." },
            };
        }

        /// <summary>
        /// The day's four shop offers: a Leader, an Iron, a Silver and a Diamond card, of
        /// businesses that turn with the day.
        /// </summary>
        JObject dailyCards()
        {
            int d = Clock().DayOfYear;
            JObject cards = new JObject();
            string[] keys = { "leader", "normal", "precious", "rare" };
            int[] qualities = { 0, 1, 4, 6 };
            for (int i = 0; i < keys.Length; i++)
            {
                cards[keys[i]] = (8 * ((d + 5 * i) % 20) + qualities[i] + 1).ToString();
            }
            return new JObject { ["day"] = today, ["cards"] = cards };
        }

        /// <summary>
        /// One card per id the game knows: 168 single cards, then the triple cards up to 378.
        /// </summary>
        static JArray cards()
        {
            JArray list = new JArray();
            for (int id = 1; id <= 378; id++)
            {
                string cardName = CardsBoostManager.IsTripleCard(id) ? "Triple " + (id - 168) : CardsBoostManager.GetCardType(id) + " " + CardsBoostManager.GetCardQuality(id);
                list.Add(new JObject { ["id"] = id, ["name"] = cardName, ["img"] = "Images/Cards/" + id.ToString("D3") + ".jpg" });
            }
            return list;
        }

        /// <summary>
        /// The maps of two areas, 15 cities each along a winding trail; every sixth city is an
        /// outlaw camp and an area's last city is the boss.
        /// </summary>
        static JArray makeMaps()
        {
            JArray list = new JArray();
            for (int m = 0; m < AREAS * GameProgressStatics.MAPS_PER_AREA; m++)
            {
                JObject cities = new JObject();
                for (int j = 0; j < GameProgressStatics.CITIES_PER_MAP; j++)
                {
                    int no = m * GameProgressStatics.CITIES_PER_MAP + j + 1;
                    int type = j == 14 && (m + 1) % GameProgressStatics.MAPS_PER_AREA == 0 ? 3 : (j + 1) % 6 == 0 ? 2 : 1;
                    cities[no.ToString()] = new JObject
                    {
                        ["Position"] = new JObject { ["x"] = -700 + j * 100, ["y"] = (int)(300 * Math.Sin(j * 0.9 + m)) },
                        ["CityType"] = type,
                        ["SettlerPercent"] = new[] { 0f, 0.1f, 0.5f, 0.8f }[type],
                        ["TargetMultiplier"] = (5 + no / 3) * type,
                        ["CityName"] = new[] { "", "Town", "Outlaw Camp", "Hideout" }[type] + " " + no,
                        ["Tint"] = "FFFFFF",
                    };
                }
                list.Add(new JObject { ["id"] = m + 1, ["img"] = "Images/Maps/" + (m + 1).ToString("D3") + ".png", ["name"] = "Map " + (m + 1), ["cities"] = cities });
            }
            return list;
        }

        static JObject gameMap(JObject map)
        {
            return new JObject { ["id"] = map["id"], ["img"] = map["img"], ["cities"] = map["cities"] };
        }

        JObject loadMapInfo(string number)
        {
            if (!int.TryParse(number, out int n) || n < 1 || n > maps.Count)
            {
                return refuse("No map " + number);
            }
            JObject map = (JObject)maps[n - 1];
            JObject cities = new JObject();
            foreach (JProperty c in ((JObject)map["cities"]).Properties())
            {
                cities[c.Name] = new JObject { ["id"] = c.Name, ["x"] = c.Value["Position"]["x"], ["y"] = c.Value["Position"]["y"], ["tint"] = c.Value["Tint"] };
            }
            // The map editor downloads the image from the address as given, so it is a full one.
            return new JObject { ["success"] = true, ["map"] = new JObject { ["img"] = AssetsUrl + map["img"], ["name"] = map["name"], ["cities"] = cities } };
        }

        JObject saveMapInfo(string number, string data)
        {
            if (!int.TryParse(number, out int n) || n < 1 || n > maps.Count || data == null)
            {
                return refuse("No map " + number);
            }
            JObject cities = (JObject)maps[n - 1]["cities"];
            foreach (JToken c in JArray.Parse(data))
            {
                JToken city = cities[(string)c["id"]];
                if (city == null) continue;
                city["Position"] = new JObject { ["x"] = int.Parse((string)c["x"]), ["y"] = int.Parse((string)c["y"]) };
                city["Tint"] = c["tint"];
            }
            return new JObject { ["success"] = true };
        }
    }
}
