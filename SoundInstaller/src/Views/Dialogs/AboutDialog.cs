/*
 * User control for an about dialog; when it loads, it writes the application version into its
 * TB_Version text block.
 */
using SoundInstaller.Constants;
using System;
using System.Windows;
using System.Windows.Controls;

namespace SoundInstaller.Views.Dialogs
{
    public partial class AboutDialog : UserControl
    {
        public AboutDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The shown text joins two spaces and a "-public" suffix around
            // ConfigureKeys.AppVersion.
            TB_Version.Text = "Version  " + ConfigureKeys.AppVersion + "-public";
        }
    }
}
