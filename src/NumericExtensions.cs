using System.Globalization;

namespace RenviNex;

public static class NumericExtensions
{
    /// <summary>
    /// Converte um número numa string formatada
    /// </summary>
    /// <param name="number"></param>
    /// <param name="currencySign">Escrever o símbolo da moeda</param>
    /// <param name="percentageSign">Escrever o símbolo da percentagem</param>
    /// <param name="decimalPlaces">Número de casas decimais, caso null, usar os defaults</param>
    /// <param name="autoDecimalPlaces">Vai automaticamente usar as casas decimais do número</param>
    /// <param name="replaceZero">Substitui o valor numérico 0 com algum texto (nota: nunca pode ser um '&', caso contrário o modelo falha ao atribuir o modelo na view, ao ser atribuído ao input type=text)</param>
    /// <param name="javascript">Para usar como útil para Javascript</param>
    /// <returns></returns>
    public static string FormatNumber(this decimal number, bool currencySign = false, bool percentageSign = false, int? decimalPlaces = null, bool autoDecimalPlaces = false, string? replaceZero = default, bool javascript = false)
    {
        // The check is exact zero, so 0.001 is formatted normally even when it would round to
        // 0,00; an empty replaceZero still replaces.
        if (replaceZero != null && number == decimal.Zero)
        {
            return replaceZero;
        }

        var actualDecimalPlaces = RenviNexettings.DecimalPlaces;

        string format;
        if (autoDecimalPlaces)
        {
            // Up to 30 optional decimals; trailing zeros are dropped, e.g. 1.50 gives "1,5".
            format = "#,###,##0.##############################"; // allow up to 28 decimals
        }
        else if (decimalPlaces == null)
        {
            if (actualDecimalPlaces <= 0)
            {
                format = "#,###,##0";
            }
            else
            {
                // Builds fixed decimals, e.g. DecimalPlaces 2 makes "#,###,##0.00" so 1234.5
                // becomes "1 234,50".
                format = "#,###,##0.";
                for (int j = 1; j <= actualDecimalPlaces; j++)
                {
                    format += "0";
                }
            }
        }
        else
        {
            // decimalPlaces 0 or negative drops the decimals and rounds to a whole number.
            if (decimalPlaces <= 0)
            {
                format = "#,###,##0";
            }
            else
            {
                format = "#,###,##0.";
                for (int j = 1; j <= decimalPlaces; j++)
                {
                    format += "0";
                }
            }
        }

        // A fresh culture each call so the separators set below never alter CurrentCulture.
        CultureInfo culture = (CultureInfo)new CultureInfo(CultureInfo.CurrentCulture.Name, true).Clone();

        // Plain dot and no grouping, e.g. 1234.5 gives "1234.50", a form JavaScript parses.
        if (javascript)
        {
            culture.NumberFormat.NumberDecimalSeparator = ".";
            culture.NumberFormat.PercentDecimalSeparator = ".";
            culture.NumberFormat.CurrencyDecimalSeparator = ".";

            culture.NumberFormat.NumberGroupSeparator = "";
            culture.NumberFormat.PercentGroupSeparator = "";
            culture.NumberFormat.CurrencyGroupSeparator = "";
        }
        else
        {
            culture.NumberFormat.NumberDecimalSeparator = RenviNexettings.DecimalSeparator;
            culture.NumberFormat.PercentDecimalSeparator = RenviNexettings.DecimalSeparator;
            culture.NumberFormat.CurrencyDecimalSeparator = RenviNexettings.DecimalSeparator;

            culture.NumberFormat.NumberGroupSeparator = RenviNexettings.ThousandsSeparator;
            culture.NumberFormat.PercentGroupSeparator = RenviNexettings.ThousandsSeparator;
            culture.NumberFormat.CurrencyGroupSeparator = RenviNexettings.ThousandsSeparator;
        }

        string formattedNumber = number.ToString(format, culture);

        string prepend = "";
        // Signs come from the settings, not the culture; if both go before, currency precedes
        // percentage.
        if (RenviNexettings.CurrencySignBefore && currencySign)
        {
            prepend = RenviNexettings.CurrencySign;
        }
        if (RenviNexettings.PercentageSignBefore && percentageSign)
        {
            prepend = prepend + RenviNexettings.PercentageSign;
        }

        string append = "";
        if (!RenviNexettings.CurrencySignBefore && currencySign)
        {
            append = RenviNexettings.CurrencySign;
        }
        if (!RenviNexettings.PercentageSignBefore && percentageSign)
        {
            append = append + RenviNexettings.PercentageSign;
        }

        return prepend + formattedNumber + append;
    }
    /// <summary>
    /// Converte um número numa string formatada
    /// </summary>
    /// <param name="number"></param>
    /// <param name="currencySign">Escrever o símbolo da moeda</param>
    /// <param name="percentageSign">Escrever o símbolo da percentagem</param>
    /// <param name="decimalPlaces">Número de casas decimais, caso null, usar os defaults</param>
    /// <param name="autoDecimalPlaces">Vai automaticamente usar as casas decimais do número</param>
    /// <param name="replaceZero">Substitui o valor numérico 0 ou null com algum texto</param>
    /// <param name="javascript">Para usar como útil para Javascript</param>
    /// <returns></returns>
    public static string FormatNumber(this decimal? number, bool currencySign = false, bool percentageSign = false, int? decimalPlaces = null, bool autoDecimalPlaces = false, string? replaceZero = default, bool javascript = false)
    {
        // Null is formatted as 0, so replaceZero also covers null.
        return number.GetValueOrDefault().FormatNumber(currencySign, percentageSign, decimalPlaces, autoDecimalPlaces, replaceZero, javascript);
    }
    /// <summary>
    /// Converte um número numa string formatada
    /// </summary>
    /// <param name="number"></param>
    /// <param name="currencySign">Escrever o símbolo da moeda</param>
    /// <param name="percentageSign">Escrever o símbolo da percentagem</param>
    /// <param name="decimalPlaces">Número de casas decimais, caso null, usar os defaults</param>
    /// <param name="autoDecimalPlaces">Vai automaticamente usar as casas decimais do número</param>
    /// <param name="replaceZero">Substitui o valor numérico 0 com algum texto</param>
    /// <param name="javascript">Para usar como útil para Javascript</param>
    /// <returns></returns>
    public static string FormatNumber(this double number, bool currencySign = false, bool percentageSign = false, int? decimalPlaces = null, bool autoDecimalPlaces = false, string? replaceZero = default, bool javascript = false)
    {
        // The cast throws OverflowException for NaN, infinities or magnitudes beyond decimal's
        // range.
        return ((decimal)number).FormatNumber(currencySign, percentageSign, decimalPlaces, autoDecimalPlaces, replaceZero, javascript);
    }
    /// <summary>
    /// Converte um número numa string formatada
    /// </summary>
    /// <param name="number"></param>
    /// <param name="currencySign">Escrever o símbolo da moeda</param>
    /// <param name="percentageSign">Escrever o símbolo da percentagem</param>
    /// <param name="decimalPlaces">Número de casas decimais, caso null, usar os defaults</param>
    /// <param name="autoDecimalPlaces">Vai automaticamente usar as casas decimais do número</param>
    /// <param name="replaceZero">Substitui o valor numérico 0 ou null com algum texto</param>
    /// <param name="javascript">Para usar como útil para Javascript</param>
    /// <returns></returns>
    public static string FormatNumber(this double? number, bool currencySign = false, bool percentageSign = false, int? decimalPlaces = null, bool autoDecimalPlaces = false, string? replaceZero = default, bool javascript = false)
    {
        return ((decimal)number.GetValueOrDefault()).FormatNumber(currencySign, percentageSign, decimalPlaces, autoDecimalPlaces, replaceZero, javascript);
    }

    public static int? GetNullableInt(this object? objectInt)
    {
        if (objectInt == null) { return null; }
        // A non-null value that does not parse returns 0, not null.
        int.TryParse(objectInt.ToString(), out int number);

        return number;
    }
    public static decimal Round(this decimal number, int decimalPlaces)
    {
        // Rounding is delegated to MathHelper with the same precision.
        return MathHelper.Round(number, decimalPlaces);
    }
    public static decimal? Round(this decimal? number, int decimalPlaces)
    {
        return MathHelper.Round(number, decimalPlaces);
    }
    public static double Round(this double number, int decimalPlaces)
    {
        return MathHelper.Round(number, decimalPlaces);
    }
    public static double? Round(this double? number, int decimalPlaces)
    {
        return MathHelper.Round(number, decimalPlaces);
    }
}
