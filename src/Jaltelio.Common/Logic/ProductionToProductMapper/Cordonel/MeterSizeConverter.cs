/*
 * Converts between order size numbers and the MeterSize enum, returning either the enum value or
 * its member name. Metric meters use their nominal DN number, and US meters use either a small 1
 * to 8 code or a larger 38 to 305 code, both mapping to the same member. The name lookup never
 * throws, while both enum conversions throw NotImplementedException on unlisted input. For every
 * DN and US member m, ConvertToMeter(ConvertToOrder(m, v)) returns m for either value of v.
 */
using System;

namespace Logic.ProductionToProductMapper.Cordonel
{
    public static class MeterSizeConverter
    {
        /// <summary>
        /// Returns the enum member name as text, so both US codings land on the same name: 5 and
        /// 152 each give "US6", and 40 gives "DN40". Zero and any unlisted number, such as 999,
        /// give "*" instead of throwing.
        /// </summary>
        public static string ConvertOrderSizeNumberToSizeName(Int64 orderMeterSize)
        {
            switch (orderMeterSize)
            {
                case 0: return "*";
                case 40: return "DN40";
                case 50: return "DN50";
                case 65: return "DN65";
                case 80: return "DN80";
                case 100: return "DN100";
                case 125: return "DN125";
                case 150: return "DN150";
                case 200: return "DN200";
                case 250: return "DN250";
                case 300: return "DN300";

                case 1: return "US1_5";
                case 2: return "US2";
                case 3: return "US3";
                case 4: return "US4";
                case 5: return "US6";
                case 6: return "US8";
                case 7: return "US10";
                case 8: return "US12";

                case 38: return "US1_5";
                case 51: return "US2";
                case 76: return "US3";
                case 102: return "US4";
                case 152: return "US6";
                case 203: return "US8";
                case 254: return "US10";
                case 305: return "US12";
                default: return "*";

            }
        }
        /// <summary>
        /// Takes int, unlike the Int64 name lookup, and throws NotImplementedException for any
        /// unlisted number instead of returning a fallback.
        /// </summary>
        public static Cordonel.MeterSize ConvertToMeter(int orderMeterSize)
        {
            switch (orderMeterSize)
            {
                case 40: return MeterSize.DN40;
                case 50: return MeterSize.DN50;
                case 65: return MeterSize.DN65;
                case 80: return MeterSize.DN80;
                case 100: return MeterSize.DN100;
                case 125: return MeterSize.DN125;
                case 150: return MeterSize.DN150;
                case 200: return MeterSize.DN200;
                case 250: return MeterSize.DN250;
                case 300: return MeterSize.DN300;

                case 1: return MeterSize.US1_5;
                case 2: return MeterSize.US2;
                case 3: return MeterSize.US3;
                case 4: return MeterSize.US4;
                case 5: return MeterSize.US6;
                case 6: return MeterSize.US8;
                case 7: return MeterSize.US10;
                case 8: return MeterSize.US12;

                case 38: return MeterSize.US1_5;
                case 51: return MeterSize.US2;
                case 76: return MeterSize.US3;
                case 102: return MeterSize.US4;
                case 152: return MeterSize.US6;
                case 203: return MeterSize.US8;
                case 254: return MeterSize.US10;
                case 305: return MeterSize.US12;
                // Zero maps to DN50 here, whereas the name lookup turns zero into "*", so the two
                // methods disagree for 0.
                case 0:
                    return MeterSize.DN50;
                default:
                    throw new NotImplementedException(String.Format("MeterSize {0} has no conversion", orderMeterSize));
            }
        }

        /// <summary>
        /// Reverses ConvertToMeter: DN members return their nominal number whatever vako is, while
        /// US members return the 1 to 8 code when vako is true and the 38 to 305 code otherwise;
        /// for example, US3 gives 3 or 76.
        /// </summary>
        public static int ConvertToOrder(MeterSize meterSize, bool vako = false)
        {
            switch (meterSize)
            {
                case MeterSize.DN40: return 40;
                case MeterSize.DN50: return 50;
                case MeterSize.DN65: return 65;
                case MeterSize.DN80: return 80;
                case MeterSize.DN100: return 100;
                case MeterSize.DN125: return 125;
                case MeterSize.DN150: return 150;
                case MeterSize.DN200: return 200;
                case MeterSize.DN250: return 250;
                case MeterSize.DN300: return 300;

                case MeterSize.US1_5: return vako ? 1 : 38;
                case MeterSize.US2: return vako ? 2 : 51;
                case MeterSize.US3: return vako ?  3 : 76;
                case MeterSize.US4: return vako ?  4 : 102;
                case MeterSize.US6: return vako ?  5 : 152;
                case MeterSize.US8: return vako ?  6 : 203;
                case MeterSize.US10: return vako ? 7 : 254;
                case MeterSize.US12: return vako ? 8 : 305;

                // DNMAX, NAN and its alias D19 have no case and throw here.
                default:
                    throw new NotImplementedException(String.Format("MeterSize {0} has no conversion", meterSize));
            }
        }
    }
}
