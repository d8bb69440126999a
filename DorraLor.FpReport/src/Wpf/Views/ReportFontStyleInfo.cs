namespace DorraLor.FpReport.Wpf.Views
{
    /// <summary>
    /// Font size setting of one report, shown in the settings grid (ReportsFontSettingsList); a
    /// change of FontSize is passed to the subscriber, which writes it into its config section.
    /// </summary>
    public class ReportFontStyleInfo
    {
        public delegate void PropertyValueChangedHandler<T>(object sender, PropertyValueChangedEventArgs<int> e);

        public event PropertyValueChangedHandler<int> PropertyValueChanged;

        private string _reportName = string.Empty;

        public string ReportName
        {
            get { return _reportName; }
            set { _reportName = value; }
        }

        private int _fontSize;
        public int FontSize
        {
            get { return _fontSize; }
            set
            {
                _fontSize = value;
                OnPropertyChanged("FontSize", _fontSize);
            }
        }

        public int[] AllowedFontSizes { get; set; }

        public ReportFontStyleInfo()
        {
        }

        public ReportFontStyleInfo(string reportName, int fontSize, int[] fontSizeArray)
        {
            _reportName = reportName;
            _fontSize = fontSize;
            AllowedFontSizes = fontSizeArray;
        }

        protected void OnPropertyChanged(string name, int value)
        {
            PropertyValueChangedHandler<int> handler = PropertyValueChanged;
            if (handler != null)
            {
                handler(this, new PropertyValueChangedEventArgs<int>(name, value));
            }
        }
    }
}
