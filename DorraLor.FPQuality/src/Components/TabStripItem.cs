using System.Windows.Forms;
using DorraLor.FPQuality.Enumerations;

namespace DorraLor.FPQuality.Components
{
    /// <summary>
    /// Tab of the TabStrip hosting one screen control, filled into the tab.
    /// </summary>
    public class TabStripItem : FarsiLibrary.Win.FATabStripItem
    {
        private readonly TabStripItemType _type;
        private readonly Control _displayControl;

        public TabStripItem(string title, TabStripItemType type, Control displayControl)
        {
            Title = title;
            _type = type;
            _displayControl = displayControl;
            // A screen taller or wider than the window (the check editor) scrolls to its designed size.
            AutoScroll = true;
            AutoScrollMinSize = displayControl.Size;
            displayControl.Dock = DockStyle.Fill;
            Controls.Add(displayControl);
        }

        public TabStripItemType Type
        {
            get { return _type; }
        }

        public Control DisplayControl
        {
            get { return _displayControl; }
        }
    }
}
