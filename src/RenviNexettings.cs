/*
 * Holds process-wide mutable defaults that the date and number formatting extensions read on each
 * call; assigning any property changes the output of all later calls.
 */
namespace RenviNex;

public static class RenviNexettings
{
    public static TimeZoneInfo TimeZone { get; set; } = TimeZoneInfo.FindSystemTimeZoneById("Europe/Lisbon");
    public static string DateFormat { get; set; } = "dd-MM-yyyy";
    public static string CurrencySign { get; set; } = "€";
    public static string PercentageSign { get; set; } = "%";
    public static string DecimalSeparator { get; set; } = ",";
    public static string TimeSeparator { get; set; } = ":";
    public static string TimeServer { get; set; } = "time.nist.gov";

    public static int DecimalPlaces { get; set; } = 2;
    public static string ThousandsSeparator { get; set; } = " ";
    /// <summary>
    /// With these defaults, FormatNumber(1234.5m, currencySign: true) yields "1 234,50€", with the
    /// sign appended and no space before it.
    /// </summary>
    public static bool CurrencySignBefore { get; set; } = false;
    public static bool PercentageSignBefore { get; set; } = false;
}
