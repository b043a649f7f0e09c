/*
 * Code-behind for the gift dialog control; its constructor only loads the XAML.
 */
using System.Windows.Controls;

namespace SoundInstaller.Views.Dialogs
{
    /// <summary>
    /// GiftDialog.xaml 的交互逻辑
    /// </summary>
    public partial class GiftDialog : UserControl
    {
        public GiftDialog()
        {
            InitializeComponent();
        }
    }
}
