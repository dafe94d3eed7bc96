// Stand-in for Crystal Reports: a report is its name plus the tables it is given, shown as HTML (the viewer's export link gives the PDF) or exported as a simple PDF; there is no .rpt format.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        NoFormat,
        PortableDocFormat
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private readonly Database _database = new Database();

        public string FileName { get; private set; }

        public string Name { get; private set; }

        public bool IsLoaded { get; private set; }

        public Database Database
        {
            get { return _database; }
        }

        /// <summary>
        /// Only records the path and uses the file name, without folder and extension, as the
        /// report name; the file is never opened, whereas Crystal Reports loads the .rpt file and
        /// fails when it cannot.
        /// </summary>
        public void Load(string filename)
        {
            FileName = filename;
            string name = filename ?? "";
            int slash = Math.Max(name.LastIndexOf('/'), name.LastIndexOf('\\'));
            if (slash >= 0)
                name = name.Substring(slash + 1);
            int dot = name.LastIndexOf('.');
            if (dot > 0)
                name = name.Substring(0, dot);
            Name = name;
            IsLoaded = true;
        }

        /// <summary>
        /// Replaces every table the report had with one table per DataSet table, in order and named
        /// after it, instead of binding the data to the report's own table definitions as Crystal
        /// Reports does.
        /// </summary>
        public void SetDataSource(DataSet dataSet)
        {
            _database.Tables.Clear();
            foreach (DataTable table in dataSet.Tables)
                _database.Tables[_database.Tables.Count].Fill(table);
        }

        /// <summary>
        /// Only PortableDocFormat works here and any other value throws NotSupportedException;
        /// Crystal Reports also exports to formats such as Word and Excel.
        /// </summary>
        public Stream ExportToStream(ExportFormatType formatType)
        {
            if (formatType != ExportFormatType.PortableDocFormat)
                throw new NotSupportedException("Only PortableDocFormat export is available.");
            MemoryStream stream = new MemoryStream();
            ReportPdf.Write(this, stream);
            stream.Position = 0;
            return stream;
        }

        public void ExportToHttpResponse(ExportFormatType formatType, HttpResponse response, bool asAttachment, string attachmentName)
        {
            byte[] bytes;
            using (MemoryStream stream = (MemoryStream)ExportToStream(formatType))
                bytes = stream.ToArray();
            string fileName = (string.IsNullOrEmpty(attachmentName) ? Name : attachmentName) + ".pdf";
            response.ClearContent();
            response.ClearHeaders();
            response.ContentType = "application/pdf";
            response.AppendHeader("Content-Disposition", (asAttachment ? "attachment" : "inline") + "; filename=\"" + fileName + "\"");
            response.BinaryWrite(bytes);
            response.End();
        }

        public void Close()
        {
            _database.Tables.Clear();
            IsLoaded = false;
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class Database
    {
        private readonly Tables _tables = new Tables();

        public Tables Tables
        {
            get { return _tables; }
        }
    }

    public class Tables : IEnumerable<Table>
    {
        private readonly List<Table> _tables = new List<Table>();

        public int Count
        {
            get { return _tables.Count; }
        }

        public Table this[int index]
        {
            get
            {
                if (index < 0)
                    throw new ArgumentOutOfRangeException("index");
                while (_tables.Count <= index)
                    _tables.Add(new Table("Table" + (_tables.Count + 1).ToString(CultureInfo.InvariantCulture)));
                return _tables[index];
            }
        }

        public Table this[string name]
        {
            get { return _tables.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        internal void Clear()
        {
            _tables.Clear();
        }

        public IEnumerator<Table> GetEnumerator()
        {
            return _tables.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class Table
    {
        private readonly List<string> _columns = new List<string>();
        private readonly List<string[]> _rows = new List<string[]>();

        internal Table(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        internal IList<string> Columns
        {
            get { return _columns; }
        }

        internal IList<string[]> Rows
        {
            get { return _rows; }
        }

        public void SetDataSource(IEnumerable data)
        {
            _columns.Clear();
            _rows.Clear();
            Type itemType = ItemType(data);
            if (itemType == null)
                return;
            Name = itemType.Name;
            PropertyInfo[] properties = itemType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
            _columns.AddRange(properties.Select(p => p.Name));
            foreach (object item in data)
            {
                if (item == null)
                    continue;
                _rows.Add(properties.Select(p => FormatValue(p.GetValue(item, null))).ToArray());
            }
        }

        internal void Fill(DataTable table)
        {
            Name = table.TableName;
            _columns.Clear();
            _rows.Clear();
            foreach (DataColumn column in table.Columns)
                _columns.Add(column.ColumnName);
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                _rows.Add(row.ItemArray.Select(FormatValue).ToArray());
            }
        }

        private static Type ItemType(IEnumerable data)
        {
            if (data == null)
                return null;
            foreach (Type type in data.GetType().GetInterfaces())
            {
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>))
                    return type.GetGenericArguments()[0];
            }
            foreach (object item in data)
            {
                if (item != null)
                    return item.GetType();
            }
            return null;
        }

        internal static string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value)
                return "";
            if (value is DateTime)
            {
                DateTime date = (DateTime)value;
                return date.TimeOfDay == TimeSpan.Zero
                    ? date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                    : date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}

namespace CrystalDecisions.Web
{
    using CrystalDecisions.CrystalReports.Engine;

    public class CrystalReportViewer : WebControl
    {
        public object ReportSource { get; set; }

        private bool _hasExportButton = true;

        public bool HasExportButton { get { return _hasExportButton; } set { _hasExportButton = value; } }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ReportDocument report = ReportSource as ReportDocument;
            if (report != null && HasExportButton && Page.Request.QueryString["export"] == "pdf")
                report.ExportToHttpResponse(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, Page.Response, false, report.Name);
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, string.IsNullOrEmpty(CssClass) ? "report-viewer" : CssClass);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            ReportDocument report = ReportSource as ReportDocument;
            if (report == null)
                return;
            writer.RenderBeginTag(HtmlTextWriterTag.H2);
            writer.WriteEncodedText(report.Name ?? "");
            writer.RenderEndTag();
            if (HasExportButton)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "?export=pdf");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "report-export");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText("Export to PDF");
                writer.RenderEndTag();
            }
            foreach (CrystalDecisions.CrystalReports.Engine.Table table in report.Database.Tables)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.H3);
                writer.WriteEncodedText(table.Name);
                writer.RenderEndTag();
                writer.AddAttribute(HtmlTextWriterAttribute.Border, "1");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "report-table");
                writer.RenderBeginTag(HtmlTextWriterTag.Table);
                writer.RenderBeginTag(HtmlTextWriterTag.Thead);
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (string column in table.Columns)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Th);
                    writer.WriteEncodedText(column);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
                foreach (string[] row in table.Rows)
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    foreach (string value in row)
                    {
                        writer.RenderBeginTag(HtmlTextWriterTag.Td);
                        writer.WriteEncodedText(value);
                        writer.RenderEndTag();
                    }
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
        }
    }
}
