/*
 * Holds the settings a drawn report starts from: its name, its current line width and the widths
 * allowed for it. Setting LineWidth through its property raises PropertyValueChanged with the
 * property name and the new value, carried by PropertyValueChangedEventArgs<T>.
 */
using System;

namespace DorraLor.FpReport.Wpf.Views
{
    public class PropertyValueChangedEventArgs<T> : EventArgs
    {
        private T _propValue;
        private string _propName = string.Empty;

        public PropertyValueChangedEventArgs(string propertyName, T value) : base()
        {
            _propValue = value;
            _propName = propertyName;
        }

        public string PropertyName { get { return _propName; } }
        public T PropertyValue { get { return _propValue; } }
    }

    /// <summary>
    /// Classe used to init drawn report with object set value
    /// </summary>
    public class ReportDrawInfo
    {
        /// <summary>
        /// The type parameter T does not appear in the signature; the event arguments are always
        /// PropertyValueChangedEventArgs&lt;int&gt;.
        /// </summary>
        public delegate void PropertyValueChangedHandler<T>(object sender, PropertyValueChangedEventArgs<int> e);

        public event PropertyValueChangedHandler<int> PropertyValueChanged; 

        private string _reportName = string.Empty;
        
        public string ReportName
        {
            get { return _reportName; }
            set
            {
                _reportName = value;
            }
        }

        private int _lineWidth = 1;
        public int LineWidth
        {
            get { return _lineWidth; }
            set
            {
                _lineWidth = value;
                // The event is raised on every assignment, even when the new width equals the old
                // one.
                OnPropertyChanged("LineWidth", _lineWidth);
            }
        }

        public int[] AllowedLineWidths { get; set; }
        
        public ReportDrawInfo()
        {            
        }

        /// <summary>
        /// Writes the fields directly, so building an instance raises no PropertyValueChanged
        /// event.
        /// </summary>
        public ReportDrawInfo(string reportName, int lineWidth, int[] lineWidthArray)
        {
            _reportName = reportName;
            _lineWidth = lineWidth;
            AllowedLineWidths = lineWidthArray;           
        }

        protected void OnPropertyChanged(string name, int value)
        {
            // Copying the delegate to a local keeps it from becoming null between the check and
            // the call if a subscriber detaches meanwhile.
            PropertyValueChangedHandler<int> handler = PropertyValueChanged;
            if (handler != null)
            {
                handler(this, new PropertyValueChangedEventArgs<int>(name, value));
            }
        }
    }
}
