/*
 * Drives file transfers on a Genesis meter processor through its configuration-exchange registers.
 * Each operation opens a remote file to get a handle, issues register writes and reads against
 * that handle, then closes it. The handle lives in _filePointer and is shared by every open, seek,
 * transfer and close call, so operations must not overlap on one instance. Writing, creating and
 * erasing also require that UnlockEraseWriteMeterFile was called earlier with the same name.
 * During each exchange the global request-retry count is set to zero and the response timeout
 * raised, then both are restored, and progress is reported through OnProcessUpdate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisConfig;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisCore;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers;
using Jaltelio.Common.Utils.ProcessExec;
using Jaltelio.Common.Utils.ProcessExec.EventArguments;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.GenesisFile
{
    public class MeterFile : IProcessState
    {
        #region variables
        /// <summary>
        /// Largest payload sent or read per register transfer; a 130-byte write goes out as 56, 56
        /// and 18 bytes.
        /// </summary>
        private const int MaxRawDataSize = 56;
        /// <summary>
        /// Longer response timeout for data writes, used once SetExtremeFileWriteTimeout is called
        /// and reset by SetDefaultFileWriteTimeout.
        /// </summary>
        private const int ExtremeFileWriteTimeoutMs = 30 * 1000;
        private const int ExtendedFileIoTimeoutMs = 5 * 1000;
        /// <summary>
        /// Value written back to the shared CommunicationConfig.RequestRetries after each exchange
        /// that set it to zero.
        /// </summary>
        private const int CommandWriteRetries = CommunicationConfig.DefaultRequestRetries;

        private readonly GenesisMeter _currentGenesis;
        /// <summary>
        /// Remote file handle read back from the open register; a value above zero means a file is
        /// open, and CloseMeterFile sets it back to zero.
        /// </summary>
        private int _filePointer;
        private const string StrNewFileReadWriteMode = "wb+";
        private const string StrOpenFileReadOnlyMode = "rb";
        private const string StrOpenFileReadWriteMode = "rb+";
        /// <summary>
        /// Name granted by UnlockEraseWriteMeterFile; write, create and erase calls return false
        /// for any other name.
        /// </summary>
        private string _fileName;
        private int _overallBytesCtr;
        /// <summary>
        /// Response timeout applied to data writes in WriteMeterFile and CreateEmptyMeterFile.
        /// </summary>
        private int _fileWriteTimeOutMs = ExtendedFileIoTimeoutMs;

        public event EventHandler<ProcessExecEventArgs> OnProcessUpdate;

        public void SetExtremeFileWriteTimeout()
        {
            _fileWriteTimeOutMs = ExtremeFileWriteTimeoutMs;
        }

        public void SetDefaultFileWriteTimeout()
        {
            _fileWriteTimeOutMs = ExtendedFileIoTimeoutMs;
        }

        public bool StopProcess
        {
            get { return _stopProcess; }
            // Setting the flag also restores the meter's default response timeout. The loops check
            // the flag only between transfers, so a register exchange already running finishes
            // first.
            set
            {
                _currentGenesis?.TransmitProtocol.SetDefaultResponseTimeout();
                _stopProcess = value;
            }
        }
        #endregion variables

        #region constructor
        public MeterFile(GenesisMeter genesisMeter)
        {
            _currentGenesis = genesisMeter;
            _fileName = "";
            _stopProcess = false;
        }
        #endregion constructor

        #region properties
        public const string StrMeterDrive0 = "0\\";
        public const string StrMeterDrive1 = "1\\";

        public const char StringDelimiter = '\0';
        public const char WildcardAll = '*';

        public int ProcessedBytesCtr;
        private bool _stopProcess;

        /// <summary>
        /// Guarded against a zero total: with no total set, the divisor becomes 1 and the result is
        /// 0.
        /// </summary>
        public double ProcessCtrPercent => 100.0 * ProcessedBytesCtr / (_overallBytesCtr > 0 ? _overallBytesCtr : 1);

        #endregion properties

        #region public_methods
        /// <summary>
        /// Generate file with content in processor (transmit file)
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dataBytes"></param>
        /// <param name="fileOffset"></param>
        /// <returns></returns>
        public bool WriteMeterFile(string fileName, byte[] dataBytes, int fileOffset = 0)
        {
            // Progress is reset and the total set before the name check, so a call for a name that
            // was not unlocked still emits a zero-progress event before returning false; dataBytes
            // must not be null.
            var success = false;

            ProcessedBytesCtr = 0;
            OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs("",
                                                                   0,
                                                                   null));

            _overallBytesCtr = dataBytes.Length;

            if (_fileName != fileName)
                return false;

            // Offset 0 opens the file in the new-file mode, and a positive offset opens it
            // read-write so it can be positioned. A negative offset opens nothing, and the method
            // returns false.
            if (
                (
                   (0 == fileOffset && OpenMeterFile(fileName, StrNewFileReadWriteMode)) ||
                   (fileOffset > 0 && OpenMeterFile(fileName, StrOpenFileReadWriteMode))
                ) == true
               )
            {
                success = true;

                if (fileOffset > 0)
                { // optional set position within file
                    // Seeks and then reads the pointer back; success needs both the seek
                    // acknowledgement and a read-back offset equal to the request.
                    success &= SetFilePointerOffset(fileOffset);
                    success &= fileOffset == ReadFilePointerOffset();
                }

                if (success && !_stopProcess) // start upload
                {
                    _currentGenesis.TransmitProtocol.SetResponseTimeout(_fileWriteTimeOutMs);

                    // Retries stay at zero until the transfer ends, and the setting is global, so
                    // other callers also see zero meanwhile.
                    GenesisConfig.CommunicationConfig.RequestRetries = 0;
                    // Transfer header on the FileWrite register: the value 1, the total byte
                    // count, then the open handle.
                    success &= _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, 1);
                    success &= _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, dataBytes.Length);
                    success &= _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, _filePointer, true);

                    // Rounds up: 130 bytes give 2 full portions plus one for the 18-byte
                    // remainder, so 3.
                    var portionCtr = dataBytes.Length / MaxRawDataSize;
                    if (dataBytes.Length % MaxRawDataSize != 0)
                    {
                        portionCtr += 1;
                    }

                    var transferRawData = new List<byte>();
                    transferRawData.AddRange(dataBytes);

                    var transferPortion = new List<byte>();
                    var transmitCtr = 0;
                    while (success && transmitCtr < portionCtr && !_stopProcess) // then send portions of 56 bytes
                    {
                        var readIdx = transmitCtr * MaxRawDataSize;
                        // The last portion takes only what remains; for 130 bytes the third
                        // portion starts at 112 and carries 18.
                        var noBytes = (readIdx + MaxRawDataSize) > transferRawData.Count ? (transferRawData.Count - readIdx) : MaxRawDataSize;
                        transferPortion.Clear();
                        transferPortion.AddRange(transferRawData.GetRange(readIdx, noBytes));
                        // Each portion overwrites success, so the first failed portion ends the
                        // loop; a stop request also ends it.
                        success = _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, transferPortion.ToArray(), true);

                        ProcessedBytesCtr += noBytes;
                        var progressValue = 100.0 * ProcessedBytesCtr / (_overallBytesCtr > 0 ? _overallBytesCtr : 1);
                        OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs("",
                                                                               progressValue,
                                                                               null));

                        transmitCtr += 1; // prepare for next transmission portion
                    }
                    var noWrittenBytes = 0;
                    var ptr = 0;
                    if (success)
                    { // closing query
                        // Closing query: the meter reports how many bytes it wrote, and the
                        // pointer is read back; both stay 0 if any earlier step failed.
                        noWrittenBytes = RegisterConverter.ConvertTo<int>(_currentGenesis.ReadRegister(Register.Configexchange.FileWrite));
                        ptr = ReadFilePointerOffset();
                    }

                    _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();

                    GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting

                    // Success requires the meter's count to equal the bytes sent and the pointer
                    // to sit at offset plus that count; for example, offset 100 and 130 bytes give
                    // 230.
                    if (noWrittenBytes != ProcessedBytesCtr || ptr != fileOffset + noWrittenBytes)
                        success = false;
                }
            }

            // Close always runs, even after a failed open; with no handle it returns false, which
            // keeps success false.
            success &= CloseMeterFile();
            OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs("",
                                                                     0,
                                                                     null));
            // Counters are cleared after the final event, so ProcessCtrPercent reads 0 once the
            // call returns.
            ProcessedBytesCtr = 0;
            _overallBytesCtr = 0;
            return success;
        }

        /// <summary>
        /// Read existing file from processor (receive file)
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="readBackData"></param>
        /// <param name="readBackCount">Maximal bytes to read; reading ends early if remote indicates file end</param>
        /// <returns></returns>
        public bool ReadMeterFile(string fileName, out List<byte> readBackData, int readBackCount)
        {
            ProcessedBytesCtr = 0;
            // The total is the requested maximum, so progress stays below 100 percent when the
            // file ends early.
            _overallBytesCtr = readBackCount;
            OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs("",
                                                                     0,
                                                                     null));
            readBackData = new List<byte>();

            var success = OpenMeterFile(fileName, StrOpenFileReadOnlyMode);
            if (success)
            {
                GenesisConfig.CommunicationConfig.RequestRetries = 0;
                _currentGenesis.TransmitProtocol.SetResponseTimeout(ExtendedFileIoTimeoutMs);
                // Header on the FileRead register: 1, the requested byte count, then the handle.
                _currentGenesis.WriteRegister(Register.Configexchange.FileRead, 1); // set transfer size in byte
                _currentGenesis.WriteRegister(Register.Configexchange.FileRead, readBackCount);
                _currentGenesis.WriteRegister(Register.Configexchange.FileRead, _filePointer, true);

                // Each pass asks the meter how many bytes it has ready; a report of zero or less
                // sets the remaining count to 0 and ends the loop.
                while (0 < readBackCount & success)
                {
                    // A stop request lets this pass finish its reads and then ends the loop with
                    // success false.
                    success = !_stopProcess;

                    var readSize = RegisterConverter.ConvertTo<int>(_currentGenesis.ReadRegister(Register.Configexchange.FileRead));
                    // Example: 100 requested and 60 reported leave 40 for the next pass.
                    readBackCount = readSize > 0 ? readBackCount - readSize : 0;

                    // Ready bytes are fetched in portions of at most 56; 60 ready bytes are read
                    // as 56 then 4.
                    while (0 < readSize)
                    {
                        var portionSize = (readSize > MaxRawDataSize) ? MaxRawDataSize : readSize;
                        readBackData.AddRange(_currentGenesis.ReadRegister(Register.Configexchange.FileRead, portionSize));

                        readSize -= portionSize;
                        ProcessedBytesCtr += portionSize;

                        var progressValue = 100.0 * ProcessedBytesCtr / (_overallBytesCtr > 0 ? _overallBytesCtr : 1);
                        OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs("",
                                                                                 progressValue,
                                                                                 null));
                    }
                }
                _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();
                GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting
            }

            success &= CloseMeterFile();

            ProcessedBytesCtr = 0;
            _overallBytesCtr = 0;
            OnProcessUpdate?.Invoke(this, new ProcessExecEventArgs("",
                                                                     0,
                                                                     null));
            return success;
        }

        /// <summary>
        /// Lists entries matching drive plus wildcard, one per register round trip. Each round
        /// sends the pattern and the last position, reads name text until a delimiter arrives or a
        /// read adds nothing, then reads the position for the next round. The walk ends when that
        /// position stays unchanged, and the method returns true only if at least one entry was
        /// found.
        /// </summary>
        public bool ReadMeterFileCatalog(out List<string> files, string drive, string wildcard)
        {
            files = new List<string>();

            var previousPos = 0;
            // Clears any earlier stop request so the walk starts; setting StopProcess during the
            // walk ends it before the next round.
            _stopProcess = false;
            while (!_stopProcess)
            {
                var priorReadPos = previousPos;

                var fileDrive = drive + wildcard;
                _currentGenesis.WriteRegister(Register.Configexchange.Catalogue, fileDrive, true); // uses as "path": "0\" called 'drive'!
                _currentGenesis.WriteRegister(Register.Configexchange.Catalogue, previousPos, true);


                var readStrBack = "";
                string readStrCurr;
                do
                {
                    // Keeps the previous text so the loop stops when a read returns nothing new.
                    readStrCurr = readStrBack;

                    readStrBack += RegisterConverter.ConvertTo<string>(_currentGenesis.ReadRegister(Register.Configexchange.Catalogue));

                } while (!readStrBack.Contains(StringDelimiter) && readStrCurr != readStrBack);

                if (!string.IsNullOrEmpty(readStrBack))
                {
                    // The position only updates after non-empty text, so an empty read leaves it
                    // unchanged and ends the walk.
                    previousPos = RegisterConverter.ConvertTo<int>(_currentGenesis.ReadRegister(Register.Configexchange.Catalogue));
                }

                if (previousPos == priorReadPos)
                {
                    break; // reached End of "entries"
                }

                var entryParts = readStrBack.Split(StringDelimiter);
                // Only the text before the first delimiter is kept, with the drive prefixed, so
                // each entry is a full path.
                var entryValue = drive + entryParts[0];

                files.Add(entryValue);
            }

            return files.Count > 0;
        }

        /// <summary>
        /// Create empty file
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="fileSize"></param>
        /// <returns></returns>
        public bool CreateEmptyMeterFile(string fileName, int fileSize = 0)
        {
            // Opens the file in the new-file mode; a positive size extends it by seeking to size
            // minus 1 and writing one byte there.
            var success = false;
            if (_fileName != fileName)
                return false;

            if (OpenMeterFile(fileName, StrNewFileReadWriteMode))
            {
                success = true;

                if (fileSize > 0)
                {  // optional set eof pointer within file
                    // For size 10 the pointer goes to 9 and must read back as 9.
                    success = SetFilePointerOffset(fileSize - 1); //read back for check!
                    success &= (fileSize - 1) == ReadFilePointerOffset();
                }

                // A size of 0 leaves the new file empty; otherwise one byte is written at its end.
                if (success && !_stopProcess && fileSize > 0) // start upload
                {
                    _currentGenesis.TransmitProtocol.SetResponseTimeout(_fileWriteTimeOutMs);

                    GenesisConfig.CommunicationConfig.RequestRetries = 0;
                    // Header for a one-byte write: 1, a count of 1, the handle, then the byte
                    // value 255.
                    success &= _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, 1);
                    success &= _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, 1);
                    success &= _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, _filePointer, true);
                    success &= _currentGenesis.WriteRegister(Register.Configexchange.FileWrite, 255, true);

                    var ptr = 0;
                    if (success)
                    {
                        var rcv = _currentGenesis.ReadRegister(Register.Configexchange.FileWrite);
                        RegisterConverter.ConvertTo<int>(rcv);
                        ptr = ReadFilePointerOffset();
                    }
                    _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();

                    GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting

                    // After the one byte at size minus 1, the pointer must equal the size, 10 in
                    // the example.
                    if (ptr != fileSize)
                        success = false;
                }
            }

            // Close runs regardless, so a failed open also returns false.
            success &= CloseMeterFile();
            return success;
        }


        /// <summary>
        /// Verify that the meter file can be opened for reading
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="dataBytes"></param>
        /// <returns></returns>
        public bool VerifyMeterFile(string fileName, byte[] dataBytes)
        {
            // Only checks that a read-only open yields a handle; the result of the close does not
            // affect the return value.
            if (!OpenMeterFile(fileName, StrOpenFileReadOnlyMode))
                return false;

            CloseMeterFile();
            return true;
        }

        /// <summary>
        ///  Erase meter file (version up, new configuration)
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool EraseMeterFile(string fileName)
        {
            // Needs the same unlocked name as writes. It sends the full path to the remove
            // register without opening a handle.
            if (_fileName != fileName)
                return false;

            if (_currentGenesis == null || !_currentGenesis.IsLoggedOn)
                return false;

            _currentGenesis.TransmitProtocol.SetResponseTimeout(ExtendedFileIoTimeoutMs);

            GenesisConfig.CommunicationConfig.RequestRetries = 0;
            var success = _currentGenesis.WriteRegister(Register.Configexchange.FileRemove, fileName, true, true);  // uses as "dataBytes": "0\file" (complete path including "0\")!

            _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();

            GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting
            return success;
        }

        /// <summary>
        /// Tolerate FileContent eraseMem process in case of new file transmission
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool UnlockEraseWriteMeterFile(string fileName)
        {
            // Only records the name and writes no register; each call replaces the name, so one
            // name is unlocked at a time per instance.
            if (_currentGenesis == null || !_currentGenesis.IsLoggedOn)
                return false;

            // allow erase and write of this file
            _fileName = fileName;

            return true;
        }
        #endregion public_methods

        #region private_methods
        /// <summary>
        /// Makes up to three attempts, because retryCtr++ &lt; 2 lets a second and a third pass
        /// run. Before each retry it reads the meter's seconds register and waits one second.
        /// </summary>
        private bool SetFilePointerOffset(int filePointerOffset)
        {
            var zeroMarkValue = false;
            var retryCtr = 0;
            do
            {
                if (retryCtr > 0)
                {
                    _currentGenesis.ReadRegister(Register.System.MonotonicSeconds);
                    Thread.Sleep(1000);
                }
                _currentGenesis.TransmitProtocol.SetResponseTimeout(ExtendedFileIoTimeoutMs);

                GenesisConfig.CommunicationConfig.RequestRetries = 0;
                zeroMarkValue = _currentGenesis.WriteRegister(Register.Configexchange.SetFilePointerOffset, _filePointer); // file pointer,
                zeroMarkValue &= _currentGenesis.WriteRegister(Register.Configexchange.SetFilePointerOffset, filePointerOffset); // position inside file,
                zeroMarkValue &= _currentGenesis.WriteRegister(Register.Configexchange.SetFilePointerOffset, 0); // do not declare whence for set position
                var rcv = _currentGenesis.ReadRegister(Register.Configexchange.SetFilePointerOffset);
                var ptr = RegisterConverter.ConvertTo<uint>(rcv);
                zeroMarkValue &= ptr == 0;    // check zero mark to confirm process finalization and success

                _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();

                GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting

            } while (!zeroMarkValue && retryCtr++ < 2);

            return zeroMarkValue;
        }

        /// <summary>
        /// Retries only when writing the handle fails, up to three attempts; the converted reply of
        /// the last attempt is returned unchecked, so callers compare it with the expected offset.
        /// </summary>
        private int ReadFilePointerOffset()
        {
            bool zeroMarkValue;
            var retryCtr = 0;
            int ptr;

            do 
            {
                if (retryCtr > 0)
                {
                    _currentGenesis.ReadRegister(Register.System.MonotonicSeconds);
                    Thread.Sleep(1000);
                }
                _currentGenesis.TransmitProtocol.SetResponseTimeout(ExtendedFileIoTimeoutMs);

                GenesisConfig.CommunicationConfig.RequestRetries = 0;
                zeroMarkValue = _currentGenesis.WriteRegister(Register.Configexchange.GetFilePointerOffset, _filePointer);
                var rcv = _currentGenesis.ReadRegister(Register.Configexchange.GetFilePointerOffset);
                ptr = RegisterConverter.ConvertTo<int>(rcv);

                _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();

                GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting

            } while (!zeroMarkValue && retryCtr++ < 2);

            return ptr;
        }

        /// <summary>
        /// Sends the name and the mode, then reads the handle back; a handle above zero is success,
        /// otherwise it retries up to three times with a one-second pause.
        /// </summary>
        private bool OpenMeterFile(string fileName, string accessMode)
        {
            if (_currentGenesis == null || !_currentGenesis.IsLoggedOn)
                return false;

            bool value;
            var retryCtr = 0;
            do
            {
                if (retryCtr > 0)
                {
                    _currentGenesis.ReadRegister(Register.System.MonotonicSeconds);
                    Thread.Sleep(1000);
                }
                _currentGenesis.TransmitProtocol.SetResponseTimeout(ExtendedFileIoTimeoutMs);

                GenesisConfig.CommunicationConfig.RequestRetries = 0;
                _currentGenesis.WriteRegister(Register.Configexchange.FileOpen, fileName);
                _currentGenesis.WriteRegister(Register.Configexchange.FileOpen, accessMode);

                var rcv = _currentGenesis.ReadRegister(Register.Configexchange.FileOpen);
                // Overwrites the shared handle even on failure, and CloseMeterFile then treats a
                // value of zero or less as no open file.
                _filePointer = RegisterConverter.ConvertTo<int>(rcv);

                _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();

                GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting

                value = 0 < _filePointer;
            } while (!value && retryCtr++ < 2);

            return value;
        }

        private bool CloseMeterFile()
        {

            // Returns false when no handle is open, so callers that close after a failed open end
            // with failure.
            if (!(_filePointer > 0)) return false;
            _currentGenesis.TransmitProtocol.SetResponseTimeout(ExtendedFileIoTimeoutMs);

            GenesisConfig.CommunicationConfig.RequestRetries = 0;
            var success = _currentGenesis.WriteRegister(Register.Configexchange.FileClose, _filePointer, true);
            _filePointer = 0; // the handle is not used again after its close

            if (success)
            {
                var rcv = _currentGenesis.ReadRegister(Register.Configexchange.FileClose);
                // The meter answers 0 on a successful close, and any other value fails.
                success &= RegisterConverter.ConvertTo<int>(rcv) == 0;
            }
            _currentGenesis.TransmitProtocol.SetDefaultResponseTimeout();

            GenesisConfig.CommunicationConfig.RequestRetries = CommandWriteRetries; // restore setting

            return success;
        }
        #endregion private_methods
    }
}
