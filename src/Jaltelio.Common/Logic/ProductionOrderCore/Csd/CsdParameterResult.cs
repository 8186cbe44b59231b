namespace Jaltelio.Common.Logic.ProductionOrderCore.Csd
{
    /// <summary>
    /// One configuration parameter result, carrying both raw bytes and text for the same value.
    /// </summary>
    public class CsdParameterResult
    {
        /// <summary>
        /// The meaning of Lvl is not defined here.
        /// </summary>
        public int Lvl { get; set; }

        public bool IsValid { get; set; }

        /// <summary>
        /// The Source ids point back to the source of the parameter, which is kept in the result.
        /// </summary>
        public int SourceCsdId { get; set; }

        public int SourceProductId { get; set; }

        public int SourceGroupId { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// String representation of Value.
        /// Can be used instead of Value
        /// </summary>
        public string ValueText { get; set; }

        /// <summary>
        /// bool/int/float - 4 byte
        /// string - ascii representation without null-termination
        /// </summary>
        public byte[] Value { get; set; }
    }
}
