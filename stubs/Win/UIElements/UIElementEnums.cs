// Stand-in for the outside base library: element enums, border widths and event arguments. Written from src/'s calls only.
using System;

namespace Infragistics.Win
{
	/// <summary>
	/// Border styles of an element.
	/// </summary>
	public enum UIElementBorderStyle
	{
		/// <summary>
		/// No border.
		/// </summary>
		None,
		/// <summary>
		/// A one-pixel line in the border colour.
		/// </summary>
		Solid,
		/// <summary>
		/// A two-pixel raised 3D border.
		/// </summary>
		Raised,
		/// <summary>
		/// A one-pixel raised 3D border.
		/// </summary>
		RaisedSoft
	}

	/// <summary>
	/// Kinds of button element.
	/// </summary>
	public enum UIElementButtonType
	{
		/// <summary>
		/// A push button.
		/// </summary>
		Standard
	}

	/// <summary>
	/// Whether an image element scales its image to the element.
	/// </summary>
	public enum ScaleImage
	{
		/// <summary>
		/// Draw the image at its own size.
		/// </summary>
		No,
		/// <summary>
		/// Scale the image to the element.
		/// </summary>
		Yes
	}

	/// <summary>
	/// The widths of an element's four borders.
	/// </summary>
	public struct UIElementBorderWidths
	{
		private int left;
		private int top;
		private int right;
		private int bottom;

		/// <summary>
		/// Creates the widths.
		/// </summary>
		public UIElementBorderWidths( int left, int top, int right, int bottom )
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// The left border width.
		/// </summary>
		public int Left
		{
			get { return this.left; }
		}

		/// <summary>
		/// The top border width.
		/// </summary>
		public int Top
		{
			get { return this.top; }
		}

		/// <summary>
		/// The right border width.
		/// </summary>
		public int Right
		{
			get { return this.right; }
		}

		/// <summary>
		/// The bottom border width.
		/// </summary>
		public int Bottom
		{
			get { return this.bottom; }
		}
	}

	/// <summary>
	/// Event data naming a UI element.
	/// </summary>
	public class UIElementEventArgs : EventArgs
	{
		private UIElement element;

		/// <summary>
		/// Creates the event data for the element.
		/// </summary>
		public UIElementEventArgs( UIElement element )
		{
			this.element = element;
		}

		/// <summary>
		/// The element.
		/// </summary>
		public UIElement Element
		{
			get { return this.element; }
		}
	}
}

namespace Infragistics.Win.UIElements
{
	internal enum ElementNamespaceMarker
	{
		None
	}
}

namespace Infragistics.Win.Layout
{
	internal enum LayoutNamespaceMarker
	{
		None
	}
}
