/*
 * Handlers for controls in a window's template reach the Window through the sender's
 * TemplatedParent, then drag, minimize or close it.
 */
using System.Windows;
using System.Windows.Input;

namespace SoundInstaller.MessageBoxM
{

	public partial class MyMessageBoxEvents : ResourceDictionary
	{
		private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
		{
			// DragMove throws unless the left button is down, so it is called only while that
			// button is pressed.
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				Window parentWin = (Window)((FrameworkElement)sender).TemplatedParent;
				parentWin.DragMove();
			}
		}
		private void btnMin_Click(object sender, RoutedEventArgs e)
		{
			Window parentWin = (Window)((FrameworkElement)sender).TemplatedParent;
			parentWin.WindowState = WindowState.Minimized;
		}
		private void closeButton_Click(object sender, RoutedEventArgs e)
		{
			Window parentWin = (Window)((FrameworkElement)sender).TemplatedParent;
			parentWin.Close();
		}
	}
}
