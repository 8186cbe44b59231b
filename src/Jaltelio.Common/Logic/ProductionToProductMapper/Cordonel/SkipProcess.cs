/*
 * Data holder marking which production checks to skip for one board and order, with a timestamp
 * and name; every Skip flag is false, skipping nothing, unless set.
 */
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public class SkipProcess
    {
        public int Id { get; set; }
        public int OrderNumber { get; set; }

        public int PcbId { get; set; }

        public Boolean SkipRadioParameters { get; set; }

        public Boolean SkipFWCheck { get; set; }

        public Boolean SkipBatteyCheck { get; set; }

        public Boolean SkipLUT { get;set; }

        public DateTime Date { get; set; }

        public string Name { get; set; }
    }
}
