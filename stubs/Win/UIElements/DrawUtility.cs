// Stand-in for the outside base library: static drawing helpers. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Static drawing helpers.
	/// </summary>
	public static class DrawUtility
	{
		private static Bitmap referenceBitmap;

		/// <summary>
		/// Returns the widths of the borders of the style on the given sides.
		/// </summary>
		public static UIElementBorderWidths CalculateBorderWidths( UIElementBorderStyle borderStyle, Border3DSide sides )
		{
			int width;
			switch ( borderStyle )
			{
				case UIElementBorderStyle.Raised:
					width = 2;
					break;
				case UIElementBorderStyle.Solid:
				case UIElementBorderStyle.RaisedSoft:
					width = 1;
					break;
				default:
					width = 0;
					break;
			}
			return new UIElementBorderWidths(
				( sides & Border3DSide.Left ) != 0 ? width : 0,
				( sides & Border3DSide.Top ) != 0 ? width : 0,
				( sides & Border3DSide.Right ) != 0 ? width : 0,
				( sides & Border3DSide.Bottom ) != 0 ? width : 0 );
		}

		/// <summary>
		/// Returns a graphics to measure with: the control's when it has a handle, else one on a small bitmap. The caller disposes it.
		/// </summary>
		public static Graphics CreateReferenceGraphics( Control control )
		{
			if ( control != null && control.IsHandleCreated && !control.IsDisposed )
				return control.CreateGraphics();
			if ( referenceBitmap == null )
				referenceBitmap = new Bitmap( 1, 1 );
			return Graphics.FromImage( referenceBitmap );
		}
	}
}
