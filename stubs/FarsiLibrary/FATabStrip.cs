// Stand-in for FarsiLibrary.Win (FATabStrip, FATabStripItem), the tab strip library FPQuality hosts its
// screens in; not available as a package. Only the members FPQuality calls: a header row with one button
// per tab and a close button, and the selected tab's panel filling the rest.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FarsiLibrary.Win
{
    /// <summary>
    /// Builds the strip from a ToolStrip header and panels. AddTab gives each item its header
    /// button, and SelectedItem shows only the chosen panel and checks its button, so items must be
    /// added through AddTab.
    /// </summary>
    public class FATabStripItemCollection : List<FATabStripItem>
    {
    }

    public class FATabStripItem : Panel
    {
        private string _title = string.Empty;
        private Image _image;
        internal ToolStripButton Header;

        public FATabStripItem()
        {
            Dock = DockStyle.Fill;
            Visible = false;
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; if (Header != null) Header.Text = value; }
        }

        public Image Image
        {
            get { return _image; }
            set { _image = value; if (Header != null) Header.Image = value; }
        }
    }

    public class FATabStrip : Panel
    {
        private readonly FATabStripItemCollection _items = new FATabStripItemCollection();
        private readonly ToolStrip _header = new ToolStrip();
        private readonly ToolStripButton _close = new ToolStripButton("X");
        private FATabStripItem _selected;

        public FATabStrip()
        {
            _header.Dock = DockStyle.Top;
            _header.GripStyle = ToolStripGripStyle.Hidden;
            _close.Alignment = ToolStripItemAlignment.Right;
            _close.Enabled = false;
            _close.Click += delegate { if (_selected != null) RemoveTab(_selected); };
            _header.Items.Add(_close);
            Controls.Add(_header);
        }

        public FATabStripItemCollection Items
        {
            get { return _items; }
        }

        public FATabStripItem SelectedItem
        {
            get { return _selected; }
            set
            {
                _selected = value;
                foreach (FATabStripItem item in _items)
                {
                    item.Visible = item == value;
                    item.Header.Checked = item == value;
                }
                _close.Enabled = value != null;
                if (value != null)
                    value.BringToFront();
            }
        }

        public void AddTab(FATabStripItem item)
        {
            item.Header = new ToolStripButton(item.Title, item.Image);
            item.Header.Click += delegate { SelectedItem = item; };
            _header.Items.Insert(_header.Items.Count - 1, item.Header);
            _items.Add(item);
            Controls.Add(item);
            item.BringToFront();
            if (_selected == null)
                SelectedItem = item;
        }

        public void RemoveTab(FATabStripItem item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
                return;
            _items.RemoveAt(index);
            _header.Items.Remove(item.Header);
            Controls.Remove(item);
            if (_selected == item)
                SelectedItem = _items.Count > 0 ? _items[Math.Max(0, index - 1)] : null;
        }
    }
}
