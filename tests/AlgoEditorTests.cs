/*
 * The algo editor's logic that loads without WPF: an execution-parameter row's requirement switch
 * and an option row's reset; the requests the editor sends are checked in AlgoStoreRequestTests.
 * The editor view model itself (and with it the rows' masks, which the registering constructors
 * set, and the Partc % save path) holds WPF-typed fields and cannot load on .NET 10.
 */
using System.Collections.Generic;
using AlgoPlugin;
using AlgoPlugin.Store;
using Xunit;

namespace Tests
{
    [Collection("AlgoPluginStore")]
    public class AlgoEditorTests
    {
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
    }
}
