// Stand-in for the outside base library: Office XP style item colours, blended from the current system colours. Written from src/'s calls only.
using System;
using System.Drawing;

namespace Infragistics.Shared
{
	/// <summary>
	/// Office XP style colours for highlighted and dropped-down items, derived from the system colours.
	/// </summary>
	public static class XPItemColor
	{
		/// <summary>
		/// Back colour of an item under the mouse.
		/// </summary>
		public static Color HighlightMouseOver
		{
			get { return XPItemColor.Blend( SystemColors.Highlight, SystemColors.Window, 0.3 ); }
		}

		/// <summary>
		/// Back colour of a pressed state button.
		/// </summary>
		public static Color HighlightStateToolPressed
		{
			get { return XPItemColor.Blend( SystemColors.Highlight, SystemColors.Window, 0.5 ); }
		}

		/// <summary>
		/// Border colour of a highlighted item.
		/// </summary>
		public static Color HighlightBorder
		{
			get { return SystemColors.Highlight; }
		}

		/// <summary>
		/// Back colour of a tool whose menu is dropped down.
		/// </summary>
		public static Color MenuDroppedBackColor
		{
			get { return XPItemColor.Blend( SystemColors.Control, SystemColors.Window, 0.2 ); }
		}

		/// <summary>
		/// Border colour of a dropped-down menu and its tool.
		/// </summary>
		public static Color MenuDroppedBorder
		{
			get { return XPItemColor.Blend( SystemColors.ControlDarkDark, SystemColors.ControlDark, 0.5 ); }
		}

		/// <summary>
		/// Back colour of the image column of a menu.
		/// </summary>
		public static Color MenuIconArea
		{
			get { return XPItemColor.Blend( SystemColors.Control, SystemColors.Window, 0.8 ); }
		}

		private static Color Blend( Color a, Color b, double weightOfA )
		{
			double w = weightOfA;
			return Color.FromArgb(
				(int)Math.Round( a.R * w + b.R * ( 1 - w ) ),
				(int)Math.Round( a.G * w + b.G * ( 1 - w ) ),
				(int)Math.Round( a.B * w + b.B * ( 1 - w ) ) );
		}
	}
}
