/*
 * Tests two order-data readers. The first is a position-based parser that turns a raw code string
 * into key/value entries through a list of maps. The second builds a radio test result from JSON.
 */
using System.Collections.Generic;
using System.Linq;
using Jaltelio.Common.Logic.ProductionOrderCore.Vako;
using Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults;
using Xunit;

namespace Jaltelio.Common.Tests
{
    public class OrderTests
    {
        [Fact]
        public void VakoParserTakesTheFieldThatMatchesItsPosition()
        {
            var raw = new RawVako();
            // VakoString is written by reflection on the property. In "AB12", "AB" sits at
            // position 1 and "12" at position 3, each two characters long.
            typeof(RawVako).GetProperty(nameof(RawVako.VakoString)).SetValue(raw, "AB12");
            // At position 1 only the map with char code "AB" matches, so "DN50" is expected. At
            // position 3 both maps carry "12", so that position matches twice.
            var maps = new List<VakoMap>
            {
                new VakoMap { Stelle = 1, Laenge = 2, Charcode = "AB", Name = "Size", Schluessel = "S", Wert = "DN50" },
                new VakoMap { Stelle = 1, Laenge = 2, Charcode = "CD", Name = "Size", Schluessel = "S", Wert = "DN80" },
                new VakoMap { Stelle = 3, Laenge = 2, Charcode = "12", Name = "Radio", Schluessel = "R", Wert = "868" },
                new VakoMap { Stelle = 3, Laenge = 2, Charcode = "12", Name = "Radio twice", Schluessel = "R2", Wert = "433" }
            };
            var data = VakoParser.Parse(raw, maps);
            // an ambiguous position gives no value
            Assert.Equal(new[] { "DN50" }, data.KeyValues.Select(k => k.Value));
        }

        [Fact]
        public void RadioTestIsReadFromItsJson()
        {
            // Step results and calibration loops are JSON objects keyed by step number, read back
            // through .Values. The text "Pass" becomes the Result enum, while measured values such
            // as TestValue stay strings.
            var test = RadioTest.FromJson(@"{""TestResult"":""Pass"",
                ""TestStepResults"":{""1"":{""Id"":1,""Result"":""Pass"",""TestStepType"":""PCB Send Set Frq Offset"",""TestValue"":""-12""}},
                ""TestStepLoopCalibrate"":{""1"":{""ResultCalibration"":""OK"",""LengthCode"":""2"",""IPowerLevelCalculated"":""14"",""IAntennaMatching"":""3"",""SLookupTablePower"":""868""}}}");
            Assert.Equal(Result.Pass, test.TestResult);
            Assert.Equal("-12", test.TestStepResults.Values.Single(s => s.Result == Result.Pass).TestValue);
            // Calibration fields are kept as text, so "14" is compared as a string.
            Assert.Equal("14", test.TestStepLoopCalibrate.Values.Single().IPowerLevelCalculated);
        }
    }
}
