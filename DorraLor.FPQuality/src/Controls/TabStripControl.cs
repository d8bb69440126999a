using System.Windows.Forms;
using DorraLor.DLKData;
using DorraLor.FPQuality.Components;

namespace DorraLor.FPQuality.Controls
{
    /// <summary>
    /// Base of every screen hosted in a tab: knows its tab strip and the quality data source.
    /// </summary>
    public class TabStripControl : UserControl
    {
        private readonly TabStrip _tabStrip;
        private readonly DLKitDataSource _dataSource;

        public TabStripControl(TabStrip tabStrip, DLKitDataSource dataSource)
        {
            _tabStrip = tabStrip;
            _dataSource = dataSource;
        }

        public TabStrip TabStrip
        {
            get { return _tabStrip; }
        }

        public DLKitDataSource DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// The tab hosting this control, or null before it is added.
        /// </summary>
        public TabStripItem TabStripItem
        {
            get { return _tabStrip.FindTab(this); }
        }
    }
}
