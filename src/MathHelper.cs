/*
 * Rounds decimals and doubles, nullable or not, with midpoints going away from zero, and null
 * inputs come back as null.
 */
namespace RenviNex;

public static class MathHelper
{
    /// <summary>
    /// Unlike Math.Round's default to-even rule, 2.345m rounded to two places gives 2.35 rather
    /// than 2.34.
    /// </summary>
    public static decimal Round(decimal value, int decimalPlaces) => Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
    public static decimal? Round(decimal? value, int decimalPlaces)
    {
        if (value is null)
        {
            return value;
        }
        return Round((decimal)value, decimalPlaces);
    }
    public static double Round(double value, int decimalPlaces) => Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
    public static double? Round(double? value, int decimalPlaces)
    {
        if (value is null)
        {
            return value;
        }
        return Round((double)value, decimalPlaces);
    }
}
