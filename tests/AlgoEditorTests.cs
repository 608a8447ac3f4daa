/*
 * The algo editor's logic that loads without WPF: an execution-parameter row's requirement switch,
 * an option row's reset, and the create/update and delete requests the editor sends, recorded by a
 * small INorenApi fake. The editor view model itself (and with it the rows' masks, which the
 * registering constructors set, and the Partc % save path) holds WPF-typed fields and cannot load
 * on .NET 10.
 */
using System.Collections.Generic;
using System.Text;
using AlgoPlugin;
using AlgoPlugin.Store;
using NorenPlugin;
using OmsProtos;
using SoldeNix;
using Xunit;

namespace Tests
{
    [Collection("AlgoPluginStore")]
    public class AlgoEditorTests
    {
        /// <summary>
        /// Records what the plug-in registers and sends; answers nothing.
        /// </summary>
        private class RecordingNorenApi : INorenApi
        {
            public List<(string Key, NorenApiResponse Handler)> Registered = new List<(string, NorenApiResponse)>();
            public List<(string Label, string Key, byte[] Data, byte[] Echo)> Sent = new List<(string, string, byte[], byte[])>();
            public List<(string Label, string[] Keys, byte[] Data)> ElseSent = new List<(string, string[], byte[])>();

            public RequestEndPoint GetRequestEndPoint() => new RequestEndPoint();
            public bool NorenApi_RegisterRequest(string key, NorenApiResponse handler, RequestEndPoint endPoint) { Registered.Add((key, handler)); return true; }
            public bool NorenApi_Subscribe(string key, NorenApiPublish handler, RequestEndPoint endPoint) => true;
            public bool NorenApi_SendRequest(string description, RequestEndPoint endPoint, string key, byte[] data, byte[] echoBack) { Sent.Add((description, key, data, echoBack)); return true; }
            public bool NorenApi_SendElseMessage(string description, RequestEndPoint endPoint, string[] keys, byte[] data, bool wantReply) { ElseSent.Add((description, keys, data)); return true; }
            public void Noren_AddToLog(string msg, string extra) { }
            public string GetUserId() => "DEMO1";
            public string GetBrokerId() => "BRK1";
            public string GetRegionId() => "MUM";
        }

        [Fact]
        public void RequirementSwitchKeepsCheckBoxOptionAndValueInStep()
        {
            // As the registering constructors leave a new row: not required.
            var row = new AlgoChildParams { SelectedOption = "Not Required" };
            Assert.False(row.fieldEnabled);

            row.bIsRequired = true;
            Assert.Equal("Required", row.SelectedOption);
            Assert.True(row.fieldEnabled);

            row.SelectedOption = "Fixed Value";
            row.fieldValue = "12.5";
            Assert.True(row.bIsRequired);

            row.SelectedOption = "Not Required";
            Assert.False(row.bIsRequired);
            Assert.False(row.fieldEnabled);
            Assert.Equal("", row.fieldValue);
        }

        [Fact]
        public void OptionRowResetClearsChoiceAndTextButKeepsItsList()
        {
            var row = new AlgoOptionList("Place Order Event", new List<string> { "Tick", "Timer" })
            {
                SelectedOption = "Timer",
                selectedIndex = 1,
                textValue = "5"
            };

            row.ResetParams();

            Assert.Equal("", row.SelectedOption);
            Assert.Equal(-1, row.selectedIndex);
            Assert.Equal("", row.textValue);
            Assert.Equal("Place Order Event", row.fieldName);
            Assert.Equal(new[] { "Tick", "Timer" }, row.OptionsList);
        }

        [Fact]
        public void AddModAlgoSendsTheDefinitionWithItsNameEchoed()
        {
            var api = new RecordingNorenApi();
            AlgoPluginStore.NorenApi = api;
            var def = new AlgoDefinition { AlgoName = "TWAP_1", FieldSet = "1,0,3", AlgoVariant = 1 };

            AlgoRequestHndler.AddModAlgo(def, true);

            var sent = Assert.Single(api.Sent);
            Assert.Equal("tnCrAlgDef", sent.Key);
            Assert.Equal("Create Algo : TWAP_1", sent.Label);
            Assert.Equal("TWAP_1", Encoding.ASCII.GetString(sent.Echo));
            var back = NorenNORRELIXUtils.ProtoDeSerializer<AlgoDefinition>(sent.Data);
            Assert.Equal("TWAP_1", back.AlgoName);
            Assert.Equal("1,0,3", back.FieldSet);
            Assert.Equal(1, back.AlgoVariant);
            var registered = Assert.Single(api.Registered);
            Assert.Equal("tnCrAlgDef", registered.Key);
            Assert.IsType<NorenApiResponse<AlgoDefinition>>(registered.Handler);
        }

        [Fact]
        public void DeleteAlgoSendsEveryListedVariantOfTheAlgo()
        {
            var api = new RecordingNorenApi();
            AlgoPluginStore.NorenApi = api;
            AlgoPluginStore.ClearTanAlgoMap();
            AlgoPluginStore.AddToAvailAlgoList(new List<string> { "TWAP_2", "TWAP_0", "VWAP_0" }, true);

            AlgoRequestHndler.DeleteAlgo("TWAP");

            Assert.Empty(api.Sent);
            var sent = Assert.Single(api.ElseSent);
            Assert.Equal(new[] { "tnDlAlgDef" }, sent.Keys);
            Assert.Equal(new[] { "TWAP_0", "TWAP_2" }, NorenNORRELIXUtils.ProtoDeSerializer<KeyFields>(sent.Data).Keys);
            AlgoPluginStore.ClearTanAlgoMap();
        }
    }
}
