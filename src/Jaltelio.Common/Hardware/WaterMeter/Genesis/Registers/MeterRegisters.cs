/*
 * Keeps a map from register definitions to their current byte values, which
 * AddRegistersDefinitions fills with null values and Set later updates. Lookups go by identifier
 * string: GetRegisterDefinitionByName matches GetIdent without regard to case and picks one
 * definition when several share an identifier. Get then returns the stored bytes, preferring an
 * entry that has a value. Definitions must be loaded before any lookup, or the lookup throws. The
 * static Register class supplies the identifier strings used in these lookups, together with two
 * fixed identifier lists.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers
{
    public class MeterRegisters : IEnumerable
    {
        /// <summary>
        /// Keys are compared by RegisterDefinition's own equality, and values stay null until Set
        /// stores bytes. The field is public, so outside code can add or remove entries directly
        /// without going through the checks in Set.
        /// </summary>
        public readonly ConcurrentDictionary<RegisterDefinition, byte[]> MeterRegisterDic;

        public MeterRegisters()
        {
            MeterRegisterDic = new ConcurrentDictionary<RegisterDefinition, byte[]>();
        }

        /// <summary>
        /// Adds every RegisterDefinition in the list with a null value. Null items and items of any
        /// other IRegister type fail the pattern test and are skipped. TryAdd leaves an existing
        /// entry and its bytes untouched when an equal key is already present, so loading the same
        /// definitions again keeps the current values.
        /// </summary>
        public void AddRegistersDefinitions(List<IRegister> adds)
        {
            foreach (var add in adds)
            {
                // An exception while adding one item is swallowed, so the remaining items are
                // still processed.
                try
                {
                    if (add is RegisterDefinition def)
                    {
                        MeterRegisterDic.TryAdd(def, null);
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Both sides are lower-cased before comparison, so "genesisflow_samplerate" finds
        /// GENESISFLOW_SampleRate. An empty dictionary throws before any search.
        /// </summary>
        public RegisterDefinition GetRegisterDefinitionByName(string name)
        {
            if (MeterRegisterDic == null || !MeterRegisterDic.Any())
            {
                throw new ApplicationException("Register " + name + " is not available. Registers are not loaded!");
            }

            // Several definitions can share one identifier, so every match is collected before one
            // is chosen.
            List<KeyValuePair<RegisterDefinition, byte[]>> definitions =
                MeterRegisterDic.Where(f => f.Key.GetIdent().ToLower() == name.ToLower()).ToList();

            // A single match is returned without checking its AppName.
            if (definitions.Count == 1)
            {
                return definitions.First().Key;
            }

            // With more than one match, the last one in the dictionary's enumeration order is
            // taken. With no match, a fresh RegisterDefinition stands in, so the AppName check
            // below leads to the exception.
            var definition = definitions.Count >= 1 ? definitions.Last().Key : new RegisterDefinition();

            // A definition chosen from several matches is returned only if its AppName is
            // non-empty.
            if (!string.IsNullOrEmpty(definition.AppName))
            {
                return definition;
            }

            throw new ApplicationException("Register " + name +
                                           " is not available. Check the configuration.json for latest version!");
        }

        /// <summary>
        /// Returns the bytes stored for the named register, or null if its entry has never been
        /// given a value. A failed name lookup propagates as ApplicationException from
        /// GetRegisterDefinitionByName.
        /// </summary>
        public byte[] Get(string register)
        {
            RegisterDefinition regDef = GetRegisterDefinitionByName(register);

            if (!MeterRegisterDic.ContainsKey(regDef))
            {
                return null;
            }
            // The filters below compare exactly, so they take the configured spelling.
            register = regDef.GetIdent();

            // When several entries share the identifier and at least one holds bytes, the last one
            // that holds bytes wins. For example, entries A with null and B with {0x01, 0x02}
            // yield {0x01, 0x02}.
            if (MeterRegisterDic.Count(f => f.Key.GetIdent() == register) > 1 &&
                MeterRegisterDic.Any(f => f.Key.GetIdent() == register && f.Value != null))
            {
                return MeterRegisterDic.Last(f => f.Key.GetIdent() == register && f.Value != null).Value;
            }

            // Otherwise the first matching entry's value is returned, which stays null until Set
            // has run for that entry.
            var pair = MeterRegisterDic.First(f => f.Key.GetIdent() == register);
            return pair.Value;
        }

        /// <summary>
        /// Replaces the bytes only for a definition already in the dictionary, and never adds a new
        /// key. An unknown definition throws only when both DataType and RegisterDetail are
        /// non-null; otherwise the call does nothing.
        /// </summary>
        public void Set(RegisterDefinition register, byte[] value)
        {
            if (MeterRegisterDic.ContainsKey(register))
            {
                MeterRegisterDic[register] = value;
            }
            else if (register.DataType != null && register.RegisterDetail != null)
            {
                throw new ApplicationException("unknown register");
            }
        }

        /// <summary>
        /// Yields boxed KeyValuePair&lt;RegisterDefinition, byte[]&gt; entries. The
        /// ConcurrentDictionary enumerator takes no snapshot, so it can see changes made during
        /// iteration.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return MeterRegisterDic.GetEnumerator();
        }
    }

    // ReSharper disable once InconsistentNaming
    public enum Access
    {
        NS, // Not Supported
        NA, // Don't care
        RO, // ReadOnly
        WO, // WriteOnly
        RW, // ReadWrite
        NoAccess = NS,
        R = RO,
        ReadOnly = RO,
        W = WO
    } ;

    public enum RegisterRecoveryAccess
    {
        SetAlways,
        SetIfDefault,
        SetIfZero
    }

    /// <summary>
    /// Lookups use the string values, not the field names, so BatteryDrainedLoad resolves to
    /// POWERMON_TotalUsedCharge and GetFilePointerOffset to CONFIGEXCHANGE_FTell. Renaming a field
    /// is harmless, but changing a value changes which configured register is found.
    /// </summary>
    public static class Register
    {
        #region System

        public static class System
        {
            public static readonly string CheckFwPresence = "SYSTEM_CheckPresence";
            public static readonly string CheckFwCrc = "SYSTEM_CRC";
            public static readonly string TriggerFwUpgrade = "SYSTEM_TriggerUpgrade";
            public static readonly string CoreRevision = "SYSTEM_CoreRevision";
            public static readonly string MonotonicSeconds = "SYSTEM_MonotonicSeconds";
            public static readonly string MetrologyUpgradePermission = "SYSTEM_UpgradePermissions";
        }

        #endregion

        #region Customer

        public static class Customer
        {
            public static readonly string AlarmStatus0 = "CUSTOMER_AlarmStatus0";
            public static readonly string AlarmStatus1 = "CUSTOMER_AlarmStatus1";
            public static readonly string TriggerAlarmCancel = "CUSTOMER_TriggerAlarmCancel";
            public static readonly string AlarmStatus2 = "CUSTOMER_AlarmStatus2";
            public static readonly string AlarmStatus3 = "CUSTOMER_AlarmStatus3";
            public static readonly string AlarmStatus4 = "CUSTOMER_AlarmStatus4";
            public static readonly string AlarmStatus5 = "CUSTOMER_AlarmStatus5";
            public static readonly string AlarmStatus6 = "CUSTOMER_AlarmStatus6";
            public static readonly string AlarmStatus7 = "CUSTOMER_AlarmStatus7";
            public static readonly string StoreConfiguration = "CUSTOMER_StoreConfiguration";
        }

        #endregion

        #region ConfigExchange

        public static class Configexchange
        {
            public static readonly string Privilege = "CONFIGEXCHANGE_Privilege";
            public static readonly string Password = "CONFIGEXCHANGE_Password";
            public static readonly string PcbSerialNumber = "CONFIGEXCHANGE_PCBSerialNumber";
            public static readonly string FileOpen = "CONFIGEXCHANGE_FOpen";
            public static readonly string FileClose = "CONFIGEXCHANGE_FClose";
            public static readonly string FileWrite = "CONFIGEXCHANGE_FWrite";
            public static readonly string FileRead = "CONFIGEXCHANGE_FRead";
            public static readonly string GetFilePointerOffset = "CONFIGEXCHANGE_FTell";
            public static readonly string SetFilePointerOffset = "CONFIGEXCHANGE_FSeek";
            public static readonly string FileRemove = "CONFIGEXCHANGE_Remove";
            public static readonly string Catalogue = "CONFIGEXCHANGE_Catalogue";
        }

        #endregion

        #region GenesisFlow

        public static class Genesisflow
        {
            public static readonly string SampleRate = "GENESISFLOW_SampleRate";
            public static readonly string MeterSize = "GENESISFLOW_MeterSize";
            public static readonly string CalFactor1 = "GENESISFLOW_CalFactor1";
            public static readonly string CalFactor2 = "GENESISFLOW_CalFactor2";
            public static readonly string CalFactor3 = "GENESISFLOW_CalFactor3";
            public static readonly string ZeroOffset1 = "GENESISFLOW_ZeroOffset1";
            public static readonly string ZeroOffset2 = "GENESISFLOW_ZeroOffset2";
            public static readonly string ZeroOffset3 = "GENESISFLOW_ZeroOffset3";
            public static readonly string ResetAccumulators = "GENESISFLOW_ResetAccumulators";
            public static readonly string ForwardArrow = "GENESISFLOW_ForwardArrow";

            public static readonly string LedMode = "GENESISFLOW_LedMode";
            public static readonly string StoreCalibration = "GENESISFLOW_StoreCalibration";
            public static readonly string TriggerActive = "GENESISFLOW_TriggerActive";
            public static readonly string TriggerIdle = "GENESISFLOW_TriggerIdle";
            public static readonly string FirstHitPercent1 = "GENESISFLOW_FirstHitPercent1";
            public static readonly string FirstHitPercent2 = "GENESISFLOW_FirstHitPercent2";
            public static readonly string FirstHitPercent3 = "GENESISFLOW_FirstHitPercent3";
            public static readonly string FirstHitShift = "GENESISFLOW_FirstHitShift";
            public static readonly string FirstHitUpdatePeriod = "GENESISFLOW_FirstHitUpdatePeriod";
            public static readonly string ToFTempOffset1 = "GENESISFLOW_ToFTempOffset1";
            public static readonly string ToFTempOffset2 = "GENESISFLOW_ToFTempOffset2";
            public static readonly string ToFTempOffset3 = "GENESISFLOW_ToFTempOffset3";
            public static readonly string ToFTempCalibrate = "GENESISFLOW_ToFTempCalibrate";
            public static readonly string StoreConfiguration = "GENESISFLOW_StoreConfiguration";
            public static readonly string AmplitudePeakDetectEnd = "GENESISFLOW_AmplitudePeakDetectEnd";
            public static readonly string FirstHitLvlDown1 = "GENESISFLOW_FirstHitLvlDown1";
            public static readonly string FirstHitLvlDown2 = "GENESISFLOW_FirstHitLvlDown2";
            public static readonly string FirstHitLvlDown3 = "GENESISFLOW_FirstHitLvlDown3";
            public static readonly string FirstHitLvlUp1 = "GENESISFLOW_FirstHitLvlUp1";
            public static readonly string FirstHitLvlUp2 = "GENESISFLOW_FirstHitLvlUp2";
            public static readonly string FirstHitLvlUp3 = "GENESISFLOW_FirstHitLvlUp3";
            public static readonly string StartHit = "GENESISFLOW_StartHit";
            public static readonly string NumFirePulses = "GENESISFLOW_NumFirePulses";
            public static readonly string LookupFileCrc = "GENESISFLOW_LookupFileCrc";
            public static readonly string DisplayUnits = "GENESISFLOW_DisplayUnits";
            public static readonly string DisplayPow10 = "GENESISFLOW_DisplayPow10";
            public static readonly string SealDisplay = "GENESISFLOW_SealDisplay";
        }

        #endregion

        #region PowerMon

        public static class Powermon
        {
            public static readonly string BatteryVoltage = "POWERMON_BatteryVoltage";
            public static readonly string BatteryQuantity = "POWERMON_BatteryQuantity";
            public static readonly string BatteryDrainedLoad = "POWERMON_TotalUsedCharge";
            public static readonly string BatteryInitialLoad = "POWERMON_BatteryMilliAHrRating";
            public static readonly string BatteryExceededSeconds = "POWERMON_TotalUsedSeconds";
            public static readonly string StoreConfiguration = "POWERMON_StoreConfiguration";
            public static readonly string RemainingSeconds = "POWERMON_RemainingSeconds";
        }

        #endregion

        #region AlrenoRadio

        public static class Sensusradio
        {
            public static readonly string FrequencyIndicator = "SENSUSRADIO_FrequencyIndicator";
            public static readonly string WakeupInterval = "SENSUSRADIO_WakeupInterval";
            public static readonly string SystemState = "SENSUSRADIO_SystemState";
            public static readonly string StoreConfiguration = "SENSUSRADIO_StoreConfiguration";
            public static readonly string EncryptionKey = "SENSUSRADIO_EncryptionKey";
        }

        #endregion

        #region MetrologyAsst

        public static class Metrologyasst
        {
            public static readonly string PulseEvenDistribution = "METROLOGYASST_PulseEvenDistribution";
            public static readonly string PulseMode = "METROLOGYASST_PulseMode";
            public static readonly string PressurePresent = "METROLOGYASST_PressurePresent";
            public static readonly string StoreConfiguration = "METROLOGYASST_StoreConfiguration";
            public static readonly string FlowUnits = "METROLOGYASST_FlowUnits";
        }

        #endregion

        #region IrDA

        public static class Irda
        {
            public static readonly string PulseSequence = "IRDA_PulseSequence";
            public static readonly string AdapterId = "IRDA_AdapterID";
            public static readonly string StoreConfiguration = "IRDA_StoreConfiguration";
        }

        #endregion

        #region Logger

        public static class Logger
        {
            public static readonly string StoreConfiguration = "LOGGER_StoreConfiguration";
        }

        #endregion

        #region generic methods

        /// <summary>
        /// Builds a new list on each call, so callers may change it freely. It holds only part of
        /// each group, with no calibration factors for example, and keeps the group order System,
        /// Customer, Configexchange, Genesisflow, Powermon, Sensusradio, Metrologyasst, Irda,
        /// Logger.
        /// </summary>
        public static List<string> GetMinRequiredRegisters()
        {
            return new List<string>
            {
                /*
                 * common system registers
                 */
                System.CheckFwPresence,
                System.CheckFwCrc,
                System.TriggerFwUpgrade,

                // Don't care - Core Revision and Metrology Upgrade Permission is specific to application
                // e.g. 1.3.0.26848 (23 in hex) - does not apply to other apps like radio, power mon, etc.
                System.CoreRevision,

                // Don't care - Monotonic Seconds and Upgrade Permission is specific to application
                // e.g. timestamp of upgrade - does not apply to other apps like radio, power mon, etc.
                System.MonotonicSeconds,
                System.MetrologyUpgradePermission,

                /*
                 * - common customer registers
                 */
                Customer.AlarmStatus0,
                Customer.AlarmStatus1,
                Customer.TriggerAlarmCancel,
                Customer.AlarmStatus2,
                Customer.AlarmStatus3,
                Customer.AlarmStatus4,
                Customer.AlarmStatus5,
                Customer.AlarmStatus6,
                Customer.AlarmStatus7,
                Customer.StoreConfiguration,

                /*
                 * - config exchange registers
                 */
                Configexchange.Privilege,
                Configexchange.Password,
                Configexchange.PcbSerialNumber,
                Configexchange.FileOpen,
                Configexchange.FileClose,
                Configexchange.FileWrite,
                Configexchange.FileRead,
                Configexchange.Catalogue,
                Configexchange.GetFilePointerOffset,
                Configexchange.SetFilePointerOffset,
                Configexchange.FileRemove,

                /*
                 * - Genesisflow registers
                 * Genesis Flow specific registers are to be loaded first before
                 * standard specific registers are loaded in order to support
                 * use cases for meter family specific application bundle
                 */
                Genesisflow.TriggerActive,
                Genesisflow.TriggerIdle,
                Genesisflow.LedMode,
                Genesisflow.SampleRate,
                Genesisflow.MeterSize,
                Genesisflow.LookupFileCrc,
                Genesisflow.StoreCalibration,
                Genesisflow.StoreConfiguration,

                /* - Powermon registers */
                Powermon.BatteryVoltage,
                Powermon.BatteryQuantity,
                Powermon.BatteryDrainedLoad,
                Powermon.BatteryInitialLoad,
                Powermon.BatteryExceededSeconds,
                Powermon.StoreConfiguration,

                /* - Sensusradio registers */
                Sensusradio.WakeupInterval,
                Sensusradio.FrequencyIndicator,
                Sensusradio.SystemState,
                Sensusradio.StoreConfiguration,

                /* - Metrologyasst registers */
                Metrologyasst.PulseMode,
                Metrologyasst.PulseEvenDistribution,
                Metrologyasst.StoreConfiguration,

                // IR registers
                Irda.AdapterId,
                Irda.PulseSequence,
                Irda.StoreConfiguration,

                Logger.StoreConfiguration
            };
        }

        /// <summary>
        /// Returns a new list holding every Configexchange identifier except PcbSerialNumber.
        /// </summary>
        public static List<string> GetAvoidLogRegisters()
        {
            return new List<string>
            {
                Configexchange.Privilege,
                Configexchange.Password,
                Configexchange.FileOpen,
                Configexchange.FileClose,
                Configexchange.FileWrite,
                Configexchange.FileRead,
                Configexchange.Catalogue,
                Configexchange.GetFilePointerOffset,
                Configexchange.SetFilePointerOffset,
                Configexchange.FileRemove
            };
        }

        #endregion
    }
}
