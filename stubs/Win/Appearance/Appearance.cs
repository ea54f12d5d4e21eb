// Stand-in for the outside base library: appearance objects. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// Base of appearance objects: a keyed set of look properties that can be merged into an AppearanceData.
	/// </summary>
	[Serializable]
	public abstract class AppearanceBase : KeyedSubObjectBase
	{
		/// <summary>
		/// Creates an appearance without a key.
		/// </summary>
		protected AppearanceBase()
		{
		}

		/// <summary>
		/// Creates an appearance with the key.
		/// </summary>
		protected AppearanceBase( string key ) : base( key )
		{
		}

		/// <summary>
		/// The image: an Image, or an index or key into the owner's image list.
		/// </summary>
		public abstract object Image { get; set; }

		/// <summary>
		/// The back colour (Color.Empty when not set).
		/// </summary>
		public abstract Color BackColor { get; set; }

		/// <summary>
		/// The text colour (Color.Empty when not set).
		/// </summary>
		public abstract Color ForeColor { get; set; }

		/// <summary>
		/// Copies the set properties that are still requested into the data and clears their flags.
		/// </summary>
		public abstract void MergeData( ref AppearanceData appearance, ref AppearancePropFlags requestedProps );

		internal bool IsInCollection
		{
			get { return this.PrimaryCollection != null; }
		}

		internal void SetPrimaryCollection( KeyedSubObjectsCollectionBase collection )
		{
			this.PrimaryCollection = collection;
		}
	}

	/// <summary>
	/// Font settings of an appearance; unset values defer to the base font.
	/// </summary>
	[Serializable]
	public class FontData : SubObjectBase
	{
		private string name;
		private float sizeInPoints;
		private DefaultableBoolean bold;
		private DefaultableBoolean italic;
		private DefaultableBoolean underline;
		private DefaultableBoolean strikeout;

		/// <summary>
		/// The font name (null or empty for the base font's).
		/// </summary>
		[DefaultValue( null )]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; this.NotifyPropChange( AppearancePropFlags.FontName ); }
		}

		/// <summary>
		/// The size in points (0 for the base font's).
		/// </summary>
		[DefaultValue( 0f )]
		public float SizeInPoints
		{
			get { return this.sizeInPoints; }
			set { this.sizeInPoints = value; this.NotifyPropChange( AppearancePropFlags.FontSize ); }
		}

		/// <summary>
		/// Bold.
		/// </summary>
		[DefaultValue( DefaultableBoolean.Default )]
		public DefaultableBoolean Bold
		{
			get { return this.bold; }
			set { this.bold = value; this.NotifyPropChange( AppearancePropFlags.FontBold ); }
		}

		/// <summary>
		/// Italic.
		/// </summary>
		[DefaultValue( DefaultableBoolean.Default )]
		public DefaultableBoolean Italic
		{
			get { return this.italic; }
			set { this.italic = value; this.NotifyPropChange( AppearancePropFlags.FontItalic ); }
		}

		/// <summary>
		/// Underline.
		/// </summary>
		[DefaultValue( DefaultableBoolean.Default )]
		public DefaultableBoolean Underline
		{
			get { return this.underline; }
			set { this.underline = value; this.NotifyPropChange( AppearancePropFlags.FontUnderline ); }
		}

		/// <summary>
		/// Strikeout.
		/// </summary>
		[DefaultValue( DefaultableBoolean.Default )]
		public DefaultableBoolean Strikeout
		{
			get { return this.strikeout; }
			set { this.strikeout = value; this.NotifyPropChange( AppearancePropFlags.FontStrikeout ); }
		}

		internal AppearancePropFlags SetProps
		{
			get
			{
				AppearancePropFlags props = AppearancePropFlags.Empty;
				if ( !string.IsNullOrEmpty( this.name ) )
					props |= AppearancePropFlags.FontName;
				if ( this.sizeInPoints > 0 )
					props |= AppearancePropFlags.FontSize;
				if ( this.bold != DefaultableBoolean.Default )
					props |= AppearancePropFlags.FontBold;
				if ( this.italic != DefaultableBoolean.Default )
					props |= AppearancePropFlags.FontItalic;
				if ( this.underline != DefaultableBoolean.Default )
					props |= AppearancePropFlags.FontUnderline;
				if ( this.strikeout != DefaultableBoolean.Default )
					props |= AppearancePropFlags.FontStrikeout;
				return props;
			}
		}

		internal void MergeInto( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			AppearancePropFlags props = this.SetProps & requestedProps;
			if ( props == AppearancePropFlags.Empty )
				return;
			appearance.SetFont( this.name, this.sizeInPoints, this.bold, this.italic, this.underline, this.strikeout, props );
			requestedProps &= ~props;
		}

		internal void CopyFrom( FontData source )
		{
			this.name = source.name;
			this.sizeInPoints = source.sizeInPoints;
			this.bold = source.bold;
			this.italic = source.italic;
			this.underline = source.underline;
			this.strikeout = source.strikeout;
		}
	}

	/// <summary>
	/// An appearance: look properties that are either set or defer to the next layer.
	/// </summary>
	[Serializable]
	public class Appearance : AppearanceBase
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
		private FontData fontData;

		/// <summary>
		/// Creates an appearance without a key.
		/// </summary>
		public Appearance()
		{
		}

		/// <summary>
		/// Creates an appearance with the key.
		/// </summary>
		public Appearance( string key ) : base( key )
		{
		}

		/// <summary>
		/// The back colour.
		/// </summary>
		public override Color BackColor
		{
			get { return this.backColor; }
			set { this.backColor = value; this.OnPropSet( AppearancePropFlags.BackColor, !value.IsEmpty ); }
		}

		/// <summary>
		/// The second gradient colour.
		/// </summary>
		public Color BackColor2
		{
			get { return this.backColor2; }
			set { this.backColor2 = value; this.OnPropSet( AppearancePropFlags.BackColor2, !value.IsEmpty ); }
		}

		/// <summary>
		/// The gradient direction.
		/// </summary>
		public GradientStyle BackGradientStyle
		{
			get { return this.backGradientStyle; }
			set { this.backGradientStyle = value; this.OnPropSet( AppearancePropFlags.BackGradientStyle, true ); }
		}

		/// <summary>
		/// The rectangle the gradient spans.
		/// </summary>
		public GradientAlignment BackGradientAlignment
		{
			get { return this.backGradientAlignment; }
			set { this.backGradientAlignment = value; this.OnPropSet( AppearancePropFlags.BackGradientAlignment, true ); }
		}

		/// <summary>
		/// The hatch drawn over the background.
		/// </summary>
		public BackHatchStyle BackHatchStyle
		{
			get { return this.backHatchStyle; }
			set { this.backHatchStyle = value; this.OnPropSet( AppearancePropFlags.BackHatchStyle, true ); }
		}

		/// <summary>
		/// The border colour.
		/// </summary>
		public Color BorderColor
		{
			get { return this.borderColor; }
			set { this.borderColor = value; this.OnPropSet( AppearancePropFlags.BorderColor, !value.IsEmpty ); }
		}

		/// <summary>
		/// The base colour of 3D borders.
		/// </summary>
		public Color BorderColor3DBase
		{
			get { return this.borderColor3DBase; }
			set { this.borderColor3DBase = value; this.OnPropSet( AppearancePropFlags.BorderColor3DBase, !value.IsEmpty ); }
		}

		/// <summary>
		/// The text colour.
		/// </summary>
		public override Color ForeColor
		{
			get { return this.foreColor; }
			set { this.foreColor = value; this.OnPropSet( AppearancePropFlags.ForeColor, !value.IsEmpty ); }
		}

		/// <summary>
		/// The text colour when disabled.
		/// </summary>
		public Color ForeColorDisabled
		{
			get { return this.foreColorDisabled; }
			set { this.foreColorDisabled = value; this.OnPropSet( AppearancePropFlags.ForeColorDisabled, !value.IsEmpty ); }
		}

		/// <summary>
		/// The image: an Image, or an index or key into the owner's image list.
		/// </summary>
		public override object Image
		{
			get { return this.image; }
			set { this.image = value; this.OnPropSet( AppearancePropFlags.Image, value != null ); }
		}

		/// <summary>
		/// The background image.
		/// </summary>
		public Image ImageBackground
		{
			get { return this.imageBackground; }
			set { this.imageBackground = value; this.OnPropSet( AppearancePropFlags.ImageBackground, value != null ); }
		}

		/// <summary>
		/// Horizontal image alignment.
		/// </summary>
		public HAlign ImageHAlign
		{
			get { return this.imageHAlign; }
			set { this.imageHAlign = value; this.OnPropSet( AppearancePropFlags.ImageHAlign, true ); }
		}

		/// <summary>
		/// Vertical image alignment.
		/// </summary>
		public VAlign ImageVAlign
		{
			get { return this.imageVAlign; }
			set { this.imageVAlign = value; this.OnPropSet( AppearancePropFlags.ImageVAlign, true ); }
		}

		/// <summary>
		/// Horizontal text alignment.
		/// </summary>
		public HAlign TextHAlign
		{
			get { return this.textHAlign; }
			set { this.textHAlign = value; this.OnPropSet( AppearancePropFlags.TextHAlign, true ); }
		}

		/// <summary>
		/// Vertical text alignment.
		/// </summary>
		public VAlign TextVAlign
		{
			get { return this.textVAlign; }
			set { this.textVAlign = value; this.OnPropSet( AppearancePropFlags.TextVAlign, true ); }
		}

		/// <summary>
		/// The font settings.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public FontData FontData
		{
			get
			{
				if ( this.fontData == null )
				{
					this.fontData = new FontData();
					this.fontData.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
				return this.fontData;
			}
		}

		/// <summary>
		/// Copies the set properties that are still requested into the data and clears their flags.
		/// </summary>
		public override void MergeData( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			AppearancePropFlags props = this.setProps & requestedProps;
			if ( ( props & AppearancePropFlags.BackColor ) != 0 )
				appearance.BackColor = this.backColor;
			if ( ( props & AppearancePropFlags.BackColor2 ) != 0 )
				appearance.BackColor2 = this.backColor2;
			if ( ( props & AppearancePropFlags.BackGradientStyle ) != 0 )
				appearance.BackGradientStyle = this.backGradientStyle;
			if ( ( props & AppearancePropFlags.BackGradientAlignment ) != 0 )
				appearance.BackGradientAlignment = this.backGradientAlignment;
			if ( ( props & AppearancePropFlags.BackHatchStyle ) != 0 )
				appearance.BackHatchStyle = this.backHatchStyle;
			if ( ( props & AppearancePropFlags.BorderColor ) != 0 )
				appearance.BorderColor = this.borderColor;
			if ( ( props & AppearancePropFlags.BorderColor3DBase ) != 0 )
				appearance.BorderColor3DBase = this.borderColor3DBase;
			if ( ( props & AppearancePropFlags.ForeColor ) != 0 )
				appearance.ForeColor = this.foreColor;
			if ( ( props & AppearancePropFlags.ForeColorDisabled ) != 0 )
				appearance.ForeColorDisabled = this.foreColorDisabled;
			if ( ( props & AppearancePropFlags.Image ) != 0 )
				appearance.Image = this.image;
			if ( ( props & AppearancePropFlags.ImageBackground ) != 0 )
				appearance.ImageBackground = this.imageBackground;
			if ( ( props & AppearancePropFlags.ImageHAlign ) != 0 )
				appearance.ImageHAlign = this.imageHAlign;
			if ( ( props & AppearancePropFlags.ImageVAlign ) != 0 )
				appearance.ImageVAlign = this.imageVAlign;
			if ( ( props & AppearancePropFlags.TextHAlign ) != 0 )
				appearance.TextHAlign = this.textHAlign;
			if ( ( props & AppearancePropFlags.TextVAlign ) != 0 )
				appearance.TextVAlign = this.textVAlign;
			requestedProps &= ~props;

			if ( this.fontData != null )
				this.fontData.MergeInto( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Clears every property.
		/// </summary>
		public void Reset()
		{
			this.setProps = AppearancePropFlags.Empty;
			this.backColor = this.backColor2 = this.borderColor = this.borderColor3DBase = this.foreColor = this.foreColorDisabled = Color.Empty;
			this.backGradientStyle = GradientStyle.None;
			this.backGradientAlignment = GradientAlignment.Element;
			this.backHatchStyle = BackHatchStyle.None;
			this.image = null;
			this.imageBackground = null;
			this.imageHAlign = HAlign.Left;
			this.textHAlign = HAlign.Left;
			this.imageVAlign = VAlign.Top;
			this.textVAlign = VAlign.Top;
			if ( this.fontData != null )
				this.fontData.CopyFrom( new FontData() );
			this.NotifyPropChange( AppearancePropFlags.AllRenderingProps );
		}

		/// <summary>
		/// Returns true if any property is set.
		/// </summary>
		public bool ShouldSerialize()
		{
			return this.setProps != AppearancePropFlags.Empty || ( this.fontData != null && this.fontData.SetProps != AppearancePropFlags.Empty );
		}

		internal Appearance Clone()
		{
			Appearance clone = new Appearance();
			clone.setProps = this.setProps;
			clone.backColor = this.backColor;
			clone.backColor2 = this.backColor2;
			clone.backGradientStyle = this.backGradientStyle;
			clone.backGradientAlignment = this.backGradientAlignment;
			clone.backHatchStyle = this.backHatchStyle;
			clone.borderColor = this.borderColor;
			clone.borderColor3DBase = this.borderColor3DBase;
			clone.foreColor = this.foreColor;
			clone.foreColorDisabled = this.foreColorDisabled;
			clone.image = this.image;
			clone.imageBackground = this.imageBackground;
			clone.imageHAlign = this.imageHAlign;
			clone.imageVAlign = this.imageVAlign;
			clone.textHAlign = this.textHAlign;
			clone.textVAlign = this.textVAlign;
			if ( this.fontData != null )
				clone.FontData.CopyFrom( this.fontData );
			return clone;
		}

		[OnDeserialized]
		private void OnDeserialized( StreamingContext context )
		{
			if ( this.fontData != null )
				this.fontData.SubObjectPropChanged += this.SubObjectPropChangeHandler;
		}

		/// <summary>
		/// Passes changes of the font data on as a change of this appearance.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( propChange.PropId, propChange );
		}

		private void OnPropSet( AppearancePropFlags prop, bool isSet )
		{
			if ( isSet )
				this.setProps |= prop;
			else
				this.setProps &= ~prop;
			this.NotifyPropChange( prop );
		}
	}
}
