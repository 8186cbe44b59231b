/*
 * Turns a raw code string into key values by cutting it at each mapping group's position and
 * length and looking the slice up among that group's character codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jaltelio.Common.Logic.ProductionOrderCore.Vako
{
    public static class VakoParser
    {
        public static VakoData Parse(RawVako rawVako, List<VakoMap> vakoMaps)
        {
            var result = new VakoData();
            result.KeyValues = new List<VakoKeyValue>();

            // Tuple compares by value, so mappings with equal Stelle and Laenge fall into one
            // group.
            foreach (var group in vakoMaps.GroupBy(g => new Tuple<int, int>(g.Stelle, g.Laenge)))
            {
                var start = group.Key.Item1 - 1;
                var length = group.Key.Item2;

                // For example, Stelle 3 and Laenge 2 on "ABCDEF" give start 2 and the slice "CD";
                // a range past the string's end throws ArgumentOutOfRangeException.
                var actualChars = rawVako.VakoString.Substring(start, length);

                var items = group.Where(c => c.Charcode == actualChars);

                // A slice that matches no Charcode, or several, adds nothing, so the result can
                // have fewer entries than there are groups.
                if(items.Count() == 1)
                {
                    var oneItem = items.First();
                    result.KeyValues.Add( new VakoKeyValue
                    {
                     Desc = oneItem.Bemerkung,
                     Key = oneItem.Schluessel,
                     Name = oneItem.Name,
                     Charcode = oneItem.Charcode,
                     Value = oneItem.Wert,
                    });
                }
            }

            return result;
        }
    }
}
