/*
 * Records one register write for a board: board id, address bytes, value bytes and time. The
 * constructor keeps the given arrays by reference, so later changes to them show here.
 */
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public class RegisterHistory
    {
        public RegisterHistory(string pcbId, byte[] address, byte[] value, DateTimeOffset date)
        {
            PcbId = pcbId;
            Address = address;
            Value = value;
            Date = date;
        }

        public string PcbId { get; set; }
        public byte[] Address { get; set; }
        public byte[] Value { get; set; }
        public DateTimeOffset Date { get; set; }
    }
}
