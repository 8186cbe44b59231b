/*
 * Defines the install and update states of a meter application, and a lookup that pairs each state
 * with its localized message so a state can be shown and recovered from the shown text. The
 * MeterAppStateInfo constructor reads every message from Resources once and stores it in the array
 * slot whose index is the state's numeric value. Both lookups then scan that array linearly.
 */
using System.Linq;

using Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Properties;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Applications.Const
{
    /// <summary>
    /// The values run from 0 to 15 without gaps and also serve as array indices in
    /// MeterAppStateInfo, so a new state needs a larger array and a constructor entry.
    /// </summary>
    public enum MeterAppState
    {
        MeterAppNotInstalled = 0,     // 0: no application installed
        MeterAppUpToDate,             // 1: application up to date
        MeterAppInstallationRequired, // 2: application not installed
        MeterAppVersionOutdated,      // 3: application not up to date
        InvalidCrc,                   // 4: crc failure wihtin application
        MeterAppErasureRequired,      // 5: application integrity code invalid, erasure necessary
        MeterAppDownloadSucceeded,    // 6: successfully downloaded
        MeterAppDownloadSuspicious,   // 7: warnings
        MeterAppSuccessfulErased,     // 8: application successful erased
        MeterAppSuccessfulUpdated,    // 9: application successful updated
        MeterAppDownloadFailed,       // A: download failed
        MeterAppDownloadActive,       // B: download is running
        FileAppInvalid,               // C: no application detected in update (container or binary) file
        Unknown,                      // D: agent not initialized
        MeterAppInstalledUnchecked,   // E: application is installed, but version number is unchecked
        MeterAppNotRequired,          // F: application version not required at all
        /// <summary>
        /// Value 16, equal to the array length; it has no slot, so GetTextFromState throws for it.
        /// </summary>
        MeterAppStateListDelimiter,
        APP_OK = MeterAppInstalledUnchecked,
        APP_MISSING = MeterAppNotInstalled
    }


    /// <summary>
    /// A default instance has State MeterAppNotInstalled and a null Message, which is what each
    /// array slot holds until the constructor fills it.
    /// </summary>
    public struct MeterAppStateText
    {
        public MeterAppState State;

        public string        Message;
    }


    public class MeterAppStateInfo
    {
        /// <summary>
        /// Each slot stores its own state next to its message, so the lookups can match on either
        /// field.
        /// </summary>
        private readonly MeterAppStateText[] _stateInfos;

        public MeterAppStateInfo()
        {
            // The sixteen slots cover states 0 to 15, and all are filled below; a state numbered
            // 16 or higher would throw IndexOutOfRangeException when assigned.
            _stateInfos = new MeterAppStateText[(int)MeterAppState.MeterAppStateListDelimiter];

            _stateInfos[(int)MeterAppState.MeterAppNotInstalled].State = MeterAppState.MeterAppNotInstalled;
            // Each resource getter uses Resources.Culture, or the current UI culture when that is
            // null, as it stands at construction; this instance never picks up later culture
            // changes.
            _stateInfos[(int)MeterAppState.MeterAppNotInstalled].Message = Resources.StrMeterAppNotInstalled;

            _stateInfos[(int)MeterAppState.MeterAppNotRequired].State = MeterAppState.MeterAppNotRequired;
            _stateInfos[(int)MeterAppState.MeterAppNotRequired].Message = Resources.StrMeterAppNotRequired;

            _stateInfos[(int)MeterAppState.MeterAppUpToDate].State = MeterAppState.MeterAppUpToDate;
            _stateInfos[(int)MeterAppState.MeterAppUpToDate].Message = Resources.StrMeterAppUpToDate;

            _stateInfos[(int)MeterAppState.MeterAppInstallationRequired].State = MeterAppState.MeterAppInstallationRequired;
            _stateInfos[(int)MeterAppState.MeterAppInstallationRequired].Message = Resources.StrMeterAppInstallationRequired;

            _stateInfos[(int)MeterAppState.MeterAppVersionOutdated].State = MeterAppState.MeterAppVersionOutdated;
            _stateInfos[(int)MeterAppState.MeterAppVersionOutdated].Message = Resources.StrMeterAppVersionOutdated;

            _stateInfos[(int)MeterAppState.InvalidCrc].State = MeterAppState.InvalidCrc;
            _stateInfos[(int)MeterAppState.InvalidCrc].Message = Resources.StrInvalidCrc;

            _stateInfos[(int)MeterAppState.MeterAppErasureRequired].State = MeterAppState.MeterAppErasureRequired;
            _stateInfos[(int)MeterAppState.MeterAppErasureRequired].Message = Resources.StrMeterAppErasureRequired;

            _stateInfos[(int)MeterAppState.MeterAppDownloadSucceeded].State = MeterAppState.MeterAppDownloadSucceeded;
            _stateInfos[(int)MeterAppState.MeterAppDownloadSucceeded].Message = Resources.StrMeterAppDownloadSucceeded;

            _stateInfos[(int)MeterAppState.MeterAppDownloadSuspicious].State = MeterAppState.MeterAppDownloadSuspicious;
            _stateInfos[(int)MeterAppState.MeterAppDownloadSuspicious].Message = Resources.StrMeterAppDownloadSuspicious;

            _stateInfos[(int)MeterAppState.MeterAppSuccessfulErased].State = MeterAppState.MeterAppSuccessfulErased;
            _stateInfos[(int)MeterAppState.MeterAppSuccessfulErased].Message = Resources.StrMeterAppSuccessfulErased;

            _stateInfos[(int)MeterAppState.MeterAppSuccessfulUpdated].State = MeterAppState.MeterAppSuccessfulUpdated;
            _stateInfos[(int)MeterAppState.MeterAppSuccessfulUpdated].Message = Resources.StrMeterAppSuccessfulUpdated;

            _stateInfos[(int)MeterAppState.MeterAppDownloadFailed].State = MeterAppState.MeterAppDownloadFailed;
            _stateInfos[(int)MeterAppState.MeterAppDownloadFailed].Message = Resources.StrMeterAppDownloadFailed;

            _stateInfos[(int)MeterAppState.MeterAppDownloadActive].State = MeterAppState.MeterAppDownloadActive;
            _stateInfos[(int)MeterAppState.MeterAppDownloadActive].Message = Resources.StrMeterAppDownloadActive;

            _stateInfos[(int)MeterAppState.FileAppInvalid].State = MeterAppState.FileAppInvalid;
            _stateInfos[(int)MeterAppState.FileAppInvalid].Message = Resources.StrFileAppInvalid;
            
            _stateInfos[(int)MeterAppState.Unknown].State = MeterAppState.Unknown;
            _stateInfos[(int)MeterAppState.Unknown].Message = Resources.StrMeterAppStateUnknown;

            _stateInfos[(int)MeterAppState.MeterAppInstalledUnchecked].State = MeterAppState.MeterAppInstalledUnchecked;
            // This state reads the StrMeterAppDetected resource, whose name differs from the
            // state's.
            _stateInfos[(int)MeterAppState.MeterAppInstalledUnchecked].Message = Resources.StrMeterAppDetected;
        }


        public string GetTextFromState(MeterAppState state)
        {
            // Each state occurs once, so Last() returns its message; a value without a slot, such
            // as MeterAppStateListDelimiter, makes Last() throw InvalidOperationException.
            return (from stateInfo in _stateInfos where stateInfo.State == state select stateInfo.Message).Last();
        }


        public MeterAppState GetStateFromText(string text)
        {
            // Uses ordinal string equality, so only the exact text of this instance's culture
            // matches. When two messages are equal, Last() returns the higher slot: index 3,
            // MeterAppVersionOutdated, wins over index 2, MeterAppInstallationRequired, whenever
            // their texts agree. Text that matches no message throws InvalidOperationException.
            return (from stateInfo in _stateInfos where stateInfo.Message == text select stateInfo.State).Last();
        }

    }
}
