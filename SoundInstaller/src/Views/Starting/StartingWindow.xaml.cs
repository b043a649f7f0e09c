/*
 * Code-behind for the starting window; its constructor only loads its XAML.
 */
using System.Windows;

namespace SoundInstaller.Views.Starting
{
    /// <summary>
    /// StartingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StartingWindow : Window
    {
        public StartingWindow()
        {
            InitializeComponent();
        }
    }
}
