/*
 * BluRisk's limits and profiles: the grid rows' mapping onto the server messages, an entity's
 * limits loaded in rupees and cached per id, and the ids a search finds.
 */
using OmsProtos;
using SoldeNix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test builds a fresh view model or store, feeds it server messages, and checks what the
    /// UI-facing properties then hold.
    /// </summary>
    public class SoldeNixLimitsTests
    {
        /// <summary>
        /// A server row for the prefixed id, money in paisa.
        /// </summary>
        private static BluParam Row(string id, double cash, string profile = "P1")
        {
            // The cash argument and the fixed limits are in paisa, so the tests below expect each
            // value divided by 100 once it is loaded.
            return new BluParam
            {
                Limits = new BluLimits { EntityId = id, Cash = cash, TurnoverLimit = 100000, BasketLimit = 50000, BasketLimitSoft = 40000 },
                Profile = new BluProfile { ProfileName = profile }
            };
        }

        [Fact]
        public void ProfileRowsWriteTheirOwnFields()
        {
            var grid = new BluProfileData
            {
                SingleOrderQty = 1, SingleOrderQtySoft = 2, SingleOrderValue = 3, SingleOrderValueSoft = 4,
                LtpChangePerc = 5, LtpChangePercSoft = 6, IntrinsicPerc = 7, IntrinsicPercSoft = 8
            };
            // Each grid field holds a distinct value from 1 to 8, so the comparison below fails if
            // any two fields are swapped while copying into the message.
            BluProfile p = grid.bluprofiledata;

            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6, 7, 8 }, new[] { p.SingleOrderQty, p.SingleOrderQtySoft, p.SingleOrderValue,
                p.SingleOrderValueSoft, p.LtpChangePerc, p.LtpChangePercSoft, p.IntrinsicPerc, p.IntrinsicPercSoft });
        }

        [Fact]
        public void LoadedLimitsShowInRupeesWithTheirProfile()
        {
            var vm = new NORRELIXEntityViewModel();

            // The row is stored under its prefixed key, and BuildDefaultLimitItems then looks it
            // up by that same key.
            vm.AddParamsLimitstoList(Row("C-ACC001", 12345));
            vm.BuildDefaultLimitItems("C-ACC001");

            // The expected values follow from the row: the "C-" prefix is stripped, 12345 paisa
            // becomes 123.45 rupees, the turnover limit 100000 becomes 1000, and the basket limits
            // 50000 and 40000 become 500 and 400.
            Assert.Equal("ACC001", vm.EntityProperties.EntityId);
            Assert.Equal(123.45, vm.EntityProperties.Cash);
            Assert.Equal(1000, vm.EntityProperties.TurnOverLimit);
            Assert.Equal("P1", vm.SelectedProfile);
            Assert.Equal(new double[] { 500, 400 }, new[] { vm.bluentitydata.Limits.BasketLimit, vm.bluentitydata.Limits.BasketLimitSoft });
        }

        [Fact]
        public void ReloadShowsTheServersFreshValues()
        {
            var vm = new NORRELIXEntityViewModel();
            vm.AddParamsLimitstoList(Row("C-ACC001", 10000));
            vm.BuildDefaultLimitItems("C-ACC001");

            // The same id is loaded again with 20000 paisa, so an expected 200 rupees shows the
            // cached entry is replaced rather than kept from the first load.
            vm.AddParamsLimitstoList(Row("C-ACC001", 20000));
            vm.BuildDefaultLimitItems("C-ACC001");

            Assert.Equal(200, vm.EntityProperties.Cash);
        }

        [Fact]
        public void EntityWithNoRowGetsItsOwnZeroedLimitsAndNoProfile()
        {
            var vm = new NORRELIXEntityViewModel();
            vm.AddParamsLimitstoList(Row("C-ACC001", 10000));
            vm.BuildDefaultLimitItems("C-ACC001");

            // No row exists for ACC002, so the expected result is zeroed limits carrying the
            // stripped id and no profile.
            vm.BuildDefaultLimitItems("C-ACC002");

            Assert.Equal(("ACC002", 0d), (vm.EntityProperties.EntityId, vm.EntityProperties.Cash));
            // The cache keeps its prefixed key but holds the stripped id and rupees, and building
            // ACC002 must leave this entry at 100 rupees (from 10000 paisa).
            Assert.Equal(("ACC001", 100d), (vm.EntityDict["C-ACC001"].Limits.EntityId, vm.EntityDict["C-ACC001"].Limits.Cash));
            Assert.Null(vm.SelectedProfile);

            // Loaded again after another entity, it still shows no profile.
            vm.AddParamsLimitstoList(Row("C-ACC001", 10000));
            // Loading ACC001 again sets its profile to P1, so switching to ACC002 afterwards must
            // clear that profile instead of carrying it over.
            vm.BuildDefaultLimitItems("C-ACC001");
            vm.BuildDefaultLimitItems("C-ACC002");

            Assert.Null(vm.SelectedProfile);
        }

        [Fact]
        public void SearchResultsBecomeTheIdList()
        {
            var vm = new NORRELIXEntityViewModel();
            var found = new EntityList();
            found.Entities.Add(new EntityListItem { Id = "ACC001" });
            found.Entities.Add(new EntityListItem { Id = "ACC002" });

            // The expected list keeps the ids in the order the search returned them.
            vm.SetEnabledUser(found);

            Assert.Equal(new[] { "ACC001", "ACC002" }, vm.AccountUserList);
        }
    }
}
