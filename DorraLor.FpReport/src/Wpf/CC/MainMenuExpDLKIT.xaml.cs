/*
 * Binds the chFPC checkbox to the CheckFPC item of the RENDERFASI config section. The saved state
 * is read when the box is initialized and written back on every click.
 */
using DorraLor.FpReport.Config;
using FppTranslator;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DorraLor.FpReport.Wpf.CC
{
    /// <summary>
    /// Logica di interazione per MainMenuExpDLKIT.xaml
    /// </summary>
    public partial class MainMenuExpDLKIT : UserControl
    {
        public MainMenuExpDLKIT()
        {
            InitializeComponent();
            // The label text comes from the translator key FPC.
            chFPC.Content = FppTranslatorMsg.GetValue("FPC", "");
        }

       
        private void chFPC_Click(object sender, RoutedEventArgs e)
        {
            ConfigRead.SetIsCheckItems("RENDERFASI", "CheckFPC", chFPC.IsChecked.Value);
        }

        private void chFPC_Initialized(object sender, EventArgs e)
        {
            chFPC.IsChecked = ConfigRead.GetIsCheckItems("RENDERFASI", "CheckFPC");
        }

     }
}
