// Stand-in for the outside base library: resolved appearance values. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// A set of resolved appearance values; remembers which properties have been set.
	/// </summary>
	public struct AppearanceData
	{
		private AppearancePropFlags setProps;
		private Color backColor;
		private Color backColor2;
		private GradientStyle backGradientStyle;
		private GradientAlignment backGradientAlignment;
		private BackHatchStyle backHatchStyle;
		private Color borderColor;
		private Color borderColor3DBase;
		private Color foreColor;
		private Color foreColorDisabled;
		private object image;
		private Image imageBackground;
		private HAlign imageHAlign;
		private VAlign imageVAlign;
		private HAlign textHAlign;
		private VAlign textVAlign;
		private string fontName;
		private float fontSize;
		private DefaultableBoolean fontBold;
		private DefaultableBoolean fontItalic;
		private DefaultableBoolean fontUnderline;
		private DefaultableBoolean fontStrikeout;

		/// <summary>
		/// The back colour.
		/// </summary>
		public Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; this.setProps |= AppearancePropFlags.BackColor; }
		}

		/// <summary>
		/// The second gradient colour.
		/// </summary>
		public Color BackColor2
		{
			get { return this.backColor2; }
			set { this.backColor2 = value; this.setProps |= AppearancePropFlags.BackColor2; }
		}

		/// <summary>
		/// The gradient direction.
		/// </summary>
		public GradientStyle BackGradientStyle
		{
			get { return this.backGradientStyle; }
			set { this.backGradientStyle = value; this.setProps |= AppearancePropFlags.BackGradientStyle; }
		}

		/// <summary>
		/// The rectangle the gradient spans.
		/// </summary>
		public GradientAlignment BackGradientAlignment
		{
			get { return this.backGradientAlignment; }
			set { this.backGradientAlignment = value; this.setProps |= AppearancePropFlags.BackGradientAlignment; }
		}

		/// <summary>
		/// The hatch drawn over the background.
		/// </summary>
		public BackHatchStyle BackHatchStyle
		{
			get { return this.backHatchStyle; }
			set { this.backHatchStyle = value; this.setProps |= AppearancePropFlags.BackHatchStyle; }
		}

		/// <summary>
		/// The border colour.
		/// </summary>
		public Color BorderColor
		{
			get { return this.borderColor; }
			set { this.borderColor = value; this.setProps |= AppearancePropFlags.BorderColor; }
		}

		/// <summary>
		/// The base colour of 3D borders.
		/// </summary>
		public Color BorderColor3DBase
		{
			get { return this.borderColor3DBase; }
			set { this.borderColor3DBase = value; this.setProps |= AppearancePropFlags.BorderColor3DBase; }
		}

		/// <summary>
		/// The text colour.
		/// </summary>
		public Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; this.setProps |= AppearancePropFlags.ForeColor; }
		}

		/// <summary>
		/// The text colour when disabled.
		/// </summary>
		public Color ForeColorDisabled
		{
			get { return this.foreColorDisabled; }
			set { this.foreColorDisabled = value; this.setProps |= AppearancePropFlags.ForeColorDisabled; }
		}

		/// <summary>
		/// The image: an Image, or an index or key into an image list.
		/// </summary>
		public object Image
		{
			get { return this.image; }
			set { this.image = value; this.setProps |= AppearancePropFlags.Image; }
		}

		/// <summary>
		/// The background image.
		/// </summary>
		public Image ImageBackground
		{
			get { return this.imageBackground; }
			set { this.imageBackground = value; this.setProps |= AppearancePropFlags.ImageBackground; }
		}

		/// <summary>
		/// Horizontal image alignment.
		/// </summary>
		public HAlign ImageHAlign
		{
			get { return this.imageHAlign; }
			set { this.imageHAlign = value; this.setProps |= AppearancePropFlags.ImageHAlign; }
		}

		/// <summary>
		/// Vertical image alignment.
		/// </summary>
		public VAlign ImageVAlign
		{
			get { return this.imageVAlign; }
			set { this.imageVAlign = value; this.setProps |= AppearancePropFlags.ImageVAlign; }
		}

		/// <summary>
		/// Horizontal text alignment.
		/// </summary>
		public HAlign TextHAlign
		{
			get { return this.textHAlign; }
			set { this.textHAlign = value; this.setProps |= AppearancePropFlags.TextHAlign; }
		}

		/// <summary>
		/// Vertical text alignment.
		/// </summary>
		public VAlign TextVAlign
		{
			get { return this.textVAlign; }
			set { this.textVAlign = value; this.setProps |= AppearancePropFlags.TextVAlign; }
		}

		/// <summary>
		/// Whether any of the given properties has been set.
		/// </summary>
		public bool HasPropertyBeenSet( AppearancePropFlags props )
		{
			return ( this.setProps & props ) != 0;
		}

		/// <summary>
		/// Creates the font of this appearance based on baseFont; null when no font property is set.
		/// </summary>
		public Font CreateFont( Font baseFont )
		{
			if ( !this.HasPropertyBeenSet( AppearancePropFlags.FontData ) )
				return null;
			if ( baseFont == null )
				baseFont = Control.DefaultFont;

			string name = this.HasPropertyBeenSet( AppearancePropFlags.FontName ) && !string.IsNullOrEmpty( this.fontName ) ? this.fontName : baseFont.Name;
			float size = this.HasPropertyBeenSet( AppearancePropFlags.FontSize ) && this.fontSize > 0 ? this.fontSize : baseFont.SizeInPoints;
			FontStyle style = baseFont.Style;
			style = ApplyStyle( style, FontStyle.Bold, this.fontBold );
			style = ApplyStyle( style, FontStyle.Italic, this.fontItalic );
			style = ApplyStyle( style, FontStyle.Underline, this.fontUnderline );
			style = ApplyStyle( style, FontStyle.Strikeout, this.fontStrikeout );
			return new Font( name, size, style, GraphicsUnit.Point );
		}

		/// <summary>
		/// Returns the image: the Image itself, or the image list's image at the index or key.
		/// </summary>
		public Image GetImage( ImageList imageList )
		{
			Image img = this.image as Image;
			if ( img != null )
				return img;
			if ( imageList == null )
				return null;
			if ( this.image is int )
			{
				int index = (int)this.image;
				return index >= 0 && index < imageList.Images.Count ? imageList.Images[index] : null;
			}
			string key = this.image as string;
			if ( key != null && imageList.Images.ContainsKey( key ) )
				return imageList.Images[key];
			return null;
		}

		internal void SetFont( string name, float size, DefaultableBoolean bold, DefaultableBoolean italic, DefaultableBoolean underline, DefaultableBoolean strikeout, AppearancePropFlags props )
		{
			if ( ( props & AppearancePropFlags.FontName ) != 0 )
				this.fontName = name;
			if ( ( props & AppearancePropFlags.FontSize ) != 0 )
				this.fontSize = size;
			if ( ( props & AppearancePropFlags.FontBold ) != 0 )
				this.fontBold = bold;
			if ( ( props & AppearancePropFlags.FontItalic ) != 0 )
				this.fontItalic = italic;
			if ( ( props & AppearancePropFlags.FontUnderline ) != 0 )
				this.fontUnderline = underline;
			if ( ( props & AppearancePropFlags.FontStrikeout ) != 0 )
				this.fontStrikeout = strikeout;
			this.setProps |= props & AppearancePropFlags.FontData;
		}

		private static FontStyle ApplyStyle( FontStyle style, FontStyle flag, DefaultableBoolean value )
		{
			if ( value == DefaultableBoolean.True )
				return style | flag;
			if ( value == DefaultableBoolean.False )
				return style & ~flag;
			return style;
		}
	}
}
