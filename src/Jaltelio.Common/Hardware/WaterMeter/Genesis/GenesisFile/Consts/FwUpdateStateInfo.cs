/*
 * Converts between firmware-update states and their localized messages. A fixed table pairs each
 * state with a resource string, and the two lookups scan that table linearly, one matching on
 * state and the other on message text.
 */
using System.Linq;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile.Consts
{
    public enum FwUpdateState
    {
        Idle,
        StepFailed,
        UpdateFailed,
        StartInitial,
        RepeatFwUpdate,
        UploadFileApps,
        DownloadFileApps,
        CompareFileApps,
        DownloadUpgradeControlFile,
        BuildUpgradeControlFile,
        BuildFileApps,
        TriggerUpgrade,
        EraseUpdateFile,
        /// <summary>
        /// This is not a real state. Its value, 13, equals the count of members before it because
        /// values start at 0, and it sizes the lookup table.
        /// </summary>
        FwUpdateStateListDelimiter
    }

    /// <summary>
    /// One table row: a state and the message shown for it.
    /// </summary>
    public struct FwUpdateStateText
    {
        public FwUpdateState State;
        public string Message;
    };

    public static class FwUpdateStateInfo
    {
        /// <summary>
        /// The initializer must hold exactly as many rows as the delimiter's value, or the array
        /// creation won't compile. A new state therefore needs both an enum member placed before
        /// the delimiter and a row here.
        /// </summary>
        private static readonly FwUpdateStateText[] StateInfos = new FwUpdateStateText[(int) FwUpdateState.FwUpdateStateListDelimiter]
        {
            new FwUpdateStateText {State = FwUpdateState.Idle, Message = Properties.Resources.StrFwUpdateStateIdle},
            new FwUpdateStateText() {State = FwUpdateState.StepFailed, Message = Properties.Resources.StrFwUpdateStateStepFailed},
            new FwUpdateStateText() {State = FwUpdateState.UpdateFailed, Message = Properties.Resources.StrFwUpdateStateUpdateFailed},
            new FwUpdateStateText() {State = FwUpdateState.StartInitial, Message = Properties.Resources.StrFwUpdateStateStartInitial},
            new FwUpdateStateText() {State = FwUpdateState.RepeatFwUpdate, Message = Properties.Resources.StrFwUpdateStateRepeatFwUpdate},
            new FwUpdateStateText() {State = FwUpdateState.UploadFileApps, Message = Properties.Resources.StrFwUpdateStateUploadFileApps},
            new FwUpdateStateText() {State = FwUpdateState.DownloadFileApps, Message = Properties.Resources.StrFwUpdateStateDownloadFileApps},
            new FwUpdateStateText() {State = FwUpdateState.CompareFileApps, Message = Properties.Resources.StrFwUpdateStateCompareFileApps},
            new FwUpdateStateText() {State = FwUpdateState.DownloadUpgradeControlFile, Message = Properties.Resources.StrFwUpdateStateDownloadUpgradeControlFile},
            new FwUpdateStateText() {State = FwUpdateState.BuildUpgradeControlFile, Message = Properties.Resources.StrFwUpdateStateBuildUpgradeControlFile},
            new FwUpdateStateText() {State = FwUpdateState.BuildFileApps, Message = Properties.Resources.StrFwUpdateStateBuildFileApps},
            new FwUpdateStateText() {State = FwUpdateState.TriggerUpgrade, Message = Properties.Resources.StrFwUpdateStateTriggerUpgrade},
            new FwUpdateStateText() {State = FwUpdateState.EraseUpdateFile, Message = Properties.Resources.StrFwUpdateStateEraseUpdateFile}
        };

        /// <summary>
        /// Returns null for the delimiter or any value that has no row.
        /// </summary>
        public static string GetTextFromState(FwUpdateState state)
        {
            return StateInfos
                .Where(stateInfo => stateInfo.State == state)
                .Select(stateInfo => stateInfo.Message)
                .FirstOrDefault();
        }

        /// <summary>
        /// Text must match exactly, since string equality is ordinal and case-sensitive. With no
        /// match this returns default, which is Idle, so unknown text looks the same as the idle
        /// message. If two messages are equal, the earlier state wins.
        /// </summary>
        public static FwUpdateState GetStateFromText(string text)
        {
            return StateInfos
                .Where(stateInfo => stateInfo.Message == text)
                .Select(stateInfo => stateInfo.State)
                .FirstOrDefault();
        }
    }
}
