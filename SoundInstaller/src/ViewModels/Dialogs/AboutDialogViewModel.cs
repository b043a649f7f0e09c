/*
 * Backs the about dialog: four commands hand fixed web addresses to Process.Start, and a fifth
 * checks for a newer version of the application. The update check first calls
 * ConfigXmlHelper.GetRemoteVersionInfo, which fills the static ConfigureKeys values, and then
 * compares the latest version with the running one. When the latest is newer, it removes earlier
 * temporary copies of the updater and its config, copies both again, starts the copied updater
 * hidden and shuts the application down. Otherwise it only shows a message.
 */
using Unity;
using MaterialDesignThemes.Wpf;
using SoundInstaller.Infrastructure;
using SoundInstaller.Infrastructure.Commands;
using System.Diagnostics;
using System.Windows.Input;
using SoundInstaller.ViewModels.SoundResDll;
using SoundInstaller.Constants;
using SoundInstaller.MessageBoxM;
using System.IO;
using System;
using System.Windows;

namespace SoundInstaller.ViewModels.Dialogs
{
    /// <summary>
    /// Each command is created once in the constructor and stored through SetProperty of the base
    /// class.
    /// </summary>
    public class AboutDialogViewModel : ViewModelBase
    {
        private ICommand _openReleaseNotesCommand;
        private ICommand _openOfficialSiteCommand;
        private ICommand _openEmailCommand;
        private ICommand _openHomeCommand;
        private ICommand _checkForUpdateCommand;

        public AboutDialogViewModel(IUnityContainer container) : base(container)
        {
            // The lambdas capture only constant addresses, so these commands need no state from
            // the view model.
            OpenReleaseNotesCommand = new RelayCommand(() => { Process.Start("http://www.vendor.example/release-notes.html"); });
            OpenOfficialSiteCommand = new RelayCommand(() => { Process.Start("http://www.vendor.example/sound.html"); });
            OpenHomeCommand = new RelayCommand(() => { Process.Start("http://www.vendor.example/"); });
            OpenEmailCommand = new RelayCommand(() => { Process.Start("http://mail.qq.com/cgi-bin/qm_share?t=qm_mailme&email=contact@vendor.example"); });
            // The update check runs only when the command executes, never at construction.
            CheckForUpdateCommand = new RelayCommand(() => { CheckForUpdateCommandExecute(); });
        }

        //修订记录
        public ICommand OpenReleaseNotesCommand
        {
            get { return _openReleaseNotesCommand; }
            set { SetProperty(ref _openReleaseNotesCommand, value); }
        }

        //官方网站
        public ICommand OpenOfficialSiteCommand
        {
            get { return _openOfficialSiteCommand; }
            set { SetProperty(ref _openOfficialSiteCommand, value); }
        }

        //联系邮箱
        public ICommand OpenEmailCommand
        {
            get { return _openEmailCommand; }
            set { SetProperty(ref _openEmailCommand, value); }
        }

        //主页
        public ICommand OpenHomeCommand
        {
            get { return _openHomeCommand; }
            set { SetProperty(ref _openHomeCommand, value); }
        }

        public ICommand CheckForUpdateCommand
        {
            get { return _checkForUpdateCommand; }
            set { SetProperty(ref _checkForUpdateCommand, value); }
        }

        #region Command methods
        #region //检查更新
        /// <summary>
        /// The comparison uses Version ordering, which compares each part as a number, so 1.2.10
        /// counts as newer than 1.2.9.
        /// </summary>
        void CheckForUpdateCommandExecute()
        {
            ConfigXmlHelper xmlHelper = new ConfigXmlHelper();
            // The returned bool is not read; the comparison below uses whatever
            // ConfigureKeys.AppLatesVer holds after this call.
            xmlHelper.GetRemoteVersionInfo();
            if (ConfigureKeys.AppLatesVer > ConfigureKeys.AppVersion)
            {
                //删除更新器上个版本的Temp
                DeleteFile(ConfigureKeys.AutoUpdater_temp);
                DeleteFile(ConfigureKeys.AutoUpdater_tempconfig);
                // A copy that could not be deleted has had its message; copying over it would throw.
                if (File.Exists(ConfigureKeys.AutoUpdater_temp) || File.Exists(ConfigureKeys.AutoUpdater_tempconfig))
                {
                    return;
                }
                //备份真正需要更新的程序为Temp 并运行更新器
                File.Copy(ConfigureKeys.AutoUpdater, ConfigureKeys.AutoUpdater_temp);
                File.Copy(ConfigureKeys.AutoUpdaterconfig, ConfigureKeys.AutoUpdater_tempconfig);
                //运行更新器
                Process pc = new Process();
                // The temporary copy is the one that runs. Path.Combine joins a relative
                // AutoUpdater_temp to the working directory, and an absolute one is used as it is.
                pc.StartInfo.FileName = Path.Combine(Environment.CurrentDirectory , ConfigureKeys.AutoUpdater_temp);
                pc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // Start does not wait, and shutdown follows at once, so the updater outlives this
                // process.
                pc.Start();
                //退出当前
                Application.Current.Shutdown();

            }
            else
            {
                MessageboxMaster.Show("当前已经是最新版本，无需更新！","提示");
            }
        }
        //删除文件公用方法
        public void DeleteFile(string FilePath)
        {
            // A missing file is skipped. A failed delete is shown in a message box and swallowed,
            // so a caller has to check File.Exists afterwards, as the update method does.
            try
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (Exception)
            {
                MessageboxMaster.Show("删除文件出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！","提示");
            }
        }
        #endregion
        #endregion
    }
}
