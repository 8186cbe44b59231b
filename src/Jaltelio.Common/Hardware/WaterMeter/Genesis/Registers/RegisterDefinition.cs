/*
 * Describes one register: the app and address it lives at, its data type and size, its name, and
 * the optional default, minimum and maximum that RegisterCheck and RegisterConverter read as long
 * values. GetIdent joins AppName and RegisterName, and that ident names the register in every
 * message.
 */
using System;
using System.Runtime.InteropServices;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.DataTypes;
using Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers.Json;
using Jaltelio.Common.Hardware.WaterMeter.WaterMeterRegisters;

namespace Jaltelio.Common.Hardware.WaterMeter.Genesis.Registers
{
    public class RegisterDefinition : IRegister, IComparable
    {
        public string AppName;
        public UInt16 AppAddress;
        public byte RegAddressInApp;

        
        public Type DataType;
        public int DataSize;
        public const int ChunkSize = 4;
        public string RegisterName;
        public bool IsAvailable;
        public StaticType RestoreCapability;


        
        public string GetIdent()
        {
            return AppName + "_" + RegisterName;
        }

        public byte[] RegisterAddress
        {
            get 
            {
                // The cast keeps only the low byte of AppAddress, so 0x0105 is sent as 05; the
                // setter needs at least two bytes.
                return new byte[] { (byte)AppAddress, RegAddressInApp };
            }
            set
            {
                AppAddress = value[0];
                RegAddressInApp = value[1];
            }
        }
        public Details RegisterDetail { get; set; }

        public long? Default
        {
            get;
            set;
        }
        /// <summary>
        /// Limits are held as long for every data type, and a null limit is not checked.
        /// </summary>
        public long? Minimum
        {
            get;
            set;
        }
        public long? Maximum
        {
            get;
            set;
        }

        public int CompareTo(object obj)
        {
            throw new NotSupportedException();
        }
    }
}
