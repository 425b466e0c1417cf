/*
 * Static helpers that read the current time from a TCP service on port 13, generate and check
 * EAN-13 codes, parse an hours-and-minutes string, and detect the words migrations or database
 * among the command-line arguments.
 */
using System.Text;
using System.Net.Sockets;

namespace RenviNex;

public static class FunctionsHelper
{
    public static async Task<DateTimeOffset> GetInternetTime()
    {
        using var client = new TcpClient();
        var connectTask = client.ConnectAsync(RenviNexettings.TimeServer, 13);
        // Gives the connection one second, and if the delay finishes first the call fails with an
        // exception.
        if ((await Task.WhenAny(connectTask, Task.Delay(1000))) != connectTask)
        {
            throw new Exception("Failed to connect.");
        }
        
        using var streamReader = new StreamReader(client.GetStream());
        // Reads until the server closes the stream, then splits the reply on spaces and takes
        // fields 1 and 2 as date and time.
        var response = await streamReader.ReadToEndAsync();
        var responseFields = response.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        
        if (responseFields.Length < 3)
        {
            throw new Exception("Unexpected response from time server.");
        }
        
        // The two-digit-year date and the time are parsed with AssumeUniversal, so the result
        // carries a zero offset.
        var dateTime = DateTimeOffset.ParseExact(responseFields[1] + " " + responseFields[2], "yy-MM-dd HH:mm:ss",
            System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal);
        
        return dateTime;
    }

    public static string CreateEan13()
    {
        var builder = new StringBuilder();
        var rand = new Random();
        for (int i = 0; i < 12; i++)
        {
            builder.Append(rand.Next(0, 10));
        }

        var number = builder.ToString();

        // Calculate the checksum
        var checksum = 0;
        // Weights alternate 1 and 3 from the left, so even indexes count once and odd ones three
        // times.
        for (var i = 0; i < 12; i++)
        {
            int digit = int.Parse(number[i].ToString());
            if (i % 2 == 0)
            {
                checksum += digit;
            }
            else
            {
                checksum += digit * 3;
            }
        }
        // The check digit tops the sum up to a multiple of ten: eleven zeros followed by 1 sum to
        // 3 and give 7, while a sum already ending in 0 gives 0 through the outer modulo.
        int lastDigit = (10 - (checksum % 10)) % 10;

        // Return the full EAN-13 code
        return number + lastDigit.ToString();
    }

    public static bool IsEan13(string? input)
    {
        if (input is null)
        {
            return false;
        }

        if (input.Length != 13)
        {
            // EAN-13 barcodes are always 13 digits long
            return false;
        }

        if (!char.IsDigit(input[^1]))
        {
            // Last character must be a digit for checksum
            return false;
        }

        double sum = 0;
        var weight = true;

        // Walks the twelve data digits right to left, starting with weight 3, which matches the
        // left-to-right 1,3 pattern in CreateEan13: 0000000000017 sums to 3, plus check digit 7
        // makes 10, so it passes.
        for (var i = input[..^1].Length - 1; i >= 0; i--)
        {
            char digit = input[i];

            if (!char.IsDigit(digit))
            {
                return false;
            }

            double value = char.GetNumericValue(digit);
            sum += value * (weight ? 3 : 1);
            weight = !weight;
        }

        double checkDigit = char.GetNumericValue(input[^1]);

        return (sum + checkDigit) % 10 == 0;
    }

    public static TimeSpan GetTimeSpanFromString(string time)
    {
        // Expects hours at positions 0-1 and minutes at 3-4, so 09:30 gives 9 h 30 min; the
        // separator character is not checked, and shorter input throws.
        var hoursString = time.Substring(0, 2);
        var minutesString = time.Substring(3, 2);

        return new TimeSpan(int.Parse(hoursString), int.Parse(minutesString), 0);
    }

    public static bool IsExecutingMigrations()
    {
        // Matches whole arguments case-insensitively, so only an argument exactly equal to
        // migrations counts.
        return Environment.GetCommandLineArgs().Any(e => e.ToLower().Equals("migrations"));
    }

    public static bool IsUpdatingDatabase()
    {
        return Environment.GetCommandLineArgs().Any(e => e.ToLower().Equals("database"));
    }
}
