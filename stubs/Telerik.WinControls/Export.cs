// Stand-in for Telerik's grid export to CSV (ExportToCSV and its options), see README.md. It writes the grid's
// columns and rows as they are bound: a header line of column headers, then one line per row.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Telerik.WinControls.UI.Export
{
    public enum HiddenOption
    {
        ExportAlways,
        DoNotExport
    }

    // The grid has no summary rows, so there is nothing more to export whatever this says.
    public enum SummariesOption
    {
        ExportAll
    }

    public class ExportToCSV
    {
        private readonly DataGridView _grid;

        public ExportToCSV(RadGridView grid)
        {
            _grid = grid;
            FileExtension = "csv";
        }

        public HiddenOption HiddenColumnOption { get; set; }

        public HiddenOption HiddenRowOption { get; set; }

        public SummariesOption SummariesExportOption { get; set; }

        // Added to the file name when the name does not already end with it.
        public string FileExtension { get; set; }

        public void RunExport(string fileName)
        {
            string path = fileName;
            if (!string.IsNullOrEmpty(FileExtension)
                && !path.EndsWith("." + FileExtension, StringComparison.OrdinalIgnoreCase))
            {
                path += "." + FileExtension;
            }

            List<DataGridViewColumn> columns = _grid.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible || HiddenColumnOption != HiddenOption.DoNotExport)
                .OrderBy(c => c.DisplayIndex)
                .ToList();

            StringBuilder text = new StringBuilder();
            text.Append(string.Join(",", columns.Select(c => Field(c.HeaderText)))).Append("\r\n");

            foreach (DataGridViewRow row in _grid.Rows)
            {
                if (row.IsNewRow || (!row.Visible && HiddenRowOption == HiddenOption.DoNotExport))
                {
                    continue;
                }

                text.Append(string.Join(",", columns.Select(c => Field(row.Cells[c.Index].Value)))).Append("\r\n");
            }

            File.WriteAllText(path, text.ToString());
        }

        // A value as a CSV field: quoted, with quotes doubled, when it holds a comma, a quote or a line break.
        private static string Field(object value)
        {
            string s = value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
            if (s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
            {
                return "\"" + s.Replace("\"", "\"\"") + "\"";
            }

            return s;
        }
    }
}
