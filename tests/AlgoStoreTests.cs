/*
 * The algo plug-in's store: wire names split into display names and variants, the algo list,
 * definitions looked up by variant or any variant, default values merged best match first, and the
 * library codes the editor saves turned back into the labels it shows.
 */
using System;
using System.Collections.Generic;
using AlgoPlugin;
using AlgoPlugin.Store;
using NorenPlugin;
using OmsProtos;
using Xunit;

namespace Tests
{
    /// <summary>
    /// AlgoPluginStore is static: every test class touching it runs in this one collection.
    /// </summary>
    [Collection("AlgoPluginStore")]
    public class AlgoStoreTests
    {
        /// <summary>
        /// The constructor runs before each test, so each test starts with no listed algos and no
        /// definitions.
        /// </summary>
        public AlgoStoreTests()
        {
            AlgoPluginStore.ClearTanAlgoMap();
        }

        [Fact]
        public void WireNameIsDisplayNameAndVariantCode()
        {
            // A variant label becomes a numeric suffix: Aggressive is 0, Passive is 1 and Normal
            // is 2.
            Assert.Equal("TWAP_0", AlgoPluginStore.GetActualAlgoName("TWAP", "Aggressive"));
            Assert.Equal("TWAP_1", AlgoPluginStore.GetActualAlgoName("TWAP", "Passive"));
            Assert.Equal("TWAP_2", AlgoPluginStore.GetActualAlgoName("TWAP", "Normal"));
            // An empty variant leaves the name unchanged, with no suffix added.
            Assert.Equal("TWAP", AlgoPluginStore.GetActualAlgoName("TWAP", ""));

            // Only a trailing suffix that is a variant code is stripped: TWAP_1 gives TWAP, but
            // TWAP_5 and MY_ALGO keep their whole names.
            Assert.Equal("TWAP", AlgoPluginStore.GetDisplayAlgoName("TWAP_1"));
            Assert.Equal("MY_ALGO", AlgoPluginStore.GetDisplayAlgoName("MY_ALGO"));
            Assert.Equal("TWAP_5", AlgoPluginStore.GetDisplayAlgoName("TWAP_5"));
            // Only the last suffix is removed, so A_1_0 loses "_0" and keeps "A_1".
            Assert.Equal("A_1", AlgoPluginStore.GetDisplayAlgoName("A_1_0"));
        }

        [Fact]
        public void ListedWireNamesGiveAlgosAndTheirVariants()
        {
            AlgoPluginStore.AddToAvailAlgoList(new List<string> { "TWAP_2", "TWAP_0", "VWAP_1", "PLAIN" }, true);
            AlgoPluginStore.AddToAvailAlgoList(new List<string> { "TWAP_1" }, false);

            // Display names keep the order they were first seen. PLAIN, which has no code suffix,
            // is its own name.
            Assert.Equal(new[] { "TWAP", "VWAP", "PLAIN" }, AlgoPluginStore.algoNames);
            // Variants come back in code order 0, 1, 2, not the listed order TWAP_2, TWAP_0,
            // TWAP_1.
            Assert.Equal(new[] { "Aggressive", "Passive", "Normal" }, AlgoPluginStore.GetAvailVarForAlgo("TWAP"));
            // A wire name is accepted too: VWAP_1 gives the variants of VWAP.
            Assert.Equal(new[] { "Passive" }, AlgoPluginStore.GetAvailVarForAlgo("VWAP_1"));
            // An algo listed without a suffix, and an unlisted name, both give an empty list.
            Assert.Empty(AlgoPluginStore.GetAvailVarForAlgo("PLAIN"));
            Assert.Empty(AlgoPluginStore.GetAvailVarForAlgo("NONE"));
            Assert.True(AlgoPluginStore.IsAlgoExist("VWAP"));
            // IsAlgoExist matches display names only, so the wire name VWAP_1 is not found.
            Assert.False(AlgoPluginStore.IsAlgoExist("VWAP_1"));
            // Variant labels match without regard to case. Surrounding spaces are not trimmed, and
            // an unlisted variant is rejected.
            Assert.True(AlgoPluginStore.IsValidAlgoVar("VWAP", "passive"));
            Assert.False(AlgoPluginStore.IsValidAlgoVar("VWAP", " Passive "));
            Assert.False(AlgoPluginStore.IsValidAlgoVar("VWAP", "Normal"));
        }

        [Fact]
        public void DefinitionsAreFoundByVariantOrAnyListedVariant()
        {
            AlgoPluginStore.AddToAvailAlgoList(new List<string> { "TWAP_0", "TWAP_2" }, true);
            var normal = new AlgoDefinition { AlgoName = "TWAP_2", FieldSet = "1" };

            AlgoPluginStore.AddUpdateAlgoDef(new AlgoDefinition { AlgoName = "TWAP_2", FieldSet = "0" });
            // A second definition under the same wire name replaces the first, so the lookups
            // below return this exact object.
            AlgoPluginStore.AddUpdateAlgoDef(normal);

            Assert.Same(normal, AlgoPluginStore.GetAlgoDefinition("TWAP", "Normal"));
            // Aggressive is listed for TWAP but has no definition, so the lookup gives null.
            Assert.Null(AlgoPluginStore.GetAlgoDefinition("TWAP", "Aggressive"));
            Assert.Same(normal, AlgoPluginStore.GetAlgoDefinition_AnyVar("TWAP"));
            // The any-variant lookup takes a display or wire name and returns the definition of
            // whichever listed variant has one, here TWAP_2.
            Assert.Same(normal, AlgoPluginStore.GetAlgoDefinition_AnyVar("TWAP_0"));
            // A wire name with an empty variant is checked as it stands.
            Assert.True(AlgoPluginStore.IsAlgoDefLoaded("TWAP_2", ""));
            Assert.False(AlgoPluginStore.IsAlgoDefLoaded("TWAP", "Aggressive"));

            // Clearing drops both the algo list and the loaded definitions.
            AlgoPluginStore.ClearTanAlgoMap();

            Assert.Empty(AlgoPluginStore.algoNames);
            Assert.False(AlgoPluginStore.IsAlgoDefLoadedAnyVar("TWAP"));
        }

        [Fact]
        public void DefaultValuesOfTheFittingScopesMergeMostSpecificLast()
        {
            // The default values are kept in scopes. DEFS alone is the widest scope. Each entry
            // sets only some fields, and fields it leaves unset do not override values from wider
            // scopes.
            AlgoPluginStore.AddUpdateToDefValuesMap(new Algodetails { AlgoName = "DEFS", PovPerc = 10, MaxPov = 20 }, false);
            AlgoPluginStore.AddUpdateToDefValuesMap(new Algodetails { AlgoName = "DEFS_0", ExchSeg = "NSE", PovPerc = 15 }, false);
            AlgoPluginStore.AddUpdateToDefValuesMap(new Algodetails { AlgoName = "DEFS", ExchSeg = "NSE", Token = "22", MaxPov = 30 }, false);
            AlgoPluginStore.AddUpdateToDefValuesMap(new Algodetails { AlgoName = "DEFS", ExchSeg = "BSE", PovPerc = 99 }, false);
            AlgoPluginStore.AddUpdateToDefValuesMap(new Algodetails { AlgoName = "DEFS", ExchSeg = "BSE", Token = "1", PovPerc = 77 }, false);
            // The true flag files this entry under user U2. It applies only when the item's
            // selected user is U2.
            AlgoPluginStore.AddUpdateToDefValuesMap(new Algodetails { AlgoName = "DEFS", UserId = "U2", PovPerc = 50 }, true);
            var scrip = new ScripData { Exchange = "NSE", Token = "22" };

            // Trace for DEFS_1 at NSE token 22 for user U1. The name-only entry gives 10/20, the
            // NSE entry sets PovPerc to 15, and the NSE-22 entry sets MaxPov to 30. The BSE
            // entries and the U2 entry do not apply.
            Algodetails merged = AlgoPluginStore.GetAlgoDefValues("DEFS_1", new AlgoItemData { selectedUser = "U1" }, scrip);
            // Trace for DEFS at BSE token 1 for user U2. The name-only entry gives 10/20, BSE sets
            // 99, BSE token 1 sets 77, and the user entry, merged last, sets 50. MaxPov stays at
            // 20.
            Algodetails forUser = AlgoPluginStore.GetAlgoDefValues("DEFS", new AlgoItemData { selectedUser = "U2" }, new ScripData { Exchange = "BSE", Token = "1" });

            Assert.Equal((15, 30), (merged.PovPerc, merged.MaxPov));
            Assert.Equal((50, 20), (forUser.PovPerc, forUser.MaxPov));
            // A name with no entries gives null, even with a null item.
            Assert.Null(AlgoPluginStore.GetAlgoDefValues("NODEFS", null, scrip));
        }

        /// <summary>
        /// Each pair is how the editor writes a choice into a definition and how it reads it back.
        /// </summary>
        [Fact]
        public void LibraryCodesTurnBackIntoTheLabelsTheyCameFrom()
        {
            // Each group holds a name for the failure message, the label-to-code and code-to-label
            // conversions, and the labels to round-trip.
            var groups = new List<(string Name, Func<string, string> ToLib, Func<string, string> ToLabel, string[] Labels)>
            {
                ("variant", l => AlgoConstant.GetLibFormat(l).ToString(), AlgoDataHelper.ToExecutionType, new[] { "Aggressive", "Passive", "Normal" }),
                ("variant text", AlgoDataHelper.LibExecutionType, AlgoDataHelper.ToExecutionType, new[] { "Aggressive", "Passive", "Normal" }),
                ("place event", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToPlaceOrdEvnt(int.Parse(c)), new[] { "Tick", "Timer", "Fill", "Order Ack" }),
                ("qty based", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToQtyBased(int.Parse(c)),
                    new[] { "Fixed", "BBQ/BSQ", "Fixed-BBQ/BSQ", "TBQ/TSQ", "Fixed-TBQ/TSQ", "VWAP", "TWAP", "MarketVolume", "Price Spread", "TWAPPOV", "PDS", "TWAPPB", "Block DS", "TBERG", "TWAPMIN" }),
                ("price based", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToPriceBsd(int.Parse(c)),
                    new[] { "Fixed", "Xsite", "Same-Xsite", "Same", "Mid", "At LTP", "Price Spread ", "Market Depth", "Same-Market Depth" }),
                ("modify event", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToModifyOrdEvnt(int.Parse(c)), new[] { "Tick", "Timer", "Partial Fill" }),
                ("modify price", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToModifyPriceBsd(int.Parse(c)), new[] { "Xsite", "Same", "Mid", "At LTP", "Market Depth", "Same-Lower" }),
                ("tick type", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToTickType(int.Parse(c)), new[] { "BB/BS", "Volume", "LTP" }),
                ("trigger", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToTriggerCondition(int.Parse(c)), new[] { "Greater Qty", "Smaller Qty", "Higher than TP", "Lower than TP" }),
                ("exe mode", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToExeMode(int.Parse(c)), new[] { "Hit(MKT)", "Post" }),
                ("init event", l => AlgoConstant.GetLibFormat(l).ToString(), c => AlgoDataHelper.ToOrderInitEvent(int.Parse(c)), new[] { "Immediate", "Time Slot" }),
                ("protection", l => AlgoDataHelper.FromMktProtBased(l).ToString(), c => AlgoDataHelper.ToMktProtBased(int.Parse(c)), new[] { "LTP", "BB/BS", "Arrival", "PrevClose", "ATP", "FOTP" }),
                ("final action", l => AlgoDataHelper.ToFinalAction(l).ToString(), c => AlgoDataHelper.ToFinalAction(int.Parse(c)),
                    new[] { "No Action", "Cancel Order", "Modify Price Max", "Modify to MPP", "Modify Xsite", "Modify Same", "Modify Mid", "Modify Market Depth", "Modify to Same-Lower", "Cancel NonTraded Orders" }),
                ("yes/no", l => AlgoDataHelper.ToTrueFalse(l).ToString(), c => AlgoDataHelper.ToYesNo(bool.Parse(c)), new[] { "Yes", "No" }),
                ("offset based", l => AlgoDataHelper.GetLibUI_OffsetBased(l, false), c => AlgoDataHelper.GetLibUI_OffsetBased(c, true), new[] { "Absolute", "Tick" }),
                ("end modify event", l => AlgoDataHelper.GetLibUI_EndModEvent(l, false), c => AlgoDataHelper.GetLibUI_EndModEvent(c, true), new[] { "Tick", "Timer" }),
                ("end tick type", l => AlgoDataHelper.GetLibUI_EndOrdTickType(l, false), c => AlgoDataHelper.GetLibUI_EndOrdTickType(c, true), new[] { "BB/BS", "Volume", "LTP" }),
                ("direction", l => AlgoDataHelper.GetLibUI_Direction(l, false), c => AlgoDataHelper.GetLibUI_Direction(c, true), new[] { "UP", "DOWN" }),
                ("market type", l => AlgoDataHelper.GetLibUI_MKT_Type(l, false), c => AlgoDataHelper.GetLibUI_MKT_Type(c, true), new[] { "Normal", "PreAMO", "AMO" }),
            };

            // Failures are collected rather than asserted one by one, so a single run reports
            // every broken label.
            var mismatches = new List<string>();
            foreach (var group in groups)
            {
                // Codes are tracked per group, so two labels of one group that give the same code
                // are caught.
                var codes = new HashSet<string>();
                foreach (string label in group.Labels)
                {
                    string code = group.ToLib(label);
                    string back = group.ToLabel(code);
                    // A label fails if it does not come back unchanged or if its code was already
                    // given to an earlier label in the group.
                    if (back != label || !codes.Add(code))
                        mismatches.Add(group.Name + ": '" + label + "' -> " + code + " -> '" + back + "'");
                }
            }

            // An empty list means every label in every group made the round trip to a distinct
            // code.
            Assert.Empty(mismatches);
        }
    }
}
