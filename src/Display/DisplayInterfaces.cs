using System;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Implemented by elements that stand in for a tool position (e.g. an empty toolbar) while tools are dragged in customize mode.
	/// </summary>
	public interface IProvideToolCustomizeInfo
	{
		/// <summary>
		/// True when the position belongs to a popup menu.
		/// </summary>
		bool OwnerIsMenu { get; }

		/// <summary>
		/// True when the position belongs to a toolbar.
		/// </summary>
		bool OwnerIsToolbar { get; }

		/// <summary>
		/// The popup menu owning the position, or null.
		/// </summary>
		PopupMenuTool OwningMenu { get; }

		/// <summary>
		/// The toolbar owning the position, or null.
		/// </summary>
		UltraToolbar OwningToolbar { get; }

		/// <summary>
		/// The element that represents the position.
		/// </summary>
		UIElement UIElement { get; }
	}

	/// <summary>
	/// Implemented by tool elements whose size can be changed by dragging their edges in customize mode.
	/// </summary>
	public interface IProvideToolElementResizeInfo
	{
		/// <summary>
		/// True when the width can be changed.
		/// </summary>
		bool CanResizeWidth { get; }

		/// <summary>
		/// True when the height can be changed.
		/// </summary>
		bool CanResizeHeight { get; }
	}

	/// <summary>
	/// Implemented by a status bar control that shows the status text of the tool under the mouse.
	/// </summary>
	public interface IStatusBar
	{
		/// <summary>
		/// True when the status bar shows its own text rather than the text set through StatusText.
		/// </summary>
		bool AutoSense { get; set; }

		/// <summary>
		/// The text shown by the status bar.
		/// </summary>
		string StatusText { get; set; }
	}
}
