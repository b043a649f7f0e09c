/*
 * View model behind the settings popup: each command either opens a dialog, opens a web page or
 * runs the update check. Dialogs are created once per type, cached, and shown in the "RootDialog"
 * host after the popup is closed, so OnLoaded must have stored a SettingsPopup before any dialog
 * command runs. The update check compares the remote version with the local one. If the remote one
 * is newer, it replaces the temp copies of the auto-updater and its config, launches the copy
 * hidden and shuts the application down.
 */
using MaterialDesignThemes.Wpf;
using Unity;
using SoundInstaller.Infrastructure;
using SoundInstaller.Infrastructure.Commands;
using SoundInstaller.Views;
using SoundInstaller.Views.Dialogs;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using SoundInstaller.Constants;
using SoundInstaller.ViewModels.SoundResDll;
using ICSharpCode.SharpZipLib.Zip;
using Ionic.Zip;
using System.Windows.Controls.Primitives;
using SoundInstaller.MessageBoxM;

namespace SoundInstaller.ViewModels
{
    public class SettingsPopupViewModel : ViewModelBase
    {
        private SettingsPopup _view;
        /// <summary>
        /// One instance per dialog type, created on first open and reused afterwards, so a dialog
        /// keeps its state between openings.
        /// </summary>
        private readonly Dictionary<Type, object> _dialogDictionary = new Dictionary<Type, object>();

        public SettingsPopupViewModel(IUnityContainer container) : base(container)
        {
            ImportWadClientCommand = new RelayCommand(() =>
            {
                OpenDialog<ImportDialog>();
            });

            OpenSettingsPanelCommand = new RelayCommand(() =>
            {
                OpenDialog<SettingsDialog>();
            });

            HelpCommand = new RelayCommand(() =>
            {
                // The address goes to Process.Start, so which program opens it is left to the
                // system.
                Process.Start("http://www.soundsite.example/sound-help.html");
            });

            OpenOfficialSiteCommand = new RelayCommand(() =>
            {
                Process.Start("http://www.soundsite.example/sound.html");
            });

            // Passed as a method group; it opens the about dialog through the same cache and host
            // as the other dialogs.
            AboutCommand = new RelayCommand(OpenDialog<AboutDialog>);

            CheckUpdateCommand = new RelayCommand(() =>
            {
                CheckForUpdateCommandExecute();
            });
        }

        public ICommand ImportWadClientCommand
        {
            get => _importWadClientCommand;
            set => SetProperty(ref _importWadClientCommand, value);
        }
        public ICommand OpenSettingsPanelCommand
        {
            get => _openSettingsPanelCommand;
            set => SetProperty(ref _openSettingsPanelCommand, value);
        }
        public ICommand HelpCommand
        {
            get => _helpCommand;
            set => SetProperty(ref _helpCommand, value);
        }
        public ICommand OpenOfficialSiteCommand
        {
            get => _openOfficialSiteCommand;
            set => SetProperty(ref _openOfficialSiteCommand, value);
        }
        public ICommand AboutCommand
        {
            get => _aboutCommand;
            set => SetProperty(ref _aboutCommand, value);
        }
        public ICommand CheckUpdateCommand
        {
            get => _checkUpdateCommand;
            set => SetProperty(ref _checkUpdateCommand, value);
        }
        /// <summary>
        /// GetRemoteVersionInfo runs before the comparison reads ConfigureKeys.AppLatesVer. Only a
        /// strictly greater latest version starts the update; an equal or lower one shows the
        /// up-to-date message.
        /// </summary>
        void CheckForUpdateCommandExecute()
        {
            var configXmlHelper = new ConfigXmlHelper();
            configXmlHelper.GetRemoteVersionInfo();
            if (ConfigureKeys.AppLatesVer > ConfigureKeys.AppVersion)
            {
                // Old temp copies are removed first because File.Copy without overwrite throws if
                // the target exists. If a delete fails, its message is shown and the update stops.
                DeleteFile(ConfigureKeys.AutoUpdater_temp);
                DeleteFile(ConfigureKeys.AutoUpdater_tempconfig);
                // DeleteFile catches its own errors, so a failed delete shows up here only as a
                // file that still exists.
                if (File.Exists(ConfigureKeys.AutoUpdater_temp) || File.Exists(ConfigureKeys.AutoUpdater_tempconfig))
                {
                    return;
                }
                // The temp copy is what gets launched, not ConfigureKeys.AutoUpdater itself.
                File.Copy(ConfigureKeys.AutoUpdater, ConfigureKeys.AutoUpdater_temp);
                File.Copy(ConfigureKeys.AutoUpdaterconfig, ConfigureKeys.AutoUpdater_tempconfig);
                Process _proc = new Process();

                // A relative name is resolved against the working directory; if AutoUpdater_temp
                // is already absolute, Path.Combine returns it unchanged.
                _proc.StartInfo.FileName = Path.Combine(Environment.CurrentDirectory, ConfigureKeys.AutoUpdater_temp);
                _proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                _proc.Start();
                // The application exits right after starting the updater and does not wait for it.
                Application.Current.Shutdown(0);
            }
            else
            {
                MessageboxMaster.Show("当前已经是最新版本，无需更新！", "提示");
            }
        }
        /// <summary>
        /// A missing file is a no-op. A failure shows a message and is not rethrown, so callers
        /// must check the file themselves.
        /// </summary>
        public void DeleteFile(string FilePath)
        {
            try
            {
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (Exception)
            {
                MessageboxMaster.Show("删除文件出错，请重试！可能文件占用或者权限不够，试关闭文件夹及打开的文件以解除相关占用！", "提示");
            }
        }

        private ICommand _importWadClientCommand;
        private ICommand _openSettingsPanelCommand;
        private ICommand _helpCommand;
        private ICommand _aboutCommand;
        private ICommand _openOfficialSiteCommand;
        private ICommand _checkUpdateCommand;

        /// <summary>
        /// If the view is not a SettingsPopup, _view stays null, and OpenDialog needs it to be set.
        /// </summary>
        public override void OnLoaded(object view)
        {
            base.OnLoaded(view);
            _view = view as SettingsPopup;
        }
        
        /// <summary>
        /// Closes the popup first, then awaits DialogHost.Show until the dialog closes. Because the
        /// method is async void, callers cannot await it or catch its errors. T needs a
        /// parameterless constructor for the first creation.
        /// </summary>
        private async void OpenDialog<T>() where T : new()
        {
            var type = typeof(T);
            if (!_dialogDictionary.ContainsKey(type))
            {
                _dialogDictionary[type] = new T();
            }

            _view.SetValue(Popup.IsOpenProperty, false);
            await DialogHost.Show(_dialogDictionary[type], "RootDialog");
        }
    }
}
