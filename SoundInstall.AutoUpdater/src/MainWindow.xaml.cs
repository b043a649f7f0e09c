/*
 * Code-behind for the updater's main window; its constructor only loads the XAML through
 * InitializeComponent.
 */
using System.Windows;

namespace SoundInstall.AutoUpdater
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
