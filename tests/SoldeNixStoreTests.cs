/*
 * BluRisk's stores and helpers: the rule catalogue turned into grid rows and ticked by id, profile
 * names collected, messages encoded and read back, and paisa and rupees converted.
 */
using System.Linq;
using OmsProtos;
using SoldeNix;
using Xunit;

namespace Tests
{
    public class SoldeNixStoreTests
    {
        [Fact]
        public void RuleCatalogueBecomesRowsAndProfileIdsTickThem()
        {
            var rules = new BluRuleList();
            rules.OrderRuleIds.AddRange(new uint[] { 1, 2 });
            rules.OrderRuleNames.AddRange(new[] { "Max qty", "Max value" });
            rules.OrderRuleSubTags.AddRange(new[] { "QTY", "VAL" });
            rules.OrderRuleHelps.AddRange(new[] { "", "Per order" });
            rules.PositionRuleIds.Add(1);
            rules.PositionRuleNames.Add("Net position");
            rules.PositionRuleSubTags.Add(" ");
            rules.PositionRuleHelps.Add("");
            var store = new NORRELIXProfileRuleStore();

            // The catalogue holds two order rules and one position rule, so three rows are
            // expected.
            store.AddRulesToRedRulesStore(rules);
            // With false, id 1 ticks only the position rule and not order rule 1, so the flag
            // decides which rule list the ids are matched against.
            store.CheckRules(new uint[] { 1 }, false);

            Assert.Equal(3, store.AllRedRules.Count);
            Assert.Equal(new[] { "Net position" }, store.AllRedRules.Where(r => r.bCheck).Select(r => r.RuleName));
            // Each subtag gets " Rules" appended, and the blank subtag " " becomes "Other Rules".
            Assert.Equal(new[] { "QTY Rules", "VAL Rules", "Other Rules" }, store.AllRedRules.Select(r => r.RuleSubTag));
            // The hint is the rule name, a newline, then "Hint: " followed by the help text.
            Assert.Equal("Max value\nHint: Per order", store.AllRedRules[1].RuleHint);
        }

        [Fact]
        public void ProfileNamesSkipBlanksAndRepeats()
        {
            var store = new BluProfilesStore();
            var list = new BluProfileList();
            list.ProfileNames.AddRange(new[] { "P1", " ", "P2", "P1" });

            store.AddUpdate_BluProfiles(list);

            // The blank " " and the second "P1" are dropped, and first-seen order is kept.
            Assert.Equal(new[] { "P1", "P2" }, store._bluProfileStore);
        }

        [Fact]
        public void MessageIsReadBackAsSent()
        {
            var limits = new BluLimits { EntityId = "C-ACC001", Cash = 12345 };

            // Encoding and then decoding must give back the same id and paisa amount.
            var back = NorenNORRELIXUtils.ProtoDeSerializer<BluLimits>(NorenNORRELIXUtils.ProtoSerialize(limits));

            Assert.Equal("C-ACC001", back.EntityId);
            Assert.Equal(12345, back.Cash);
        }

        [Fact]
        public void PaisaAndRupeesConvertBothWays()
        {
            // The conversion to paisa multiplies by 100, so 12.5 rupees becomes 1250 paisa.
            Assert.Equal(1250, NorenNORRELIXUtils.dConvertRupeesToPaisa(12.5));
            Assert.Equal(123.45, NorenNORRELIXUtils.dConvertPaisaToRupees(12345));
            // The second argument replaces the default divisor of 100, so 123450 / 1000 gives
            // 123.45.
            Assert.Equal(123.45, NorenNORRELIXUtils.dConvertPaisaToRupees(123450, 1000));
        }
    }
}
