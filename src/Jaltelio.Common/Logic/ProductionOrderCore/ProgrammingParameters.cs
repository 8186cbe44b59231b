/*
 * Pairs a register name with a raw byte value and a source; the constructor sets all three, and
 * they stay writable afterwards.
 */
namespace Jaltelio.Common.Logic.ProductionOrderCore
{
    public class ProgrammingParameters
    {
        /// <summary>
        /// The source defaults to ProgrammingSource.Vako when omitted, and the array reference is
        /// stored as given.
        /// </summary>
        public ProgrammingParameters(string registerName, byte[] registerValue, ProgrammingSource programmingSource = ProgrammingSource.Vako)
        {
            RegisterName = registerName;
            RegisterValue = registerValue;

            Source = programmingSource;
        }

        public string RegisterName {get;set;}

        public byte[] RegisterValue {get;set;}

        public ProgrammingSource Source { get; set; }

    }
}
