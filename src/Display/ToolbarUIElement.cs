/*
 * Lays out and draws one toolbar's element and its children. PositionChildElements saves the
 * current children and clears them and the separator list. It then hands off to a docked or a
 * floating layout, which reuses matching old elements through AddToolElement and records separator
 * lines that DrawForeground paints later. Docked layout works along one axis, and Map turns its
 * along/cross values into a rectangle for horizontal or vertical toolbars, while floating layout
 * walks the rows computed by the toolbar's metrics. Pressing the grab handle starts a drag that
 * MouseDragTracker polls on one shared timer until the left button is released, and a double click
 * docks or floats the toolbar.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ToolbarUIElement

	/// <summary>
	/// The element of one toolbar: lays out its grab handle, its visible tools (in a row, a column when docked left or right, or in rows when floating) and its quick customize button.
	/// </summary>
	public class ToolbarUIElement : UIElement
	{
		/// <summary>
		/// Separator lines from the last layout, each a rectangle with zero width (a vertical line)
		/// or zero height (a horizontal line). They are cleared and refilled by every
		/// PositionChildElements and read by DrawForeground.
		/// </summary>
		private ArrayList separators = new ArrayList();

		internal ToolbarUIElement( UIElement parent, UltraToolbar toolbar ) : base( parent )
		{
			this.PrimaryContext = toolbar;
		}

		#region Properties

		/// <summary>
		/// The toolbar the element displays.
		/// </summary>
		public UltraToolbar Toolbar
		{
			get { return this.PrimaryContext as UltraToolbar; }
		}

		/// <summary>
		/// The docked border style of the toolbar (none when floating).
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				UltraToolbar toolbar = this.Toolbar;
				// A toolbar with no border is also treated as floating here, so only docked
				// toolbars take the resolved docked border style.
				if ( null == toolbar || DockedPosition.Floating == toolbar.DockedPosition )
					return UIElementBorderStyle.None;

				return toolbar.SettingsResolved.BorderStyleDockedResolved;
			}
		}

		#endregion // Properties

		#region Public methods

		/// <summary>
		/// Returns the offset of the screen cursor from the origin of the toolbar (its window when floating), used while the toolbar is dragged.
		/// </summary>
		public static Point GetToolbarDragOffset( UltraToolbar toolbar, ToolbarUIElement toolbarElement, Point point )
		{
			// The offset is cursor minus origin: with the cursor at (500, 300) and the origin at
			// (480, 290) it is (20, 10). If a floating toolbar has no window, the origin stays at
			// the cursor and the offset is (0, 0).
			Point cursor = Control.MousePosition;
			Point origin = cursor;

			if ( null != toolbar && null != toolbar.ToolbarsManager && DockedPosition.Floating == toolbar.DockedPosition )
			{
				FloatingToolbarWindowBase window = toolbar.ToolbarsManager.GetFloatingWindow( toolbar );
				if ( null != window )
					origin = window.Location;
			}
			else if ( null != toolbarElement && null != toolbarElement.Control )
				origin = toolbarElement.Control.PointToScreen( toolbarElement.Rect.Location );

			return new Point( cursor.X - origin.X, cursor.Y - origin.Y );
		}

		/// <summary>
		/// Docks a floating toolbar back to where it was last docked, or floats a docked toolbar when the double click was on its grab handle.
		/// </summary>
		public void ProcessDoubleClick()
		{
			UltraToolbar toolbar = this.Toolbar;
			// Locked toolbars, or a toolbar with no manager, ignore double clicks entirely.
			if ( null == toolbar || null == toolbar.ToolbarsManager || toolbar.ToolbarsManager.LockToolbars )
				return;

			if ( DockedPosition.Floating == toolbar.DockedPosition )
			{
				toolbar.RestoreLastDockedPosition();
				return;
			}

			Control control = this.Control;
			if ( null == control )
				return;

			// For a docked toolbar the cursor is hit-tested again, so that only a double click on
			// the grab handle floats it and double clicks on tools are left alone.
			UIElement element = this.ElementFromPoint( control.PointToClient( Control.MousePosition ) );
			if ( element is GrabHandleUIElement && toolbar.SettingsResolved.AllowFloatingResolved )
			{
				// The active tool is cleared before the toolbar leaves its dock.
				toolbar.ToolbarsManager.InternalSetActiveTool( (ToolBase)null, false, true );
				toolbar.DockedPosition = DockedPosition.Floating;
			}
		}

		#endregion // Public methods

		#region Base class overrides

		/// <summary>
		/// Resolves the toolbar appearance.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraToolbar toolbar = this.Toolbar;
			if ( null != toolbar && null != toolbar.ToolbarsManager )
				toolbar.ToolbarsManager.ResolveToolbarAppearance( toolbar, ref appearance, ref requestedProps );
		}

		/// <summary>
		/// Double clicking the toolbar docks or floats it.
		/// </summary>
		protected override void OnDoubleClick( bool adjustableArea )
		{
			this.ProcessDoubleClick();
		}

		/// <summary>
		/// Draws the separators between tool groups.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			UltraToolbar toolbar = this.Toolbar;
			if ( null == toolbar || null == toolbar.ToolbarsManager )
				return;

			bool office2000 = ToolbarStyle.Office2000 == toolbar.ToolbarsManager.Style;

			// Each stored rectangle is drawn from its top-left to its bottom-right corner, which
			// for a zero-width or zero-height rectangle is a straight line.
			foreach ( Rectangle line in this.separators )
			{
				using ( Pen dark = new Pen( office2000 ? SystemColors.ControlDark : SystemColors.ControlDark ) )
					drawParams.Graphics.DrawLine( dark, line.Left, line.Top, line.Right, line.Bottom );

				if ( office2000 )
				{
					// The highlight runs one pixel beside the dark line: to its right for a
					// vertical line (zero width), below it for a horizontal one.
					Point offset = line.Width == 0 ? new Point( 1, 0 ) : new Point( 0, 1 );
					drawParams.Graphics.DrawLine( SystemPens.ControlLightLight, line.Left + offset.X, line.Top + offset.Y, line.Right + offset.X, line.Bottom + offset.Y );
				}
			}
		}

		/// <summary>
		/// Creates (or re-uses) and positions the elements of the grab handle, the tools and the quick customize button.
		/// </summary>
		protected override void PositionChildElements()
		{
			// The current children are copied before the list is cleared, so the layout methods
			// can find and reuse the elements for the grab handle, the tools and the empty
			// placeholder.
			UIElement[] oldElements = new UIElement[this.ChildElements.Count];
			for ( int i = 0; i < oldElements.Length; i++ )
				oldElements[i] = this.ChildElements[i];

			this.ChildElements.Clear();
			this.separators.Clear();

			UltraToolbar toolbar = this.Toolbar;
			// With no toolbar or manager the element is left with no children and no separators.
			if ( null == toolbar || null == toolbar.ToolbarsManager )
				return;

			Rectangle inner = this.RectInsideBorders;
			bool vertical = toolbar.IsVertical;

			if ( DockedPosition.Floating == toolbar.DockedPosition )
				this.PositionFloatingTools( toolbar, oldElements, inner );
			else
				this.PositionDockedTools( toolbar, oldElements, inner, vertical );
		}

		#endregion // Base class overrides

		#region Private methods

		private void PositionDockedTools( UltraToolbar toolbar, UIElement[] oldElements, Rectangle inner, bool vertical )
		{
			UltraToolbarsManager manager = toolbar.ToolbarsManager;
			ToolbarSettingsResolved settings = toolbar.SettingsResolved;

			// Lengths are split into "along" (the direction tools are laid out) and "cross". A
			// vertical toolbar runs along Y, so each rectangle is built through Map with the same
			// arithmetic in both orientations.
			int alongStart = vertical ? inner.Top : inner.Left;
			int alongLength = vertical ? inner.Height : inner.Width;
			int crossStart = vertical ? inner.Left : inner.Top;
			int crossLength = vertical ? inner.Width : inner.Height;

			int cross = crossStart + settings.PaddingTopResolved;
			// Thickness is the cross size left after the top and bottom padding, kept at no less
			// than one pixel; with a cross length of 22 and padding 2 and 2 it is 18.
			int thickness = Math.Max( 1, crossLength - settings.PaddingTopResolved - settings.PaddingBottomResolved );
			int pos = alongStart + settings.PaddingLeftResolved;
			// `end` is where tool space stops along the axis. With a width of 200 from Left 0 and
			// a right padding of 2 it is 198, before the quick customize width is taken away.
			int end = alongStart + alongLength - settings.PaddingRightResolved;

			if ( ToolbarStyle.Office2000 == manager.Style )
				pos++;

			int grabHandleWidth = toolbar.GrabHandleWidth;
			if ( grabHandleWidth > 0 )
			{
				GrabHandleUIElement grabHandle = null;
				foreach ( UIElement old in oldElements )
				{
					grabHandle = old as GrabHandleUIElement;
					if ( null != grabHandle )
						break;
				}

				if ( null == grabHandle )
					grabHandle = new GrabHandleUIElement( this, toolbar );

				// The grab handle spans the full cross length from crossStart and ignores the top
				// and bottom padding, unlike the tools.
				grabHandle.Rect = Map( vertical, pos, crossStart, grabHandleWidth, crossLength );
				this.ChildElements.Add( grabHandle );
				pos += grabHandleWidth + UltraToolbar.GRABHANDLE_PADDING_AFTER;
			}

			int quickCustomizeWidth = toolbar.QuickCustomizeToolWidth;
			// Room for the quick customize button is reserved before any tool is placed. The
			// button itself is added last, at the far edge of the inner rectangle.
			if ( quickCustomizeWidth > 0 )
				end -= quickCustomizeWidth;

			if ( toolbar.ShowSystemMenu )
			{
				Size size = toolbar.SystemMenuToolSize;
				this.AddToolElement( manager.SystemMenu, oldElements, Map( vertical, pos, cross, size.Width, thickness ), vertical );
				pos += size.Width;
			}

			ArrayList systemTools = new ArrayList();
			// The window buttons are collected only when a close tool exists, in the order
			// minimize, restore, close.
			if ( null != toolbar.CloseWindowTool )
			{
				if ( null != toolbar.MinimizeWindowTool )
					systemTools.Add( toolbar.MinimizeWindowTool );
				if ( null != toolbar.RestoreWindowTool )
					systemTools.Add( toolbar.RestoreWindowTool );
				systemTools.Add( toolbar.CloseWindowTool );
			}

			bool hasTools = false;
			int spacing = settings.ToolSpacingResolved;

			foreach ( ToolBase tool in toolbar.Tools )
			{
				if ( !tool.VisibleResolved )
					continue;

				if ( hasTools )
				{
					// Between visible tools the gap is either a group separator, with its line
					// centred in the separator width, or the plain tool spacing. The very first
					// visible tool gets neither.
					if ( tool.IsFirstInGroupResolved )
					{
						int middle = pos + UltraToolbar.VERTICAL_SEPARATOR_WIDTH / 2;
						// The separator line is inset two pixels at each end of the cross
						// thickness and clamped to a length of zero.
						this.separators.Add( Map( vertical, middle, cross + 2, 0, Math.Max( 0, thickness - 4 ) ) );
						pos += UltraToolbar.VERTICAL_SEPARATOR_WIDTH;
					}
					else
						pos += spacing;
				}

				int width = tool.WidthResolved;
				this.AddToolElement( tool, oldElements, Map( vertical, pos, cross, width, thickness ), vertical );
				pos += width;
				hasTools = true;
			}

			// An empty toolbar gets a placeholder only while customizing, so a tool can be dropped
			// on it. It fills the space to `end` but is never narrower than the default tool
			// width.
			if ( !hasTools && manager.Customizing )
			{
				EmptyToolbarUIElement empty = null;
				foreach ( UIElement old in oldElements )
				{
					empty = old as EmptyToolbarUIElement;
					if ( null != empty )
						break;
				}

				if ( null == empty )
					empty = new EmptyToolbarUIElement( this, toolbar );

				empty.Rect = Map( vertical, pos, cross, Math.Max( ToolBase.DEFAULT_TOOL_WIDTH, end - pos ), thickness );
				this.ChildElements.Add( empty );
			}

			if ( systemTools.Count > 0 )
			{
				// The extra padding is counted once in the total width and added back to the
				// start. With sizes 16, 16 and 16 and enough room, the start is end - 48 and the
				// block ends exactly at `end`; when tools already reach past that point, the block
				// starts at pos plus the padding.
				int systemWidth = UltraToolbar.CloseButtonExtraPadding;
				Size[] sizes = new Size[systemTools.Count];
				for ( int i = 0; i < sizes.Length; i++ )
				{
					sizes[i] = ( (ToolBase)systemTools[i] ).CalculateLogicalSizeOfToolInstance();
					systemWidth += sizes[i].Width;
				}

				int systemPos = Math.Max( pos, end - systemWidth ) + UltraToolbar.CloseButtonExtraPadding;
				for ( int i = 0; i < sizes.Length; i++ )
				{
					// Each window button is no taller than the thickness and is centred across it:
					// a thickness of 18 and a height of 16 shift it down by (18 - 16) / 2 = 1.
					int height = Math.Min( thickness, sizes[i].Height );
					this.AddToolElement( (ToolBase)systemTools[i], oldElements, Map( vertical, systemPos, cross + ( thickness - height ) / 2, sizes[i].Width, height ), vertical );
					systemPos += sizes[i].Width;
				}
			}

			if ( quickCustomizeWidth > 0 )
			{
				// The quick customize button is anchored to the inner rectangle's bottom
				// (vertical) or right edge. Like the grab handle, it spans the full cross length.
				int qcStart = vertical ? inner.Bottom - quickCustomizeWidth : inner.Right - quickCustomizeWidth;
				this.AddToolElement( toolbar.QuickCustomizeTool, oldElements, Map( vertical, qcStart, crossStart, quickCustomizeWidth, crossLength ), vertical );
			}
		}

		private void PositionFloatingTools( UltraToolbar toolbar, UIElement[] oldElements, Rectangle inner )
		{
			ToolbarSettingsResolved settings = toolbar.SettingsResolved;
			// The rows and their sizes come from the toolbar metrics for its floating size, so
			// this method only places what the metrics already grouped into rows.
			UltraToolbar.ToolbarMetrics metrics = toolbar.GetMetrics( toolbar.FloatingSize, Size.Empty );
			UltraToolbar.ToolbarToolRow[] rows = metrics.GetToolRows();

			// The main menu bar uses no vertical padding, so its tools take the full row height.
			int padding = toolbar.IsMainMenuBar ? 0 : settings.PaddingTopResolved + settings.PaddingBottomResolved;
			int spacing = settings.ToolSpacingResolved;
			int y = inner.Top + settings.PaddingTopResolved;

			for ( int r = 0; r < rows.Length; r++ )
			{
				UltraToolbar.ToolbarToolRow row = rows[r];

				// A row that asks for it gets a horizontal separator line above it, inset two
				// pixels at each side, and the rows below shift down by the separator height.
				if ( row.NeedsHorizontalSeparator )
				{
					int middle = y + UltraToolbar.HORIZONTAL_SEPARATOR_HEIGHT / 2;
					this.separators.Add( new Rectangle( inner.Left + 2, middle, Math.Max( 0, inner.Width - 4 ), 0 ) );
					y += UltraToolbar.HORIZONTAL_SEPARATOR_HEIGHT;
				}

				int rowHeight = row.Size.Height;
				// Tools are centred vertically in their row: a row height of 24 with padding 4
				// gives a tool height of 20 and an offset of 2.
				int toolHeight = Math.Max( 1, rowHeight - padding );
				int x = inner.Left + settings.PaddingLeftResolved;
				bool first = true;

				foreach ( ToolBase tool in row.GetTools() )
				{
					// Only a tool that starts a group after another tool in the same row gets a
					// vertical separator; a group starting a new row does not.
					if ( !first && tool.IsFirstInGroupResolved )
					{
						this.separators.Add( new Rectangle( x + UltraToolbar.VERTICAL_SEPARATOR_WIDTH / 2, y + 2, 0, Math.Max( 0, toolHeight - 4 ) ) );
						x += UltraToolbar.VERTICAL_SEPARATOR_WIDTH;
					}

					int width = GetToolExtent( toolbar, tool );
					this.AddToolElement( tool, oldElements, new Rectangle( x, y + ( rowHeight - toolHeight ) / 2, width, toolHeight ), false );
					x += width + spacing;
					first = false;
				}

				y += rowHeight;
			}

			// Unlike the docked layout, this placeholder is always newly created and covers the
			// whole inner rectangle.
			if ( 0 == this.ChildElements.Count && toolbar.ToolbarsManager.Customizing )
			{
				EmptyToolbarUIElement empty = new EmptyToolbarUIElement( this, toolbar );
				empty.Rect = inner;
				this.ChildElements.Add( empty );
			}
		}

		private static int GetToolExtent( UltraToolbar toolbar, ToolBase tool )
		{
			// The quick customize tool is at least as wide as the toolbar's quick customize width.
			// System window and menu tools use their own logical size, and every other tool uses
			// its resolved width.
			if ( tool is QuickCustomizeTool )
				return Math.Max( toolbar.QuickCustomizeToolWidth, tool.CalculateLogicalSizeOfToolInstance().Width );

			if ( tool is SystemActionTool || tool is SystemMenuTool )
				return tool.CalculateLogicalSizeOfToolInstance().Width;

			return tool.WidthResolved;
		}

		private void AddToolElement( ToolBase tool, UIElement[] oldElements, Rectangle rect, bool vertical )
		{
			if ( null == tool )
				return;

			// An old element is reused only when its context is this tool. Placeholders are
			// skipped even if their context matched.
			UIElement previous = null;
			foreach ( UIElement old in oldElements )
			{
				if ( old.PrimaryContext == tool && !( old is EmptyToolbarUIElement ) )
				{
					previous = old;
					break;
				}
			}

			// The tool builds or updates its element for the orientation, given its current active
			// and pressed state. A null result leaves the tool out of the layout.
			UIElement element = vertical
				? tool.GetVerticalToolbarUIElement( this, previous, tool.DrawAsActive, tool.IsPressed )
				: tool.GetToolbarUIElement( this, previous, tool.DrawAsActive, tool.IsPressed );

			if ( null == element )
				return;

			element.Rect = rect;
			// A reused element's children are marked dirty so they are laid out again for the new
			// rectangle.
			element.DirtyChildElements( false );
			this.ChildElements.Add( element );
		}

		private static Rectangle Map( bool vertical, int along, int cross, int alongLength, int crossLength )
		{
			// Along and cross swap roles for vertical toolbars: Map(true, 10, 3, 20, 16) gives
			// Rectangle(3, 10, 16, 20), and Map(false, 10, 3, 20, 16) gives Rectangle(10, 3, 20,
			// 16).
			if ( vertical )
				return new Rectangle( cross, along, crossLength, alongLength );

			return new Rectangle( along, cross, alongLength, crossLength );
		}

		#endregion // Private methods
	}

	#endregion // ToolbarUIElement

	#region GrabHandleUIElement

	/// <summary>
	/// The grab handle at the start of a docked toolbar; pressing it starts dragging the toolbar.
	/// </summary>
	public class GrabHandleUIElement : UIElement
	{
		internal GrabHandleUIElement( UIElement parent, UltraToolbar toolbar ) : base( parent )
		{
			this.PrimaryContext = toolbar;
		}

		/// <summary>
		/// The toolbar the grab handle belongs to.
		/// </summary>
		public UltraToolbar Toolbar
		{
			get { return this.PrimaryContext as UltraToolbar; }
		}

		/// <summary>
		/// The four-way move cursor.
		/// </summary>
		public override Cursor Cursor
		{
			get { return Cursors.SizeAll; }
		}

		/// <summary>
		/// Starts dragging the toolbar (a double click floats it).
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			UltraToolbar toolbar = this.Toolbar;
			// Only left-button presses are handled. Other buttons, customize mode and design mode
			// return false and are not handled here.
			if ( null == toolbar || null == toolbar.ToolbarsManager || MouseButtons.Left != e.Button )
				return false;

			UltraToolbarsManager manager = toolbar.ToolbarsManager;
			if ( manager.Customizing || manager.IsDesignMode )
				return false;

			ToolbarUIElement toolbarElement = this.Parent as ToolbarUIElement;

			// The second press of a double click goes to the parent toolbar element's dock/float
			// logic instead of starting another drag.
			if ( e.Clicks > 1 )
			{
				if ( null != toolbarElement )
					toolbarElement.ProcessDoubleClick();
				return true;
			}

			manager.OnDragToolbarBegin( toolbar, ToolbarUIElement.GetToolbarDragOffset( toolbar, toolbarElement, e.Location ) );
			// After the manager records the drag start and offset, the tracker polls the mouse. It
			// keeps calling the manager's move handler while the manager still reports this
			// toolbar as dragged, and calls the end handler when the left button is released.
			MouseDragTracker.Start( delegate { return manager.IsToolbarBeingDragged( toolbar ); }, manager.OnDragToolbarMove, manager.OnDragToolbarEnd );
			return true;
		}

		/// <summary>
		/// Draws the grip.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			UltraToolbar toolbar = this.Toolbar;
			if ( null == toolbar || null == toolbar.ToolbarsManager )
				return;

			Rectangle r = this.Rect;
			bool vertical = toolbar.IsVertical;
			Graphics g = drawParams.Graphics;

			if ( ToolbarStyle.Office2000 == toolbar.ToolbarsManager.Style )
			{
				// The style tested here gets a single raised bar three pixels thick, inset from
				// the edges.
				Rectangle bar = vertical
					? new Rectangle( r.Left + 2, r.Top + 1, r.Width - 4, 3 )
					: new Rectangle( r.Left + 1, r.Top + 2, 3, r.Height - 4 );
				ControlPaint.DrawBorder3D( g, bar, Border3DStyle.RaisedInner );
				return;
			}

			// Other styles get a row of dots every four pixels along the handle: a length of 22
			// gives (22 - 4) / 4 = 4 dots, at offsets 3, 7, 11 and 15.
			int count = Math.Max( 0, ( ( vertical ? r.Width : r.Height ) - 4 ) / 4 );
			for ( int i = 0; i < count; i++ )
			{
				int along = ( vertical ? r.Left : r.Top ) + 3 + i * 4;
				int cross = ( vertical ? r.Top : r.Left ) + 1;
				Rectangle dot = vertical ? new Rectangle( along, cross, 2, 2 ) : new Rectangle( cross, along, 2, 2 );

				// The light square, shifted one pixel down and right, is painted first, and the
				// dark square covers most of it, leaving a highlight edge.
				g.FillRectangle( SystemBrushes.ControlLightLight, dot.X + 1, dot.Y + 1, 2, 2 );
				g.FillRectangle( SystemBrushes.ControlDark, dot );
			}
		}
	}

	#endregion // GrabHandleUIElement

	#region QuickCustomizeToolUIElement

	/// <summary>
	/// The quick customize button at the end of a docked toolbar: drops down the add/remove buttons menu and lists the tools that did not fit.
	/// </summary>
	public class QuickCustomizeToolUIElement : ToolUIElement
	{
		internal QuickCustomizeToolUIElement( UIElement parent, UltraToolbar toolbar ) : base( parent, toolbar.QuickCustomizeTool )
		{
		}

		internal void InitializeElement( UltraToolbar toolbar )
		{
			this.InitializeElement( toolbar.QuickCustomizeTool );
		}

		/// <summary>
		/// Raised borders while hot-tracked or open.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				PopupToolBase tool = this.Tool as PopupToolBase;
				// While its menu is open the button keeps a solid border; otherwise the base
				// element decides.
				if ( null != tool && tool.IsOpen )
					return UIElementBorderStyle.Solid;

				return base.BorderStyle;
			}
		}

		/// <summary>
		/// Resolves the appearance, drawn as pressed while the menu is open.
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			PopupToolBase tool = this.Tool as PopupToolBase;
			// The open state of the menu is passed where the pressed state goes, so the button
			// resolves as pressed while the menu is dropped down.
			this.Tool.ResolveAppearance( ref appearance, ref requestedProps, this.Tool.DrawAsActive, null != tool && tool.IsOpen );
		}

		/// <summary>
		/// Drops down (or closes) the quick customize menu.
		/// </summary>
		protected override bool OnMouseDown( MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			if ( MouseButtons.Left != e.Button || this.ToolbarsManager.Customizing )
				return false;

			PopupToolUIElement.DropDownPopupTool( this.Tool, false );
			return true;
		}

		/// <summary>
		/// Draws the button glyph: a down arrow, with a chevron above it when tools were bumped.
		/// </summary>
		protected override void DrawForeground( ref UIElementDrawParams drawParams )
		{
			QuickCustomizeTool tool = this.Tool as QuickCustomizeTool;
			if ( null == tool )
				return;

			UltraToolbar toolbar = tool.Toolbar;
			bool vertical = null != toolbar && toolbar.IsVertical;
			Rectangle r = this.RectInsideBorders;

			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.ForeColor;
			this.InitAppearance( ref appearance, ref flags );
			// Without a resolved fore color the glyph falls back to the system control text color.
			Color color = appearance.HasPropertyBeenSet( AppearancePropFlags.ForeColor ) ? appearance.ForeColor : SystemColors.ControlText;

			using ( Brush brush = new SolidBrush( color ) )
			using ( Pen pen = new Pen( color ) )
			{
				Graphics g = drawParams.Graphics;

				// On a vertical toolbar the triangle points right at the left edge and the chevron
				// sits at the right. On a horizontal one the triangle points down near the bottom
				// and the chevron sits at the top, centred.
				if ( vertical )
				{
					int x = r.Left + 3;
					int y = r.Top + r.Height / 2;
					g.FillPolygon( brush, new Point[] { new Point( x, y - 3 ), new Point( x + 3, y ), new Point( x, y + 3 ) } );

					if ( null != toolbar && toolbar.ToolsHaveBeenBumped )
						DrawChevron( g, pen, r.Right - 7, r.Top + r.Height / 2 - 3, true );
				}
				else
				{
					int x = r.Left + r.Width / 2;
					int y = r.Bottom - 6;
					g.FillPolygon( brush, new Point[] { new Point( x - 3, y ), new Point( x + 3, y ), new Point( x, y + 3 ) } );

					if ( null != toolbar && toolbar.ToolsHaveBeenBumped )
						DrawChevron( g, pen, r.Left + r.Width / 2 - 3, r.Top + 3, false );
				}
			}
		}

		private static void DrawChevron( Graphics g, Pen pen, int x, int y, bool vertical )
		{
			// Two arrowheads are drawn four pixels apart. The vertical form points down and the
			// horizontal form points right.
			for ( int i = 0; i < 2; i++ )
			{
				int offset = i * 4;
				if ( vertical )
				{
					g.DrawLine( pen, x, y + offset, x + 2, y + offset + 2 );
					g.DrawLine( pen, x + 2, y + offset + 2, x + 4, y + offset );
				}
				else
				{
					g.DrawLine( pen, x + offset, y, x + offset + 2, y + 2 );
					g.DrawLine( pen, x + offset + 2, y + 2, x + offset, y + 4 );
				}
			}
		}
	}

	#endregion // QuickCustomizeToolUIElement

	#region EmptyToolbarUIElement

	// Stands in for the tools of an empty toolbar so a tool can be dropped on it while customizing.
	internal class EmptyToolbarUIElement : UIElement, IProvideToolCustomizeInfo
	{
		internal EmptyToolbarUIElement( UIElement parent, UltraToolbar toolbar ) : base( parent )
		{
			this.PrimaryContext = toolbar;
		}

		/// <summary>
		/// False: the position is not on a popup menu.
		/// </summary>
		public bool OwnerIsMenu
		{
			get { return false; }
		}

		/// <summary>
		/// True: the position is on a toolbar.
		/// </summary>
		public bool OwnerIsToolbar
		{
			get { return true; }
		}

		/// <summary>
		/// Null: no popup menu owns the position.
		/// </summary>
		public PopupMenuTool OwningMenu
		{
			get { return null; }
		}

		/// <summary>
		/// The empty toolbar.
		/// </summary>
		public UltraToolbar OwningToolbar
		{
			// The toolbar the placeholder was created for is the drop target when a tool is
			// dropped on the empty toolbar.
			get { return this.PrimaryContext as UltraToolbar; }
		}

		/// <summary>
		/// This element.
		/// </summary>
		public UIElement UIElement
		{
			get { return this; }
		}
	}

	#endregion // EmptyToolbarUIElement

	#region MouseDragTracker

	// Follows the mouse while a toolbar or a torn away menu is dragged (whatever control has the capture) and ends the drag on release.
	internal static class MouseDragTracker
	{
		/// <summary>
		/// All drag state is static, so only one drag is tracked at a time. A second Start replaces
		/// the callbacks of any drag still in progress.
		/// </summary>
		private static Timer timer;
		private static Func<bool> isDragging;
		private static Action move;
		private static Action end;

		internal static void Start( Func<bool> dragInProgress, Action onMove, Action onEnd )
		{
			isDragging = dragInProgress;
			move = onMove;
			end = onEnd;

			// The timer is created once and reused, ticking every 15 milliseconds while started.
			if ( null == timer )
			{
				timer = new Timer();
				timer.Interval = 15;
				timer.Tick += new EventHandler( OnTick );
			}

			timer.Start();
		}

		internal static void Stop()
		{
			if ( null != timer )
				timer.Stop();

			isDragging = null;
			move = null;
			end = null;
		}

		private static void OnTick( object sender, EventArgs e )
		{
			// If the drag is no longer in progress, tracking stops without calling the end
			// callback.
			if ( null == isDragging || !isDragging() )
			{
				Stop();
				return;
			}

			// The global mouse button state is read, so release is detected whichever control has
			// the capture.
			if ( MouseButtons.Left != ( Control.MouseButtons & MouseButtons.Left ) )
			{
				// The end callback is copied first because Stop clears the fields before it runs.
				Action onEnd = end;
				Stop();
				onEnd();
				return;
			}

			move();
		}
	}

	#endregion // MouseDragTracker
}
