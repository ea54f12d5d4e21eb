using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	#region IPopupElement

	/// <summary>
	/// An element whose tool can drop its popup down.
	/// </summary>
	internal interface IPopupElement
	{
		void ShowDropdown( bool delay );
	}

	#endregion IPopupElement

	#region PopupMenuControlUIElement

	/// <summary>
	/// The top element of a popup window: draws the popup's background and border and holds the menu items area.
	/// </summary>
	public class PopupMenuControlUIElement : ControlUIElementBase
	{
		internal PopupMenuControlUIElement( PopupControlBase popupControl ) : base( popupControl )
		{
		}

		internal PopupControlBase PopupControl
		{
			get { return (PopupControlBase)this.Control; }
		}

		internal MenuAgentBase MenuAgent
		{
			get { return this.PopupControl.MenuAgent; }
		}

		/// <summary>
		/// The menu's toolbars manager, which raises the mouse element events.
		/// </summary>
		protected override UltraComponentControlManagerBase Component
		{
			get { return this.MenuAgent.ToolbarsManager; }
		}

		/// <summary>
		/// A single line border in the XP and Office 2003 styles, a raised one otherwise.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				UltraToolbarsManager manager = this.MenuAgent.ToolbarsManager;

				if ( manager != null && manager.IsXpOr2003Style )
					return UIElementBorderStyle.Solid;

				return UIElementBorderStyle.Raised;
			}
		}

		internal virtual Rectangle MenuItemsRect
		{
			get
			{
				int border = this.PopupControl.BorderThickness;
				Rectangle rect = this.Rect;
				return new Rectangle( rect.X + border, rect.Y + border, Math.Max( 0, rect.Width - 2 * border ), Math.Max( 0, rect.Height - 2 * border ) );
			}
		}

		internal virtual bool ShowsMenuItems
		{
			get
			{
				return this.MenuAgent.MenuItems.Count > 0 &&
					this.PopupControl.HostedDockArea == null &&
					this.PopupControl.HostedControl == null;
			}
		}

		/// <summary>
		/// Resolves the popup's appearance through its menu agent.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			if ( this.MenuAgent.ToolbarsManager != null )
				this.MenuAgent.ResolveMenuAppearance( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Positions the tear bar (for a menu that can be torn away) and the menu items area below it.
		/// </summary>
		protected override void PositionChildElements()
		{
			PopupMenuItemAreaUIElement area = null;
			TearawayStripUIElement strip = null;

			foreach ( UIElement child in this.ChildElements )
			{
				if ( child is PopupMenuItemAreaUIElement )
					area = (PopupMenuItemAreaUIElement)child;
				else if ( child is TearawayStripUIElement )
					strip = (TearawayStripUIElement)child;
			}

			this.ChildElements.Clear();

			if ( !this.ShowsMenuItems )
				return;

			Rectangle rect = this.MenuItemsRect;

			if ( this.MenuAgent.ShowsTearawayStrip )
			{
				if ( strip == null )
					strip = new TearawayStripUIElement( this );

				int height = Math.Min( rect.Height, this.MenuAgent.Metrics.TearawayStripHeight );
				strip.Rect = new Rectangle( rect.X, rect.Y, rect.Width, height );
				this.ChildElements.Add( strip );
				rect.Y += height;
				rect.Height -= height;
			}

			if ( area == null )
				area = new PopupMenuItemAreaUIElement( this, this.MenuAgent );
			else
				area.InitializeElement( this.MenuAgent );

			area.Rect = rect;
			this.ChildElements.Add( area );
		}

		/// <summary>
		/// Draws the border; the part that touches an XP style toolbar tool is left open.
		/// </summary>
		protected override void DrawBorders( ref UIElementDrawParams drawParams )
		{
			base.DrawBorders( ref drawParams );

			UltraToolbarsManager manager = this.MenuAgent.ToolbarsManager;

			if ( manager == null || !manager.IsXpOr2003Style || !this.MenuAgent.DrawInterruptedBorders )
				return;

			Rectangle excl = this.PopupControl.RectangleToClient( this.PopupControl.ExclusionRect );
			Rectangle rect = this.Rect;
			int left = Math.Max( rect.Left + 1, excl.Left + 1 );
			int right = Math.Min( rect.Right - 1, excl.Right - 1 );

			if ( right <= left )
				return;

			int y;

			if ( excl.Bottom <= rect.Top + 1 )
				y = rect.Top;
			else if ( excl.Top >= rect.Bottom - 1 )
				y = rect.Bottom - 1;
			else
				return;

			AppearanceData appearance = drawParams.AppearanceData;
			Color color = appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) ? appearance.BackColor : SystemColors.Control;

			using ( Pen pen = new Pen( color ) )
				drawParams.Graphics.DrawLine( pen, left, y, right - 1, y );
		}

		/// <summary>
		/// Passes a mouse press made while customizing to the toolbars manager.
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			UltraToolbarsManager manager = this.MenuAgent.ToolbarsManager;

			if ( manager != null && manager.Customizing )
			{
				manager.ProcessMenuMouseDownWhileCustomizing( this, e );
				return true;
			}

			return false;
		}
	}

	#endregion PopupMenuControlUIElement

	#region TearawayStripUIElement

	/// <summary>
	/// The hatched tear bar at the top of a menu that can be torn away: dragging it floats the menu's tools as a toolbar.
	/// </summary>
	public class TearawayStripUIElement : UIElement
	{
		internal TearawayStripUIElement( PopupMenuControlUIElement parent ) : base( parent )
		{
		}

		private MenuAgentBase MenuAgent
		{
			get { return ( (PopupMenuControlUIElement)this.Parent ).MenuAgent; }
		}

		private TearawayToolBase Tool
		{
			get { return this.MenuAgent.PopupTool as TearawayToolBase; }
		}

		/// <summary>
		/// The four-way move cursor.
		/// </summary>
		public override Cursor Cursor
		{
			get { return Cursors.SizeAll; }
		}

		/// <summary>
		/// Draws the hatched strip, highlighted under the mouse.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			Rectangle rect = this.Rect;
			rect.Inflate( -2, -1 );

			if ( rect.Width <= 0 || rect.Height <= 0 )
				return;

			Graphics g = drawParams.Graphics;
			Color back = this.IsMouseOver ? XPItemColor.HighlightMouseOver : SystemColors.Control;

			using ( HatchBrush brush = new HatchBrush( HatchStyle.Percent50, SystemColors.ControlDark, back ) )
				g.FillRectangle( brush, rect );

			if ( this.IsMouseOver )
			{
				using ( Pen pen = new Pen( XPItemColor.HighlightBorder ) )
					g.DrawRectangle( pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1 );
			}
		}

		/// <summary>
		/// Redraws the highlight.
		/// </summary>
		protected override void OnMouseEnter()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Redraws without the highlight.
		/// </summary>
		protected override void OnMouseLeave()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Begins the manager's tearaway drag; leaving the menu's bounds tears it away.
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			UltraToolbarsManager manager = this.MenuAgent.ToolbarsManager;
			TearawayToolBase tool = this.Tool;

			if ( manager == null || tool == null || manager.Customizing || e.Button != MouseButtons.Left )
				return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			manager.OnDragTearawayBegin( tool, e.Location, this.MenuAgent.DropDownRect );
			captureMouseForElement = this;
			MouseDragTracker.Start( delegate { return manager.IsTearawayBeingDragged( tool ); }, manager.OnDragTearawayMove, manager.OnDragTearawayEnd );
			return true;
		}

		/// <summary>
		/// Moves the torn away toolbar.
		/// </summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			UltraToolbarsManager manager = this.MenuAgent.ToolbarsManager;

			if ( manager != null && manager.IsTearawayBeingDragged( this.Tool ) )
				manager.OnDragTearawayMove();
		}

		/// <summary>
		/// Ends the tearaway drag.
		/// </summary>
		protected override bool OnMouseUp( MouseEventArgs e )
		{
			UltraToolbarsManager manager = this.MenuAgent.ToolbarsManager;

			if ( manager == null || !manager.IsTearawayBeingDragged( this.Tool ) )
				return false;

			MouseDragTracker.Stop();
			manager.OnDragTearawayEnd();
			return true;
		}
	}

	#endregion TearawayStripUIElement

	#region QuickCustomizePopupControlUIElement

	/// <summary>
	/// The top element of a quick customize popup: its menu items go below the bumped tools.
	/// </summary>
	public class QuickCustomizePopupControlUIElement : PopupMenuControlUIElement
	{
		internal QuickCustomizePopupControlUIElement( QuickCustomizePopupControl popupControl ) : base( popupControl )
		{
		}

		internal override Rectangle MenuItemsRect
		{
			get { return ( (QuickCustomizePopupControl)this.PopupControl ).MenuItemsRect; }
		}

		internal override bool ShowsMenuItems
		{
			get { return this.MenuAgent.MenuItems.Count > 0; }
		}
	}

	#endregion QuickCustomizePopupControlUIElement

	#region PopupMenuItemAreaUIElement

	/// <summary>
	/// Stacks the visible menu items of a popup and draws the image column behind them.
	/// </summary>
	public class PopupMenuItemAreaUIElement : UIElement
	{
		private MenuAgentBase menuAgent;
		private MenuExpandButtonUIElement expandButtonElement;

		internal PopupMenuItemAreaUIElement( UIElement parent, MenuAgentBase menuAgent ) : base( parent )
		{
			this.InitializeElement( menuAgent );
		}

		internal void InitializeElement( MenuAgentBase menuAgent )
		{
			this.menuAgent = menuAgent;
			this.PrimaryContext = menuAgent.PopupTool;
		}

		internal MenuAgentBase MenuAgent
		{
			get { return this.menuAgent; }
		}

		/// <summary>
		/// Resolves the popup's appearance through its menu agent.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.menuAgent.ResolveMenuAppearance( ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Creates or re-uses an element for each visible menu item and stacks them.
		/// </summary>
		protected override void PositionChildElements()
		{
			this.ChildElements.Clear();

			Rectangle rect = this.Rect;
			int y = rect.Y;
			bool hide = this.menuAgent.HideNonRecentlyUsedItems;
			MenuItemsCollection items = this.menuAgent.MenuItems;

			for ( int i = 0; i < items.Count; i++ )
			{
				MenuItemBase item = items[ i ];

				if ( !this.menuAgent.IsMenuItemVisible( item, hide ) )
					continue;

				int height = item.Size.Height;
				UIElement element = item.GetMenuUIElement( this );

				if ( element == null )
					continue;

				element.Rect = new Rectangle( rect.X, y, rect.Width, height );
				this.ChildElements.Add( element );
				y += height;
			}

			if ( this.menuAgent.ShowsExpandButton )
			{
				if ( this.expandButtonElement == null )
					this.expandButtonElement = new MenuExpandButtonUIElement( this );

				this.expandButtonElement.Rect = new Rectangle( rect.X, y, rect.Width, this.menuAgent.Metrics.MoreItemsChevronHeight );
				this.ChildElements.Add( this.expandButtonElement );
			}
		}

		/// <summary>
		/// Fills the background and, in the XP and Office 2003 styles, the image column.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			base.DrawBackColor( ref drawParams );

			UltraToolbarsManager manager = this.menuAgent.ToolbarsManager;

			if ( manager == null || !manager.IsXpOr2003Style )
				return;

			Rectangle rect = this.Rect;
			Rectangle imageRect = this.menuAgent.GetImageRect( this, false );
			int right = imageRect.Right + this.menuAgent.Metrics.MenuitemImagePaddingLeftRight + 1;
			Rectangle column = new Rectangle( rect.X, rect.Y, Math.Max( 0, right - rect.X ), rect.Height );

			if ( column.Width <= 0 || column.Height <= 0 )
				return;

			if ( manager.Style == ToolbarStyle.Office2003 )
			{
				using ( LinearGradientBrush brush = new LinearGradientBrush( column, Office2003Colors.PopupMenuToolOpenGradientLight,
							Office2003Colors.PopupMenuToolOpenGradientDark, 0f ) )
					drawParams.Graphics.FillRectangle( brush, column );
			}
			else
			{
				using ( SolidBrush brush = new SolidBrush( XPItemColor.MenuIconArea ) )
					drawParams.Graphics.FillRectangle( brush, column );
			}
		}
	}

	#endregion PopupMenuItemAreaUIElement

	#region MenuExpandButtonUIElement

	/// <summary>
	/// The expand button at the bottom of a short menu: a click shows the full menus.
	/// </summary>
	internal class MenuExpandButtonUIElement : UIElement
	{
		internal MenuExpandButtonUIElement( PopupMenuItemAreaUIElement parent ) : base( parent )
		{
		}

		private MenuAgentBase MenuAgent
		{
			get { return ( (PopupMenuItemAreaUIElement)this.Parent ).MenuAgent; }
		}

		/// <summary>
		/// Draws the double chevron (the Office 2003 button image in that style), highlighted under the mouse.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			UltraToolbarsManager manager = this.MenuAgent.ToolbarsManager;
			Graphics g = drawParams.Graphics;
			Rectangle rect = this.Rect;

			if ( manager.Style == ToolbarStyle.Office2003 )
			{
				Image image = manager.MenuExpandButton2003;
				g.DrawImage( image, rect.X + ( rect.Width - image.Width ) / 2, rect.Y + ( rect.Height - image.Height ) / 2, image.Width, image.Height );
				return;
			}

			if ( this.IsMouseOver )
			{
				Rectangle highlight = new Rectangle( rect.X + rect.Width / 2 - 9, rect.Y, 18, rect.Height );

				using ( SolidBrush brush = new SolidBrush( XPItemColor.HighlightMouseOver ) )
					g.FillRectangle( brush, highlight );

				using ( Pen pen = new Pen( XPItemColor.HighlightBorder ) )
					g.DrawRectangle( pen, highlight.X, highlight.Y, highlight.Width - 1, highlight.Height - 1 );
			}

			int x = rect.X + rect.Width / 2 - 2;
			int y = rect.Y + rect.Height / 2 - 3;

			for ( int i = 0; i < 2; i++, y += 4 )
			{
				g.DrawLine( SystemPens.MenuText, x, y, x + 2, y + 2 );
				g.DrawLine( SystemPens.MenuText, x + 2, y + 2, x + 4, y );
				g.DrawLine( SystemPens.MenuText, x, y + 1, x + 2, y + 3 );
				g.DrawLine( SystemPens.MenuText, x + 2, y + 3, x + 4, y + 1 );
			}
		}

		/// <summary>
		/// Redraws the highlight.
		/// </summary>
		protected override void OnMouseEnter()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Redraws without the highlight.
		/// </summary>
		protected override void OnMouseLeave()
		{
			this.Invalidate();
		}

		/// <summary>
		/// Shows the full menus.
		/// </summary>
		protected override void OnClick()
		{
			this.MenuAgent.ShowFullMenus();
		}
	}

	#endregion MenuExpandButtonUIElement

	#region PopupMenuItemUIElement

	/// <summary>
	/// Shows one menu item: separator, check mark, image, text, shortcut and submenu arrow; hot-tracks and clicks it.
	/// </summary>
	public class PopupMenuItemUIElement : UIElement, IPopupElement
	{
		private MenuItemBase menuItem;
		private bool mouseInContent;

		internal PopupMenuItemUIElement( UIElement parent, MenuItemBase menuItem ) : base( parent )
		{
			this.InitializeElement( menuItem );
		}

		#region Properties

		internal MenuItemBase MenuItem
		{
			get { return this.menuItem; }
		}

		private MenuAgentBase MenuAgent
		{
			get { return this.menuItem.MenuAgent; }
		}

		private UltraToolbarsManager ToolbarsManager
		{
			get { return this.menuItem.ToolbarsManager; }
		}

		/// <summary>
		/// False when the menu item is disabled.
		/// </summary>
		public override bool Enabled
		{
			get { return this.menuItem.Enabled && base.Enabled; }
		}

		// The part of the element below the separator band.
		private Rectangle ContentRect
		{
			get
			{
				Rectangle rect = this.Rect;
				MenuAgentBase agent = this.MenuAgent;

				if ( agent != null && agent.HasSeparator( this.menuItem ) )
				{
					int separator = agent.Metrics.MenuitemSeparatorHeight;
					rect.Y += separator;
					rect.Height -= separator;
				}

				return rect;
			}
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Returns the previous element, initialized for the item, when it is a plain menu item element of the parent; else a new one.
		/// </summary>
		internal static PopupMenuItemUIElement GetElement( UIElement parentElement, UIElement previousElement, MenuItemBase menuItem )
		{
			PopupMenuItemUIElement element = previousElement as PopupMenuItemUIElement;

			if ( element == null || element.GetType() != typeof( PopupMenuItemUIElement ) || element.Parent != parentElement )
				return new PopupMenuItemUIElement( parentElement, menuItem );

			element.InitializeElement( menuItem );
			return element;
		}

		internal void InitializeElement( MenuItemBase menuItem )
		{
			this.menuItem = menuItem;
			this.PrimaryContext = menuItem.Tool != null ? (object)menuItem.Tool : menuItem;
		}

		/// <summary>
		/// Returns the menu item for a request of its type, else the context of this element or its ancestors.
		/// </summary>
		public override object GetContext( Type type, bool checkParentElementContexts )
		{
			if ( this.menuItem != null && type.IsInstanceOfType( this.menuItem ) )
				return this.menuItem;

			return base.GetContext( type, checkParentElementContexts );
		}

		void IPopupElement.ShowDropdown( bool delay )
		{
			if ( this.menuItem.IsPopup && this.menuItem.Enabled && !this.menuItem.IsOpen )
				this.menuItem.DropDown( delay, false, true );
		}

		/// <summary>
		/// Places the editor of an editor tool at the right of its caption.
		/// </summary>
		protected override void PositionChildElements()
		{
			MenuAgentBase agent = this.MenuAgent;
			if ( null == this.menuItem.Editor || null == agent )
			{
				this.ChildElements.Clear();
				return;
			}

			Rectangle content = this.ContentRect;
			int right = content.Right - agent.Metrics.PaddingAroundMenuitem - agent.Metrics.MenuitemArrowAreaWidth;
			int width = this.menuItem.Tool.WidthResolved;
			TextBoxToolUIElement.PositionEditorElement( this, this.menuItem.Tool, new Rectangle( right - width, content.Y + 2, width, Math.Max( 0, content.Height - 4 ) ) );
		}

		private int TextLeft( Rectangle imageRect )
		{
			return imageRect.Right + this.MenuAgent.Metrics.MenuitemImagePaddingLeftRight + this.MenuAgent.Metrics.MenuitemTextPaddingLeft;
		}

		#endregion Methods

		#region Drawing

		/// <summary>
		/// Resolves the menu item's appearance.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.menuItem.ResolveAppearance( ref appearance, ref requestedProps, this.menuItem.DrawAsActive );
		}

		/// <summary>
		/// Draws the separator, the item's back colour where it differs from the menu's and, when the item is active, its highlight.
		/// </summary>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{
			MenuAgentBase agent = this.MenuAgent;

			if ( agent == null )
				return;

			Graphics g = drawParams.Graphics;
			Rectangle rect = this.Rect;
			Rectangle content = this.ContentRect;
			bool xp = this.ToolbarsManager.IsXpOr2003Style;

			if ( content.Y > rect.Y )
			{
				Rectangle imageRect = agent.GetImageRect( this, false );
				int left = xp ? this.TextLeft( imageRect ) : rect.X + 1 + agent.Metrics.MenuitemSeparatorPaddingLeftRight2000;
				int right = rect.Right - 1 - agent.Metrics.MenuitemSeparatorPaddingLeftRight2000;
				int y = rect.Y + ( content.Y - rect.Y ) / 2;

				using ( Pen pen = new Pen( SystemColors.ControlDark ) )
					g.DrawLine( pen, left, y, right, y );

				if ( !xp )
				{
					using ( Pen pen = new Pen( SystemColors.ControlLightLight ) )
						g.DrawLine( pen, left, y + 1, right, y + 1 );
				}
			}

			int padding = agent.Metrics.PaddingAroundMenuitem;
			Rectangle highlight = new Rectangle( content.X + padding, content.Y, Math.Max( 0, content.Width - 2 * padding ), content.Height );

			if ( !this.menuItem.DrawAsActive )
			{
				AppearanceData menuAppearance = new AppearanceData();
				AppearancePropFlags flags = AppearancePropFlags.BackColor;
				agent.ResolveMenuAppearance( ref menuAppearance, ref flags );

				if ( drawParams.AppearanceData.BackColor != menuAppearance.BackColor )
					drawParams.DrawBackColor( highlight );
			}

			if ( !this.menuItem.DrawAsActive && !this.menuItem.IsBeingCustomized )
				return;

			if ( this.menuItem.DrawAsActive && ( this.Enabled || xp ) )
			{
				drawParams.DrawBackColor( highlight );

				if ( xp )
				{
					AppearanceData appearance = drawParams.AppearanceData;
					Color border = appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) ? appearance.BorderColor : XPItemColor.HighlightBorder;

					using ( Pen pen = new Pen( border ) )
						g.DrawRectangle( pen, highlight.X, highlight.Y, highlight.Width - 1, highlight.Height - 1 );
				}
			}

			if ( this.menuItem.IsBeingCustomized )
			{
				using ( Pen pen = new Pen( SystemColors.ControlText, 2 ) )
					g.DrawRectangle( pen, highlight.X + 1, highlight.Y + 1, highlight.Width - 2, highlight.Height - 2 );
			}
		}

		/// <summary>
		/// Nothing: menu items draw no background image.
		/// </summary>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
		}

		/// <summary>
		/// Draws the add/remove check column, the check mark and the image.
		/// </summary>
		protected override void DrawImage( ref UIElementDrawParams drawParams )
		{
			MenuAgentBase agent = this.MenuAgent;

			if ( agent == null )
				return;

			Rectangle imageRect = agent.GetImageRect( this, this.menuItem.DrawAsActive );
			Image image = null;

			if ( this.menuItem.DisplayImage )
			{
				AppearanceData appearance = drawParams.AppearanceData;
				image = appearance.GetImage( this.menuItem.ImageList != null ? this.menuItem.ImageList : agent.ImageList );
			}

			bool isChecked = this.menuItem.IsCheckedAsVisible;

			if ( agent.ShowAddRemoveCheckColumn )
			{
				if ( isChecked )
				{
					Size checkSize = this.ToolbarsManager.CheckMarkElementSize;
					Rectangle content = this.ContentRect;
					Rectangle checkRect = new Rectangle( imageRect.X - agent.Metrics.MenuitemImagePaddingLeftRight - checkSize.Width - 2,
						content.Y + ( content.Height - checkSize.Height ) / 2, checkSize.Width, checkSize.Height );
					checkRect.Inflate( -2, -2 );
					this.DrawCheck( ref drawParams, checkRect, null );
				}

				isChecked = false;
			}

			if ( isChecked )
			{
				Rectangle checkRect = imageRect;
				checkRect.Inflate( 2, 2 );
				this.DrawCheck( ref drawParams, checkRect, image );
				return;
			}

			if ( image != null )
				drawParams.DrawImage( image, imageRect, image.Width > imageRect.Width || image.Height > imageRect.Height, null );
		}

		private void DrawCheck( ref UIElementDrawParams drawParams, Rectangle rect, Image image )
		{
			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.BackColor | AppearancePropFlags.BorderColor;
			this.ToolbarsManager.ResolveMenuItemCheckMarkAppearance( this.MenuAgent.PopupTool as PopupMenuTool, ref appearance, ref flags, this.menuItem.DrawAsActive );

			Graphics g = drawParams.Graphics;
			Color back = appearance.HasPropertyBeenSet( AppearancePropFlags.BackColor ) ? appearance.BackColor : SystemColors.ControlLightLight;
			Color border = appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) ? appearance.BorderColor : SystemColors.ControlDark;

			using ( SolidBrush brush = new SolidBrush( back ) )
				g.FillRectangle( brush, rect );

			using ( Pen pen = new Pen( border ) )
				g.DrawRectangle( pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1 );

			Rectangle inner = rect;
			inner.Inflate( -2, -2 );

			if ( image != null )
			{
				drawParams.DrawImage( image, inner, image.Width > inner.Width || image.Height > inner.Height, null );
				return;
			}

			// the check glyph
			int size = Math.Min( 7, Math.Min( inner.Width, inner.Height ) );
			int x = inner.X + ( inner.Width - size ) / 2;
			int y = inner.Y + ( inner.Height - size ) / 2 + size / 2;
			Point[] check = new Point[] { new Point( x, y - 1 ), new Point( x + size / 3, y + size / 3 - 1 ), new Point( x + size, y - size / 2 - 1 ) };

			using ( Pen pen = new Pen( this.GetForeColor( drawParams.AppearanceData ), 2 ) )
				g.DrawLines( pen, check );
		}

		/// <summary>
		/// Draws the text, the shortcut and the submenu arrow.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			MenuAgentBase agent = this.MenuAgent;

			if ( agent == null )
				return;

			Rectangle content = this.ContentRect;
			Rectangle imageRect = agent.GetImageRect( this, false );
			int padding = agent.Metrics.PaddingAroundMenuitem;
			int arrowWidth = agent.Metrics.MenuitemArrowAreaWidth;
			int textLeft = this.TextLeft( imageRect );
			int right = content.Right - padding - arrowWidth;
			Rectangle textRect = new Rectangle( textLeft, content.Y, Math.Max( 0, right - textLeft ), content.Height );

			if ( this.menuItem.DisplayText )
				drawParams.DrawString( textRect, this.menuItem.Text, false );

			string shortcut = this.menuItem.ShortcutText;

			if ( shortcut != null && shortcut.Length > 0 )
				this.DrawRightAlignedText( ref drawParams, textRect, shortcut );

			if ( this.menuItem.IsPopup )
			{
				int size = 4;
				int x = content.Right - padding - arrowWidth / 2 - size / 2;
				int y = content.Y + content.Height / 2;
				Point[] arrow = new Point[] { new Point( x, y - size ), new Point( x + size, y ), new Point( x, y + size ) };

				using ( SolidBrush brush = new SolidBrush( this.GetForeColor( drawParams.AppearanceData ) ) )
					drawParams.Graphics.FillPolygon( brush, arrow );
			}
		}

		private Color GetForeColor( AppearanceData appearance )
		{
			if ( !this.Enabled )
				return appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColorDisabled ) ? appearance.ForeColorDisabled : SystemColors.GrayText;

			return appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) ? appearance.ForeColor : SystemColors.MenuText;
		}

		private void DrawRightAlignedText( ref UIElementDrawParams drawParams, Rectangle rect, string text )
		{
			AppearanceData appearance = drawParams.AppearanceData;
			Control control = this.Control;
			Font baseFont = control != null ? control.Font : Control.DefaultFont;
			Font font = appearance.CreateFont( baseFont );

			using ( StringFormat format = new StringFormat( StringFormatFlags.NoWrap ) )
			using ( SolidBrush brush = new SolidBrush( this.GetForeColor( appearance ) ) )
			{
				format.Alignment = StringAlignment.Far;
				format.LineAlignment = StringAlignment.Center;
				drawParams.Graphics.DrawString( text, font != null ? font : baseFont, brush, rect, format );
			}

			if ( font != null )
				font.Dispose();
		}

		#endregion Drawing

		#region Mouse

		/// <summary>
		/// Activates the item when the mouse moves in below its separator band, deactivates it when the mouse moves onto the band.
		/// </summary>
		protected override void OnMouseMove( MouseEventArgs e )
		{
			base.OnMouseMove( e );

			bool inContent = this.ContentRect.Contains( e.Location );

			if ( inContent == this.mouseInContent )
				return;

			this.mouseInContent = inContent;

			if ( inContent )
				this.OnMouseEnterContent();
			else
				this.OnMouseLeaveContent();
		}

		/// <summary>
		/// Deactivates the item when the mouse leaves it from below its separator band.
		/// </summary>
		protected override void OnMouseLeave()
		{
			base.OnMouseLeave();

			if ( this.mouseInContent )
			{
				this.mouseInContent = false;
				this.OnMouseLeaveContent();
			}
		}

		// Activates the item and schedules its submenu to open.
		private void OnMouseEnterContent()
		{
			if ( this.MenuAgent == null || !this.MenuAgent.IsOpen || this.ToolbarsManager == null || this.ToolbarsManager.Customizing || !this.menuItem.CanActivate )
				return;

			this.menuItem.Activate();

			if ( this.menuItem.IsPopup && this.menuItem.Enabled && !this.menuItem.IsOpen )
				this.menuItem.DropDown( true, false, true );
		}

		// Deactivates the item unless its submenu is open or a tool is being edited.
		private void OnMouseLeaveContent()
		{
			MenuAgentBase agent = this.MenuAgent;

			if ( agent == null || !agent.IsOpen || this.ToolbarsManager == null || this.ToolbarsManager.Customizing || this.ToolbarsManager.ToolBeingEdited != null )
				return;

			if ( agent.ActiveMenuItem == this.menuItem && !( this.menuItem.IsPopup && this.menuItem.IsOpen ) )
				this.menuItem.Deactivate();
		}

		/// <summary>
		/// Opens the submenu of a popup item at once; other items wait for the click.
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( this.ToolbarsManager == null || this.ToolbarsManager.Customizing )
				return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			// the separator band takes no press
			if ( !this.ContentRect.Contains( e.Location ) )
				return true;

			if ( this.menuItem.IsPopup )
			{
				if ( e.Button == MouseButtons.Left && this.menuItem.Enabled && !this.menuItem.IsOpen )
				{
					this.MenuAgent.ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest();
					this.menuItem.DropDown( false, false, true );
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Runs the item: closes the menus and clicks its tool.
		/// </summary>
		protected override void OnClick()
		{
			if ( this.MenuAgent == null || !this.MenuAgent.IsOpen || this.ToolbarsManager == null || this.ToolbarsManager.Customizing )
				return;

			if ( !this.menuItem.Enabled || this.menuItem.IsPopup || !this.mouseInContent )
				return;

			// a click on an editor tool edits it
			EmbeddableEditorBase editor = this.menuItem.Editor;
			if ( null != editor )
			{
				if ( !editor.IsInEditMode && this.ChildElements.Count > 0 )
					editor.EnterEditMode( this.ChildElements[0] as EmbeddableUIElementBase );
				return;
			}

			this.menuItem.ProcessEnterKey();
		}

		#endregion Mouse
	}

	#endregion PopupMenuItemUIElement
}
