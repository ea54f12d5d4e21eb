// Stand-in for the outside base library: the colours of the Office 2003 look, and the theme facts. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Infragistics.Win
{
	/// <summary>
	/// The colours of the Office 2003 look (blue colour scheme).
	/// </summary>
	public static class Office2003Colors
	{
		/// <summary>
		/// Light end of the toolbar gradient.
		/// </summary>
		public static Color ToolbarGradientLight { get { return Color.FromArgb( 227, 239, 255 ); } }
		/// <summary>
		/// Dark end of the toolbar gradient.
		/// </summary>
		public static Color ToolbarGradientDark { get { return Color.FromArgb( 123, 164, 224 ); } }
		/// <summary>
		/// Light end of the dock area gradient.
		/// </summary>
		public static Color DockAreaGradientLight { get { return Color.FromArgb( 158, 190, 245 ); } }
		/// <summary>
		/// Dark end of the dock area gradient.
		/// </summary>
		public static Color DockAreaGradientDark { get { return Color.FromArgb( 196, 218, 250 ); } }
		/// <summary>
		/// Light end of the main menu bar gradient.
		/// </summary>
		public static Color MainMenuBarGradientLight { get { return Color.FromArgb( 158, 190, 245 ); } }
		/// <summary>
		/// Dark end of the main menu bar gradient.
		/// </summary>
		public static Color MainMenuBarGradientDark { get { return Color.FromArgb( 196, 218, 250 ); } }
		/// <summary>
		/// Light end of a hot-tracked (not pressed) tool.
		/// </summary>
		public static Color HighlightNotPressedGradientLight { get { return Color.FromArgb( 255, 255, 222 ); } }
		/// <summary>
		/// Dark end of a hot-tracked (not pressed) tool.
		/// </summary>
		public static Color HighlightNotPressedGradientDark { get { return Color.FromArgb( 255, 203, 136 ); } }
		/// <summary>
		/// Light end of a hot-tracked pressed tool.
		/// </summary>
		public static Color HighlightPressedGradientLight { get { return Color.FromArgb( 254, 128, 62 ); } }
		/// <summary>
		/// Dark end of a hot-tracked pressed tool.
		/// </summary>
		public static Color HighlightPressedGradientDark { get { return Color.FromArgb( 255, 223, 154 ); } }
		/// <summary>
		/// Light end of a pressed (checked) tool.
		/// </summary>
		public static Color PressedGradientLight { get { return Color.FromArgb( 255, 223, 154 ); } }
		/// <summary>
		/// Dark end of a pressed (checked) tool.
		/// </summary>
		public static Color PressedGradientDark { get { return Color.FromArgb( 255, 166, 76 ); } }
		/// <summary>
		/// Back colour of a hot-tracked popup menu item.
		/// </summary>
		public static Color HighlightPopupMenuItem { get { return Color.FromArgb( 255, 238, 194 ); } }
		/// <summary>
		/// Border of a hot-tracked tool.
		/// </summary>
		public static Color ToolBorder { get { return Color.FromArgb( 0, 0, 128 ); } }
		/// <summary>
		/// Border of a popup menu.
		/// </summary>
		public static Color PopupMenuBorder { get { return Color.FromArgb( 0, 45, 150 ); } }
		/// <summary>
		/// Back colour of a dropped-down menu.
		/// </summary>
		public static Color MenuDroppedBackColor { get { return Color.FromArgb( 246, 246, 246 ); } }
		/// <summary>
		/// Light end of an open popup menu tool.
		/// </summary>
		public static Color PopupMenuToolOpenGradientLight { get { return Color.FromArgb( 227, 239, 255 ); } }
		/// <summary>
		/// Dark end of an open popup menu tool.
		/// </summary>
		public static Color PopupMenuToolOpenGradientDark { get { return Color.FromArgb( 147, 181, 231 ); } }
		/// <summary>
		/// Light end of the quick customize button.
		/// </summary>
		public static Color QuickCustomizeGradientLight { get { return Color.FromArgb( 127, 177, 250 ); } }
		/// <summary>
		/// Dark end of the quick customize button.
		/// </summary>
		public static Color QuickCustomizeGradientDark { get { return Color.FromArgb( 0, 53, 145 ); } }
		/// <summary>
		/// Light end of the open quick customize button.
		/// </summary>
		public static Color QuickCustomizeOpenGradientLight { get { return Color.FromArgb( 227, 239, 255 ); } }
		/// <summary>
		/// Dark end of the open quick customize button.
		/// </summary>
		public static Color QuickCustomizeOpenGradientDark { get { return Color.FromArgb( 147, 181, 231 ); } }
		/// <summary>
		/// The open quick customize button on a floating toolbar.
		/// </summary>
		public static Color QuickCustomizeOpenFloating { get { return Color.FromArgb( 147, 181, 231 ); } }
		/// <summary>
		/// Light end of the hot-tracked quick customize button.
		/// </summary>
		public static Color HighlightQuickCustomizeGradientLight { get { return Color.FromArgb( 255, 255, 222 ); } }
		/// <summary>
		/// Dark end of the hot-tracked quick customize button.
		/// </summary>
		public static Color HighlightQuickCustomizeGradientDark { get { return Color.FromArgb( 255, 203, 136 ); } }
		/// <summary>
		/// The hot-tracked quick customize button on a floating toolbar.
		/// </summary>
		public static Color HighlightQuickCustomizeFloating { get { return Color.FromArgb( 255, 203, 136 ); } }
		/// <summary>
		/// Back colour of a menu item check mark.
		/// </summary>
		public static Color MenuItemCheckmark { get { return Color.FromArgb( 255, 192, 111 ); } }
		/// <summary>
		/// Back colour of the check mark of a hot-tracked menu item.
		/// </summary>
		public static Color MenuItemCheckmarkHighlight { get { return Color.FromArgb( 254, 128, 62 ); } }
		/// <summary>
		/// Back colour of a floating toolbar that hosts a control.
		/// </summary>
		public static Color FloatingControlContainerToolbar { get { return Color.FromArgb( 203, 225, 252 ); } }
		/// <summary>
		/// Hot-tracked item of the add/remove buttons menu.
		/// </summary>
		public static Color AddRemoveHighlight { get { return Color.FromArgb( 255, 238, 194 ); } }
		/// <summary>
		/// Open item of the add/remove buttons menu.
		/// </summary>
		public static Color AddRemoveOpenHighlight { get { return Color.FromArgb( 227, 239, 255 ); } }
		/// <summary>
		/// Light end of the expand button of a short menu.
		/// </summary>
		public static Color MenuExpandButtonGradientLight { get { return Color.FromArgb( 227, 239, 255 ); } }
		/// <summary>
		/// Dark end of the expand button of a short menu.
		/// </summary>
		public static Color MenuExpandButtonGradientDark { get { return Color.FromArgb( 135, 173, 228 ); } }
	}

	/// <summary>
	/// Facts about the visual styles (themes): reported as unavailable here, with a change notification.
	/// </summary>
	public static class XPThemes
	{
		private static EventHandler themeChanged;

		/// <summary>
		/// False: themed drawing is not available.
		/// </summary>
		public static bool IsThemeActive
		{
			get { return false; }
		}

		/// <summary>
		/// Raised when the system's visual style or colours change.
		/// </summary>
		public static event EventHandler ThemeChanged
		{
			add
			{
				if ( themeChanged == null )
					SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler( OnUserPreferenceChanged );
				themeChanged += value;
			}
			remove
			{
				themeChanged -= value;
				if ( themeChanged == null )
					SystemEvents.UserPreferenceChanged -= new UserPreferenceChangedEventHandler( OnUserPreferenceChanged );
			}
		}

		private static void OnUserPreferenceChanged( object sender, UserPreferenceChangedEventArgs e )
		{
			EventHandler handler = themeChanged;
			if ( handler != null && ( e.Category == UserPreferenceCategory.VisualStyle || e.Category == UserPreferenceCategory.Color ) )
				handler( null, EventArgs.Empty );
		}
	}
}
