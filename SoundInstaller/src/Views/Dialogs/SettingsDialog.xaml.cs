/*
 * A WPF settings dialog for the game root folder and the download mode. On load it reloads the
 * saved config into ConfigureKeys and shows it. Browsing or auto-detecting changes
 * ConfigureKeys.GamePath in memory at once, only after finding Game\League of Legends.exe under
 * the chosen folder. Save checks that file again and persists the path through ConfigXmlHelper.
 * Selecting either download item writes the mode straight away.
 */
using SoundInstaller.Constants;
using SoundInstaller.MessageBoxM;
using SoundInstaller.ViewModels.SoundResDll;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SoundInstaller.Views.Dialogs
{
    /// <summary>
    /// SettingsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsDialog : UserControl
    {
        ConfigXmlHelper configXmlHelper = new ConfigXmlHelper();
        public SettingsDialog()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Reloads the config on each open so the boxes show the saved path and download method.
        /// Selecting the saved method's item fires its Selected handler, which writes the same
        /// value back.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Refreshes ConfigureKeys from the saved file, dropping any unsaved path picked in an
            // earlier opening.
            configXmlHelper.GetConfigXmlFileInfo();
            TB_GamePath.Text = ConfigureKeys.GamePath;
            TB_GamePath.IsEnabled = true;
            (ConfigureKeys.IsManualDownload == "false" ? CB_AutoDownlaod : CB_ManualDownload).IsSelected = true;

        }
        /// <summary>
        /// Accepts a folder only if Game\League of Legends.exe exists below it; Cancel leaves
        /// everything unchanged.
        /// </summary>
        private void Kind_SelectGamePath_MouseDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog openFileDialog = new System.Windows.Forms.FolderBrowserDialog()
            {
                Description = @"请选择英雄联盟游戏根目录（例如：F:XXX/英雄联盟）"
            };
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) return;
            if (File.Exists(openFileDialog.SelectedPath + @"\Game\League of Legends.exe"))
            {
                TB_GamePath.Text = openFileDialog.SelectedPath;
                TB_GamePath.IsEnabled = true;
                // GamePath changes in memory here; it is written to the config only by the Save
                // button.
                ConfigureKeys.GamePath = openFileDialog.SelectedPath;
            }
            else
            {
                MessageboxMaster.Show("您选择的目录不正确！", "提示");
            }
        }

        private void Btn_SaveGamePath_Click(object sender, RoutedEventArgs e)
        {
            if (File.Exists(ConfigureKeys.GamePath + @"\Game\League of Legends.exe"))
            {               
                configXmlHelper.SetGamePath();
                TB_GamePath.Text = ConfigureKeys.GamePath;
                // Disabling the box marks the path as saved; Browse and Auto enable it again.
                TB_GamePath.IsEnabled = false;
                MessageboxMaster.Show("您的设置保存成功！");
            }
            else
            {
                MessageboxMaster.Show("您选择的目录不正确，无法保存！", "提示");
            }
        }

        private void Btn_AutoGamePath_Click(object sender, RoutedEventArgs e)
        {
            ResolveMethodHelper resolveMethodHelper = new ResolveMethodHelper();
            resolveMethodHelper.GetLolPath();
            // If auto-detection finds no game executable, nothing changes and no message is shown.
            if (File.Exists(resolveMethodHelper.lolPath + @"\Game\League of Legends.exe"))
            {
                ConfigureKeys.GamePath = resolveMethodHelper.lolPath;
                TB_GamePath.Text = ConfigureKeys.GamePath;
                TB_GamePath.IsEnabled = true;
            }
        }
        /// <summary>
        /// Writes the mode as the string "false"; the Loaded handler compares against the same
        /// string.
        /// </summary>
        private void CB_AutoDownlaod_Selected(object sender, RoutedEventArgs e)
        {
            configXmlHelper.SetIsManualDownload("false");
        }

        private void CB_ManualDownload_Selected(object sender, RoutedEventArgs e)
        {
            configXmlHelper.SetIsManualDownload("true");
        }
    }
}
