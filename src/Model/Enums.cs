using System;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// The look of the toolbars and menus.
	/// </summary>
	public enum ToolbarStyle
	{
		/// <summary>
		/// The default look (OfficeXP).
		/// </summary>
		Default = 0,
		/// <summary>
		/// Office 2000 look.
		/// </summary>
		Office2000 = 1,
		/// <summary>
		/// Office XP look (the same value as Default).
		/// </summary>
		OfficeXP = Default,
		/// <summary>
		/// Office 2003 look.
		/// </summary>
		Office2003 = 3,
		/// <summary>
		/// The XP look (the same value as OfficeXP).
		/// </summary>
		XP = OfficeXP
	}

	/// <summary>
	/// The kind of a toolbar.
	/// </summary>
	public enum ToolbarType
	{
		/// <summary>
		/// An ordinary toolbar in the Toolbars collection.
		/// </summary>
		Standard,
		/// <summary>
		/// Same as Standard.
		/// </summary>
		Normal = Standard,
		/// <summary>
		/// The main menu bar.
		/// </summary>
		MainMenu,
		/// <summary>
		/// A menu shown as a toolbar.
		/// </summary>
		Menu,
		/// <summary>
		/// The toolbar of a popup tool.
		/// </summary>
		Popup,
		/// <summary>
		/// A floating toolbar.
		/// </summary>
		Floating,
		/// <summary>
		/// A toolbar torn off a popup tool.
		/// </summary>
		Tearaway
	}

	/// <summary>
	/// Where a toolbar is docked.
	/// </summary>
	public enum DockedPosition
	{
		/// <summary>
		/// Docked to the left edge.
		/// </summary>
		Left = 0,
		/// <summary>
		/// Docked to the right edge.
		/// </summary>
		Right = 1,
		/// <summary>
		/// Docked to the top edge.
		/// </summary>
		Top = 2,
		/// <summary>
		/// Docked to the bottom edge.
		/// </summary>
		Bottom = 3,
		/// <summary>
		/// Floating in its own window.
		/// </summary>
		Floating = 4
	}

	/// <summary>
	/// Whether a tool shows its image, its text or both.
	/// </summary>
	public enum ToolDisplayStyle
	{
		/// <summary>
		/// Use the owner's setting.
		/// </summary>
		Default,
		/// <summary>
		/// Use the tool type's default.
		/// </summary>
		DefaultForToolType,
		/// <summary>
		/// Show the text only, on toolbars and menus.
		/// </summary>
		TextOnlyAlways,
		/// <summary>
		/// Show the text only in menus.
		/// </summary>
		TextOnlyInMenus,
		/// <summary>
		/// Show image and text.
		/// </summary>
		ImageAndText,
		/// <summary>
		/// Show only the image on toolbars.
		/// </summary>
		ImageOnlyOnToolbars
	}

	/// <summary>
	/// How a tool shows on vertical toolbars.
	/// </summary>
	public enum VerticalDisplayStyle
	{
		/// <summary>
		/// The tool is hidden.
		/// </summary>
		Hide,
		/// <summary>
		/// The tool is shown as a button.
		/// </summary>
		ShowAsButton
	}

	/// <summary>
	/// How a tool is merged into a parent's menu.
	/// </summary>
	public enum MenuMergeType
	{
		/// <summary>
		/// The tool type's default.
		/// </summary>
		Default,
		/// <summary>
		/// The tool is added.
		/// </summary>
		Add,
		/// <summary>
		/// The tool replaces the parent's tool.
		/// </summary>
		Replace,
		/// <summary>
		/// The popup's items are merged into the parent's popup.
		/// </summary>
		MergeItems,
		/// <summary>
		/// The tool is removed.
		/// </summary>
		Remove
	}

	/// <summary>
	/// How menus are animated when they open.
	/// </summary>
	public enum MenuAnimationStyle
	{
		/// <summary>
		/// No animation.
		/// </summary>
		None,
		/// <summary>
		/// The menu slides down to its full height.
		/// </summary>
		Slide,
		/// <summary>
		/// The menu unfolds to its full width and height.
		/// </summary>
		Unfold
	}

	/// <summary>
	/// How a popup menu displays its tools.
	/// </summary>
	public enum PopupStyle
	{
		/// <summary>
		/// As a menu.
		/// </summary>
		Menu,
		/// <summary>
		/// As a toolbar.
		/// </summary>
		Toolbar
	}

	/// <summary>
	/// How the dropdown arrow of a popup tool is shown.
	/// </summary>
	public enum DropDownArrowStyle
	{
		/// <summary>
		/// The tool type's default.
		/// </summary>
		Default,
		/// <summary>
		/// No arrow.
		/// </summary>
		None,
		/// <summary>
		/// An arrow within the button.
		/// </summary>
		Standard,
		/// <summary>
		/// An arrow in its own segment.
		/// </summary>
		Segmented
	}

	/// <summary>
	/// Which side of a tool a dropdown opens on.
	/// </summary>
	public enum DropDownLocation
	{
		/// <summary>
		/// Below the tool.
		/// </summary>
		Below,
		/// <summary>
		/// Above the tool.
		/// </summary>
		Above,
		/// <summary>
		/// Left of the tool.
		/// </summary>
		Left,
		/// <summary>
		/// Right of the tool.
		/// </summary>
		Right
	}

	/// <summary>
	/// Where a dropdown is placed relative to its point and exclusion rectangle.
	/// </summary>
	public enum DropDownPosition
	{
		/// <summary>
		/// Below the point.
		/// </summary>
		Below,
		/// <summary>
		/// Below the owning control.
		/// </summary>
		BelowControl,
		/// <summary>
		/// Below, aligned left.
		/// </summary>
		BelowLeft,
		/// <summary>
		/// Below, aligned right.
		/// </summary>
		BelowRight,
		/// <summary>
		/// To the lower right of the point.
		/// </summary>
		LowerRight,
		/// <summary>
		/// On the right-hand side of the rectangle.
		/// </summary>
		OnRightHandSide,
		/// <summary>
		/// To the right, aligned with the bottom.
		/// </summary>
		RightBottom,
		/// <summary>
		/// As a submenu.
		/// </summary>
		SubMenu,
		/// <summary>
		/// Top-left corner at the point.
		/// </summary>
		TopLeft
	}

	/// <summary>
	/// How the grab handle of a toolbar is drawn.
	/// </summary>
	public enum GrabHandleStyle
	{
		/// <summary>
		/// The style's default.
		/// </summary>
		Default,
		/// <summary>
		/// No grab handle.
		/// </summary>
		None
	}

	/// <summary>
	/// Where the window commands of an MDI window list tool are shown.
	/// </summary>
	public enum MdiWindowListCommandDisplayStyle
	{
		/// <summary>
		/// On the menu.
		/// </summary>
		DisplayOnMenu,
		/// <summary>
		/// On the more-windows dialog.
		/// </summary>
		DisplayOnDialog,
		/// <summary>
		/// On both.
		/// </summary>
		DisplayOnMenuAndDialog
	}

	/// <summary>
	/// Window system commands (WM_SYSCOMMAND values).
	/// </summary>
	public enum SysCommands
	{
		/// <summary>
		/// Minimizes the window.
		/// </summary>
		SC_MINIMIZE = 0xF020,
		/// <summary>
		/// Closes the window.
		/// </summary>
		SC_CLOSE = 0xF060,
		/// <summary>
		/// Restores the window.
		/// </summary>
		SC_RESTORE = 0xF120
	}

	/// <summary>
	/// The edges of a tool being resized.
	/// </summary>
	[Flags]
	public enum ToolResizeEdges
	{
		/// <summary>
		/// No edge.
		/// </summary>
		None = 0,
		/// <summary>
		/// The left edge.
		/// </summary>
		Left = 1,
		/// <summary>
		/// The right edge.
		/// </summary>
		Right = 2,
		/// <summary>
		/// The top edge.
		/// </summary>
		Top = 4,
		/// <summary>
		/// The bottom edge.
		/// </summary>
		Bottom = 8,
		/// <summary>
		/// Not on a resizable edge.
		/// </summary>
		Undefined = 16
	}

	/// <summary>
	/// What happened to a toolbar (ToolbarModified event).
	/// </summary>
	public enum ToolbarChangeType
	{
		/// <summary>
		/// The toolbar was created.
		/// </summary>
		Created,
		/// <summary>
		/// The toolbar was destroyed.
		/// </summary>
		Destroyed,
		/// <summary>
		/// The toolbar was opened.
		/// </summary>
		Opened,
		/// <summary>
		/// The toolbar was closed.
		/// </summary>
		Closed,
		/// <summary>
		/// The toolbar was docked.
		/// </summary>
		Docked,
		/// <summary>
		/// The toolbar was undocked.
		/// </summary>
		Undocked,
		/// <summary>
		/// A drag of the toolbar started.
		/// </summary>
		StartDrag,
		/// <summary>
		/// A drag of the toolbar ended.
		/// </summary>
		EndDrag
	}
}
