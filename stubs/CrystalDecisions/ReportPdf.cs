// Stand-in for Crystal Reports' PDF export: writes a report's name, column names and rows as Helvetica text lines in a PDF 1.4 file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal static class ReportPdf
    {
        private const float PageWidth = 612f;
        private const float PageHeight = 792f;
        private const float Margin = 50f;
        private const string Separator = " | ";

        private static readonly int[] HelveticaWidths =
        {
            278, 278, 355, 556, 556, 889, 667, 191, 333, 333, 389, 584, 278, 333, 278, 278,
            556, 556, 556, 556, 556, 556, 556, 556, 556, 556, 278, 278, 584, 584, 584, 556,
            1015, 667, 667, 722, 722, 667, 611, 778, 722, 278, 500, 667, 556, 833, 722, 778,
            667, 778, 722, 667, 611, 722, 667, 944, 667, 667, 611, 278, 278, 278, 469, 556,
            333, 556, 556, 500, 556, 556, 278, 556, 556, 222, 222, 500, 222, 833, 556, 556,
            556, 556, 333, 500, 278, 556, 500, 722, 500, 500, 500, 334, 260, 334, 584
        };

        private struct Line
        {
            public string Text;
            public bool Bold;
            public float Size;
        }

        /// <summary>
        /// The PDF holds only text lines: the report name, each table's name with its row count,
        /// its column names and its rows joined with " | ". It does not reproduce a report design
        /// as Crystal Reports' export does.
        /// </summary>
        public static void Write(ReportDocument report, Stream output)
        {
            List<Line> lines = new List<Line>();
            Add(lines, string.IsNullOrEmpty(report.Name) ? "Report" : report.Name, true, 14f);
            Add(lines, "", false, 9f);
            foreach (Table table in report.Database.Tables)
            {
                Add(lines, table.Name + " (" + table.Rows.Count.ToString(CultureInfo.InvariantCulture) + " rows)", true, 11f);
                if (table.Columns.Count > 0)
                    Add(lines, string.Join(Separator, table.Columns), true, 9f);
                foreach (string[] row in table.Rows)
                    Add(lines, string.Join(Separator, row), false, 9f);
                Add(lines, "", false, 9f);
            }
            WritePdf(Paginate(lines), report.Name, output);
        }

        private static void Add(List<Line> lines, string text, bool bold, float size)
        {
            foreach (string part in Wrap(text.Replace("\r", " ").Replace("\n", " "), bold, size))
                lines.Add(new Line { Text = part, Bold = bold, Size = size });
        }

        private static float CharWidth(char c, bool bold, float size)
        {
            int units = c >= 32 && c <= 126 ? HelveticaWidths[c - 32] : 556;
            return units * size / 1000f * (bold ? 1.1f : 1f);
        }

        private static IEnumerable<string> Wrap(string text, bool bold, float size)
        {
            float maxWidth = PageWidth - 2 * Margin;
            string indent = "";
            int start = 0;
            while (true)
            {
                float width = 0f;
                foreach (char c in indent)
                    width += CharWidth(c, bold, size);
                int end = start;
                while (end < text.Length && width + CharWidth(text[end], bold, size) <= maxWidth)
                {
                    width += CharWidth(text[end], bold, size);
                    end++;
                }
                if (end >= text.Length)
                {
                    yield return indent + text.Substring(start);
                    yield break;
                }
                int cut = text.LastIndexOf(' ', end, end - start + 1);
                if (cut <= start)
                    cut = Math.Max(end, start + 1);
                yield return indent + text.Substring(start, cut - start).TrimEnd();
                start = cut;
                while (start < text.Length && text[start] == ' ')
                    start++;
                if (start >= text.Length)
                    yield break;
                indent = "    ";
            }
        }

        private static List<List<Line>> Paginate(List<Line> lines)
        {
            List<List<Line>> pages = new List<List<Line>>();
            List<Line> page = new List<Line>();
            float y = PageHeight - Margin;
            foreach (Line line in lines)
            {
                float height = line.Size * 1.25f;
                if (y - height < Margin && page.Count > 0)
                {
                    pages.Add(page);
                    page = new List<Line>();
                    y = PageHeight - Margin;
                }
                page.Add(line);
                y -= height;
            }
            pages.Add(page);
            return pages;
        }

        private static void WritePdf(List<List<Line>> pages, string title, Stream output)
        {
            List<long> offsets = new List<long>();
            MemoryStream pdf = new MemoryStream();
            WriteAscii(pdf, "%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n");

            int pageCount = pages.Count;
            StringBuilder kids = new StringBuilder();
            for (int i = 0; i < pageCount; i++)
                kids.Append(5 + 2 * i).Append(" 0 R ");

            WriteObject(pdf, offsets, "<< /Type /Catalog /Pages 2 0 R >>");
            WriteObject(pdf, offsets, "<< /Type /Pages /Kids [ " + kids + "] /Count " + pageCount + " >>");
            WriteObject(pdf, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            WriteObject(pdf, offsets, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");

            for (int i = 0; i < pageCount; i++)
            {
                WriteObject(pdf, offsets, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents "
                    + (6 + 2 * i) + " 0 R >>");
                byte[] content = PageContent(pages[i]);
                offsets.Add(pdf.Position);
                WriteAscii(pdf, offsets.Count + " 0 obj\n<< /Length " + content.Length + " >>\nstream\n");
                pdf.Write(content, 0, content.Length);
                WriteAscii(pdf, "\nendstream\nendobj\n");
            }

            WriteObject(pdf, offsets, "<< /Title (" + Escape(title ?? "") + ") /Producer (CrystalDecisions stand-in) >>");

            long xref = pdf.Position;
            StringBuilder table = new StringBuilder();
            table.Append("xref\n0 ").Append(offsets.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (long offset in offsets)
                table.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            table.Append("trailer\n<< /Size ").Append(offsets.Count + 1).Append(" /Root 1 0 R /Info ").Append(offsets.Count).Append(" 0 R >>\n");
            table.Append("startxref\n").Append(xref.ToString(CultureInfo.InvariantCulture)).Append("\n%%EOF\n");
            WriteAscii(pdf, table.ToString());

            pdf.Position = 0;
            pdf.CopyTo(output);
        }

        private static byte[] PageContent(List<Line> lines)
        {
            StringBuilder sb = new StringBuilder();
            float y = PageHeight - Margin;
            foreach (Line line in lines)
            {
                y -= line.Size * 1.25f;
                if (line.Text.Length == 0)
                    continue;
                sb.Append("BT /").Append(line.Bold ? "F2 " : "F1 ").Append(line.Size.ToString("0.##", CultureInfo.InvariantCulture))
                  .Append(" Tf 1 0 0 1 ").Append(Margin.ToString("0.##", CultureInfo.InvariantCulture)).Append(' ')
                  .Append(y.ToString("0.##", CultureInfo.InvariantCulture)).Append(" Tm (").Append(Escape(line.Text)).Append(") Tj ET\n");
            }
            return Latin1(sb.ToString());
        }

        private static string Escape(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c == '\\' || c == '(' || c == ')')
                    sb.Append('\\').Append(c);
                else if (c < 32 || c > 255 || (c >= 127 && c < 160))
                    sb.Append('?');
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        private static void WriteObject(MemoryStream pdf, List<long> offsets, string body)
        {
            offsets.Add(pdf.Position);
            byte[] bytes = Latin1(offsets.Count + " 0 obj\n" + body + "\nendobj\n");
            pdf.Write(bytes, 0, bytes.Length);
        }

        private static void WriteAscii(MemoryStream pdf, string text)
        {
            byte[] bytes = Latin1(text);
            pdf.Write(bytes, 0, bytes.Length);
        }

        private static byte[] Latin1(string text)
        {
            byte[] bytes = new byte[text.Length];
            for (int i = 0; i < text.Length; i++)
                bytes[i] = text[i] > 255 ? (byte)'?' : (byte)text[i];
            return bytes;
        }
    }
}
