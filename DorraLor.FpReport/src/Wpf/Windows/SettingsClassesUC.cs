/*
 * Shows a scrollable list of check boxes, one per print group, that edit the groups' IsPrintable
 * flags in memory. Each box carries its group object in Tag; toggling it writes the new state into
 * that object and marks the page changed. Commit sends the whole list back through
 * GruppiStampa.UpdateClasses and clears the changed flag.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DorraLor.FpPro.Dal_m;
using DorraLor.FpPro.Dal_m.BL;
using FppTranslator;

namespace DorraLor.FpReport.Wpf.Windows
{
    /// <summary>
    /// Settings page of the print groups (classes): one check box per group read through
    /// GruppiStampa; a checked box makes the group printable. Commit writes the flags back.
    /// </summary>
    public class SettingsClassesUC : UserControl
    {
        /// <summary>
        /// The same objects the boxes edit through their Tags; edits reach storage only when Commit
        /// saves this list.
        /// </summary>
        private readonly List<GruppiStampaInfo> _classes;
        private bool _isChanged;

        public SettingsClassesUC()
        {
            StackPanel panel = new StackPanel();
            panel.Children.Add(new Label { Content = FppTranslatorMsg.GetValue("CLASSI_STAMPABILI") });
            _classes = GruppiStampa.GetAllPrintableClass();
            foreach (GruppiStampaInfo info in _classes)
            {
                CheckBox chk = new CheckBox { Content = info.ClassName, IsChecked = info.IsPrintable, Tag = info, Margin = new Thickness(2) };
                // The handlers are attached after IsChecked is set in the initializer, so the
                // initial state does not mark the page changed.
                chk.Checked += OnCheckChanged;
                chk.Unchecked += OnCheckChanged;
                panel.Children.Add(chk);
            }
            Content = new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        }

        private void OnCheckChanged(object sender, RoutedEventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            ((GruppiStampaInfo)chk.Tag).IsPrintable = chk.IsChecked == true;
            _isChanged = true;
        }

        public bool IsChanged
        {
            get { return _isChanged; }
        }

        public void Commit()
        {
            // The whole list is written, including groups whose boxes were never toggled.
            GruppiStampa.UpdateClasses(_classes);
            _isChanged = false;
        }
    }
}
