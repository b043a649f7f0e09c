/*
 * Code-behind for the settings popup control; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace SoundInstaller.Views
{
    /// <summary>
    /// SettingsPopup.xaml 的交互逻辑
    /// </summary>
    public partial class SettingsPopup : UserControl
    {
        public SettingsPopup()
        {
            InitializeComponent();
        }
    }
}
