// Server stand-in: writes small text-only PDF files (invoices and account statements built from the data).
using System.Text;

namespace ServerStandIn
{
    public static class Pdf
    {
        private const int LinesPerPage = 46;

        /// <summary>A PDF 1.4 with a title and lines of Helvetica text, as many A4 pages as needed.</summary>
        public static byte[] Text(string title, IList<string> lines)
        {
            var pages = new List<List<string>>();
            for (int i = 0; i == 0 || i < lines.Count; i += LinesPerPage)
                pages.Add(lines.Skip(i).Take(LinesPerPage).ToList());

            // 1 catalog, 2 pages, 3 font, 4 info, then page + content pairs.
            var objects = new List<byte[]>
            {
                Latin1("<< /Type /Catalog /Pages 2 0 R >>"),
                Latin1("<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((_, p) => $"{5 + 2 * p} 0 R")) + $"] /Count {pages.Count} >>"),
                Latin1("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"),
                Latin1($"<< /Title ({Escape(title)}) /Producer (stubs/Server) >>")
            };
            for (int p = 0; p < pages.Count; p++)
            {
                var ops = new StringBuilder("BT\n/F1 16 Tf\n50 790 Td\n");
                ops.Append('(').Append(Escape(p == 0 ? title : title + $" (pagina {p + 1})")).Append(") Tj\n/F1 10 Tf\n0 -26 Td\n");
                foreach (var line in pages[p])
                    ops.Append('(').Append(Escape(line)).Append(") Tj\n0 -15 Td\n");
                ops.Append("ET");
                byte[] content = Latin1(ops.ToString());
                objects.Add(Latin1($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents {6 + 2 * p} 0 R /Resources << /Font << /F1 3 0 R >> >> >>"));
                objects.Add(Concat(Latin1($"<< /Length {content.Length} >>\nstream\n"), content, Latin1("\nendstream")));
            }

            var output = new MemoryStream();
            Write(output, Latin1("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n"));
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                Write(output, Latin1($"{i + 1} 0 obj\n"));
                Write(output, objects[i]);
                Write(output, Latin1("\nendobj\n"));
            }
            long xref = output.Position;
            var tail = new StringBuilder($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                tail.Append(offset.ToString("D10")).Append(" 00000 n \n");
            tail.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R /Info 4 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            Write(output, Latin1(tail.ToString()));
            return output.ToArray();
        }

        private static string Escape(string text) => (text ?? "").Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");

        /// <summary>
        /// Latin-1 has no euro sign, so each € is written as a plain E, although the
        /// WinAnsiEncoding named for the font does define a euro glyph.
        /// </summary>
        private static byte[] Latin1(string text) => Encoding.Latin1.GetBytes(text.Replace('€', 'E'));

        private static byte[] Concat(params byte[][] parts) => parts.SelectMany(p => p).ToArray();

        private static void Write(Stream stream, byte[] bytes) => stream.Write(bytes, 0, bytes.Length);
    }
}
