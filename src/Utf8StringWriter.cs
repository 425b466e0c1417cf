using System.Text;
using System.IO;

namespace RenviNex;

public class Utf8StringWriter : StringWriter
{
#pragma warning disable CS8618
    public Utf8StringWriter(StringBuilder sb) : base(sb)
    {
    }
#pragma warning restore

    /// <summary>
    /// Changes only the reported encoding, as used in an XML declaration.
    /// </summary>
    public override Encoding Encoding => Encoding.UTF8;
}
