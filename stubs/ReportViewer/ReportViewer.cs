// Stand-in for Microsoft.Reporting.WinForms (ReportViewer, LocalReport, ReportParameter, ReportDataSource),
// the report viewer FPQuality prints with; not available as a package, and no RDLC renderer runs here.
// It holds the report path, parameters and data, and on RefreshReport draws a plain list of them: the
// parameters, then one row per data item with the fields the .rdlc file declares for that data set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Only PageWidth exists in this stub; the real ZoomMode also has FullPage and Percent.
    /// </summary>
    public enum ZoomMode { PageWidth }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; private set; }
        public List<string> Values { get; private set; }
    }

    public class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    public class ReportDataSourceCollection : List<ReportDataSource>
    {
    }

    public class LocalReport
    {
        private readonly List<ReportParameter> _parameters = new List<ReportParameter>();
        private readonly ReportDataSourceCollection _dataSources = new ReportDataSourceCollection();

        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources
        {
            get { return _dataSources; }
        }

        internal IList<ReportParameter> Parameters
        {
            get { return _parameters; }
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (ReportParameter parameter in parameters)
            {
                _parameters.RemoveAll(p => p.Name == parameter.Name);
                _parameters.Add(parameter);
            }
        }
    }

    public class ReportViewer : UserControl
    {
        private readonly LocalReport _localReport = new LocalReport();
        private readonly ListView _list = new ListView();

        public ReportViewer()
        {
            _list.Dock = DockStyle.Fill;
            _list.View = View.Details;
            _list.FullRowSelect = true;
            Controls.Add(_list);
        }

        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        /// <summary>
        /// These Show flags and ZoomMode are only stored in this stub and change nothing on screen,
        /// unlike the real ReportViewer, where they show or hide toolbar buttons, the find controls
        /// and the parameter and credential prompt areas.
        /// </summary>
        public bool ShowBackButton { get; set; }
        public bool ShowCredentialPrompts { get; set; }
        public bool ShowDocumentMapButton { get; set; }
        public bool ShowFindControls { get; set; }
        public bool ShowParameterPrompts { get; set; }
        public bool ShowPromptAreaButton { get; set; }
        public ZoomMode ZoomMode { get; set; }

        public void RefreshReport()
        {
            _list.BeginUpdate();
            try
            {
                _list.Items.Clear();
                _list.Columns.Clear();
                _list.Groups.Clear();
                XDocument definition;
                try { definition = XDocument.Load(_localReport.ReportPath); }
                catch (Exception ex)
                {
                    _list.Columns.Add(string.Empty, 600);
                    _list.Items.Add(ex.Message);
                    return;
                }
                int columns = 2;
                ListViewGroup parameters = _list.Groups.Add("Parameters", "Parameters");
                foreach (ReportParameter parameter in _localReport.Parameters)
                    _list.Items.Add(new ListViewItem(new[] { parameter.Name, string.Join(", ", parameter.Values) }, parameters));
                foreach (ReportDataSource dataSource in _localReport.DataSources)
                {
                    string[] fields = definition.Descendants().Where(e => e.Name.LocalName == "DataSet" && (string)e.Attribute("Name") == dataSource.Name)
                        .Descendants().Where(e => e.Name.LocalName == "DataField").Select(e => e.Value).ToArray();
                    ListViewGroup group = _list.Groups.Add(dataSource.Name, dataSource.Name);
                    _list.Items.Add(new ListViewItem(fields, group));
                    foreach (object row in (dataSource.Value as IEnumerable) ?? new object[0])
                    {
                        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(row);
                        _list.Items.Add(new ListViewItem(fields.Select(f => properties[f] == null ? string.Empty : Convert.ToString(properties[f].GetValue(row))).ToArray(), group));
                    }
                    columns = Math.Max(columns, fields.Length);
                }
                for (int c = 0; c < columns; c++)
                    _list.Columns.Add(string.Empty, 120);
            }
            finally
            {
                _list.EndUpdate();
            }
        }
    }
}
