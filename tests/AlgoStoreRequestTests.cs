/*
 * The requests AlgoRequestHndler sends: the key each goes under, the reply type registered under
 * the same key, the message and the echo, recorded by a small INorenApi set into the store.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AlgoPlugin;
using AlgoPlugin.Store;
using NorenPlugin;
using OmsProtos;
using SoldeNix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Both this class and the store tests change the static AlgoPluginStore, so they share one
    /// xUnit collection, which makes xUnit run their tests one after another instead of in
    /// parallel.
    /// </summary>
    [Collection("AlgoPluginStore")]
    public class AlgoStoreRequestTests
    {
        /// <summary>
        /// Records what the plug-in registers, subscribes and sends; answers nothing.
        /// </summary>
        private sealed class RecordingApi : INorenApi
        {
            /// <summary>
            /// Handlers are stored by request key with the indexer, so a second registration under
            /// a key replaces the first. Last() reads this map to check the reply type registered
            /// under a sent key.
            /// </summary>
            public readonly Dictionary<string, NorenApiResponse> Registered = new Dictionary<string, NorenApiResponse>();
            /// <summary>
            /// Publish handlers are stored by subscription key, with the same overwrite on a
            /// repeated key. Nothing is sent when the plug-in subscribes.
            /// </summary>
            public readonly Dictionary<string, NorenApiPublish> Subscribed = new Dictionary<string, NorenApiPublish>();
            /// <summary>
            /// Requests are kept in send order. Else marks entries that came from
            /// NorenApi_SendElseMessage; those carry a null Echo and get one entry per key.
            /// </summary>
            public readonly List<(string Key, byte[] Data, byte[] Echo, bool Else)> Sent = new List<(string, byte[], byte[], bool)>();

            /// <summary>
            /// A fresh empty endpoint each call is enough, since none of the recording methods look
            /// at the endpoint.
            /// </summary>
            public RequestEndPoint GetRequestEndPoint() => new RequestEndPoint();

            /// <summary>
            /// Returning true lets the plug-in carry on as if registration worked.
            /// </summary>
            public bool NorenApi_RegisterRequest(string key, NorenApiResponse handler, RequestEndPoint endPoint)
            {
                Registered[key] = handler;
                return true;
            }

            public bool NorenApi_Subscribe(string key, NorenApiPublish handler, RequestEndPoint endPoint)
            {
                Subscribed[key] = handler;
                return true;
            }

            /// <summary>
            /// The description and endpoint are dropped; only the key, body and echo are checked.
            /// </summary>
            public bool NorenApi_SendRequest(string description, RequestEndPoint endPoint, string key, byte[] data, byte[] echoBack)
            {
                Sent.Add((key, data, echoBack, false));
                return true;
            }

            /// <summary>
            /// Each key gets its own entry with the same body, so the last entry holds the last
            /// key. wantReply is not recorded.
            /// </summary>
            public bool NorenApi_SendElseMessage(string description, RequestEndPoint endPoint, string[] keys, byte[] data, bool wantReply)
            {
                foreach (string key in keys)
                    Sent.Add((key, data, null, true));
                return true;
            }

            /// <summary>
            /// Logging is ignored, so the plug-in's log calls have no effect here.
            /// </summary>
            public void Noren_AddToLog(string msg, string extra) { }
            /// <summary>
            /// Fixed identity values, so any request built from the user, broker or region gets the
            /// same strings in every test.
            /// </summary>
            public string GetUserId() => "DEMO1";
            public string GetBrokerId() => "BRK1";
            public string GetRegionId() => "MUM";
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so Registered, Subscribed and Sent start empty
        /// every time.
        /// </summary>
        private readonly RecordingApi api = new RecordingApi();

        public AlgoStoreRequestTests()
        {
            // Clearing first keeps algos or definitions left by another test in the collection out
            // of these requests.
            AlgoPluginStore.ClearTanAlgoMap();
            // TWAP is listed only as TWAP_0 and TWAP_2. The requests that expand a display name
            // into its variants must therefore send exactly those two keys.
            AlgoPluginStore.AddToAvailAlgoList(new List<string> { "TWAP_0", "TWAP_2" }, true);
            // Setting the store's API sends every AlgoRequestHndler call in this class to the
            // recorder.
            AlgoPluginStore.NorenApi = api;
        }

        /// <summary>
        /// The last request: its key, its message read as T, and that a reply of TReply is read
        /// under the same key.
        /// </summary>
        private (string Key, T Msg, byte[] Echo) Last<T, TReply>() where TReply : ProtoBuf.IExtensible
        {
            // LINQ's Last throws InvalidOperationException when nothing was sent, so a call that
            // sends nothing fails the test here.
            var sent = api.Sent.Last();
            // Else-messages are not paired with a registered reply, so they are refused here and
            // checked by hand, as DeleteAlgo is.
            Assert.False(sent.Else);
            // Registered[key] throws if no reply handler was registered under the sent key. IsType
            // then requires exactly NorenApiResponse<TReply>, not a subclass.
            Assert.IsType<NorenApiResponse<TReply>>(api.Registered[sent.Key]);
            // A request sent with no body comes back as default(T), which is null for these
            // message types. Otherwise the body is deserialised as T.
            return (sent.Key, sent.Data == null ? default : NorenNORRELIXUtils.ProtoDeSerializer<T>(sent.Data), sent.Echo);
        }

        [Fact]
        public void DefinitionRequestsGoOutUnderWireNames()
        {
            AlgoRequestHndler.GetAlgoList();
            var list = Last<KeyFields, KeyFields>();
            Assert.Equal("tnGtAlgDefLst", list.Key);
            // GetAlgoList sends no message body at all.
            Assert.Null(list.Msg);

            AlgoRequestHndler.GetAllAlgoDefValues();
            Assert.Equal("slGtAllAD", Last<Algodetails, Algodetails>().Key);

            AlgoRequestHndler.GetAlgoInfo("TWAP", "Normal");
            var info = Last<KeyFields, AlgoDefinition>();
            Assert.Equal("tnGtAlgDefInf", info.Key);
            // The label "Normal" is turned into variant code 2, so the display name goes out as
            // the wire name TWAP_2.
            Assert.Equal(new[] { "TWAP_2" }, info.Msg.Keys);

            // With false, the name goes out exactly as given, even though NEW_1 is not in the
            // listed algos.
            AlgoRequestHndler.GetAlgoInfo("NEW_1", "", false);
            Assert.Equal(new[] { "NEW_1" }, Last<KeyFields, AlgoDefinition>().Msg.Keys);

            AlgoRequestHndler.GetAlgoInfoAllVar("TWAP", true);
            // Every listed variant of TWAP is sent, in list order.
            Assert.Equal(new[] { "TWAP_0", "TWAP_2" }, Last<KeyFields, AlgoDefinition>().Msg.Keys);

            AlgoRequestHndler.AddModAlgo(new AlgoDefinition { AlgoName = "TWAP_1", FieldSet = "1,0" }, true);
            var addMod = Last<AlgoDefinition, AlgoDefinition>();
            // The echo sent back is the algo name in ASCII, TWAP_1 here.
            Assert.Equal(("tnCrAlgDef", "TWAP_1", "1,0", "TWAP_1"), (addMod.Key, addMod.Msg.AlgoName, addMod.Msg.FieldSet, Encoding.ASCII.GetString(addMod.Echo)));

            AlgoRequestHndler.DeleteAlgo("TWAP");
            var delete = api.Sent.Last();
            // DeleteAlgo uses the else-message path under one key, so it is read straight from
            // Sent.
            Assert.Equal(("tnDlAlgDef", true), (delete.Key, delete.Else));
            // The body names every listed variant of the display name, just like
            // GetAlgoInfoAllVar.
            Assert.Equal(new[] { "TWAP_0", "TWAP_2" }, NorenNORRELIXUtils.ProtoDeSerializer<KeyFields>(delete.Data).Keys);
        }

        [Fact]
        public void ListAndDistributionRequestsGoOutUnderTheirCodes()
        {
            AlgoRequestHndler.GetDistributionNames();
            Assert.Equal("tnGtDisLst", Last<KeyFields, KeyFields>().Key);

            AlgoRequestHndler.GetAlgoConfig();
            Assert.Equal("cfgGetGroup", Last<ConfigData, ConfigData>().Key);

            AlgoRequestHndler.GetIndexList();
            Assert.Equal("tnGtIdxLst", Last<Indexdata, Indexdata>().Key);

            AlgoRequestHndler.GetScripGrps();
            Assert.Equal("nddGtDistGrp", Last<KeyFields, KeyFields>().Key);

            AlgoRequestHndler.CreateDistribution("NIFTY_DAY", "NIFTY50");
            var create = Last<KeyFields, GenAck>();
            Assert.Equal("nddCrtDist", create.Key);
            // The distribution name comes first and the index name second.
            Assert.Equal(new[] { "NIFTY_DAY", "NIFTY50" }, create.Msg.Keys);

            AlgoRequestHndler.SubscribeAlgoDefValues();
            // The subscription key ADB must carry a publish handler typed for Algodetails.
            Assert.IsType<NorenApiPublish<Algodetails>>(api.Subscribed["ADB"]);
        }

        [Fact]
        public void BasketRequestsPickTheirCodeByLineAndChange()
        {
            // One order is reused for every call. Each request must send its trading symbol and
            // algo name through unchanged.
            var order = new BasketOrderParams { TradingSymbol = "SBIN-EQ", Algoexec = new AlgoExecutor { AlgoName = "TWAP_0" } };
            // The local function runs one send and returns the key it went out under, after
            // checking the body and the BasketOrderAck reply type.
            string Code(System.Action send)
            {
                send();
                var last = Last<BasketOrderParams, BasketOrderAck>();
                Assert.Equal(("SBIN-EQ", "TWAP_0"), (last.Msg.TradingSymbol, last.Msg.Algoexec.AlgoName));
                return last.Key;
            }

            // With true a placement goes out as a line; without the flag it goes out as a
            // sub-line.
            Assert.Equal("swPlcAlgoBsktLine", Code(() => AlgoRequestHndler.PlaceAlgoLineUnderLine(order, "TWAP", "1-2", true)));
            Assert.Equal("swPlcAlgoBsktSubLine", Code(() => AlgoRequestHndler.PlaceAlgoLineUnderLine(order, "TWAP", "1-2")));
            // The first flag picks line or sub-line. The second picks a modify key when true and
            // the matching place key when false.
            Assert.Equal("swModBsktLine", Code(() => AlgoRequestHndler.ModifyAlgoLineUnderLine(order, true, true)));
            Assert.Equal("swModBsktSubLine", Code(() => AlgoRequestHndler.ModifyAlgoLineUnderLine(order, false, true)));
            Assert.Equal("swPlcAlgoBsktLine", Code(() => AlgoRequestHndler.ModifyAlgoLineUnderLine(order, true, false)));
            Assert.Equal("swPlcAlgoBsktSubLine", Code(() => AlgoRequestHndler.ModifyAlgoLineUnderLine(order, false, false)));
            // The external variant always uses a modify key; only its flag picks line or sub-line.
            Assert.Equal("swModBsktLine", Code(() => AlgoRequestHndler.ModifyExtAlgoLineUnderLine(order, true, "EXT")));
            Assert.Equal("swModBsktSubLine", Code(() => AlgoRequestHndler.ModifyExtAlgoLineUnderLine(order, false, "EXT")));
            Assert.Equal("swPlcBsktLine", Code(() => AlgoRequestHndler.CreateAlgoLine(order, "TWAP")));
            Assert.Equal("swPlcBsktSubLine", Code(() => AlgoRequestHndler.CreateAlgoUnderLine(order, "TWAP")));
            Assert.Equal("swPlcBsktOrd", Code(() => AlgoRequestHndler.CreateAlgoBasket(order, "TWAP")));
        }

        [Fact]
        public void ExecutorRequestsNameTheBasketAndOnlyPositiveLineIds()
        {
            AlgoRequestHndler.GetAlgoExeStatus("7", "3", "0");
            var status = Last<AlgoExecutor, AlgoExecutor>();
            // Ids are parsed from strings into ulongs. A sub-line id of "0" is left out of the
            // serialised message.
            Assert.Equal(("tnGtAlgExeInf", 7UL, 3UL, false), (status.Key, status.Msg.BasketOrderId, status.Msg.LineOrderId, status.Msg.ShouldSerializeSubLineOrderId()));

            AlgoRequestHndler.GetBLU_AlgoInfo("7", "", "2");
            var info = Last<AlgoExecutor, AlgoExecutor>();
            // An empty line id becomes 0 while the basket and sub-line ids are still parsed.
            Assert.Equal((7UL, 0UL, 2UL), (info.Msg.BasketOrderId, info.Msg.LineOrderId, info.Msg.SubLineOrderId));

            // The basket id is read from curBluInfo and the distribution name from the item
            // itself.
            var item = new AlgoItemData { Distribution = "NIFTY_DAY", curBluInfo = new AlgoBasketOrderInfo { BasketId = "7", LineId = "3", SubLineId = "" } };
            AlgoRequestHndler.GetDistributionInfo(true, item);
            var live = Last<AlgoExecutor, VwapData>();
            Assert.Equal(("tnGtDis", "NIFTY_DAY", 7UL), (live.Key, live.Msg.Distribution, live.Msg.BasketOrderId));
            // With false, the same item goes out under the execution-distribution key, still
            // expecting VwapData back.
            AlgoRequestHndler.GetDistributionInfo(false, item);
            Assert.Equal("tnGtAlgExeDis", Last<AlgoExecutor, VwapData>().Key);
        }
    }
}
