/*
 * Maps each meter application state to a localized message held in a fixed array indexed by the
 * state's numeric value, and looks up in either direction. The constructor fills every slot before
 * any lookup. Both lookups scan the whole array with LINQ and return the last match, throwing
 * InvalidOperationException when nothing matches.
 */
using System.Linq;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Const
{
    /// <summary>
    /// States are numbered from 0 in declaration order, and that number doubles as the array index
    /// in MeterAppStateInfo.
    /// </summary>
    public enum MeterAppState
    {
        MeterAppNotInstalled,
        MeterAppUpToDate,
        MeterAppInstallationRequired,
        MeterAppVersionOutdated,
        InvalidCrc,
        MeterAppErasureRequired,
        MeterAppDownloadSucceeded,
        MeterAppDownloadSuspicious,
        MeterAppSuccessfulErased,
        MeterAppSuccessfulUpdated,
        MeterAppDownloadFailed,
        MeterAppDownloadActive,
        FileAppInvalid,
        Unknown,
        /// <summary>
        /// Marks the end of the list: its value, 14, is the count of real states and sizes the
        /// array, so new states go before it.
        /// </summary>
        MeterAppStateListDelimiter,
    }

    /// <summary>
    /// Pairs one state with its display message, and an array of these forms the lookup table.
    /// </summary>
    public struct MeterAppStateText
    {
        public MeterAppState State;
        public string Message;
    }

    public class MeterAppStateInfo
    {
        /// <summary>
        /// One entry per real state, with slot n holding state n.
        /// </summary>
        private readonly MeterAppStateText[] _stateInfos;

        public MeterAppStateInfo()
        {
            // A slot left unfilled here keeps the default State 0 (MeterAppNotInstalled) with a
            // null Message, which would add a second NotInstalled entry that the lookups could
            // return.
            _stateInfos = new MeterAppStateText[(int)MeterAppState.MeterAppStateListDelimiter];

            _stateInfos[(int)MeterAppState.MeterAppNotInstalled].State = MeterAppState.MeterAppNotInstalled;
            _stateInfos[(int)MeterAppState.MeterAppNotInstalled].Message = Properties.Resources.StrMeterAppNotInstalled;

            _stateInfos[(int)MeterAppState.MeterAppUpToDate].State = MeterAppState.MeterAppUpToDate;
            _stateInfos[(int)MeterAppState.MeterAppUpToDate].Message = Properties.Resources.StrMeterAppUpToDate;

            _stateInfos[(int)MeterAppState.MeterAppInstallationRequired].State = MeterAppState.MeterAppInstallationRequired;
            _stateInfos[(int)MeterAppState.MeterAppInstallationRequired].Message = Properties.Resources.StrMeterAppInstallationRequired;

            _stateInfos[(int)MeterAppState.MeterAppVersionOutdated].State = MeterAppState.MeterAppVersionOutdated;
            _stateInfos[(int)MeterAppState.MeterAppVersionOutdated].Message = Properties.Resources.StrMeterAppVersionOutdated;

            _stateInfos[(int)MeterAppState.InvalidCrc].State = MeterAppState.InvalidCrc;
            _stateInfos[(int)MeterAppState.InvalidCrc].Message = Properties.Resources.StrInvalidCrc;

            _stateInfos[(int)MeterAppState.MeterAppErasureRequired].State = MeterAppState.MeterAppErasureRequired;
            _stateInfos[(int)MeterAppState.MeterAppErasureRequired].Message = Properties.Resources.StrMeterAppErasureRequired;

            _stateInfos[(int)MeterAppState.MeterAppDownloadSucceeded].State = MeterAppState.MeterAppDownloadSucceeded;
            _stateInfos[(int)MeterAppState.MeterAppDownloadSucceeded].Message = Properties.Resources.StrMeterAppDownloadSucceeded;

            _stateInfos[(int)MeterAppState.MeterAppDownloadSuspicious].State = MeterAppState.MeterAppDownloadSuspicious;
            _stateInfos[(int)MeterAppState.MeterAppDownloadSuspicious].Message = Properties.Resources.StrMeterAppDownloadSuspicious;

            _stateInfos[(int)MeterAppState.MeterAppSuccessfulErased].State = MeterAppState.MeterAppSuccessfulErased;
            _stateInfos[(int)MeterAppState.MeterAppSuccessfulErased].Message = Properties.Resources.StrMeterAppSuccessfulErased;

            _stateInfos[(int)MeterAppState.MeterAppSuccessfulUpdated].State = MeterAppState.MeterAppSuccessfulUpdated;
            _stateInfos[(int)MeterAppState.MeterAppSuccessfulUpdated].Message = Properties.Resources.StrMeterAppSuccessfulUpdated;

            _stateInfos[(int)MeterAppState.MeterAppDownloadFailed].State = MeterAppState.MeterAppDownloadFailed;
            _stateInfos[(int)MeterAppState.MeterAppDownloadFailed].Message = Properties.Resources.StrMeterAppDownloadFailed;

            _stateInfos[(int)MeterAppState.MeterAppDownloadActive].State = MeterAppState.MeterAppDownloadActive;
            _stateInfos[(int)MeterAppState.MeterAppDownloadActive].Message = Properties.Resources.StrMeterAppDownloadActive;

            _stateInfos[(int)MeterAppState.FileAppInvalid].State = MeterAppState.FileAppInvalid;
            _stateInfos[(int)MeterAppState.FileAppInvalid].Message = Properties.Resources.StrFileAppInvalid;

            // Unknown gets an empty message rather than a resource string, so it shows no text.
            _stateInfos[(int)MeterAppState.Unknown].State = MeterAppState.Unknown;
            _stateInfos[(int)MeterAppState.Unknown].Message = "";
        }

        /// <summary>
        /// Each state is stored once, so the filter yields one message; a value with no slot, such
        /// as MeterAppStateListDelimiter, leaves the sequence empty and Last throws.
        /// </summary>
        public string GetTextFromState(MeterAppState state)
        {
            return _stateInfos.Where(stateInfo => stateInfo.State == state)
                              .Select(stateInfo => stateInfo.Message)
                              .Last();
        }

        /// <summary>
        /// Reverse lookup by exact, case-sensitive string equality; if two states ever share the
        /// same message text, the one declared later wins because Last is taken. Text matching no
        /// message throws.
        /// </summary>
        public MeterAppState GetStateFromText(string text)
        {
            return _stateInfos.Where(stateInfo => stateInfo.Message == text)
                              .Select(stateInfo => stateInfo.State)
                              .Last();
        }

    }
}
