// Stand-in for the outside base library: general helpers. Written from src/'s calls only.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// General helper methods.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// Creates a new WinForms timer.
		/// </summary>
		public static Timer CreateTimer()
		{
			return new Timer();
		}

		/// <summary>
		/// Returns the display text of a shortcut (e.g. "Ctrl+S") in the current culture.
		/// </summary>
		public static string GetLocalizedShortcutString(Shortcut shortcut)
		{
			if (shortcut == Shortcut.None)
				return string.Empty;

			return TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)(int)shortcut);
		}
	}
}
