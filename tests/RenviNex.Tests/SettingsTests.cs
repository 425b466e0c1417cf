/*
 * Tests the date, time, number and internet-time helpers, all of which read the static
 * RenviNexettings. Each test first asserts results under the default settings, then changes
 * settings only inside try/finally and restores the saved values, because other tests in the
 * Settings collection expect the defaults. The internet-time test points the helper at a local
 * DaytimeServer, so it needs no outside network.
 */
using System.Net;
using RenviNex.Stubs;
using Xunit;

namespace RenviNex.Tests;

/// <summary>
/// Tests that read or change RenviNexettings; they share one collection so they never run at once.
/// </summary>
[Collection("Settings")]
public class SettingsTests
{
    [Fact]
    public void FormatDateAndTime_UseTheSettings()
    {
        var date = new DateTime(2024, 3, 5, 14, 7, 9);
        // Defaults give day-month-year with dashes; the seconds and minutes flags add the time,
        // and timeSeparator replaces the colon.
        Assert.Equal("05-03-2024", date.FormatDate());
        Assert.Equal("05-03-2024 14:07:09", date.FormatDate(seconds: true));
        Assert.Equal("05-03-2024 14.07", ((DateTime?)date).FormatDate(minutes: true, timeSeparator: "."));
        // A null date prints replaceNull, and FormatTime on null gives empty text.
        Assert.Equal("-", ((DateTime?)null).FormatDate(replaceNull: "-"));
        Assert.Equal("14:07", date.FormatTime());
        Assert.Equal("", ((DateTime?)null).FormatTime());
        Assert.Equal("05-03-2024", ((DateOnly?)DateOnly.FromDateTime(date)).FormatDate());

        // Saved first and restored in finally, so a failed assertion cannot leave the changed
        // format for later tests.
        var format = RenviNexettings.DateFormat;
        try
        {
            RenviNexettings.DateFormat = "yyyy/MM/dd";
            Assert.Equal("2024/03/05", DateOnly.FromDateTime(date).FormatDate());
        }
        finally
        {
            RenviNexettings.DateFormat = format;
        }
    }

    [Fact]
    public void DateTimeOffset_IsShownInTheConfiguredTimeZone()
    {
        var utc = new DateTimeOffset(2024, 7, 1, 23, 30, 0, TimeSpan.Zero);
        // 23:30 UTC shows as 00:30 on the next day, so the default zone is one hour ahead of UTC
        // on this date.
        Assert.Equal("02-07-2024 00:30", utc.FormatDate(minutes: true));
        Assert.Equal("00:30:00", ((DateTimeOffset?)utc).FormatTime(seconds: true));
        Assert.Equal("", ((DateTimeOffset?)null).FormatDate());

        var zone = RenviNexettings.TimeZone;
        try
        {
            // With the zone set to UTC, the same instant keeps its own date and time.
            RenviNexettings.TimeZone = TimeZoneInfo.Utc;
            Assert.Equal("01-07-2024", ((DateTimeOffset?)utc).FormatDate());
            Assert.Equal("23:30", utc.FormatTime());
        }
        finally
        {
            RenviNexettings.TimeZone = zone;
        }
    }

    [Fact]
    public void TimeSpans_GiveDaysAndTimeText()
    {
        // Counts whole days only: 2 days 3 hours gives "2 dias", and 23 hours, under one day,
        // gives empty text.
        Assert.Equal("2 dias", new TimeSpan(2, 3, 0, 0).GetDaysDiff());
        Assert.Equal("", new TimeSpan(23, 0, 0).GetDaysDiff());
        Assert.Equal("08:05:03", new TimeSpan(8, 5, 3).FormatTime(seconds: true));
        // Without the seconds flag the time stops at minutes, here with a dot separator.
        Assert.Equal("08.05", ((TimeSpan?)new TimeSpan(8, 5, 3)).FormatTime(timeSeparator: "."));
        Assert.Equal("n/a", ((TimeSpan?)null).FormatTime(replaceNull: "n/a"));
    }

    [Fact]
    public void FormatNumber_UsesSeparatorsDecimalsAndSigns()
    {
        // Defaults: space as thousands separator, comma as decimal separator, two decimal places,
        // and the euro sign after the number.
        Assert.Equal("1 234,50", 1234.5m.FormatNumber());
        Assert.Equal("1 234,50€", ((decimal?)1234.5m).FormatNumber(currencySign: true));
        // autoDecimalPlaces keeps only the digits needed, so 12.5 shows one decimal.
        Assert.Equal("12,5%", 12.5d.FormatNumber(percentageSign: true, autoDecimalPlaces: true));
        // With zero places, 1234.5 rounds up to 1 235.
        Assert.Equal("1 235", 1234.5m.FormatNumber(decimalPlaces: 0));
        // The javascript form drops the thousands separator and uses a dot for decimals.
        Assert.Equal("1234.500", 1234.5m.FormatNumber(decimalPlaces: 3, javascript: true));
        Assert.Equal("-", 0m.FormatNumber(replaceZero: "-"));
        // replaceZero also covers null, while without it a null decimal prints as zero.
        Assert.Equal("-", ((double?)null).FormatNumber(replaceZero: "-"));
        Assert.Equal("0,00", ((decimal?)null).FormatNumber());

        var (places, thousands, before, sign) = (RenviNexettings.DecimalPlaces, RenviNexettings.ThousandsSeparator,
            RenviNexettings.CurrencySignBefore, RenviNexettings.CurrencySign);
        try
        {
            RenviNexettings.DecimalPlaces = 1;
            RenviNexettings.ThousandsSeparator = ".";
            RenviNexettings.CurrencySignBefore = true;
            RenviNexettings.CurrencySign = "$";
            // One decimal place, a dot thousands separator and $ placed before the number turn
            // 1234.5 into $1.234,5.
            Assert.Equal("$1.234,5", 1234.5m.FormatNumber(currencySign: true));
        }
        finally
        {
            (RenviNexettings.DecimalPlaces, RenviNexettings.ThousandsSeparator,
                RenviNexettings.CurrencySignBefore, RenviNexettings.CurrencySign) = (places, thousands, before, sign);
        }
    }

    [Fact]
    public async Task GetInternetTime_ReadsTheConfiguredDaytimeServer()
    {
        var server = RenviNexettings.TimeServer;
        try
        {
            // Points the helper at the loopback stub, which listens on daytime port 13.
            RenviNexettings.TimeServer = "localhost";
            using (new DaytimeServer(IPAddress.Loopback))
            {
                var time = await FunctionsHelper.GetInternetTime();
                Assert.Equal(TimeSpan.Zero, time.Offset);
                // The result is in UTC and within five seconds of this machine's clock.
                Assert.InRange(time, DateTimeOffset.UtcNow.AddSeconds(-5), DateTimeOffset.UtcNow.AddSeconds(5));
            }
            // Once the stub is disposed nothing listens on the port, so the call throws.
            await Assert.ThrowsAnyAsync<Exception>(FunctionsHelper.GetInternetTime);
        }
        finally
        {
            RenviNexettings.TimeServer = server;
        }
    }
}
