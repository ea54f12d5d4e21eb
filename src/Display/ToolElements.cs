using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ButtonToolUIElement

	/// <summary>
	/// The element of a button-like tool on a toolbar: draws the tool's image and caption as its display style says, shows hot-tracked, pressed, checked and disabled states and clicks the tool.
	/// </summary>
	public class ButtonToolUIElement : ToolUIElement
	{
		private UIElementButtonType buttonType;
		private ToolImageAndTextUIElement imageAndTextElement;
		private Image image;
		private Size imagePadding = new Size( ToolBase.DEFAULT_IMAGE_PADDING, ToolBase.DEFAULT_IMAGE_PADDING );
		private Size scaledImageSize = Size.Empty;
		private ScaleImage scaleImage = ScaleImage.No;
		private bool reserveShadowSpace;
		private bool mouseDown;

		internal ButtonToolUIElement( UIElement parent, ToolBase tool, UIElementButtonType buttonType ) : base( parent, tool )
		{
			this.buttonType = buttonType;
		}

		#region Properties

		/// <summary>
		/// The child element that draws the image and the caption.
		/// </summary>
		public ToolImageAndTextUIElement ImageAndTextElement
		{
			get
			{
				if ( null == this.imageAndTextElement )
					this.imageAndTextElement = new ToolImageAndTextUIElement( this );
				return this.imageAndTextElement;
			}
		}

		/// <summary>
		/// An image to show instead of the one resolved from the tool's appearance (null to resolve it).
		/// </summary>
		public Image Image
		{
			get { return this.image; }
			set
			{
				if ( value != this.image )
				{
					this.image = value;
					this.DirtyChildElements();
				}
			}
		}

		/// <summary>
		/// The space left around the image.
		/// </summary>
		public Size ImagePadding
		{
			get { return this.imagePadding; }
			set { this.imagePadding = value; }
		}

		/// <summary>
		/// The size the image is drawn at (empty for the manager's toolbar image size).
		/// </summary>
		public Size ScaledImageSize
		{
			get { return this.scaledImageSize; }
			set { this.scaledImageSize = value; }
		}

		/// <summary>
		/// Whether the set Image is scaled to ScaledImageSize.
		/// </summary>
		public ScaleImage ScaleImage
		{
			get { return this.scaleImage; }
			set { this.scaleImage = value; }
		}

		/// <summary>
		/// Whether a pixel is kept free beside the image for its hot-tracked shadow.
		/// </summary>
		public bool ReserveShadowSpace
		{
			get { return this.reserveShadowSpace; }
			set { this.reserveShadowSpace = value; }
		}

		/// <summary>
		/// True while the left button was pressed on the element and the mouse is over it.
		/// </summary>
		public bool IsMouseDownAndOver
		{
			get { return this.mouseDown && this.IsMouseOver; }
		}

		/// <summary>
		/// False when the tool is disabled.
		/// </summary>
		public override bool Enabled
		{
			get { return null != this.Tool && this.Tool.EnabledResolved && base.Enabled; }
		}

		/// <summary>
		/// Borders for the hot-tracked, pressed and checked states.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				if ( this.DrawPressed && !this.ToolbarsManager.Customizing && null == this.ToolbarsManager.ToolBeingEdited )
					return ToolbarStyle.Office2000 == this.ToolbarsManager.Style ? UIElementBorderStyle.RaisedSoft : UIElementBorderStyle.Solid;

				return base.BorderStyle;
			}
		}

		internal virtual bool DrawPressed
		{
			get { return this.IsMouseDownAndOver || ( this.Enabled && this.Tool.IsPressed ); }
		}

		#endregion // Properties

		#region Methods

		/// <summary>
		/// Forgets a pending press and redraws the element.
		/// </summary>
		public void ClearMouseOver()
		{
			this.mouseDown = false;
			this.Invalidate();
		}

		internal void PositionImageAndText( Rectangle rect )
		{
			ToolImageAndTextUIElement element = this.ImageAndTextElement;
			element.Rect = rect;
			element.DirtyChildElements( false );
			this.ChildElements.Add( element );
		}

		#endregion // Methods

		#region Base class overrides

		/// <summary>
		/// Resolves the tool's appearance for its current state.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.Tool.ResolveAppearance( ref appearance, ref requestedProps, this.Tool.DrawAsActive, this.DrawPressed );
		}

		/// <summary>
		/// Draws sunken borders for the pressed state in the Office 2000 style.
		/// </summary>
		protected override void DrawBorders( ref UIElementDrawParams drawParams )
		{
			if ( UIElementBorderStyle.RaisedSoft == this.BorderStyle && this.DrawPressed )
			{
				ControlPaint.DrawBorder3D( drawParams.Graphics, this.Rect, Border3DStyle.SunkenOuter );
				return;
			}

			base.DrawBorders( ref drawParams );
		}

		/// <summary>
		/// Positions the image and text element.
		/// </summary>
		protected override void PositionChildElements()
		{
			this.ChildElements.Clear();
			this.PositionImageAndText( this.RectInsideBorders );
		}

		/// <summary>
		/// Starts a press with the left button.
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( MouseButtons.Left == e.Button && !this.ToolbarsManager.Customizing )
			{
				this.mouseDown = true;
				captureMouseForElement = this;
				this.Invalidate();
			}

			return false;
		}

		/// <summary>
		/// Ends a press.
		/// </summary>
		protected override bool OnMouseUp( MouseEventArgs e )
		{
			if ( this.mouseDown )
			{
				this.mouseDown = false;
				this.Invalidate();
			}

			return false;
		}

		/// <summary>
		/// Redraws the pressed state when the mouse comes back over the element.
		/// </summary>
		protected override void OnMouseEnter()
		{
			base.OnMouseEnter();

			if ( this.mouseDown )
				this.Invalidate();
		}

		/// <summary>
		/// Redraws the pressed state when the mouse leaves the element.
		/// </summary>
		protected override void OnMouseLeave()
		{
			base.OnMouseLeave();

			if ( this.mouseDown )
				this.Invalidate();
		}

		#endregion // Base class overrides
	}

	#endregion // ButtonToolUIElement

	#region ToolImageAndTextUIElement

	/// <summary>
	/// Draws a tool's image and caption inside a tool element, laid out as the tool's display style says (rotated caption on vertical toolbars).
	/// </summary>
	public class ToolImageAndTextUIElement : UIElement
	{
		private ImageUIElement imageElement;
		private Rectangle textRect = Rectangle.Empty;
		private string text;
		private bool verticalText;

		internal ToolImageAndTextUIElement( ButtonToolUIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// The child element that draws the image.
		/// </summary>
		public ImageUIElement ImageElement
		{
			get
			{
				if ( null == this.imageElement )
					this.imageElement = new ImageUIElement( this, null );
				return this.imageElement;
			}
		}

		/// <summary>
		/// Lays out the image and the caption.
		/// </summary>
		protected override void PositionChildElements()
		{
			this.ChildElements.Clear();
			this.textRect = Rectangle.Empty;
			this.text = null;

			ButtonToolUIElement button = this.Parent as ButtonToolUIElement;
			ToolBase tool = null != button ? button.Tool : null;
			if ( null == tool || null == tool.ToolbarsManager )
				return;

			UltraToolbarsManager manager = tool.ToolbarsManager;
			Rectangle rect = this.Rect;
			bool vertical = PopupToolUIElement.IsLaidOutVertically( tool );

			Image image = button.Image;
			Size imageSize = button.ScaledImageSize;
			bool scale = ScaleImage.Yes == button.ScaleImage;

			if ( null == image && tool.InstanceDisplaysImage )
			{
				AppearanceData appearance = new AppearanceData();
				AppearancePropFlags flags = AppearancePropFlags.Image;
				ToolPropsBase.MergeToolImage( tool, ref appearance, ref flags );
				tool.ResolveAppearance( ref appearance, ref flags, tool.DrawAsActive, button.DrawPressed );

				if ( null != appearance.Image )
					image = appearance.GetImage( tool.ImageList );

				if ( null != image )
				{
					imageSize = manager.ImageSizeToolbarResolved;
					scale = manager.ShouldScaleImage( image.Size, imageSize );
					this.ImageElement.ColorMaps = tool.GetColorRemapTable( appearance.Image, true );
				}
			}

			if ( imageSize.IsEmpty && null != image )
				imageSize = image.Size;

			string caption = tool.CaptionResolved;
			bool showText = null != caption && caption.Length > 0 && ( tool.InstanceDisplaysText || null == image );

			Size padding = button.ImagePadding;
			if ( button.ReserveShadowSpace )
				padding = new Size( padding.Width + 1, padding.Height + 1 );

			Rectangle imageRect = Rectangle.Empty;

			if ( null != image )
			{
				if ( !showText )
					imageRect = new Rectangle( rect.Left + ( rect.Width - imageSize.Width ) / 2, rect.Top + ( rect.Height - imageSize.Height ) / 2, imageSize.Width, imageSize.Height );
				else if ( vertical )
					imageRect = new Rectangle( rect.Left + ( rect.Width - imageSize.Width ) / 2, rect.Top + padding.Height, imageSize.Width, imageSize.Height );
				else
					imageRect = new Rectangle( rect.Left + padding.Width, rect.Top + ( rect.Height - imageSize.Height ) / 2, imageSize.Width, imageSize.Height );

				ImageUIElement imageElement = this.ImageElement;
				imageElement.Image = image;
				imageElement.Scaled = scale;
				imageElement.Rect = imageRect;
				this.ChildElements.Add( imageElement );
			}

			if ( showText )
			{
				this.text = caption;
				this.verticalText = vertical;

				if ( imageRect.IsEmpty )
					this.textRect = rect;
				else if ( vertical )
					this.textRect = new Rectangle( rect.Left, imageRect.Bottom + padding.Height, rect.Width, Math.Max( 0, rect.Bottom - imageRect.Bottom - padding.Height ) );
				else
					this.textRect = new Rectangle( imageRect.Right + padding.Width, rect.Top, Math.Max( 0, rect.Right - imageRect.Right - padding.Width ), rect.Height );
			}
		}

		/// <summary>
		/// Draws the caption with the tool's font and colours (grey when the tool is disabled).
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			if ( null == this.text || this.textRect.Width <= 0 || this.textRect.Height <= 0 )
				return;

			ButtonToolUIElement button = this.Parent as ButtonToolUIElement;
			if ( null == button || null == button.Tool || null == button.Tool.ToolbarsManager )
				return;

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.ForeColor | AppearancePropFlags.ForeColorDisabled | AppearancePropFlags.FontData;
			button.Tool.ResolveAppearance( ref appearance, ref flags, button.Tool.DrawAsActive, button.DrawPressed );

			Font baseFont = button.Tool.ToolbarsManager.MenuFont;
			Font font = appearance.CreateFont( baseFont );

			Color color;
			if ( this.Enabled )
				color = appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) && !appearance.ForeColor.IsEmpty ? appearance.ForeColor : SystemColors.ControlText;
			else
				color = appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColorDisabled ) && !appearance.ForeColorDisabled.IsEmpty ? appearance.ForeColorDisabled : SystemColors.GrayText;

			using ( StringFormat format = new StringFormat() )
			using ( SolidBrush brush = new SolidBrush( color ) )
			{
				format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.FormatFlags |= StringFormatFlags.NoWrap;
				format.LineAlignment = StringAlignment.Center;
				format.Alignment = null == this.imageElement || !this.ChildElements.Contains( this.imageElement ) ? StringAlignment.Center : StringAlignment.Near;

				Graphics g = drawParams.Graphics;
				Rectangle textRect = this.textRect;
				System.Drawing.Drawing2D.GraphicsState state = g.Save();

				// A vertical caption is drawn horizontally on the Graphics turned a quarter clockwise about the text rectangle.
				if ( this.verticalText )
				{
					g.TranslateTransform( textRect.Right, textRect.Top );
					g.RotateTransform( 90 );
					textRect = new Rectangle( 0, 0, textRect.Height, textRect.Width );
				}

				g.DrawString( this.text, null != font ? font : baseFont, brush, textRect, format );
				g.Restore( state );
			}

			if ( null != font )
				font.Dispose();
		}
	}

	#endregion // ToolImageAndTextUIElement

	#region PopupToolUIElement

	/// <summary>
	/// The element of a popup tool (menu, popup control container...) on a toolbar: a button with an optional drop-down arrow that opens the tool's popup.
	/// </summary>
	public class PopupToolUIElement : ButtonToolUIElement
	{
		private PopupToolDropDownButtonUIElement dropDownButtonElement;

		internal PopupToolUIElement( UIElement parent, ToolBase tool ) : base( parent, tool, UIElementButtonType.Standard )
		{
		}

		// A popup tool sized as a button (segmented, or showing its image only) has its size turned on a vertical
		// toolbar, so it keeps the horizontal layout there: its arrow at its right and its caption across.
		internal static bool IsLaidOutVertically( ToolBase tool )
		{
			PopupToolBase popup = tool.PopupTool;
			return tool.IsVertical && !( null != popup && ( popup.DisplayDropDownArrowSegmented || ( popup.InstanceDisplaysImage && !popup.InstanceDisplaysText ) ) );
		}

		internal override bool DrawPressed
		{
			get
			{
				PopupToolBase popup = this.Tool.PopupTool;
				return ( null != popup && popup.IsOpen ) || base.DrawPressed;
			}
		}

		/// <summary>
		/// Handles a press forwarded by the drop-down arrow: opens (or closes) the popup.
		/// </summary>
		public bool ForwardOnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( MouseButtons.Left != e.Button || this.ToolbarsManager.Customizing )
				return false;

			DropDownPopupTool( this.Tool, true );
			return true;
		}

		/// <summary>
		/// Opens the popup on a press (a segmented tool's button part is pressed and clicked like a button).
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( MouseButtons.Left != e.Button || this.ToolbarsManager.Customizing )
				return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			PopupToolBase popup = this.Tool.PopupTool;
			if ( null != popup && popup.DisplayDropDownArrowSegmented )
			{
				bool onArrow = null != this.dropDownButtonElement && this.ChildElements.Contains( this.dropDownButtonElement )
					&& this.dropDownButtonElement.Rect.Contains( e.Location );
				if ( !onArrow )
					return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
			}

			DropDownPopupTool( this.Tool, false );
			return true;
		}

		/// <summary>
		/// When the mouse makes the tool active on the toolbar with capture in auto drop-down mode, closes that toolbar's open menu and drops the tool's own, as the arrow keys do.
		/// </summary>
		protected override void OnMouseEnter()
		{
			base.OnMouseEnter();

			UltraToolbarsManager manager = this.ToolbarsManager;
			PopupToolBase popup = this.Tool.PopupTool;
			UltraToolbar toolbar = manager.ToolbarWithCapture;
			if ( null == popup || popup.IsOpen || !this.Tool.IsActiveTool || null == toolbar || toolbar != this.Tool.OwningToolbar || !toolbar.AutoDropDownMode )
				return;

			manager.AllowToolbarCaptureRelease = false;
			manager.MenuAnimationEnabled = false;

			try
			{
				toolbar.CloseOpenSubmenuTools( this.Tool );
				popup.DropDown();
			}
			finally
			{
				manager.AllowToolbarCaptureRelease = true;
				manager.MenuAnimationEnabled = true;
			}
		}

		/// <summary>
		/// Positions the image and text and, when the tool shows one, the drop-down arrow.
		/// </summary>
		protected override void PositionChildElements()
		{
			this.ChildElements.Clear();

			Rectangle rect = this.RectInsideBorders;
			PopupToolBase popup = this.Tool.PopupTool;

			if ( null == popup || !popup.DisplayDropDownArrow )
			{
				this.PositionImageAndText( rect );
				return;
			}

			ArrowUIElement.ArrowSize arrowSize = this.ToolbarsManager.UseLargeImagesOnToolbarResolved ? ArrowUIElement.ArrowSize.Large : ArrowUIElement.ArrowSize.Small;
			Image arrow = this.ToolbarsManager.GetArrowBitmap( ArrowUIElement.ArrowOrientation.Down, arrowSize );
			int arrowWidth = ( null != arrow ? arrow.Width : 7 ) + 2 * ToolBase.DEFAULT_IMAGE_PADDING;

			Rectangle arrowRect;
			if ( IsLaidOutVertically( this.Tool ) )
			{
				arrowWidth = Math.Min( arrowWidth, rect.Height );
				arrowRect = new Rectangle( this.Rect.Left, rect.Bottom - arrowWidth, this.Rect.Width, this.Rect.Bottom - ( rect.Bottom - arrowWidth ) );
				rect.Height -= arrowWidth;
			}
			else
			{
				arrowWidth = Math.Min( arrowWidth, rect.Width );
				arrowRect = new Rectangle( rect.Right - arrowWidth, this.Rect.Top, this.Rect.Right - ( rect.Right - arrowWidth ), this.Rect.Height );
				rect.Width -= arrowWidth;
			}

			this.PositionImageAndText( rect );

			if ( null == this.dropDownButtonElement )
				this.dropDownButtonElement = new PopupToolDropDownButtonUIElement( this, this.Tool );
			else
				this.dropDownButtonElement.InitializeElement( this.Tool );

			this.dropDownButtonElement.Rect = arrowRect;
			this.dropDownButtonElement.DirtyChildElements( false );
			this.ChildElements.Add( this.dropDownButtonElement );
		}

		// Opens the popup of the tool (activating and clicking it), or closes it when it is open.
		internal static void DropDownPopupTool( ToolBase tool, bool arrowOnly )
		{
			PopupToolBase popup = tool.PopupTool;
			if ( null == popup )
				return;

			if ( popup.IsOpen )
			{
				popup.CloseDropDown();
				return;
			}

			if ( !tool.EnabledResolved )
				return;

			UltraToolbarsManager manager = tool.ToolbarsManager;

			tool.IncrementClickCount();

			if ( manager.ActiveTool != tool )
				manager.InternalSetActiveTool( tool, true, true, true );

			PopupToolBase instance = tool as PopupToolBase;
			if ( arrowOnly && null != instance )
			{
				if ( !instance.IsOpen )
					instance.DropDown( false );
			}
			else if ( manager.ActiveTool == tool )
				tool.OnToolClick();
		}
	}

	#endregion // PopupToolUIElement

	#region TextBoxToolUIElement

	/// <summary>
	/// The element of a text box tool on a horizontal toolbar: hosts the embeddable editor element that shows and edits the text.
	/// </summary>
	public class TextBoxToolUIElement : ToolUIElement, IProvideToolElementResizeInfo
	{
		internal TextBoxToolUIElement( UIElement parent, ToolBase tool ) : base( parent, tool )
		{
		}

		/// <summary>
		/// True in customize mode over the left or right edge of a tool whose width can be set.
		/// </summary>
		public override bool PointInAdjustableArea( Point point )
		{
			return this.ToolbarsManager.Customizing && this.Tool.CanSetToolWidth && UltraToolbarsManager.PointInToolResizeArea( ToolResizeEdges.Left | ToolResizeEdges.Right, this.Rect, point );
		}

		bool IProvideToolElementResizeInfo.CanResizeWidth
		{
			get { return this.Tool.CanSetToolWidth; }
		}

		bool IProvideToolElementResizeInfo.CanResizeHeight
		{
			get { return false; }
		}

		/// <summary>
		/// False when the tool is disabled.
		/// </summary>
		public override bool Enabled
		{
			get { return null != this.Tool && this.Tool.EnabledResolved && base.Enabled; }
		}

		/// <summary>
		/// Creates (or re-uses) and positions the editor element.
		/// </summary>
		protected override void PositionChildElements()
		{
			Rectangle rect = this.RectInsideBorders;
			rect.Inflate( -1, -1 );
			PositionEditorElement( this, this.Tool, rect );
		}

		/// <summary>
		/// Makes the tool's editor element (re-used when present) the only child of the parent, over the rectangle.
		/// </summary>
		internal static void PositionEditorElement( UIElement parent, ToolBase tool, Rectangle rect )
		{
			UIElement previous = parent.ChildElements.Count > 0 ? parent.ChildElements[0] : null;
			parent.ChildElements.Clear();

			EmbeddableEditorBase editor = tool.Editor;
			if ( null == editor )
				return;

			EmbeddableUIElementBase element = editor.GetEmbeddableElement( parent, tool.ToolbarsManager.EmbeddableEditorOwner, tool, previous as EmbeddableUIElementBase );
			if ( null == element )
				return;

			element.Rect = rect;
			parent.ChildElements.Add( element );
		}
	}

	#endregion // TextBoxToolUIElement

	#region ControlContainerUIElement

	/// <summary>
	/// The element of a tool that hosts a control: keeps the control (parented to the dock area) over the element.
	/// </summary>
	public class ControlContainerUIElement : ToolUIElement
	{
		private Control containedControl;

		internal ControlContainerUIElement( UIElement parent, ToolBase tool, Control control ) : base( parent, tool )
		{
			this.containedControl = control;
		}

		internal void InitializeElement( ToolBase tool, Control control )
		{
			this.InitializeElement( tool );
			this.containedControl = control;
		}

		/// <summary>
		/// Moves the hosted control over the element when it is parented to this element's control.
		/// </summary>
		protected override void PositionChildElements()
		{
			Control host = this.Control;
			if ( null == this.containedControl || null == host || this.containedControl.Parent != host || this.containedControl.IsDisposed )
				return;

			Rectangle rect = this.RectInsideBorders;
			if ( this.containedControl.Bounds != rect )
				this.containedControl.Bounds = rect;

			if ( !this.containedControl.Visible )
				this.containedControl.Visible = true;
		}
	}

	#endregion // ControlContainerUIElement

	#region AddRemoveButtonsUIElement

	/// <summary>
	/// The element of the "Add or Remove Buttons" item of the quick customize menu.
	/// </summary>
	public class AddRemoveButtonsUIElement : PopupMenuItemUIElement
	{
		internal AddRemoveButtonsUIElement( UIElement parent, MenuItemBase menuItem ) : base( parent, menuItem )
		{
		}
	}

	#endregion // AddRemoveButtonsUIElement

	#region ArrowUIElement

	/// <summary>
	/// Draws an arrow glyph: the manager's cached arrow bitmap, or a small filled triangle when that bitmap is blank or absent.
	/// </summary>
	public class ArrowUIElement : UIElement
	{
		/// <summary>
		/// The direction the arrow points to.
		/// </summary>
		public enum ArrowOrientation
		{
			/// <summary>
			/// Points up.
			/// </summary>
			Up,
			/// <summary>
			/// Points down.
			/// </summary>
			Down,
			/// <summary>
			/// Points left.
			/// </summary>
			Left,
			/// <summary>
			/// Points right.
			/// </summary>
			Right
		}

		/// <summary>
		/// The size of the arrow.
		/// </summary>
		public enum ArrowSize
		{
			/// <summary>
			/// Small arrow.
			/// </summary>
			Small,
			/// <summary>
			/// Medium arrow.
			/// </summary>
			Medium,
			/// <summary>
			/// Large arrow.
			/// </summary>
			Large,
			/// <summary>
			/// Extra large arrow.
			/// </summary>
			ExtraLarge
		}

		private static Hashtable blankImages = new Hashtable();
		private static Hashtable generatedImages = new Hashtable();

		private UltraToolbarsManager manager;
		private ArrowOrientation orientation;
		private ArrowSize size;

		/// <summary>
		/// Creates the arrow element.
		/// </summary>
		public ArrowUIElement( UIElement parent, UltraToolbarsManager manager, ArrowOrientation orientation, ArrowSize size ) : base( parent )
		{
			this.manager = manager;
			this.orientation = orientation;
			this.size = size;
		}

		/// <summary>
		/// Changes the direction and size of the arrow.
		/// </summary>
		public void Initialize( ArrowOrientation orientation, ArrowSize size )
		{
			this.orientation = orientation;
			this.size = size;
		}

		/// <summary>
		/// The image drawn: the manager's arrow bitmap, or a generated triangle when that one is blank or absent.
		/// </summary>
		public Image Image
		{
			get
			{
				Image image = null != this.manager ? this.manager.GetArrowBitmap( this.orientation, this.size ) : null;
				if ( null != image && !IsBlank( image ) )
					return image;

				return GetTriangleImage( this.orientation, this.size, null != image ? image.Size : Size.Empty );
			}
		}

		/// <summary>
		/// Draws the arrow centred in the element (greyed when disabled).
		/// </summary>
		protected override void DrawImage( ref UIElementDrawParams drawParams )
		{
			drawParams.DrawImage( this.Image, this.Rect, false, null );
		}

		private static bool IsBlank( Image image )
		{
			lock ( blankImages )
			{
				if ( blankImages.ContainsKey( image ) )
					return (bool)blankImages[image];

				bool blank = true;
				using ( Bitmap bitmap = new Bitmap( image ) )
				{
					Color first = bitmap.GetPixel( 0, 0 );
					for ( int x = 0; x < bitmap.Width && blank; x++ )
					{
						for ( int y = 0; y < bitmap.Height; y++ )
						{
							if ( bitmap.GetPixel( x, y ) != first )
							{
								blank = false;
								break;
							}
						}
					}
				}

				blankImages[image] = blank;
				return blank;
			}
		}

		private static Image GetTriangleImage( ArrowOrientation orientation, ArrowSize size, Size imageSize )
		{
			int extent;
			switch ( size )
			{
				case ArrowSize.Medium:
					extent = 7;
					break;
				case ArrowSize.Large:
				case ArrowSize.ExtraLarge:
					extent = 9;
					break;
				default:
					extent = 5;
					break;
			}

			if ( imageSize.IsEmpty )
				imageSize = new Size( extent + 2, extent + 2 );

			string key = orientation.ToString() + size.ToString() + imageSize.ToString();

			lock ( generatedImages )
			{
				Image cached = generatedImages[key] as Image;
				if ( null != cached )
					return cached;

				Bitmap bitmap = new Bitmap( imageSize.Width, imageSize.Height );
				int half = ( extent + 1 ) / 2;
				int cx = imageSize.Width / 2;
				int cy = imageSize.Height / 2;
				Point[] points;

				switch ( orientation )
				{
					case ArrowOrientation.Up:
						points = new Point[] { new Point( cx - half, cy + half / 2 ), new Point( cx + half, cy + half / 2 ), new Point( cx, cy - half / 2 - 1 ) };
						break;
					case ArrowOrientation.Left:
						points = new Point[] { new Point( cx + half / 2, cy - half ), new Point( cx + half / 2, cy + half ), new Point( cx - half / 2 - 1, cy ) };
						break;
					case ArrowOrientation.Right:
						points = new Point[] { new Point( cx - half / 2, cy - half ), new Point( cx - half / 2, cy + half ), new Point( cx + half / 2 + 1, cy ) };
						break;
					default:
						points = new Point[] { new Point( cx - half, cy - half / 2 ), new Point( cx + half, cy - half / 2 ), new Point( cx, cy + half / 2 + 1 ) };
						break;
				}

				using ( Graphics g = Graphics.FromImage( bitmap ) )
					g.FillPolygon( SystemBrushes.ControlText, points );

				generatedImages[key] = bitmap;
				return bitmap;
			}
		}
	}

	#endregion // ArrowUIElement
}
