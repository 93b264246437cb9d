// Stand-in for CarlosAg.ExcelXmlWriter: builds a workbook of string cells and saves it as an
// Excel 2003 XML Spreadsheet (urn:schemas-microsoft-com:office:spreadsheet), which Excel and LibreOffice open.
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;

namespace CarlosAg.ExcelXmlWriter
{
    public class Workbook
    {
        const string Ss = "urn:schemas-microsoft-com:office:spreadsheet";

        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        public void Save(string path)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var w = XmlWriter.Create(path, settings))
            {
                w.WriteStartDocument();
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("", "Workbook", Ss);
                w.WriteAttributeString("xmlns", "ss", null, Ss);
                foreach (var sheet in Worksheets)
                {
                    w.WriteStartElement("", "Worksheet", Ss);
                    w.WriteAttributeString("ss", "Name", Ss, Clean(sheet.Name));
                    w.WriteStartElement("", "Table", Ss);
                    foreach (var row in sheet.Table.Rows)
                    {
                        w.WriteStartElement("", "Row", Ss);
                        foreach (var cell in row.Cells)
                        {
                            w.WriteStartElement("", "Cell", Ss);
                            w.WriteStartElement("", "Data", Ss);
                            w.WriteAttributeString("ss", "Type", Ss, "String");
                            w.WriteString(Clean(cell.Data));
                            w.WriteEndElement();
                            w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }

        // XML 1.0 cannot carry most control characters, so they are dropped.
        static string Clean(string s)
        {
            return s == null ? "" : new string(s.Where(c => XmlConvert.IsXmlChar(c) || char.IsSurrogate(c)).ToArray());
        }
    }

    public class WorksheetCollection : Collection<Worksheet>
    {
        public Worksheet Add(string name)
        {
            var sheet = new Worksheet { Name = name };
            Add(sheet);
            return sheet;
        }
    }

    public class Worksheet
    {
        public string Name { get; set; }
        public WorksheetTable Table { get; } = new WorksheetTable();
    }

    public class WorksheetTable
    {
        public WorksheetRowCollection Rows { get; } = new WorksheetRowCollection();
    }

    public class WorksheetRowCollection : Collection<WorksheetRow>
    {
        public WorksheetRow Add()
        {
            var row = new WorksheetRow();
            Add(row);
            return row;
        }
    }

    public class WorksheetRow
    {
        public WorksheetCellCollection Cells { get; } = new WorksheetCellCollection();
    }

    public class WorksheetCellCollection : Collection<WorksheetCell>
    {
        public WorksheetCell Add(string text)
        {
            var cell = new WorksheetCell { Data = text };
            Add(cell);
            return cell;
        }
    }

    public class WorksheetCell
    {
        public string Data { get; set; }
    }
}
