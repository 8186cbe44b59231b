/*
 * Enumerates meter sizes: metric DN sizes take 0 to 9, US sizes 10 to 17, then DNMAX 18 and NAN
 * 19, with D19 an alias of NAN.
 */
namespace Logic.ProductionToProductMapper.Cordonel
{
    public enum MeterSize
    {
        DN40 = 0,
        DN50 = 1,
        DN65 = 2,
        DN80 = 3,
        DN100 = 4,
        DN125 = 5,
        DN150 = 6,
        DN200 = 7,
        DN250 = 8,
        DN300 = 9,

        US1_5 = 10,
        US2 = 11,
        US3 = 12,
        US4 = 13,
        US6 = 14,
        US8 = 15,
        US10 = 16,
        US12 = 17,

        DNMAX = 18,
        NAN = 19,
        D19 = NAN,
    }
}
