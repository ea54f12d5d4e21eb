// Stand-in for the outside base library: the UI element (layout, drawing, hit-testing, mouse) base class. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// A rectangular part of a control that lays out its child elements, draws itself and receives the mouse.
	/// </summary>
	public abstract class UIElement
	{
		private const AppearancePropFlags InheritedProps = AppearancePropFlags.ForeColor | AppearancePropFlags.ForeColorDisabled |
			AppearancePropFlags.FontData | AppearancePropFlags.TextHAlign | AppearancePropFlags.TextVAlign;

		private UIElement parent;
		private UIElementsCollection childElements;
		private Rectangle rect;
		private object primaryContext;
		private bool childElementsDirty = true;
		private bool disposed;
		internal bool isMouseOver;

		/// <summary>
		/// Creates an element owned by the parent element (null for the element of a control).
		/// </summary>
		protected UIElement( UIElement parent )
		{
			this.parent = parent;
		}

		#region Properties

		/// <summary>
		/// The parent element (null for the element of a control).
		/// </summary>
		public UIElement Parent
		{
			get { return this.parent; }
		}

		/// <summary>
		/// The element's rectangle in the client coordinates of its control.
		/// </summary>
		public virtual Rectangle Rect
		{
			get { return this.rect; }
			set
			{
				if ( value != this.rect )
				{
					this.rect = value;
					this.DirtyChildElements( false );
				}
			}
		}

		/// <summary>
		/// The element's rectangle less its borders.
		/// </summary>
		public virtual Rectangle RectInsideBorders
		{
			get
			{
				UIElementBorderWidths widths = DrawUtility.CalculateBorderWidths( this.BorderStyle, this.BorderSides );
				Rectangle r = this.Rect;
				return new Rectangle( r.X + widths.Left, r.Y + widths.Top,
					Math.Max( 0, r.Width - widths.Left - widths.Right ), Math.Max( 0, r.Height - widths.Top - widths.Bottom ) );
			}
		}

		/// <summary>
		/// The child elements, positioned by PositionChildElements.
		/// </summary>
		public UIElementsCollection ChildElements
		{
			get
			{
				if ( this.childElements == null )
					this.childElements = new UIElementsCollection( this );
				return this.childElements;
			}
		}

		/// <summary>
		/// The object this element represents (e.g. a tool).
		/// </summary>
		public object PrimaryContext
		{
			get { return this.primaryContext; }
			set { this.primaryContext = value; }
		}

		/// <summary>
		/// The control the element tree is drawn on.
		/// </summary>
		public virtual Control Control
		{
			get
			{
				ControlUIElementBase controlElement = this.ControlElement;
				return controlElement != null ? controlElement.Control : null;
			}
		}

		internal ControlUIElementBase ControlElement
		{
			get
			{
				UIElement element = this;
				while ( element.parent != null )
					element = element.parent;
				return element as ControlUIElementBase;
			}
		}

		/// <summary>
		/// The border style; None by default.
		/// </summary>
		public virtual UIElementBorderStyle BorderStyle
		{
			get { return UIElementBorderStyle.None; }
		}

		/// <summary>
		/// The sides on which borders are drawn; all by default.
		/// </summary>
		public virtual Border3DSide BorderSides
		{
			get { return Border3DSide.All; }
		}

		/// <summary>
		/// Whether the element reacts to the mouse; follows the parent (the control at the top) by default.
		/// </summary>
		public virtual bool Enabled
		{
			get
			{
				if ( this.parent != null )
					return this.parent.Enabled;
				Control control = this.Control;
				return control == null || control.Enabled;
			}
		}

		/// <summary>
		/// Whether the mouse is over the element.
		/// </summary>
		public bool IsMouseOver
		{
			get { return this.isMouseOver; }
		}

		/// <summary>
		/// The cursor to show over the element; the parent's (the control's at the top) by default.
		/// </summary>
		public virtual Cursor Cursor
		{
			get
			{
				if ( this.parent != null )
					return this.parent.Cursor;
				Control control = this.Control;
				return control != null ? control.Cursor : Cursors.Default;
			}
		}

		/// <summary>
		/// Whether the element was dropped from the tree (or its control was disposed).
		/// </summary>
		public bool Disposed
		{
			get { return this.disposed; }
		}

		#endregion Properties

		#region Context and tree

		/// <summary>
		/// Returns the primary context of this element or, if it has none, of the nearest ancestor that has one.
		/// </summary>
		public object GetContext()
		{
			for ( UIElement element = this; element != null; element = element.parent )
			{
				if ( element.primaryContext != null )
					return element.primaryContext;
			}
			return null;
		}

		/// <summary>
		/// Returns the context of the given type of this element or of its ancestors.
		/// </summary>
		public object GetContext( Type type )
		{
			return this.GetContext( type, true );
		}

		/// <summary>
		/// Returns the context of the given type of this element, and of its ancestors when checkParentElementContexts is true.
		/// </summary>
		public virtual object GetContext( Type type, bool checkParentElementContexts )
		{
			for ( UIElement element = this; element != null; element = element.parent )
			{
				if ( element.primaryContext != null && type.IsInstanceOfType( element.primaryContext ) )
					return element.primaryContext;
				if ( !checkParentElementContexts )
					break;
			}
			return null;
		}

		/// <summary>
		/// Returns the nearest ancestor of the given type.
		/// </summary>
		public UIElement GetAncestor( Type type )
		{
			for ( UIElement element = this.parent; element != null; element = element.parent )
			{
				if ( type.IsInstanceOfType( element ) )
					return element;
			}
			return null;
		}

		/// <summary>
		/// Returns the first descendant of the given type.
		/// </summary>
		public UIElement GetDescendant( Type type )
		{
			return this.GetDescendant( type, null );
		}

		/// <summary>
		/// Returns the first descendant of the given type whose primary context is the given context (any context when null).
		/// </summary>
		public UIElement GetDescendant( Type type, object context )
		{
			this.VerifyChildElements( false );
			if ( this.childElements == null )
				return null;
			for ( int i = 0; i < this.childElements.Count; i++ )
			{
				UIElement child = this.childElements[i];
				if ( type.IsInstanceOfType( child ) && ( context == null || context.Equals( child.primaryContext ) ) )
					return child;
				UIElement found = child.GetDescendant( type, context );
				if ( found != null )
					return found;
			}
			return null;
		}

		/// <summary>
		/// Returns the deepest element at the point (client coordinates), an element whose adjustable area holds it, or null when the point is outside this element.
		/// </summary>
		public UIElement ElementFromPoint( Point point )
		{
			this.VerifyChildElements( false );
			if ( !this.Rect.Contains( point ) )
				return null;
			if ( this.PointInAdjustableArea( point ) )
				return this;
			if ( this.childElements != null )
			{
				for ( int i = this.childElements.Count - 1; i >= 0; i-- )
				{
					UIElement element = this.childElements[i].ElementFromPoint( point );
					if ( element != null )
						return element;
				}
			}
			return this;
		}

		/// <summary>
		/// Whether the point lies in an area that resizes the element; false by default.
		/// </summary>
		public virtual bool PointInAdjustableArea( Point point )
		{
			return false;
		}

		#endregion Context and tree

		#region Layout and invalidation

		/// <summary>
		/// Marks this element and its descendants for re-layout and invalidates it.
		/// </summary>
		public void DirtyChildElements()
		{
			this.DirtyChildElements( true );
		}

		/// <summary>
		/// Marks this element and its descendants for re-layout, invalidating it when invalidate is true.
		/// </summary>
		public void DirtyChildElements( bool invalidate )
		{
			this.childElementsDirty = true;
			if ( this.childElements != null )
			{
				for ( int i = 0; i < this.childElements.Count; i++ )
					this.childElements[i].DirtyChildElements( false );
			}
			if ( invalidate )
				this.Invalidate( false );
		}

		/// <summary>
		/// Positions the child elements if they are dirty, and the descendants' too when recursive.
		/// </summary>
		public void VerifyChildElements( bool recursive )
		{
			if ( this.childElementsDirty )
			{
				this.childElementsDirty = false;
				UIElement[] oldChildren = this.childElements != null ? this.childElements.ToArray() : null;
				this.PositionChildElements();
				if ( oldChildren != null )
				{
					foreach ( UIElement old in oldChildren )
					{
						if ( old.parent == this && !this.childElements.Contains( old ) )
							old.DisposeElement();
					}
				}
			}
			if ( recursive && this.childElements != null )
			{
				for ( int i = 0; i < this.childElements.Count; i++ )
					this.childElements[i].VerifyChildElements( true );
			}
		}

		/// <summary>
		/// Creates or re-uses and positions the child elements; nothing by default.
		/// </summary>
		protected virtual void PositionChildElements()
		{
		}

		/// <summary>
		/// Redraws the element.
		/// </summary>
		public void Invalidate()
		{
			this.Invalidate( false );
		}

		/// <summary>
		/// Redraws the element, first marking it for re-layout when recalcRects is true.
		/// </summary>
		public void Invalidate( bool recalcRects )
		{
			if ( recalcRects )
				this.DirtyChildElements( false );
			Control control = this.Control;
			if ( control != null && !control.IsDisposed )
				control.Invalidate( this.Rect );
		}

		internal void SetParent( UIElement newParent )
		{
			this.parent = newParent;
		}

		internal void DisposeElement()
		{
			this.SetDisposed( true );
		}

		internal void SetDisposed( bool value )
		{
			this.disposed = value;
			if ( this.childElements != null )
			{
				for ( int i = 0; i < this.childElements.Count; i++ )
				{
					if ( this.childElements[i].parent == this )
						this.childElements[i].SetDisposed( value );
				}
			}
		}

		#endregion Layout and invalidation

		#region Drawing

		internal void DrawElement( Graphics graphics, Rectangle invalidRect )
		{
			this.VerifyChildElements( false );
			Rectangle r = this.Rect;
			if ( r.Width <= 0 || r.Height <= 0 || !r.IntersectsWith( invalidRect ) )
				return;

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags requested = AppearancePropFlags.AllRenderingProps;
			this.InitAppearance( ref appearance, ref requested );

			UIElementDrawParams drawParams = new UIElementDrawParams( this, graphics, appearance, invalidRect );
			this.DrawBackColor( ref drawParams );
			this.DrawImageBackground( ref drawParams );
			this.DrawBorders( ref drawParams );
			this.DrawImage( ref drawParams );
			this.DrawForeground( ref drawParams );

			if ( this.childElements != null )
			{
				for ( int i = 0; i < this.childElements.Count; i++ )
					this.childElements[i].DrawElement( graphics, invalidRect );
			}
		}

		/// <summary>
		/// Fills the requested appearance properties; by default the text-related ones come from the parent.
		/// </summary>
		protected virtual void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.parent == null )
				return;
			AppearancePropFlags inherited = requestedProps & InheritedProps;
			if ( inherited == AppearancePropFlags.Empty )
				return;
			this.parent.InitAppearance( ref appearance, ref inherited );
			requestedProps = ( requestedProps & ~InheritedProps ) | inherited;
		}

		/// <summary>
		/// Fills the element with the appearance's back colour (gradient or hatch).
		/// </summary>
		protected virtual void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			drawParams.DrawBackColor( this.Rect );
		}

		/// <summary>
		/// Draws the appearance's background image stretched over the element.
		/// </summary>
		protected virtual void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			drawParams.DrawImageBackground( this.Rect );
		}

		/// <summary>
		/// Draws the borders for BorderStyle and BorderSides.
		/// </summary>
		protected virtual void DrawBorders( ref UIElementDrawParams drawParams )
		{
			drawParams.DrawBorders( this.BorderStyle, this.BorderSides, this.Rect );
		}

		/// <summary>
		/// Draws the element's image; nothing by default.
		/// </summary>
		protected virtual void DrawImage( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Draws the element's foreground (text, glyphs); nothing by default.
		/// </summary>
		protected virtual void DrawForeground( ref UIElementDrawParams drawParams )
		{
		}

		#endregion Drawing

		#region Mouse

		/// <summary>
		/// Called on a mouse press over the element; passes it to the parent by default. Returns true when handled (no capture, no click).
		/// </summary>
		protected virtual bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( this.parent == null )
				return false;
			return this.parent.OnMouseDown( e, this.parent.PointInAdjustableArea( new Point( e.X, e.Y ) ), ref captureMouseForElement );
		}

		/// <summary>
		/// Called on a mouse release over (or captured by) the element; passes it to the parent by default. Returns true when handled.
		/// </summary>
		protected virtual bool OnMouseUp( MouseEventArgs e )
		{
			if ( this.parent == null )
				return false;
			return this.parent.OnMouseUp( e );
		}

		/// <summary>
		/// Called when the mouse moves over (or is captured by) the element; passes it to the parent by default.
		/// </summary>
		protected virtual void OnMouseMove( MouseEventArgs e )
		{
			if ( this.parent != null )
				this.parent.OnMouseMove( e );
		}

		/// <summary>
		/// Called when the mouse enters the element.
		/// </summary>
		protected virtual void OnMouseEnter()
		{
		}

		/// <summary>
		/// Called when the mouse leaves the element.
		/// </summary>
		protected virtual void OnMouseLeave()
		{
		}

		/// <summary>
		/// Called when the mouse rests over the element; passes it to the parent by default.
		/// </summary>
		protected virtual void OnMouseHover()
		{
			if ( this.parent != null )
				this.parent.OnMouseHover();
		}

		/// <summary>
		/// Called when the element is clicked (pressed and released over it with the left button); passes it to the parent by default.
		/// </summary>
		protected virtual void OnClick()
		{
			if ( this.parent != null )
				this.parent.OnClick();
		}

		/// <summary>
		/// Called when the element is double-clicked; passes it to the parent by default.
		/// </summary>
		protected virtual void OnDoubleClick( bool adjustableArea )
		{
			if ( this.parent != null )
				this.parent.OnDoubleClick( false );
		}

		internal bool FireMouseDown( MouseEventArgs e, ref UIElement captureMouseForElement )
		{
			return this.OnMouseDown( e, this.PointInAdjustableArea( new Point( e.X, e.Y ) ), ref captureMouseForElement );
		}

		internal bool FireMouseUp( MouseEventArgs e )
		{
			return this.OnMouseUp( e );
		}

		internal void FireMouseMove( MouseEventArgs e )
		{
			this.OnMouseMove( e );
		}

		internal void FireMouseEnter()
		{
			this.isMouseOver = true;
			this.OnMouseEnter();
		}

		internal void FireMouseLeave()
		{
			this.isMouseOver = false;
			this.OnMouseLeave();
		}

		internal void FireMouseHover()
		{
			this.OnMouseHover();
		}

		internal void FireClick()
		{
			this.OnClick();
		}

		internal void FireDoubleClick( Point point )
		{
			this.OnDoubleClick( this.PointInAdjustableArea( point ) );
		}

		#endregion Mouse
	}
}
