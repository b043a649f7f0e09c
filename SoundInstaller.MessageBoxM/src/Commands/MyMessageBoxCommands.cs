/*
 * Creates four routed commands once, in the static constructor, and exposes them as static
 * properties so buttons and command bindings can share the same instances.
 */
using System.Windows.Input;

namespace SoundInstaller.MessageBoxM.Commands
{
	public static class MyMessageBoxCommands
	{
		static MyMessageBoxCommands()
		{
			OKButtonClick = new RoutedCommand();
			CancelButtonClick = new RoutedCommand();
			YesButtonClick = new RoutedCommand();
			NoButtonClick = new RoutedCommand();
		}

		public static RoutedCommand OKButtonClick { get; set; }
		public static RoutedCommand CancelButtonClick { get; set; }
		public static RoutedCommand YesButtonClick { get; set; }
		public static RoutedCommand NoButtonClick { get; set; }
	}
}
