/*
 * Records one register value for a PCB at a given time; the address and value byte arrays are held
 * by reference, and every property stays settable after construction.
 */
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
	public class RegisterHisory
	{
		public RegisterHisory(string pcbId, byte[] address, byte[] value, DateTimeOffset date)
		{
			this.PcbId = pcbId;
			this.Address = address;
			this.Value = value;
			Date = date;
		}

		public string PcbId { get; set; }
		public byte[] Address { get; set; }
		public byte[] Value { get; set; }
		public DateTimeOffset Date { get; set; }
	}
}
