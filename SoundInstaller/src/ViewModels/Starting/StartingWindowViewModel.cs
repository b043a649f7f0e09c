/*
 * View model for the starting window: its command swaps the starting window for the main window
 * through ShellSwitcher. It also keeps the same dialog cache as the settings popup, which needs
 * OnLoaded to have stored a StartingWindow first.
 */
using Unity;
using SoundInstaller.Infrastructure;
using SoundInstaller.Infrastructure.Commands;
using SoundInstaller.Views;
using SoundInstaller.Views.Dialogs;
using SoundInstaller.Views.Starting;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using System.Windows.Controls.Primitives;
using SoundInstaller.MessageBoxM;
using SoundInstaller.Constants;
using Fantome.Libraries.League.IO.WAD;

namespace SoundInstaller.ViewModels.Starting
{
    public class StartingWindowViewModel : ViewModelBase
    {
        private StartingWindow _view;
        /// <summary>
        /// One dialog instance per type, created on first open and reused afterwards.
        /// </summary>
        private readonly Dictionary<Type, object> _dialogDictionary = new Dictionary<Type, object>();

        public ICommand OpenMainWindowCommand { get; set; }

        public StartingWindowViewModel(IUnityContainer container) : base(container)
        {
            OpenMainWindowCommand = new RelayCommand(() =>
            {
                ShellSwitcher.Switch<StartingWindow, MainWindow>();
            });
        }

        public override void OnLoaded(object view)
        {
            base.OnLoaded(view);
            // If the view is not a StartingWindow, _view stays null, and OpenDialog needs it to be
            // set.
            _view = view as StartingWindow;
        }

        /// <summary>
        /// Sets the window's Popup.IsOpenProperty to false, then awaits the dialog in the
        /// "RootDialog" host until it closes.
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
