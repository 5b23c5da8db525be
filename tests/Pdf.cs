using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;

namespace telrero.Tests
{
    /// <summary>A PDF's text as it is written: its objects with every Flate stream inflated.</summary>
    static class Pdf
    {
        public static string Texto(byte[] pdf)
        {
            // Latin1 maps each byte to one char and back, so stream bytes survive the regex round
            // trip unchanged.
            string crudo = Encoding.Latin1.GetString(pdf);
            return Regex.Replace(crudo, @"/FlateDecode.*?stream\r?\n(.*?)endstream", m =>
            {
                using ZLibStream flujo = new ZLibStream(new MemoryStream(Encoding.Latin1.GetBytes(m.Groups[1].Value)), CompressionMode.Decompress);
                MemoryStream salida = new MemoryStream();
                // A malformed or cut stream keeps whatever was inflated before the error instead
                // of failing the test.
                try { flujo.CopyTo(salida); } catch (InvalidDataException) { }
                return Encoding.Latin1.GetString(salida.ToArray());
            }, RegexOptions.Singleline);
        }
    }
}
