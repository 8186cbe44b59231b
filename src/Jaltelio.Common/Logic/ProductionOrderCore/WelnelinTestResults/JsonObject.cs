/*
 * Holds one test-result record as a flat set of string properties that Newtonsoft.Json binds to
 * and from JSON keys. Keys with spaces or underscores are mapped through JsonProperty attributes,
 * and the few unattributed properties use their own names as keys. No value is parsed or checked
 * here, so measurements, units, limits and results stay as text. The keys fall into three kinds:
 * header fields, step measurements each followed by units and lower and upper limits, and eight
 * repeated per-loop summary blocks suffixed Loop_1 to Loop_8.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore.WelnelinTestResults
{
    /// <summary>
    /// The class has no behaviour, constructor or validation, so an instance is only as complete as
    /// the JSON it came from. Any key absent from the input leaves its property null, and under
    /// Newtonsoft.Json's default settings an input key with no matching property is ignored. On
    /// writing, every property is emitted, nulls included by default, under its attribute name
    /// where one is given. Renaming an attributed property leaves the JSON unchanged, but renaming
    /// an unattributed one such as GUIDKey or TestID changes its key.
    /// </summary>
    public class JsonObject
    {
        /// <summary>
        /// The header properties from here through TestResult carry no attribute, so their JSON
        /// keys are the property names. On reading, Newtonsoft.Json also accepts a key that differs
        /// only in letter case, so "guidkey" still fills GUIDKey.
        /// </summary>
        public string GUIDKey { get; set; }
        public string TestPlace { get; set; }
        public string MaterialNumber { get; set; }
        public string PanelBarcode { get; set; }
        public string ProductionInfo { get; set; }
        /// <summary>
        /// StartDT and TestDuration are declared as strings rather than DateTime or TimeSpan, so
        /// the class does no date or duration arithmetic. Any caller that compares or adds them
        /// must parse the text itself and decide what to do when it does not parse.
        /// </summary>
        public string StartDT { get; set; }
        public string TestDuration { get; set; }
        /// <summary>
        /// TestResult is taken as given from the input. Nothing here derives it from the per-step
        /// values and limits below, so the class does not keep the two consistent.
        /// </summary>
        public string TestResult { get; set; }
        /// <summary>
        /// C# identifiers cannot contain spaces, so from here on each JsonProperty name is the real
        /// JSON key and the property name is only the C# handle. For example, "Read Barcode": "X"
        /// sets ReadBarcode to "X". A key spelled "ReadBarcode" without the space would not match,
        /// because an attribute replaces the member name for matching.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Read Barcode")]
        public string ReadBarcode { get; set; }
        [Newtonsoft.Json.JsonProperty("Flash Firmware")]
        public string FlashFirmware { get; set; }
        /// <summary>
        /// AttachmentFile has no attribute and binds to the key "AttachmentFile". The class stores
        /// only the string and does not open or check any file it may name.
        /// </summary>
        public string AttachmentFile { get; set; }
        /// <summary>
        /// This key occurs only with the Loop_1 suffix. The Loop_2 step group further down has no
        /// "SET FRQ OFFSET 0" entry, so such a key with a Loop_2 suffix would find no property.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB SET FRQ OFFSET 0 Loop_1")]
        public string RFCalibrationPCBSETFRQOFFSET0Loop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Set Antenna Matching Reference Loop_1")]
        public string RFCalibrationPCBSetAntennaMatchingReferenceLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Send CW PowerLevel Loop_1")]
        public string RFCalibrationPCBSendCWPowerLevelLoop1 { get; set; }
        /// <summary>
        /// The JSON name here ends with a space after LVCC. Newtonsoft.Json ignores only letter
        /// case when matching, so an input key "RFCalibration Measure LVCC" without that space
        /// leaves this property null. The space is also written back out on serialization.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration Measure LVCC ")]
        public string RFCalibrationMeasureLVCC { get; set; }
        /// <summary>
        /// Each single measurement is followed by three siblings for units and for lower and upper
        /// limits. For example, "LVCC LowerLimit": "3.0" and "LVCC UpperLimit": "3.6" arrive as
        /// those two strings. No comparison with the measured value is made in this class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("LVCC Units")]
        public string LVCCUnits { get; set; }
        [Newtonsoft.Json.JsonProperty("LVCC LowerLimit")]
        public string LVCCLowerLimit { get; set; }
        [Newtonsoft.Json.JsonProperty("LVCC UpperLimit")]
        public string LVCCUpperLimit { get; set; }
        /// <summary>
        /// The TCXO group repeats the LVCC pattern of value, units, lower and upper limit. Its
        /// value key has no trailing space, unlike the LVCC one above.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration Measure TCXO")]
        public string RFCalibrationMeasureTCXO { get; set; }
        [Newtonsoft.Json.JsonProperty("TCXO Units")]
        public string TCXOUnits { get; set; }
        [Newtonsoft.Json.JsonProperty("TCXO LowerLimit")]
        public string TCXOLowerLimit { get; set; }
        [Newtonsoft.Json.JsonProperty("TCXO UpperLimit")]
        public string TCXOUpperLimit { get; set; }
        /// <summary>
        /// The RFVCC group completes the three single measurements that appear only once, with no
        /// loop suffix. The Loop_2 step group has no counterpart for any of them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration Measure RFVCC")]
        public string RFCalibrationMeasureRFVCC { get; set; }
        [Newtonsoft.Json.JsonProperty("RFVCC Units")]
        public string RFVCCUnits { get; set; }
        [Newtonsoft.Json.JsonProperty("RFVCC LowerLimit")]
        public string RFVCCLowerLimit { get; set; }
        [Newtonsoft.Json.JsonProperty("RFVCC UpperLimit")]
        public string RFVCCUpperLimit { get; set; }
        /// <summary>
        /// In the Loop_1 step block, the frequency difference has three siblings (units, lower,
        /// upper). The current and power differences have four, because they add a Reference entry
        /// before the units, so code that walks these groups with a fixed stride would pair the
        /// wrong values.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Freq Differenz Loop_1")]
        public string RFCalibrationCalculateFreqDifferenzLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Freq Diff Units Loop_1")]
        public string FreqDiffUnitsLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Freq Diff LowerLimit Loop_1")]
        public string FreqDiffLowerLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Freq Diff UpperLimit Loop_1")]
        public string FreqDiffUpperLimitLoop1 { get; set; }
        /// <summary>
        /// Newtonsoft.Json writes properties in declaration order by default. Moving declarations
        /// such as this one therefore reorders keys in serialized output but does not change how
        /// input is read.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Send Set Frq Offset Loop_1")]
        public string RFCalibrationPCBSendSetFrqOffsetLoop1 { get; set; }
        /// <summary>
        /// The current-difference group starts with its calculated value and then lists Reference,
        /// Units, LowerLimit and UpperLimit, each under its own key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Current Differenz Loop_1")]
        public string RFCalibrationCalculateCurrentDifferenzLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff Reference Loop_1")]
        public string CurrentDiffReferenceLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff Units Loop_1")]
        public string CurrentDiffUnitsLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff LowerLimit Loop_1")]
        public string CurrentDiffLowerLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff UpperLimit Loop_1")]
        public string CurrentDiffUpperLimitLoop1 { get; set; }
        /// <summary>
        /// The power-difference group has the same five-key shape as the current group above.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Power Differenz Loop_1")]
        public string RFCalibrationCalculatePowerDifferenzLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff Reference Loop_1")]
        public string PowerDiffReferenceLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff Units Loop_1")]
        public string PowerDiffUnitsLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff LowerLimit Loop_1")]
        public string PowerDiffLowerLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff UpperLimit Loop_1")]
        public string PowerDiffUpperLimitLoop1 { get; set; }
        /// <summary>
        /// The power-level group has no Reference entry and goes back to the three-sibling shape of
        /// the frequency group.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Power Level Loop_1")]
        public string RFCalibrationCalculatePowerLevelLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Level Units Loop_1")]
        public string PowerLevelUnitsLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Level LowerLimit Loop_1")]
        public string PowerLevelLowerLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Level UpperLimit Loop_1")]
        public string PowerLevelUpperLimitLoop1 { get; set; }
        /// <summary>
        /// This closes the RFCalibration steps for Loop_1. The remeasure groups that follow reuse
        /// the same measurement words under new key prefixes.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Set Antenna Matching Calculated Loop_1")]
        public string RFCalibrationPCBSetAntennaMatchingCalculatedLoop1 { get; set; }
        /// <summary>
        /// The RFReMeasure units and limit keys differ from the RFCalibration ones above only by a
        /// leading "Calculate ", for example "Calculate Freq Diff Units Loop_1" against "Freq Diff
        /// Units Loop_1". Two properties with the same JSON name in one class make Newtonsoft.Json
        /// throw when it builds the contract, so any new key must differ from every existing one.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFReMeasure Calculate Freq Differenz Loop_1")]
        public string RFReMeasureCalculateFreqDifferenzLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Freq Diff Units Loop_1")]
        public string CalculateFreqDiffUnitsLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Freq Diff LowerLimit Loop_1")]
        public string CalculateFreqDiffLowerLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Freq Diff UpperLimit Loop_1")]
        public string CalculateFreqDiffUpperLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFReMeasure Calculate Current Differenz Loop_1")]
        public string RFReMeasureCalculateCurrentDifferenzLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff Reference Loop_1")]
        public string CalculateCurrentDiffReferenceLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff Units Loop_1")]
        public string CalculateCurrentDiffUnitsLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff LowerLimit Loop_1")]
        public string CalculateCurrentDiffLowerLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff UpperLimit Loop_1")]
        public string CalculateCurrentDiffUpperLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFReMeasure Calculate Power Differenz Loop_1")]
        public string RFReMeasureCalculatePowerDifferenzLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff Reference Loop_1")]
        public string CalculatePowerDiffReferenceLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff Units Loop_1")]
        public string CalculatePowerDiffUnitsLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff LowerLimit Loop_1")]
        public string CalculatePowerDiffLowerLimitLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff UpperLimit Loop_1")]
        public string CalculatePowerDiffUpperLimitLoop1 { get; set; }
        /// <summary>
        /// The RFReceiveBER entries have no loop suffix and appear once. Their units and limits use
        /// the shorter stems "Receive NumTel" and "RSSI LevelSum", so a value is linked to its
        /// limits by naming only.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFReceiveBER PCB Receive NumTelegrams")]
        public string RFReceiveBERPCBReceiveNumTelegrams { get; set; }
        [Newtonsoft.Json.JsonProperty("Receive NumTel Units")]
        public string ReceiveNumTelUnits { get; set; }
        [Newtonsoft.Json.JsonProperty("Receive NumTel LowerLimit")]
        public string ReceiveNumTelLowerLimit { get; set; }
        [Newtonsoft.Json.JsonProperty("Receive NumTel UpperLimit")]
        public string ReceiveNumTelUpperLimit { get; set; }
        /// <summary>
        /// The RSSI sum follows the same value, units, lower, upper pattern. The key keeps the word
        /// "LevelSumme" while its sibling keys use "LevelSum".
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFReceiveBER PCB RSSI LevelSumme")]
        public string RFReceiveBERPCBRSSILevelSumme { get; set; }
        [Newtonsoft.Json.JsonProperty("RSSI LevelSum Units")]
        public string RSSILevelSumUnits { get; set; }
        [Newtonsoft.Json.JsonProperty("RSSI LevelSum LowerLimit")]
        public string RSSILevelSumLowerLimit { get; set; }
        [Newtonsoft.Json.JsonProperty("RSSI LevelSum UpperLimit")]
        public string RSSILevelSumUpperLimit { get; set; }
        /// <summary>
        /// The Loop_2 step block repeats the Loop_1 one with the suffix changed. It leaves out the
        /// entries that appear only for Loop_1: the offset-0 step, the LVCC, TCXO and RFVCC
        /// measurements, the RFReMeasure frequency group and the RFReceiveBER entries. An input key
        /// such as "RFReMeasure Calculate Freq Differenz Loop_2" therefore matches nothing and is
        /// ignored.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Set Antenna Matching Reference Loop_2")]
        public string RFCalibrationPCBSetAntennaMatchingReferenceLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Send CW PowerLevel Loop_2")]
        public string RFCalibrationPCBSendCWPowerLevelLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Freq Differenz Loop_2")]
        public string RFCalibrationCalculateFreqDifferenzLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Freq Diff Units Loop_2")]
        public string FreqDiffUnitsLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Freq Diff LowerLimit Loop_2")]
        public string FreqDiffLowerLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Freq Diff UpperLimit Loop_2")]
        public string FreqDiffUpperLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Send Set Frq Offset Loop_2")]
        public string RFCalibrationPCBSendSetFrqOffsetLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Current Differenz Loop_2")]
        public string RFCalibrationCalculateCurrentDifferenzLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff Reference Loop_2")]
        public string CurrentDiffReferenceLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff Units Loop_2")]
        public string CurrentDiffUnitsLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff LowerLimit Loop_2")]
        public string CurrentDiffLowerLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Diff UpperLimit Loop_2")]
        public string CurrentDiffUpperLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Power Differenz Loop_2")]
        public string RFCalibrationCalculatePowerDifferenzLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff Reference Loop_2")]
        public string PowerDiffReferenceLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff Units Loop_2")]
        public string PowerDiffUnitsLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff LowerLimit Loop_2")]
        public string PowerDiffLowerLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Diff UpperLimit Loop_2")]
        public string PowerDiffUpperLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration Calculate Power Level Loop_2")]
        public string RFCalibrationCalculatePowerLevelLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Level Units Loop_2")]
        public string PowerLevelUnitsLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Level LowerLimit Loop_2")]
        public string PowerLevelLowerLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Power Level UpperLimit Loop_2")]
        public string PowerLevelUpperLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibration PCB Set Antenna Matching Calculated Loop_2")]
        public string RFCalibrationPCBSetAntennaMatchingCalculatedLoop2 { get; set; }
        /// <summary>
        /// The Loop_2 remeasure groups begin directly with current, since this block has no
        /// frequency remeasure group. Their keys again carry the "Calculate " prefix to stay
        /// distinct from the RFCalibration keys above.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RFReMeasure Calculate Current Differenz Loop_2")]
        public string RFReMeasureCalculateCurrentDifferenzLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff Reference Loop_2")]
        public string CalculateCurrentDiffReferenceLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff Units Loop_2")]
        public string CalculateCurrentDiffUnitsLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff LowerLimit Loop_2")]
        public string CalculateCurrentDiffLowerLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Current Diff UpperLimit Loop_2")]
        public string CalculateCurrentDiffUpperLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFReMeasure Calculate Power Differenz Loop_2")]
        public string RFReMeasureCalculatePowerDifferenzLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff Reference Loop_2")]
        public string CalculatePowerDiffReferenceLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff Units Loop_2")]
        public string CalculatePowerDiffUnitsLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff LowerLimit Loop_2")]
        public string CalculatePowerDiffLowerLimitLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("Calculate Power Diff UpperLimit Loop_2")]
        public string CalculatePowerDiffUpperLimitLoop2 { get; set; }
        /// <summary>
        /// Current Avg and Current Min have no loop suffix. Each follows the value, units, lower,
        /// upper pattern of the single measurements near the top.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Measure Current Avg")]
        public string MeasureCurrentAvg { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Avg Units")]
        public string CurrentAvgUnits { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Avg LowerLimit")]
        public string CurrentAvgLowerLimit { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Avg UpperLimit")]
        public string CurrentAvgUpperLimit { get; set; }
        [Newtonsoft.Json.JsonProperty("Measure Current Min")]
        public string MeasureCurrentMin { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Min Units")]
        public string CurrentMinUnits { get; set; }
        [Newtonsoft.Json.JsonProperty("Current Min LowerLimit")]
        public string CurrentMinLowerLimit { get; set; }
        /// <summary>
        /// This key is spelled "Current MinUpperLimit", with no space before UpperLimit, unlike
        /// "Current Min LowerLimit" and the other limit keys. Input must use that exact spelling,
        /// apart from letter case, to fill CurrentMinUpperLimit.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Current MinUpperLimit")]
        public string CurrentMinUpperLimit { get; set; }
        /// <summary>
        /// From here the class switches to per-loop summary entries. The same thirteen keys repeat
        /// for Loop_1 through Loop_8, 104 properties in all, with only the suffix digit and the C#
        /// name changing. "PowerlevelReference" and "PowerLevelCalculated" differ in the case of
        /// the l. Both bind on reading because matching ignores case, but each is written back
        /// exactly as declared.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_1")]
        public string ResultCalibrationLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_1")]
        public string LengthCodeLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_1")]
        public string RunCalibrateLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_1")]
        public string RFCalibrationCurrentLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_1")]
        public string RFCalibrationPowerLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_1")]
        public string PowerlevelReferenceLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_1")]
        public string PowerLevelCalculatedLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_1")]
        public string AntennaMatchingLoop1 { get; set; }
        /// <summary>
        /// The LookupTableCSV value is kept as one string and is not split into rows or fields.
        /// Whatever text the key holds, separators and escaped line breaks included, becomes a
        /// single value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_1")]
        public string LookupTableCSVLoop1 { get; set; }
        /// <summary>
        /// The four keys from RunRemeasure to RFRemeasurePower form the remeasure half of each loop
        /// summary. They mirror RunCalibrate, ResultCalibration and the two RFCalibration
        /// measurements before them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_1")]
        public string RunRemeasureLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_1")]
        public string ResultRFRemeasureLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_1")]
        public string RFRemeasureCurrentLoop1 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_1")]
        public string RFRemeasurePowerLoop1 { get; set; }
        /// <summary>
        /// The Loop_2 summary has the same thirteen keys as Loop_1. Each block is declared
        /// separately, so a key added to one loop must also be added to every other loop that
        /// should carry it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_2")]
        public string ResultCalibrationLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_2")]
        public string LengthCodeLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_2")]
        public string RunCalibrateLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_2")]
        public string RFCalibrationCurrentLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_2")]
        public string RFCalibrationPowerLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_2")]
        public string PowerlevelReferenceLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_2")]
        public string PowerLevelCalculatedLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_2")]
        public string AntennaMatchingLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_2")]
        public string LookupTableCSVLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_2")]
        public string RunRemeasureLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_2")]
        public string ResultRFRemeasureLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_2")]
        public string RFRemeasureCurrentLoop2 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_2")]
        public string RFRemeasurePowerLoop2 { get; set; }
        /// <summary>
        /// The Loop_3 summary has the same thirteen-key shape. The digit appears both in the JSON
        /// name and at the end of the C# name, so the two must be changed together when copying a
        /// block.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_3")]
        public string ResultCalibrationLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_3")]
        public string LengthCodeLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_3")]
        public string RunCalibrateLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_3")]
        public string RFCalibrationCurrentLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_3")]
        public string RFCalibrationPowerLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_3")]
        public string PowerlevelReferenceLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_3")]
        public string PowerLevelCalculatedLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_3")]
        public string AntennaMatchingLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_3")]
        public string LookupTableCSVLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_3")]
        public string RunRemeasureLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_3")]
        public string ResultRFRemeasureLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_3")]
        public string RFRemeasureCurrentLoop3 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_3")]
        public string RFRemeasurePowerLoop3 { get; set; }
        /// <summary>
        /// The Loop_4 summary follows the same shape. If a loop is absent from the input, all
        /// thirteen of its properties remain null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_4")]
        public string ResultCalibrationLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_4")]
        public string LengthCodeLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_4")]
        public string RunCalibrateLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_4")]
        public string RFCalibrationCurrentLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_4")]
        public string RFCalibrationPowerLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_4")]
        public string PowerlevelReferenceLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_4")]
        public string PowerLevelCalculatedLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_4")]
        public string AntennaMatchingLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_4")]
        public string LookupTableCSVLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_4")]
        public string RunRemeasureLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_4")]
        public string ResultRFRemeasureLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_4")]
        public string RFRemeasureCurrentLoop4 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_4")]
        public string RFRemeasurePowerLoop4 { get; set; }
        /// <summary>
        /// The Loop_5 summary has the same thirteen keys with suffix Loop_5.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_5")]
        public string ResultCalibrationLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_5")]
        public string LengthCodeLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_5")]
        public string RunCalibrateLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_5")]
        public string RFCalibrationCurrentLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_5")]
        public string RFCalibrationPowerLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_5")]
        public string PowerlevelReferenceLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_5")]
        public string PowerLevelCalculatedLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_5")]
        public string AntennaMatchingLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_5")]
        public string LookupTableCSVLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_5")]
        public string RunRemeasureLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_5")]
        public string ResultRFRemeasureLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_5")]
        public string RFRemeasureCurrentLoop5 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_5")]
        public string RFRemeasurePowerLoop5 { get; set; }
        /// <summary>
        /// The Loop_6 summary has the same thirteen keys with suffix Loop_6.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_6")]
        public string ResultCalibrationLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_6")]
        public string LengthCodeLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_6")]
        public string RunCalibrateLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_6")]
        public string RFCalibrationCurrentLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_6")]
        public string RFCalibrationPowerLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_6")]
        public string PowerlevelReferenceLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_6")]
        public string PowerLevelCalculatedLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_6")]
        public string AntennaMatchingLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_6")]
        public string LookupTableCSVLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_6")]
        public string RunRemeasureLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_6")]
        public string ResultRFRemeasureLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_6")]
        public string RFRemeasureCurrentLoop6 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_6")]
        public string RFRemeasurePowerLoop6 { get; set; }
        /// <summary>
        /// The Loop_7 summary has the same thirteen keys with suffix Loop_7.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_7")]
        public string ResultCalibrationLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_7")]
        public string LengthCodeLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_7")]
        public string RunCalibrateLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_7")]
        public string RFCalibrationCurrentLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_7")]
        public string RFCalibrationPowerLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_7")]
        public string PowerlevelReferenceLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_7")]
        public string PowerLevelCalculatedLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_7")]
        public string AntennaMatchingLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_7")]
        public string LookupTableCSVLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_7")]
        public string RunRemeasureLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_7")]
        public string ResultRFRemeasureLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_7")]
        public string RFRemeasureCurrentLoop7 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_7")]
        public string RFRemeasurePowerLoop7 { get; set; }
        /// <summary>
        /// Loop_8 is the highest loop with properties. An input key such as "ResultCalibration
        /// Loop_9" matches nothing and is ignored under default settings, so handling more loops
        /// means declaring another thirteen properties.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ResultCalibration Loop_8")]
        public string ResultCalibrationLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("LengthCode Loop_8")]
        public string LengthCodeLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunCalibrate Loop_8")]
        public string RunCalibrateLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationCurrent Loop_8")]
        public string RFCalibrationCurrentLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFCalibrationPower Loop_8")]
        public string RFCalibrationPowerLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerlevelReference Loop_8")]
        public string PowerlevelReferenceLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("PowerLevelCalculated Loop_8")]
        public string PowerLevelCalculatedLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("AntennaMatching Loop_8")]
        public string AntennaMatchingLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("LookupTableCSV Loop_8")]
        public string LookupTableCSVLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("RunRemeasure Loop_8")]
        public string RunRemeasureLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("ResultRFRemeasure Loop_8")]
        public string ResultRFRemeasureLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasureCurrent Loop_8")]
        public string RFRemeasureCurrentLoop8 { get; set; }
        [Newtonsoft.Json.JsonProperty("RFRemeasurePower Loop_8")]
        public string RFRemeasurePowerLoop8 { get; set; }
        /// <summary>
        /// TestID has no attribute, so its key is "TestID". The class enforces no relation between
        /// it and GUIDKey.
        /// </summary>
        public string TestID { get; set; }
    }
}
