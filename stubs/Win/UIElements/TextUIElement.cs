// Stand-in for the outside base library: elements that draw a text or an image. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Infragistics.Win
{
	/// <summary>
	/// Draws a text inside its rectangle with the (parent-inherited) fore colour, font and alignment.
	/// </summary>
	public class TextUIElement : UIElement
	{
		private string text;

		/// <summary>
		/// Creates the element with its text.
		/// </summary>
		public TextUIElement( UIElement parent, string text ) : base( parent )
		{
			this.text = text;
		}

		/// <summary>
		/// The text drawn.
		/// </summary>
		public string Text
		{
			get { return this.text; }
			set
			{
				if ( value != this.text )
				{
					this.text = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Draws the text.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			drawParams.DrawString( this.RectInsideBorders, this.text, false );
		}
	}

	/// <summary>
	/// Draws an image centred in its rectangle (scaled to it when Scaled), with optional colour remapping.
	/// </summary>
	public class ImageUIElement : UIElement
	{
		private Image image;
		private bool scaled;
		private ColorMap[] colorMaps;

		/// <summary>
		/// Creates the element with its image.
		/// </summary>
		public ImageUIElement( UIElement parent, Image image ) : base( parent )
		{
			this.image = image;
		}

		/// <summary>
		/// The image drawn.
		/// </summary>
		public Image Image
		{
			get { return this.image; }
			set
			{
				if ( value != this.image )
				{
					this.image = value;
					this.Invalidate();
				}
			}
		}

		/// <summary>
		/// Whether the image is scaled to the element.
		/// </summary>
		public bool Scaled
		{
			get { return this.scaled; }
			set { this.scaled = value; }
		}

		/// <summary>
		/// Colour remapping applied when drawing (null for none).
		/// </summary>
		public ColorMap[] ColorMaps
		{
			get { return this.colorMaps; }
			set { this.colorMaps = value; }
		}

		/// <summary>
		/// Draws the image.
		/// </summary>
		protected override void DrawImage( ref UIElementDrawParams drawParams )
		{
			if ( this.image == null )
				return;
			if ( this.colorMaps == null || this.colorMaps.Length == 0 )
			{
				drawParams.DrawImage( this.image, this.RectInsideBorders, this.scaled, null );
				return;
			}
			using ( ImageAttributes attributes = new ImageAttributes() )
			{
				attributes.SetRemapTable( this.colorMaps );
				drawParams.DrawImage( this.image, this.RectInsideBorders, this.scaled, attributes );
			}
		}
	}
}
