/*
 * Takes two snapshots of a Genesis meter's configuration registers, one before and one after an
 * update, and ties each to the PCB ID read at that moment. Both read methods filter the meter's
 * register definitions the same way, sort the names and pass them to ReadRegistersSet.
 * ReadRegistersSet logs in, reads each register into the snapshot, raises OnProcessUpdate with
 * progress plus a hex and text rendering, then logs out. A read is skipped when the PCB ID matches
 * the last one recorded, and the Executed queries report success only for the board whose ID was
 * recorded. StopRegisterAccess and ActualRegisterCtr are public so a caller can follow progress
 * and cancel a running read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NLog;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore.Properties;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes;
using Jaltelio.Common.Utils.ProcessExec;
using Jaltelio.Common.Utils.ProcessExec.EventArguments;
using static Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.RegisterConverter;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore
{
    public class RegisterRestorer : IProcessState
    {
        /// <summary>
        /// The two recorded IDs start out different from each other, and a pair of snapshots is
        /// only linked once both hold the same board's ID.
        /// </summary>
        private string _pcbIdPreUpdate = "X";
        private string _pcbIdPostUpdate = "?";
        private readonly MeterRegisters _registersPreUpdate = new MeterRegisters();
        private readonly MeterRegisters _registersPostUpdate = new MeterRegisters();
        private readonly List<string> _restoreRegNames = new List<string>();
        private readonly List<string> _logRegNames = new List<string>();
        private GenesisMeter _currentGenesis;
        public int ActualRegisterCtr;
        public bool StopRegisterAccess;
        public event EventHandler<ProcessExecEventArgs> OnProcessUpdate;

        public RegisterRestorer(GenesisMeter currentGenesis)
        {
            _currentGenesis = currentGenesis;
        }

        public void AssignGenesis(GenesisMeter genesisMeter)
        {
            _currentGenesis = genesisMeter;
        }

        public bool RegisterRestoreExecuted()
        {
            // True only when the attached meter's PCB ID is the one PostUpdateReadRegisters
            // recorded and that read left at least one register in the set.
            if (this._currentGenesis == null) return false;
            if (_currentGenesis.PcbId != _pcbIdPostUpdate) return false;
            return _registersPostUpdate.MeterRegisterDic.Count > 0;
        }

        public bool RegisterBackupExecuted()
        {
            if (this._currentGenesis == null) return false;
            if (_currentGenesis.PcbId != _pcbIdPreUpdate) return false;
            return _registersPreUpdate.MeterRegisterDic.Count > 0;
        }

        public bool RestoreRegisters()
        {
            // Returns false only when no meter is attached and the two recorded IDs differ. With
            // no meter and equal IDs it still returns true, and no store call is made.
            if (this._currentGenesis == null && _pcbIdPostUpdate != _pcbIdPreUpdate)
                return false;

            _currentGenesis?.StoreAllApps();
            return true;
        }

        public bool CompareRegisters()
        {
            // Same guard as RestoreRegisters; past it the result is always true.
            if (this._currentGenesis == null && _pcbIdPostUpdate != _pcbIdPreUpdate)
                return false;

            return true;
        }

        public bool PostUpdateReadRegisters()
        {
            if (this._currentGenesis == null) return false;
            // Calling again for the same board reads nothing and returns false, so the post-update
            // snapshot is taken once per PCB ID.
            if (_pcbIdPostUpdate == _currentGenesis.PcbId) return false; // We just backup if PCB ID has changed
            _pcbIdPostUpdate = _currentGenesis.PcbId;
            _registersPostUpdate.MeterRegisterDic.Clear();
            // A different board than the backed-up one makes the pre-update snapshot and the
            // restore list stale, so both are dropped.
            if (_pcbIdPreUpdate != _pcbIdPostUpdate)
            {
                _registersPreUpdate.MeterRegisterDic.Clear();
                _restoreRegNames.Clear();
            }

            MeterRegisters regs = _currentGenesis.GetConfigRegistersDefinitions();
            _logRegNames.Clear();
            // Keeps registers that have both version bounds, a static restore value and a non-Rpc
            // type, are available, and are NoAccess or ReadOnly at level 8. PreUpdateReadRegisters
            // uses the same filter.
            foreach (var register in regs.MeterRegisterDic.Where(r =>
                r.Key.RegisterDetail?.Version?.First != null &&
                r.Key.RegisterDetail?.Version?.Last  != null &&
                r.Key.RestoreCapability.StaticTypeValue != null &&
                r.Key.DataType != typeof(Rpc) &&
                r.Key.IsAvailable == true &&
                (r.Key.RegisterDetail.Privilege.Lvl8 == Access.NoAccess ||
                 r.Key.RegisterDetail.Privilege.Lvl8 == Access.ReadOnly)
            ))
            {
                // TryAdd keeps the first entry if a key repeats.
                _registersPostUpdate.MeterRegisterDic.TryAdd(register.Key, register.Value);
                _logRegNames.Add(register.Key.GetIdent());
            }

            // Sorting fixes the read order and the log order, so registers are read alphabetically
            // by ident.
            _logRegNames.Sort();
            OnProcessUpdate?.Invoke(this,
                new ProcessExecEventArgs(Resources.StrReadRegister ?? "", 0, Resources.StrReadRegistersAfterUpdate ));
            return ReadRegistersSet(_registersPostUpdate, _logRegNames);
        }
        public bool PreUpdateReadRegisters()
        {
            if (this._currentGenesis == null) return false;
            if (_pcbIdPreUpdate == _currentGenesis.PcbId) return false; // We just backup if PCB ID has changed
            _pcbIdPreUpdate = _currentGenesis.PcbId;

            MeterRegisters regs = _currentGenesis.GetConfigRegistersDefinitions();
            _registersPreUpdate.MeterRegisterDic.Clear();
            _restoreRegNames.Clear();
            _logRegNames.Clear();

            foreach (var register in regs.MeterRegisterDic.Where(r =>
                r.Key.RegisterDetail?.Version?.First != null &&
                r.Key.RegisterDetail?.Version?.Last  != null &&
                r.Key.RestoreCapability.StaticTypeValue != null &&
                r.Key.DataType != typeof(Rpc) &&
                r.Key.IsAvailable == true &&
                (r.Key.RegisterDetail.Privilege.Lvl8 == Access.NoAccess ||
                 r.Key.RegisterDetail.Privilege.Lvl8 == Access.ReadOnly)
            ))
            {
                _registersPreUpdate.MeterRegisterDic.TryAdd(register.Key, register.Value);
                _logRegNames.Add(register.Key.GetIdent());
            }
            _logRegNames.Sort();

            // The restore list is a subset of the read set: restore-capable registers that have no
            // level-8 access.
            foreach (var register in _registersPreUpdate.MeterRegisterDic.Where(r => r.Key.RestoreCapability.CheckRestoreCapability() && r.Key.RegisterDetail.Privilege.Lvl8 == Access.NoAccess))
            {
                _restoreRegNames.Add(register.Key.GetIdent());
            }

            _restoreRegNames.Sort();

            OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs(Resources.StrReadRegister ?? "", 0, Resources.StrReadRegistersBeforeUpdate ));
            return ReadRegistersSet(_registersPreUpdate, _logRegNames);
        }

        private bool ReadRegistersSet(MeterRegisters registers, ICollection<string> registerNames)
        {
            if (this._currentGenesis == null) return false;

            // The stop flag and the counter are reset here, so a stop requested before this call
            // does not carry over into the new read.
            StopRegisterAccess = false;
            ActualRegisterCtr = 0;

            _currentGenesis.ReLogin();
            // If the login fails, nothing is read and no Logout is issued.
            if (_currentGenesis.IsLoggedOn == false)
                return false;

            // A register that cannot be read makes the whole set fail; the others are still read.
            var success = true;

            foreach (string registerName in registerNames)
            {
                ActualRegisterCtr++;
                var register = registers.GetRegisterDefinitionByName(registerName);

                // For example, the 3rd of 12 names gives 25.0. The guard against a zero count
                // keeps the division defined.
                double percent = 100.0 * ActualRegisterCtr /
                                 (registerNames.Count > 0 ? registerNames.Count : 1) ;
                try
                {
                    byte[] result;
                    if (register.DataType == typeof(string) || register.DataType == typeof(long) ||
                        register.DataType == typeof(ulong))
                    {
                        // Strings and 64-bit integers are read with an explicit 12; all other
                        // types use the meter's default read.
                        result = this._currentGenesis.ReadRegister(registerName, 12);
                    }
                    else
                    {
                        result = this._currentGenesis.ReadRegister(registerName);
                    }

                    registers.Set(register, result);
                    // The reversed copy is only for display: bytes {0x01, 0x02} show as "02-01".
                    // The original array is what gets stored and converted.
                    var reversedResult = result.ToList();
                    reversedResult.Reverse();
                    string valueString =  "-----";
                    string hexString = BitConverter.ToString(reversedResult.ToArray());
                    
                    try
                    {
                        var valueText =ConvertToText(result, register.DataType); 
                        // Control and format characters are stripped so the log line stays
                        // printable. A failed conversion leaves "-----".
                        valueString = Regex.Replace(valueText, @"\p{C}+", string.Empty);
                    }
                    catch (Exception)
                    {
                        // ignore
                    }
                    finally
                    {
                        // The update is in finally, so every register that was read is reported
                        // even if its text conversion throws.
                        var update = $"{Resources.StrReadRegister}: {registerName} - {hexString} - {valueString}";
                        OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs(Resources.StrReadRegister + $" {ActualRegisterCtr} / {registerNames.Count}", percent, update ));
                    }
                    // Checked after each reported register, so a handler of OnProcessUpdate can
                    // set the flag to stop after the current one; the loop then falls through to
                    // Logout.
                    if(StopRegisterAccess)
                    {
                        break;
                    }
                }
                catch (Exception)
                {
                    // A failed read marks the set as failed but the loop continues with the next
                    // name. The stop flag is not checked on this path.
                    success = false;
                }
            }

            _currentGenesis.Logout();
            return success;
        }
    }
}
