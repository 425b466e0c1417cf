// Stand-in for a NIST daytime server (RFC 867, TCP port 13), for machines that reach no internet time
// server. It answers each connection with the current UTC time as one NIST daytime line and closes it.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace RenviNex.Stubs;

public sealed class DaytimeServer : IDisposable
{
    private static readonly DateTime ModifiedJulianDayZero = new(1858, 11, 17);
    private readonly TcpListener _listener;

    /// <summary>
    /// Starts listening on port 13 of the given address.
    /// </summary>
    public DaytimeServer(IPAddress address)
    {
        _listener = new TcpListener(address, 13);
        _listener.Start();
        _ = ServeAsync();
    }

    private async Task ServeAsync()
    {
        try
        {
            while (true)
            {
                using var client = await _listener.AcceptTcpClientAsync();
                var now = DateTime.UtcNow;
                // JJJJJ YY-MM-DD HH:MM:SS TT L H msADV UTC(NIST) *
                var line = string.Format(CultureInfo.InvariantCulture, "\n{0:00000} {1:yy-MM-dd HH:mm:ss} 00 0 0   0.0 UTC(NIST) * \n",
                    (now.Date - ModifiedJulianDayZero).Days, now);
                await client.GetStream().WriteAsync(Encoding.ASCII.GetBytes(line));
            }
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException)
        {
            // The listener was stopped.
        }
    }

    public void Dispose() => _listener.Stop();
}
