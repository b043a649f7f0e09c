/*
 * Three Show overloads pass their arguments unchanged to MyMessageBox.ShowMyDialog and return its
 * DialogResults, and the nested enums name results, single buttons and button sets.
 */
namespace SoundInstaller.MessageBoxM
{
	public static class MessageboxMaster
	{
		public enum DialogResults
		{
			Ok = 1,
			Cancel = 2,
			Yes = 3,
			No = 4,
		}
		/// <summary>
		/// Ok through No use the same numbers as in DialogResults, but Blue, 5, has no counterpart
		/// there.
		/// </summary>
		public enum MyMessageBoxButton
		{
			Ok = 1,
			Cancel = 2,
			Yes = 3,
			No = 4,
			Blue = 5,
		}
		public enum MyMessageBoxButtons
		{
			Ok = 0,
			OkCancel = 1,
			YesNo = 2,
			YesNoCancel = 3,
		}
		public static DialogResults Show(string message) 
		{
			return MyMessageBox.ShowMyDialog(message);
		}
		public static DialogResults Show(string message, string title) 
		{
			return MyMessageBox.ShowMyDialog(message, title);
		}
		public static DialogResults Show(string message, string title, MyMessageBoxButtons buttons, MyMessageBoxButton defaultButton) 
		{
			return MyMessageBox.ShowMyDialog(message, title, buttons, defaultButton);
		}
	}
}
