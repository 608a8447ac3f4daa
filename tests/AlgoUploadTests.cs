/*
 * The basket upload's logic that loads without WPF: a CSV row of either column layout resolved to
 * its scrip and turned into a basket order, a row with an empty quantity refused with a log line
 * and no message box, and the status-bar totals over the rows without a ValidationErr. The upload
 * view model's constructor names the uploader window, and turning the basket into a grid row
 * registers a watch through the order-entry window, so neither runs here: the view model is made
 * without its constructor and a grid row is given the basket's values directly. Validating a row
 * (AlgoDataHelper.ValidateUserInput) names the order-entry window too and cannot run here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using AlgoPlugin;
using NorenPlugin;
using OmsProtos;
using Xunit;

namespace Tests
{
    [Collection("AlgoPluginStore")]
    public class AlgoUploadTests : IDisposable
    {
        /// <summary>
        /// The host's actions, API and scrip database as far as the upload calls them: the scrips
        /// and account below, the logged-in user DEMO1; logs and message boxes are counted.
        /// </summary>
        public class Fake : DispatchProxy
        {
            public static readonly List<ScripData> Scrips = new List<ScripData>
            {
                new ScripData { Exchange = "NSE", Segment = "CM", Token = "2885", TradingSymbol = "RELIANCE-EQ", SymbolName = "RELIANCE", UniqueKey = "INE002A01018", LotSize = 1, TickSize = 0.05, PreciPoints = 2, Multiplier = 1, PriceMultiplier = 1 },
                new ScripData { Exchange = "NSE", Segment = "CM", Token = "11536", TradingSymbol = "TCS-EQ", SymbolName = "TCS", UniqueKey = "INE467B01029", LotSize = 1, TickSize = 0.05, PreciPoints = 2, Multiplier = 1, PriceMultiplier = 1 }
            };

            public List<string> Logs = new List<string>();
            public List<string> DbLookups = new List<string>();
            public int Boxes;

            protected override object Invoke(MethodInfo method, object[] args)
            {
                switch (method.Name)
                {
                    case "AddLog": Logs.Add((string)args[0]); return null;
                    case "NPlugShow_DebugMessage": Logs.Add("DEBUG " + args[0]); return null;
                    case "ShowMessageBox": Boxes++; return null;
                    case "ShowMessageBoxDailog": Boxes++; return 1;
                    case "GetLoggedInUser": return "DEMO1";
                    case "GetBrokerId": return "BRK1";
                    case "GetRegionId": return "MUM";
                    case "NPlug_GetSettings": return args[1];
                    case "GetAccountInfo": return (string)args[0] == "ACC001" ? new AccountInfo { AcctId = "ACC001" } : null;
                    case "GetScripInfoFrmTrdSym": return Scrips.Find(s => s.Exchange == (string)args[0] && s.TradingSymbol == (string)args[1]);
                    case "GetScripInfoFrmUniqueKey": return Scrips.FindAll(s => s.UniqueKey == (string)args[0]);
                    case "GetScripInfo":
                        DbLookups.Add(string.Join("|", args));
                        return Scrips.Find(s => s.Exchange == (string)args[0] && s.SymbolName == (string)args[2]);
                }
                return method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        private const string NewHeader = "Exchange,Segment,ExeVenue,TrdSym,OwnerId,AccountId,BUY/SELL,CustFirm,OrderType,Duration,Qty,Price,Remarks,SoftPrice,AlgoVariant,TarSubId,SenderCompId";
        private const string OldHeader = "Exchange,ExeVenue,Instr,Symbol,OptionType,Strike,ExpDate,OwnerId,AccountId,BUY/SELL,CustFirm,OrderType,Duration,Qty,Price,Remarks,SoftPrice,AlgoVariant,TarSubId,SenderCompId";

        private readonly Fake actions;
        private readonly Fake db;

        public AlgoUploadTests()
        {
            AlgoPluginStore.uftactions = DispatchProxy.Create<IUFTActions, Fake>();
            AlgoPluginStore.NorenApi = DispatchProxy.Create<INorenApi, Fake>();
            AlgoPluginStore.uftDb = DispatchProxy.Create<IUFTDb, Fake>();
            actions = (Fake)(object)AlgoPluginStore.uftactions;
            db = (Fake)(object)AlgoPluginStore.uftDb;

            // TWAP is listed in the variants Aggressive and Passive.
            AlgoPluginStore.ClearTanAlgoMap();
            AlgoPluginStore.AddToAvailAlgoList(new List<string> { "TWAP_0", "TWAP_1" }, true);
        }

        public void Dispose()
        {
            AlgoPluginStore.ClearTanAlgoMap();
        }

        /// <summary>
        /// The view model as its constructor leaves it, with the online users given; the
        /// constructor itself names the uploader window.
        /// </summary>
        private static VMAlgoUpload NewUpload(params string[] onlineUsers)
        {
            var vm = (VMAlgoUpload)RuntimeHelpers.GetUninitializedObject(typeof(VMAlgoUpload));
            vm.PropertyChanged += delegate { };
            typeof(VMAlgoUpload).GetField("onlineUser", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, new ObservableCollection<string>(onlineUsers));
            vm.SqlSearchResMap = new Dictionary<string, ScripData>();
            vm.importItems = new ObservableCollection<AlgoItemData>();
            return vm;
        }

        /// <summary>
        /// The basket of one CSV line, read as the import reads it: the old layout is the one
        /// without a Segment column.
        /// </summary>
        private static AlgoBasketOrderInfo ReadRow(VMAlgoUpload vm, string header, string line, int iRowNum = 2, string strFileName = "TWAP.csv")
        {
            List<string> headers = header.Split(',').ToList();
            return vm.GetAlgoBasketInfo(headers, line.Split(','), "TWAP", strFileName, iRowNum, headers.Contains("Segment") ? 0 : 3);
        }

        /// <summary>
        /// A grid row with the basket's values, as the import gives it before the algo columns.
        /// </summary>
        private static AlgoItemData ToItem(AlgoBasketOrderInfo info)
        {
            return new AlgoItemData
            {
                AlgoName = "TWAP",
                curBluInfo = info,
                OrdQty = info.TotQty.ToString(),
                LinePrice = info.PriceToFill.ToString()
            };
        }

        [Fact]
        public void NewLayoutRowFindsItsScripByTradingSymbolAndBecomesABasketOrder()
        {
            var info = ReadRow(NewUpload("DEMO2"), NewHeader, "NSE,CM,,RELIANCE-EQ,DEMO2,ACC001,BUY,C,LMT,day,100,2950.50,note,,Passive,,");

            Assert.NotNull(info);
            Assert.Equal("2885", info.scripInfo.Token);
            Assert.Equal(100, info.TotQty);
            Assert.Equal(2950.5, info.PriceToFill);
            Assert.Equal("BUY", info.TransType);
            Assert.Equal("DAY", info.OrdDur);
            Assert.Equal("1", info.AlgoVariant);
            var order = Assert.IsType<BasketOrderParams>(info.args);
            Assert.Equal("RELIANCE-EQ", order.TradingSymbol);
            Assert.Equal("B", order.TransType);
            Assert.Equal(295050, order.PriceToFill);
            Assert.Equal("DEMO2", order.LineOwnerUserId);
            Assert.Equal("ACC001", order.AcctId);
            Assert.Equal("BRK1", order.BrokerId);
        }

        [Fact]
        public void OldLayoutRowFindsItsScripInTheScripMaster()
        {
            var info = ReadRow(NewUpload(), OldHeader, "NSE,,EQ,TCS,,,,,ACC001,SELL,C,MKT,DAY,5,,,,,,");

            Assert.NotNull(info);
            Assert.Equal(new[] { "NSE|EQ|TCS|||" }, db.DbLookups);
            Assert.Equal("TCS-EQ", ((BasketOrderParams)info.args).TradingSymbol);
            Assert.Equal("SELL", info.TransType);
            Assert.Equal(0, info.PriceToFill);
            Assert.Equal("DEMO1", ((BasketOrderParams)info.args).LineOwnerUserId);
        }

        [Fact]
        public void RowWithEmptyQuantityIsLoggedAndLeftOutWithoutAMessageBox()
        {
            var info = ReadRow(NewUpload(), NewHeader, "NSE,CM,,RELIANCE-EQ,,ACC001,BUY,C,LMT,DAY,,2950.50,,,,,", 3);

            Assert.Null(info);
            Assert.Contains(actions.Logs, l => l.StartsWith("AlgoImpErr for TWAP.csv at Row: 3") && l.Contains("Qty"));
            // A brace in the file's name is part of the message, not a format item.
            Assert.Null(ReadRow(NewUpload(), NewHeader, "NSE,CM,,RELIANCE-EQ,,ACC001,BUY,C,LMT,DAY,,2950.50,,,,,", 4, "TWAP {1}.csv"));
            Assert.Contains(actions.Logs, l => l.StartsWith("AlgoImpErr for TWAP {1}.csv at Row: 4"));
            Assert.Equal(0, actions.Boxes);
        }

        [Fact]
        public void TotalsCountOnlyValidRowsBySide()
        {
            var vm = NewUpload();
            AlgoItemData buy = ToItem(ReadRow(vm, NewHeader, "NSE,CM,,RELIANCE-EQ,,ACC001,BUY,C,LMT,DAY,100,10,,,,,"));
            AlgoItemData sell = ToItem(ReadRow(vm, NewHeader, "NSE,CM,,TCS-EQ,,ACC001,SELL,C,LMT,DAY,20,50,,,,,"));
            AlgoItemData bad = ToItem(ReadRow(vm, NewHeader, "NSE,CM,,TCS-EQ,,ACC001,BUY,C,LMT,DAY,1000,10,,,,,"));
            bad.ValidationErr = "* Slice Qty is Required";
            vm.importItems = new ObservableCollection<AlgoItemData> { buy, sell, bad };

            typeof(VMAlgoUpload).GetMethod("RefreshStatusbar", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, null);

            Assert.Equal("100", vm.StatusBarBuyQty);
            Assert.Equal(string.Format("{0:N2}", 1000d), vm.StatusBarBuyVal);
            Assert.Equal("20", vm.StatusBarSellQty);
            Assert.Equal(string.Format("{0:N2}", 1000d), vm.StatusBarSellVal);
        }
    }
}
