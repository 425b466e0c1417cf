/*
 * Writes into the given StringBuilder while reporting UTF-8 as its encoding.
 */
using System.Text;
using System.IO;

namespace RenviNex;

public class Utf8StringWriter : StringWriter
{
    public Utf8StringWriter(StringBuilder sb) : base(sb)
    {
    }

    public override Encoding Encoding => Encoding.UTF8;
}
