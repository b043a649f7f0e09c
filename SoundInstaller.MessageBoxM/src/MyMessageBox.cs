/*
 * Shows a styled modal message window and returns the button that closed it. ShowMyDialog builds
 * the window and blocks in ShowDialog; the constructor binds the four MyMessageBoxCommands to
 * Finish; OnApplyTemplate then shows the buttons chosen by the button set and marks the default.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SoundInstaller.MessageBoxM.Commands;
using static SoundInstaller.MessageBoxM.MessageboxMaster;

namespace SoundInstaller.MessageBoxM
{
	/// <summary>
	/// The styled modal box behind MessageboxMaster. Its look is the template in
	/// MyMessageBoxEvents.xaml; closing it from the title bar gives Cancel.
	/// </summary>
	public class MyMessageBox : Window
	{
		/// <summary>
		/// Row n lists the buttons shown for the button set whose integer value is n: 0 shows Ok
		/// alone, and 3 shows Yes, No and Cancel.
		/// </summary>
		private static readonly DialogResults[][] ShownButtons =
		{
			new[] { DialogResults.Ok },
			new[] { DialogResults.Ok, DialogResults.Cancel },
			new[] { DialogResults.Yes, DialogResults.No },
			new[] { DialogResults.Yes, DialogResults.No, DialogResults.Cancel },
		};

		private readonly MyMessageBoxButtons buttons;
		private readonly MyMessageBoxButton defaultButton;
		/// <summary>
		/// Stays Cancel unless a command runs Finish before the window closes.
		/// </summary>
		private DialogResults result = DialogResults.Cancel;

		private MyMessageBox(string message, string title, MyMessageBoxButtons buttons, MyMessageBoxButton defaultButton)
		{
			this.buttons = buttons;
			this.defaultButton = defaultButton;
			// The dictionary is loaded from the assembly's XAML each time a box is constructed.
			var look = (ResourceDictionary)Application.LoadComponent(new Uri("/SoundInstaller.MessageBoxM;component/src/MyMessageBoxEvents.xaml", UriKind.Relative));
			Template = (ControlTemplate)look["MyMessageBoxTemplate"];
			Title = title;
			Content = new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap };
			// With no system chrome, the title bar and buttons come from the template.
			WindowStyle = WindowStyle.None;
			ResizeMode = ResizeMode.NoResize;
			SizeToContent = SizeToContent.WidthAndHeight;
			MinWidth = 300;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// The template's buttons raise these routed commands, and each binding closes the
			// window with the matching result.
			CommandBindings.Add(new CommandBinding(MyMessageBoxCommands.OKButtonClick, (s, e) => Finish(DialogResults.Ok)));
			CommandBindings.Add(new CommandBinding(MyMessageBoxCommands.CancelButtonClick, (s, e) => Finish(DialogResults.Cancel)));
			CommandBindings.Add(new CommandBinding(MyMessageBoxCommands.YesButtonClick, (s, e) => Finish(DialogResults.Yes)));
			CommandBindings.Add(new CommandBinding(MyMessageBoxCommands.NoButtonClick, (s, e) => Finish(DialogResults.No)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			foreach (DialogResults button in Enum.GetValues(typeof(DialogResults)))
			{
				// The template needs a Button for each DialogResults value, named after it plus
				// Button, such as OkButton.
				var element = (Button)GetTemplateChild(button + "Button");
				// Buttons outside the row are collapsed, not removed; IsDefault compares the two
				// enums by integer value, so MyMessageBoxButton must number its members as
				// DialogResults does.
				element.Visibility = ShownButtons[(int)buttons].Contains(button) ? Visibility.Visible : Visibility.Collapsed;
				// Blue names no button, so then none is default.
				element.IsDefault = (int)button == (int)defaultButton;
			}
		}

		private void Finish(DialogResults pressed)
		{
			// Set before Close, so the result is already in place when ShowDialog returns.
			result = pressed;
			Close();
		}

		public static DialogResults ShowMyDialog(string message)
		{
			return ShowMyDialog(message, "");
		}

		public static DialogResults ShowMyDialog(string message, string title)
		{
			// Shows Ok alone, with Ok as the default.
			return ShowMyDialog(message, title, MyMessageBoxButtons.Ok, MyMessageBoxButton.Ok);
		}

		public static DialogResults ShowMyDialog(string message, string title, MyMessageBoxButtons buttons, MyMessageBoxButton defaultButton)
		{
			var box = new MyMessageBox(message, title, buttons, defaultButton);
			// Blocks until the window closes; the result is then read from the closed instance.
			box.ShowDialog();
			return box.result;
		}
	}
}
