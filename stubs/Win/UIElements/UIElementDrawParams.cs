// Stand-in for the outside base library: what an element draws with, and the plain drawing helpers. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// The graphics, resolved appearance and rectangles an element draws with.
	/// </summary>
	public struct UIElementDrawParams
	{
		private UIElement element;
		private Graphics graphics;
		private AppearanceData appearance;
		private Rectangle invalidRect;

		internal UIElementDrawParams( UIElement element, Graphics graphics, AppearanceData appearance, Rectangle invalidRect )
		{
			this.element = element;
			this.graphics = graphics;
			this.appearance = appearance;
			this.invalidRect = invalidRect;
		}

		/// <summary>
		/// The graphics to draw on (control client coordinates).
		/// </summary>
		public Graphics Graphics
		{
			get { return this.graphics; }
		}

		/// <summary>
		/// The element being drawn.
		/// </summary>
		public UIElement Element
		{
			get { return this.element; }
		}

		/// <summary>
		/// The element's resolved appearance.
		/// </summary>
		public AppearanceData AppearanceData
		{
			get { return this.appearance; }
		}

		/// <summary>
		/// The area being repainted.
		/// </summary>
		public Rectangle InvalidRect
		{
			get { return this.invalidRect; }
		}

		/// <summary>
		/// Fills the rectangle with the back colour, gradient and hatch of the appearance.
		/// </summary>
		public void DrawBackColor( Rectangle rect )
		{
			AppearanceData a = this.appearance;
			if ( rect.Width <= 0 || rect.Height <= 0 || !a.HasPropertyBeenSet( AppearancePropFlags.BackColor ) || a.BackColor.IsEmpty || a.BackColor.A == 0 )
				return;

			bool hasColor2 = a.HasPropertyBeenSet( AppearancePropFlags.BackColor2 ) && !a.BackColor2.IsEmpty;
			// Every gradient style other than None is drawn here as a straight linear fill,
			// horizontal for Horizontal and vertical for all the rest, whereas the library gives
			// its other styles, such as the diagonal or circular ones, their own shapes.
			if ( a.BackGradientStyle != GradientStyle.None && hasColor2 )
			{
				Rectangle gradientRect = this.GetGradientRect( rect, a.BackGradientAlignment );
				float angle = a.BackGradientStyle == GradientStyle.Horizontal ? 0f : 90f;
				using ( LinearGradientBrush brush = new LinearGradientBrush( gradientRect, a.BackColor, a.BackColor2, angle ) )
				{
					brush.WrapMode = WrapMode.TileFlipXY;
					this.graphics.FillRectangle( brush, rect );
				}
			}
			else
			{
				using ( SolidBrush brush = new SolidBrush( a.BackColor ) )
					this.graphics.FillRectangle( brush, rect );
			}

			// Only the Percent50 hatch is drawn in this stub and any other hatch style is ignored,
			// whereas the library draws a pattern for each of its hatch styles.
			if ( a.BackHatchStyle == BackHatchStyle.Percent50 )
			{
				Color hatchColor = hasColor2 ? a.BackColor2 : SystemColors.ControlLightLight;
				using ( HatchBrush brush = new HatchBrush( HatchStyle.Percent50, hatchColor, a.BackColor ) )
					this.graphics.FillRectangle( brush, rect );
			}
		}

		/// <summary>
		/// Draws the appearance's background image stretched over the rectangle.
		/// </summary>
		public void DrawImageBackground( Rectangle rect )
		{
			Image image = this.appearance.ImageBackground;
			if ( image != null && rect.Width > 0 && rect.Height > 0 )
				this.graphics.DrawImage( image, rect );
		}

		/// <summary>
		/// Draws borders of the style on the given sides of the rectangle, in the appearance's border colours.
		/// </summary>
		public void DrawBorders( UIElementBorderStyle borderStyle, Border3DSide sides, Rectangle rect )
		{
			if ( borderStyle == UIElementBorderStyle.None || rect.Width <= 0 || rect.Height <= 0 )
				return;

			if ( borderStyle == UIElementBorderStyle.Solid )
			{
				Color color = this.appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) && !this.appearance.BorderColor.IsEmpty
					? this.appearance.BorderColor : SystemColors.ControlDark;
				this.DrawFrame( rect, sides, color, color );
				return;
			}

			// Every style other than None, Solid and RaisedSoft falls through to this two-line
			// raised frame, so inset, etched, dashed or dotted borders look raised in this stub,
			// unlike the library, which draws each style its own way.
			Color baseColor = this.appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor3DBase ) && !this.appearance.BorderColor3DBase.IsEmpty
				? this.appearance.BorderColor3DBase : SystemColors.Control;
			if ( borderStyle == UIElementBorderStyle.RaisedSoft )
			{
				this.DrawFrame( rect, sides, ControlPaint.LightLight( baseColor ), ControlPaint.Dark( baseColor ) );
				return;
			}
			this.DrawFrame( rect, sides, ControlPaint.LightLight( baseColor ), ControlPaint.DarkDark( baseColor ) );
			Rectangle inner = new Rectangle(
				rect.X + ( ( sides & Border3DSide.Left ) != 0 ? 1 : 0 ),
				rect.Y + ( ( sides & Border3DSide.Top ) != 0 ? 1 : 0 ), 0, 0 );
			inner.Width = rect.Right - ( ( sides & Border3DSide.Right ) != 0 ? 1 : 0 ) - inner.X;
			inner.Height = rect.Bottom - ( ( sides & Border3DSide.Bottom ) != 0 ? 1 : 0 ) - inner.Y;
			if ( inner.Width > 0 && inner.Height > 0 )
				this.DrawFrame( inner, sides, ControlPaint.Light( baseColor ), ControlPaint.Dark( baseColor ) );
		}

		/// <summary>
		/// Draws the image in the rectangle (scaled to it when scale is true, else centred), greyed when the element is disabled.
		/// </summary>
		public void DrawImage( Image image, Rectangle rect, bool scale, ImageAttributes attributes )
		{
			if ( image == null || rect.Width <= 0 || rect.Height <= 0 )
				return;
			Rectangle target = rect;
			if ( !scale )
			{
				Size size = image.Size;
				target = new Rectangle( rect.X + ( rect.Width - size.Width ) / 2, rect.Y + ( rect.Height - size.Height ) / 2, size.Width, size.Height );
			}
			if ( this.element != null && !this.element.Enabled )
			{
				using ( Bitmap bitmap = new Bitmap( image, target.Size ) )
					ControlPaint.DrawImageDisabled( this.graphics, bitmap, target.X, target.Y, Color.Transparent );
				return;
			}
			if ( attributes != null )
				this.graphics.DrawImage( image, target, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes );
			else
				this.graphics.DrawImage( image, target );
		}

		/// <summary>
		/// Draws the text in the rectangle with the appearance's font, colour and alignment (mnemonics underlined).
		/// </summary>
		public void DrawString( Rectangle rect, string text, bool wrap )
		{
			if ( string.IsNullOrEmpty( text ) || rect.Width <= 0 || rect.Height <= 0 )
				return;
			AppearanceData a = this.appearance;
			Control control = this.element != null ? this.element.Control : null;
			Font baseFont = control != null ? control.Font : Control.DefaultFont;
			Font font = a.CreateFont( baseFont );

			Color color;
			if ( this.element == null || this.element.Enabled )
				color = a.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) && !a.ForeColor.IsEmpty ? a.ForeColor : SystemColors.ControlText;
			else
				color = a.HasPropertyBeenSet( AppearancePropFlags.ForeColorDisabled ) && !a.ForeColorDisabled.IsEmpty ? a.ForeColorDisabled : SystemColors.GrayText;

			using ( StringFormat format = new StringFormat() )
			using ( SolidBrush brush = new SolidBrush( color ) )
			{
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				format.Trimming = StringTrimming.EllipsisCharacter;
				if ( !wrap )
					format.FormatFlags |= StringFormatFlags.NoWrap;
				HAlign hAlign = a.HasPropertyBeenSet( AppearancePropFlags.TextHAlign ) ? a.TextHAlign : HAlign.Left;
				VAlign vAlign = a.HasPropertyBeenSet( AppearancePropFlags.TextVAlign ) ? a.TextVAlign : VAlign.Middle;
				format.Alignment = hAlign == HAlign.Center ? StringAlignment.Center : ( hAlign == HAlign.Right ? StringAlignment.Far : StringAlignment.Near );
				format.LineAlignment = vAlign == VAlign.Middle ? StringAlignment.Center : ( vAlign == VAlign.Bottom ? StringAlignment.Far : StringAlignment.Near );
				this.graphics.DrawString( text, font != null ? font : baseFont, brush, rect, format );
			}
			if ( font != null )
				font.Dispose();
		}

		private void DrawFrame( Rectangle rect, Border3DSide sides, Color topLeft, Color bottomRight )
		{
			int right = rect.Right - 1;
			int bottom = rect.Bottom - 1;
			using ( Pen light = new Pen( topLeft ) )
			using ( Pen dark = new Pen( bottomRight ) )
			{
				if ( ( sides & Border3DSide.Top ) != 0 )
					this.graphics.DrawLine( light, rect.X, rect.Y, right, rect.Y );
				if ( ( sides & Border3DSide.Left ) != 0 )
					this.graphics.DrawLine( light, rect.X, rect.Y, rect.X, bottom );
				if ( ( sides & Border3DSide.Bottom ) != 0 )
					this.graphics.DrawLine( dark, rect.X, bottom, right, bottom );
				if ( ( sides & Border3DSide.Right ) != 0 )
					this.graphics.DrawLine( dark, right, rect.Y, right, bottom );
			}
		}

		private Rectangle GetGradientRect( Rectangle rect, GradientAlignment alignment )
		{
			Control control = this.element != null ? this.element.Control : null;
			Rectangle result = rect;
			if ( control != null && alignment == GradientAlignment.Client )
				result = control.ClientRectangle;
			else if ( control != null && alignment == GradientAlignment.Form )
			{
				Form form = control.FindForm();
				if ( form != null && form.IsHandleCreated && control.IsHandleCreated )
					result = control.RectangleToClient( form.RectangleToScreen( form.ClientRectangle ) );
			}
			if ( result.Width <= 0 || result.Height <= 0 )
				result = rect;
			return result;
		}
	}
}
