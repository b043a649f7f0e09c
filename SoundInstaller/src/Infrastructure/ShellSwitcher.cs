using System.Linq;
using System.Windows;

namespace SoundInstaller.Infrastructure
{
    public static class ShellSwitcher
    {
        /// <summary>
        /// Shows a new TTo as the application's main window and closes the open TFrom.
        /// </summary>
        public static void Switch<TFrom, TTo>() where TFrom : Window where TTo : Window, new()
        {
            var from = Application.Current.Windows.OfType<TFrom>().FirstOrDefault();
            var to = new TTo();
            Application.Current.MainWindow = to;
            to.Show();
            from?.Close();
        }
    }
}
