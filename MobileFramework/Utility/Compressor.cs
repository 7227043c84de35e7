/*
 * Turns a string into Base64 text of its GZip-compressed UTF-16 bytes, and back again; Decompress
 * expects that same UTF-16, GZip and Base64 layering.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace MobileFramework.Utility
{
    public class Compressor
    {
        // GZip inplements Deflate after the header from RFC 1951.

        /// <summary>
        /// Compresses a string with GZip and returns it as Base64.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string Compress(string s)
        {
            var bytes = Encoding.Unicode.GetBytes(s);
            using (var msi = new MemoryStream(bytes))
            using (var mso = new MemoryStream())
            {
                // The GZip stream must be disposed before ToArray so that its final block and
                // trailer reach mso; reading earlier gives truncated data.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    msi.CopyTo(gs);
                }

                return System.Convert.ToBase64String(mso.ToArray());
            }
        }

        public static string Decompress(string s)
        {
            // Non-Base64 input throws FormatException here, and bytes that are not GZip make the
            // stream throw while copying.
            var val = System.Convert.FromBase64String(s); ;
            using (var msi = new MemoryStream(val))
            using (var mso = new MemoryStream())
            {
                using (var gs = new GZipStream(msi, CompressionMode.Decompress))
                {
                    gs.CopyTo(mso);
                }

                return Encoding.Unicode.GetString(mso.ToArray(), 0, mso.ToArray().Count());
            }
        }
    }
}
