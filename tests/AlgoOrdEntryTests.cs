/*
 * The order entry's logic that runs without WPF: the executor FillExecutionParam has
 * FillChildParams build from a line and its algo's FieldSet, the per-field checks ValidateUserInput
 * runs, AlgoItemData's Copy and Reset, the lot rounding behind the percentage fields, a line split
 * per venue, an external algo's .algo layout parsed and its values read back, and a reply's
 * failure code read.
 * FillExecutionParam, ValidateUserInput, FillExtExecutionParam and the view model name the window
 * or its view model, whose types need WPF, so they are reached through the helpers they call.
 * Private members are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using AlgoPlugin;
using AlgoPlugin.Store;
using NorenPlugin;
using OmsProtos;
using Xunit;
using static NorenPlugin.ApiConstants;

namespace Tests
{
    /// <summary>
    /// Each test runs against the static AlgoPluginStore. The constructor installs a FakeActions as
    /// its uftactions and Dispose clears it again, so the xUnit collection attribute keeps these
    /// tests from running in parallel with other classes that share the store. Most tests build an
    /// AlgoItemData and a definition, pass them to the static AlgoDataHelper or to the store's
    /// algoHndl, and compare the result with figures worked out by hand for the two scrips. Call
    /// reaches private members by name and exact parameter types. Any message the code under test
    /// shows, logs or toasts ends up in one list, which the tests read back.
    /// </summary>
    [Collection("AlgoPluginStore")]
    public class AlgoOrdEntryTests : IDisposable
    {
        /// <summary>
        /// The terminal's actions as these tests need them: the logged-in user, defaults for every
        /// setting, and the log kept.
        /// </summary>
        private sealed class FakeActions : IUFTActions
        {
            /// <summary>
            /// Collects every shown, logged or toasted message and every debug exception message,
            /// in call order.
            /// </summary>
            public readonly List<string> Log = new List<string>();

            /// <summary>
            /// Box captions and icons are dropped, so a test matching on text cannot tell a message
            /// box from a log entry or a toast.
            /// </summary>
            public void ShowMessageBox(object owner, string caption, string text, IconType icon = IconType.None) => Log.Add(text);
            public int ShowMessageBoxDailog(object owner, string caption, string text, MsgBoxButtons buttons) => 0;
            public string GetApplicationAppDataPath() => "";
            public void AddLog(string msg, string category = "", LogMsgType type = LogMsgType.Log) => Log.Add(msg);
            public void ShowToastMessage(string msg, int level = 0, bool bAutoHide = true) => Log.Add(msg);
            public void NPlugShow_DebugMessage(Exception ex) => Log.Add(ex.Message);
            /// <summary>
            /// Every setting reads as the default the caller passes, and saving does nothing, so no
            /// test depends on stored preferences.
            /// </summary>
            public T NPlug_GetSettings<T>(string key, T defValue) => defValue;
            public void NPlug_SaveSettings<T>(string key, T value, T defValue) { }
            /// <summary>
            /// Reset(true) takes its default user from here; ResetOfTheParentAlsoClearsTheLine
            /// expects this name back.
            /// </summary>
            public string GetLoggedInUser() => "DEMO1";
            public ObservableCollection<string> GetOnlineUsers() => new ObservableCollection<string>();
            public List<string> GetOrderTypes() => new List<string>();
            public List<string> GetEnabledExchange() => new List<string>();
            public bool IsRoleEnabled(string role) => false;
            public object GetWatchProperty(string watchKey, string property, DataType type) => null;
            public void AddWatchFromPlugin(object listener, string exch, string token, int owner, bool bPluginWatch) { }
            public void RemoveWatchFromPlugin(string exch, string token, int owner, bool bPluginWatch) { }
            public List<ScripData> GetScripInfoFrmUniqueKey(string uniqueKey) => new List<ScripData>();
            public ScripData GetScripInfoFrmTrdSym(string exch, string tradingSymbol) => null;
            public AccountInfo GetAccountInfo(string acctId) => null;
            public bool IsSenderCompoIdIsValid(string senderCompId) => false;
            public void InvokeWindow(object win, bool bModal, params object[] args) { }
            public void AddToDocumentGroup(object panel, string name) { }
            public void algoPlugin_SubmitCallBack(AlgoExecutor executor, object args) { }
            public void algoPlugin_Accept_FIXWO(string basketId) { }
        }

        /// <summary>
        /// Both static and instance, public and private members, so Call finds helpers whatever
        /// their access.
        /// </summary>
        private const BindingFlags AnyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        /// <summary>
        /// A fresh fake for each test, because xUnit builds a new instance of the class for every
        /// test.
        /// </summary>
        private readonly FakeActions actions = new FakeActions();

        /// <summary>
        /// A cash scrip priced in paisa, and a derivative traded in lots of 50.
        /// </summary>
        private static readonly ScripData cash = new ScripData { Exchange = "NSE", Segment = "CM", Token = "2885", TradingSymbol = "RELIANCE-EQ", UniqueKey = "INE002A01018", LotSize = 1, TickSize = 0.05, PreciPoints = 2, Multiplier = 1, PriceMultiplier = 1 };
        private static readonly ScripData lots = new ScripData { Exchange = "NFO", Segment = "FO", Token = "43210", TradingSymbol = "NIFTY-FUT", LotSize = 50, TickSize = 0.05, PreciPoints = 2, Multiplier = 1, PriceMultiplier = 1 };

        /// <summary>
        /// Runs before each test.
        /// </summary>
        public AlgoOrdEntryTests()
        {
            AlgoPluginStore.uftactions = actions;
            // The NFO setting goes in before the lot-scrip tests. Quantities typed for the NFO
            // scrip below are then expected back multiplied by its lot size of 50.
            ExchangePref.SetExchLoggedInLots("NFO", true);
        }

        /// <summary>
        /// Clears the store's hook so no later test sees this fake or its log.
        /// </summary>
        public void Dispose()
        {
            AlgoPluginStore.uftactions = null;
        }

        /// <summary>
        /// Calls the member of that name and parameter types on target, or on the type target is.
        /// </summary>
        private static object Call(object target, string name, Type[] types, params object[] args)
        {
            // A Type argument means a static member; any other object means an instance member of
            // its runtime type.
            Type type = target as Type ?? target.GetType();
            // Passing the exact parameter types picks one overload. A null instance is used for
            // static calls.
            return type.GetMethod(name, AnyMember, null, types, null).Invoke(target is Type ? null : target, args);
        }

        /// <summary>
        /// A definition whose FieldSet marks the given slots, every other slot "0" (left out).
        /// </summary>
        private static AlgoDefinition Definition(params (OMSAlgoParams Slot, string Flag)[] slots)
        {
            // One "0" per execution-parameter slot. The tests use "1" for a required slot and "3"
            // for an optional one.
            var fieldSet = Enumerable.Repeat("0", AlgoConstant.MAX_EXE_PARAMS).ToArray();
            foreach (var (slot, flag) in slots)
                fieldSet[(int)slot] = flag;
            // The slots are joined with commas, which is the form FieldSet.Split(',') reads back.
            return new AlgoDefinition { AlgoName = "TWAP_0", FieldSet = string.Join(",", fieldSet) };
        }

        /// <summary>
        /// Builds an executor from a line. It asserts that FillChildParams returned true, so a
        /// refused fill fails the test here and not in a later assertion.
        /// </summary>
        private static AlgoExecutor Executor(AlgoItemData item, ScripData scrip, AlgoDefinition algoDef)
        {
            var algoExe = new AlgoExecutor();
            string errPrefix = "";
            Assert.True(AlgoDataHelper.FillChildParams(item, algoExe, scrip, algoDef, ref errPrefix));
            return algoExe;
        }

        /// <summary>
        /// The errors IsExeParamValid, as ValidateUserInput runs it for one field, adds.
        /// </summary>
        private static List<string> FieldErrors(AlgoDefinition algoDef, OMSAlgoParams slot, string value, AlgoConstant.extFieldDataType dataType, string label)
        {
            var errors = new List<string>();
            // Always checks against the cash scrip, so its 0.05 tick is the step for price checks.
            AlgoDataHelper.IsExeParamValid(algoDef.FieldSet.Split(','), (int)slot, value, errors, dataType, cash, label);
            return errors;
        }

        /// <summary>
        /// Copies of a split line, as the multi-venue splitter makes them.
        /// </summary>
        private static AlgoItemData Split(AlgoItemData parent, double dPerc, long lBase, string strVenue, long lUnAloc)
        {
            // Creates the splitter without running any constructor. The method is only used to
            // produce a copy.
            object splitter = RuntimeHelpers.GetUninitializedObject(typeof(MultiSplitterVm));
            return (AlgoItemData)Call(splitter, "GetAlgoItemDataCopy", new[] { typeof(AlgoItemData), typeof(double), typeof(long), typeof(string), typeof(long) },
                parent, dPerc, lBase, strVenue, lUnAloc);
        }

        /// <summary>
        /// Runs the store's layout parser on the given lines under the algo name "Iceberg". The
        /// list goes to a ref parameter, so MakeByRefType selects the method; the list written back
        /// is not read.
        /// </summary>
        private static List<AlgoExtParams> ParseLayout(params string[] lines)
        {
            return (List<AlgoExtParams>)Call(AlgoPluginStore.algoHndl, "FormAlgoExeFromFileData", new[] { typeof(List<string>).MakeByRefType(), typeof(string) }, lines.ToList(), "Iceberg");
        }

        [Fact]
        public void ExecutorPricesGoInPaisaAndQuantitiesInUnitsOfTheLots()
        {
            var item = new AlgoItemData { BasePrice = "101.25", SliceQty = "2", MaxOrdQty = "3" };

            // BasePrice is required, SliceQty is required and MaxOrdQty is optional. An optional
            // slot is still sent when the line has a value for it.
            AlgoExecutor algoExe = Executor(item, lots, Definition((OMSAlgoParams.BasePrice, "1"), (OMSAlgoParams.SliceQty, "1"), (OMSAlgoParams.MaxOrdQty, "3")));

            // 101.25 × 100 = 10125 paisa; 2 lots × 50 = 100; 3 lots × 50 = 150.
            Assert.Equal((10125L, 100L, 150L), (algoExe.BasePrice, algoExe.QtyToFill, algoExe.MaxOrdQty));
        }

        [Fact]
        public void ExecutorLeavesOutFieldsTheDefinitionExcludes()
        {
            var item = new AlgoItemData { BasePrice = "101.25", SliceQty = "2" };

            // BasePrice is given on the line but its slot stays "0", so it must not reach the
            // executor.
            AlgoExecutor algoExe = Executor(item, cash, Definition((OMSAlgoParams.SliceQty, "3")));

            // The ShouldSerialize results show which fields the executor will send.
            Assert.False(algoExe.ShouldSerializeBasePrice());
            Assert.True(algoExe.ShouldSerializeQtyToFill());
        }

        [Fact]
        public void ExecutorTimesAreTodaysTimeOfDayInUnixSeconds()
        {
            // A date three days back tests that only the time of day, 10:30, is kept.
            var item = new AlgoItemData { StartTime = DateTime.Today.AddDays(-3).AddHours(10.5) };

            AlgoExecutor algoExe = Executor(item, cash, Definition((OMSAlgoParams.StartTime, "1"), (OMSAlgoParams.EndTime, "3")));

            // Expected value: today's 10:30 local time as Unix seconds.
            Assert.Equal((ulong)new DateTimeOffset(DateTime.Today.AddHours(10.5)).ToUnixTimeSeconds(), algoExe.StartTime);
            // EndTime is optional and left unset on the line, so it is not sent.
            Assert.False(algoExe.ShouldSerializeEndTime());
        }

        [Fact]
        public void ExecutorPriceBandsAreTheFilledOnesInPaisa()
        {
            // Band 2 has an empty percentage. Band 3 has only a lower price.
            var item = new AlgoItemData { FrmPrice1 = "100", ToPrice1 = "101.5", Perc1 = "10", FrmPrice2 = "98", ToPrice2 = "99", Perc2 = "", FrmPrice3 = "97" };

            AlgoExecutor algoExe = Executor(item, cash, Definition((OMSAlgoParams.PriceBand, "3")));

            // Band 1 becomes (10000, 10150, 10) in paisa. Band 2 keeps its prices and reads its
            // empty percentage as 0. Band 3 is dropped.
            Assert.Equal(new[] { (10000L, 10150L, 10.0), (9800L, 9900L, 0.0) }, algoExe.PriceBands.Select(b => (b.Low, b.High, b.Perc)));
        }

        [Fact]
        public void ValidationReportsARequiredFieldLeftEmpty()
        {
            List<string> errors = FieldErrors(Definition((OMSAlgoParams.BasePrice, "1")), OMSAlgoParams.BasePrice, "", AlgoConstant.extFieldDataType.Price, "Base Price");

            Assert.Equal(new[] { "Base Price is Required!" }, errors);
        }

        [Fact]
        public void ValidationPassesAnOptionalFieldLeftEmpty()
        {
            List<string> errors = FieldErrors(Definition((OMSAlgoParams.BasePrice, "3")), OMSAlgoParams.BasePrice, "", AlgoConstant.extFieldDataType.Price, "Base Price");

            Assert.Empty(errors);
        }

        [Fact]
        public void ValidationReportsAPriceOffTheTick()
        {
            // 101.23 is not a multiple of 0.05: the nearest ticks are 101.20 and 101.25.
            List<string> errors = FieldErrors(Definition((OMSAlgoParams.BasePrice, "1")), OMSAlgoParams.BasePrice, "101.23", AlgoConstant.extFieldDataType.Price, "Base Price");

            Assert.Equal(new[] { "Base Price: 101.23 should be multiple of TickSize: 0.05" }, errors);
        }

        [Fact]
        public void CopySkipsPovSliceQtyAndPausePriceWhenAsked()
        {
            var from = new AlgoItemData { PovPerc = "5", SliceQty = "7", PausePrice = "99.5", DiscQtyPerc = "10" };
            var to = new AlgoItemData();

            // The second, fourth and seventh flags are set. PovPerc, SliceQty and PausePrice stay
            // null while DiscQtyPerc is still copied.
            to.Copy(from, false, true, false, true, 0, true);

            Assert.Equal(new string[] { null, null, null, "10" }, new[] { to.PovPerc, to.SliceQty, to.PausePrice, to.DiscQtyPerc });
        }

        [Fact]
        public void CopyTakesPovSliceQtyAndPausePriceOtherwise()
        {
            var from = new AlgoItemData { PovPerc = "5", SliceQty = "7", PausePrice = "99.5" };
            var to = new AlgoItemData();

            to.Copy(from, false, false, false, false, 0, false);

            Assert.Equal(new[] { "5", "7", "99.5" }, new[] { to.PovPerc, to.SliceQty, to.PausePrice });
        }

        [Fact]
        public void CopyKeepsTheLinesPauseQtyUnderAPauseOffset()
        {
            var from = new AlgoItemData { PauseOrdQty = "40" };
            var to = new AlgoItemData { PauseOrdQty = "25" };

            // A pause offset of 2 leaves the target's own PauseOrdQty of 25 in place of the
            // source's 40.
            to.Copy(from, false, false, false, false, 2, false);

            Assert.Equal("25", to.PauseOrdQty);
        }

        [Fact]
        public void CopySharesTheSoftPriceAndVariantOnlyWhenAsked()
        {
            var from = new AlgoItemData { SoftPrice = "101", selectedExeType = "Passive" };
            var to = new AlgoItemData { SoftPrice = "99", selectedExeType = "Aggressive" };

            // With the first and third flags false, the target keeps its own soft price and
            // execution variant.
            to.Copy(from, false, false, false, false, 0, false);
            Assert.Equal(("99", "Aggressive"), (to.SoftPrice, to.selectedExeType));
            // With both flags set, both values come from the source.
            to.Copy(from, true, false, true, false, 0, false);
            Assert.Equal(("101", "Passive"), (to.SoftPrice, to.selectedExeType));
        }

        [Fact]
        public void ResetClearsTheAlgoParamsAndKeepsTheLine()
        {
            var blu = new AlgoBasketOrderInfo();
            // The line holds order fields (OrdQty, SoftPrice), algo fields (SliceQty, PovPerc,
            // PriceUpDown2) and a basket entry.
            var item = new AlgoItemData { OrdQty = "500", SoftPrice = "101", SliceQty = "50", PovPerc = "5", PriceUpDown2 = true, curBluInfo = blu };

            item.Reset(false);

            // The algo fields go back to empty or false, while the quantity and soft price
            // survive.
            Assert.Equal(("500", "101", "", "", false), (item.OrdQty, item.SoftPrice, item.SliceQty, item.PovPerc, item.PriceUpDown2));
            Assert.Same(blu, item.curBluInfo);
        }

        [Fact]
        public void ResetOfTheParentAlsoClearsTheLine()
        {
            var item = new AlgoItemData { OrdQty = "500", SoftPrice = "101", selectedUser = "DEMO2", selectedExeType = "Passive", curBluInfo = new AlgoBasketOrderInfo() };

            item.Reset(true);

            // A parent reset sets quantity to "0", clears the price, sets the user back to the
            // fake's logged-in user and sets the variant to "Normal".
            Assert.Equal(("0", "", "DEMO1", "Normal"), (item.OrdQty, item.SoftPrice, item.selectedUser, item.selectedExeType));
            Assert.Null(item.curBluInfo);
        }

        [Fact]
        public void PercentageQuantitiesRoundToWholeLots()
        {
            // Each quantity is rounded in place through the ref parameter, using the scrip with a
            // lot size of 50.
            long[] rounded = new long[] { 30, 120, 150 }.Select(q =>
            {
                AlgoDataHelper.RoundOffToLotSize(ref q, lots);
                return q;
            }).ToArray();

            // 30 → 50, 120 → 100 and 150 stays 150, which matches rounding to the nearest multiple
            // of the lot.
            Assert.Equal(new long[] { 50, 100, 150 }, rounded);

            long noLots = 37;
            // A lot size of 0 leaves the quantity unchanged.
            AlgoDataHelper.RoundOffToLotSize(ref noLots, new ScripData { LotSize = 0 });
            Assert.Equal(37, noLots);
        }

        [Fact]
        public void ASplitLineTakesItsShareOnItsVenue()
        {
            // An odd total of 1001 makes the share come out fractional.
            var parent = new AlgoItemData { OrdQty = "1001", curBluInfo = new AlgoBasketOrderInfo { scripInfo = cash, Exchange = "ANY", TotQty = 1001, MaxQtyToPlace = 1001 } };

            AlgoItemData split = Split(parent, 25, 1001, "NSE", 1001);

            // 25% of 1001 is 250.25, which gives 251. The split also takes the venue, caps its
            // MaxQtyToPlace at 251, keeps the parent's total and is marked as split.
            Assert.Equal(("251", "NSE", 251L, 1001L, true), (split.OrdQty, split.selectedExeVenue, split.curBluInfo.MaxQtyToPlace, split.curBluInfo.TotQty, split.bSplitDone));
        }

        [Fact]
        public void ASplitLinesPauseQtyIsCheckedAgainstWhatItsParentPlaced()
        {
            // The parent has placed 1000 − 800 = 200.
            var parent = new AlgoItemData { curBluInfo = new AlgoBasketOrderInfo { scripInfo = cash, Exchange = "ANY", TotQty = 1000, UnPlacedQty = 800 } };
            AlgoItemData split = Split(parent, 50, 1000, "NSE", 1000);
            string[] fieldSet = Definition((OMSAlgoParams.PauseOrdQty, "3")).FieldSet.Split(',');
            var errors = new List<string>();

            // The two values are checked one after the other into one error list.
            foreach (string strPauseQty in new[] { "150", "250" })
            {
                split.PauseOrdQty = strPauseQty;
                Call(typeof(AlgoDataHelper), "Validate_Relational", new[] { typeof(string[]), typeof(AlgoItemData), typeof(AlgoBasketOrderInfo), typeof(List<string>) }, fieldSet, split, split.curBluInfo, errors);
            }

            // Only 150, which is below the 200 placed, is reported. 250 passes.
            Assert.Equal(new[] { "Pause Qty must be greater than Placed Qty" }, errors);
        }

        [Fact]
        public void ASplitShareIsCappedAtTheUnallocatedQty()
        {
            var parent = new AlgoItemData { curBluInfo = new AlgoBasketOrderInfo { scripInfo = cash, Exchange = "ANY", TotQty = 1000 } };

            // 60% of 1000 is 600. With only 400 unallocated, the share is capped at 400.
            AlgoItemData split = Split(parent, 60, 1000, "BSE", 400);

            Assert.Equal("400", split.OrdQty);
        }

        [Fact]
        public void ASplitLineKeepsTheParentsBasketParams()
        {
            var basketParams = new BasketOrderParams { TradingSymbol = "RELIANCE-EQ" };
            var parent = new AlgoItemData { curBluInfo = new AlgoBasketOrderInfo { scripInfo = cash, Exchange = "ANY", args = basketParams } };

            AlgoItemData split = Split(parent, 100, 300, "NSE", 300);

            // The split's basket entry points to the same params object, not a copy.
            Assert.Same(basketParams, split.curBluInfo.args);
        }

        [Fact]
        public void ASplitLineKeepsTheParentsExternalAlgoFields()
        {
            // Name, group, value, field type and data type, in the constructor's order.
            var fields = new List<AlgoExtParams> { new AlgoExtParams("DisclosedQty", "Slicing", "50", AlgoConstant.extFieldType.Required, AlgoConstant.extFieldDataType.Qty) };
            var parent = new AlgoItemData { extAlgoInfo = fields, curBluInfo = new AlgoBasketOrderInfo { scripInfo = cash, Exchange = "ANY" } };

            AlgoItemData split = Split(parent, 100, 300, "BSE", 300);

            Assert.Equal(new[] { ("DisclosedQty", "50") }, split.extAlgoInfo.Select(f => (f.fieldName, f.fieldValue)));
        }

        [Fact]
        public void AnExternalAlgoLayoutGivesOneFieldPerLine()
        {
            // Each line reads name|type|requirement|default|group. The Venue line is marked NR.
            List<AlgoExtParams> fields = ParseLayout("DisclosedQty|QTY|RE||Slicing", "LimitPrice|PRC|RE||Pricing", "Aggression|INT|FI|2|Pricing", "Venue|TXT|NR||", "Remarks|TXT|OP||");

            // QTY, PRC, INT and TXT map to the data types; RE, FI and OP map to Required, Fixed
            // and Optional. The NR line is left out, a blank group becomes "Others", and only the
            // fixed field is disabled.
            Assert.Equal(new[]
            {
                ("DisclosedQty", AlgoConstant.extFieldType.Required, AlgoConstant.extFieldDataType.Qty, "", "Slicing", true),
                ("LimitPrice", AlgoConstant.extFieldType.Required, AlgoConstant.extFieldDataType.Price, "", "Pricing", true),
                ("Aggression", AlgoConstant.extFieldType.Fixed, AlgoConstant.extFieldDataType.Int, "2", "Pricing", false),
                ("Remarks", AlgoConstant.extFieldType.Optional, AlgoConstant.extFieldDataType.text, "", "Others", true),
            }, fields.Select(f => (f.fieldName, f.fieldType, f.fieldDataType, f.fieldValue, f.fieldGrp, f.fieldEnabled)));
        }

        [Fact]
        public void AnExternalAlgoLayoutWithAFixedFieldBlankIsRefused()
        {
            // A fixed field with no default makes the whole layout return null.
            Assert.Null(ParseLayout("DisclosedQty|QTY|RE||Slicing", "Aggression|INT|FI||Pricing"));
            Assert.Contains(actions.Log, m => m.Contains("Fixed field Aggression must have default value"));
        }

        [Fact]
        public void AnExternalAlgosValuesAreReadBackInRupeesAndLots()
        {
            // The layout is registered under the name the reply carries, so GetExtAlgoParams can
            // find it.
            AlgoPluginStore.extAlgoInfoMap["Iceberg"] = ParseLayout("DisclosedQty|QTY|RE||Slicing", "LimitPrice|PRC|RE||Pricing");
            var tea = new teaAlgoExecutor { AlgoName = "Iceberg" };
            // The reply sends the price in paisa and the quantity in units.
            tea.Pairs.Add(new Pairs { Key = "LimitPrice", Value = "1012550" });
            tea.Pairs.Add(new Pairs { Key = "DisclosedQty", Value = "150" });
            var item = new AlgoItemData();

            AlgoPluginStore.algoHndl.GetExtAlgoParams(tea, item, lots);
            // Removed at once so no other test finds this layout.
            AlgoPluginStore.extAlgoInfoMap.Remove("Iceberg");

            // 1012550 / 100 = 10125.5 and 150 / 50 = 3 lots. The order follows the reply's pairs,
            // not the layout.
            Assert.Equal(new[] { ("LimitPrice", "10125.5"), ("DisclosedQty", "3") }, item.extAlgoInfo.Select(f => (f.fieldName, f.fieldValue)));

            // Where the decimal separator is a comma, it is kept.
            CultureInfo was = CultureInfo.CurrentCulture;
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            AlgoPluginStore.extAlgoInfoMap["Iceberg"] = ParseLayout("LimitPrice|PRC|RE||Pricing");
            // The conversion formats with the current culture, so it is switched here and always
            // restored in finally.
            CultureInfo.CurrentCulture = comma;
            try
            {
                AlgoPluginStore.algoHndl.GetExtAlgoParams(tea, item, lots);
            }
            finally
            {
                CultureInfo.CurrentCulture = was;
                AlgoPluginStore.extAlgoInfoMap.Remove("Iceberg");
            }
            // The same price now comes back with a comma as its decimal mark.
            Assert.Equal("10125,5", item.extAlgoInfo.Single().fieldValue);
        }

        [Fact]
        public void AReplyClosingOnAFailureCodeShowsItsReasonOrTheCodesText()
        {
            // A reply of "0" is success and logs nothing.
            Assert.True(AlgoDataHelper.CheckForErrCode(Encoding.ASCII.GetBytes("0")));
            // A leading 2 marks a failure; the bracketed text is its reason.
            Assert.False(AlgoDataHelper.CheckForErrCode(Encoding.ASCII.GetBytes("2[Unknown algo POV_1]")));
            Assert.False(AlgoDataHelper.CheckForErrCode(Encoding.ASCII.GetBytes("2")));

            // Each failure puts its text in the log twice. The bare "2" has no reason and falls
            // back to "Invalid Input".
            Assert.Equal(new[] { "Unknown algo POV_1", "Unknown algo POV_1", "Invalid Input", "Invalid Input" }, actions.Log);
        }
    }
}
