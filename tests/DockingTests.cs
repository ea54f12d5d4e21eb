/*
 * Tests that dock, float and resize toolbars of the example form by raising synthetic mouse events
 * on dock areas and floating windows through UiHelper.Raise. Drag performs a press, a move and a
 * release at a screen point, and FindElement and ShowsTool search element and control trees to
 * locate grab handles, captions and shown tools. The checks cover the docked position and row, the
 * order of ToolbarModified change types, the floating window's bounds and title, and where an
 * overflowing or dropped tool ends up.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class DockingTests
	{
		/// <summary>
		/// Depth-first, parent before children, returning the first match or null.
		/// </summary>
		private static UIElement FindElement( UIElement element, System.Predicate<UIElement> match )
		{
			if ( match( element ) )
				return element;

			foreach ( UIElement child in element.ChildElements )
			{
				UIElement found = FindElement( child, match );
				if ( found != null )
					return found;
			}

			return null;
		}

		private static bool ShowsTool( Control control, string key )
		{
			UltraToolbarsDockArea area = control as UltraToolbarsDockArea;
			// Only dock areas are searched for an element whose primary context is the tool with
			// the key; other controls are only recursed into.
			if ( area != null && FindElement( area.ControlElement, e => e.PrimaryContext is ToolBase && ( (ToolBase)e.PrimaryContext ).Key == key ) != null )
				return true;

			foreach ( Control child in control.Controls )
			{
				if ( ShowsTool( child, key ) )
					return true;
			}

			return false;
		}

		// Presses at a point of the control, moves the cursor to the screen point and releases, as a user drags.
		private static void Drag( Control control, Point from, Point toScreen, int clicks = 1 )
		{
			// Both the cursor and the event carry the point, so code that reads either one sees
			// the same spot.
			Cursor.Position = control.PointToScreen( from );
			UiHelper.Raise( control, "OnMouseDown", new MouseEventArgs( MouseButtons.Left, clicks, from.X, from.Y, 0 ) );
			Cursor.Position = toScreen;
			Point to = control.PointToClient( toScreen );
			UiHelper.Raise( control, "OnMouseMove", new MouseEventArgs( MouseButtons.Left, 0, to.X, to.Y, 0 ) );
			UiHelper.Raise( control, "OnMouseMove", new MouseEventArgs( MouseButtons.Left, 0, to.X, to.Y, 0 ) );
			UiHelper.Raise( control, "OnMouseUp", new MouseEventArgs( MouseButtons.Left, 1, to.X, to.Y, 0 ) );
			UiHelper.Pump();
		}

		private static Point Middle( Rectangle rect )
		{
			// For example Rectangle(10, 20, 30, 41) gives (10 + 15, 20 + 20) = (25, 40), as
			// integer division rounds down.
			return new Point( rect.X + rect.Width / 2, rect.Y + rect.Height / 2 );
		}

		[Fact]
		public void DraggingTheGrabHandleDocksLeftFloatsAndTheCaptionDoubleClickDocksBack()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				UltraToolbar standard = manager.Toolbars[ "Standard" ];
				List<ToolbarChangeType> changes = new List<ToolbarChangeType>();
				manager.ToolbarModified += delegate( object sender, ToolbarModifiedEventArgs e ) { changes.Add( e.ChangeType ); };

				Control top = standard.Tools[ "New" ].UIElement.Control;
				// The top dock area holds more than one toolbar, so the grab handle is matched by
				// its context being Standard.
				UIElement grab = FindElement( ( (UltraToolbarsDockArea)top ).ControlElement, e => e is GrabHandleUIElement && e.PrimaryContext == standard );
				// Dropped 3 pixels in from the form's left edge, 250 pixels down.
				Drag( top, Middle( grab.Rect ), form.PointToScreen( new Point( 3, 250 ) ) );

				Assert.Equal( DockedPosition.Left, standard.DockedPosition );
				Assert.Equal( 0, standard.DockedRow );
				Assert.Equal( new[] { ToolbarChangeType.StartDrag, ToolbarChangeType.Docked, ToolbarChangeType.EndDrag }, changes.ToArray() );

				changes.Clear();
				// The tool's control is read again because after docking it is drawn in the left
				// dock area.
				Control left = standard.Tools[ "New" ].UIElement.Control;
				Assert.Equal( DockStyle.Left, left.Dock );
				grab = FindElement( ( (UltraToolbarsDockArea)left ).ControlElement, e => e is GrabHandleUIElement );
				// Point (300, 250) of the form client, away from its edges, floats the toolbar.
				Drag( left, Middle( grab.Rect ), form.PointToScreen( new Point( 300, 250 ) ) );

				Assert.Equal( DockedPosition.Floating, standard.DockedPosition );
				Assert.Equal( new[] { ToolbarChangeType.StartDrag, ToolbarChangeType.Undocked, ToolbarChangeType.EndDrag }, changes.ToArray() );
				FloatingToolbarWindowBase window = (FloatingToolbarWindowBase)standard.Tools[ "New" ].UIElement.Control.FindForm();
				Assert.True( window.Visible );
				Assert.Equal( window.Location, standard.FloatingLocation );

				UIElement caption = FindElement( window.UIElement, e => e is FloatingToolbarCaptionAreaUIElement );
				Point p = new Point( caption.Rect.X + 5, caption.Rect.Y + caption.Rect.Height / 2 );
				// A press and release with a click count of 2 on the caption act as a double
				// click, which docks the toolbar back on the left.
				UiHelper.Raise( window, "OnMouseDown", new MouseEventArgs( MouseButtons.Left, 2, p.X, p.Y, 0 ) );
				UiHelper.Raise( window, "OnMouseUp", new MouseEventArgs( MouseButtons.Left, 2, p.X, p.Y, 0 ) );
				UiHelper.Pump();

				Assert.Equal( DockedPosition.Left, standard.DockedPosition );
				Assert.True( window.IsDisposed || !window.Visible );
			}
		}

		[Fact]
		public void DraggingToAnEmptyEdgeDocksThereAndBumpedToolsShowInTheQuickCustomizePopup()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbar standard = form.toolbarsManager.Toolbars[ "Standard" ];
				Control top = standard.Tools[ "New" ].UIElement.Control;
				UIElement grab = FindElement( ( (UltraToolbarsDockArea)top ).ControlElement, e => e is GrabHandleUIElement && e.PrimaryContext == standard );
				// Dropped 3 pixels above the bottom edge of the form's client area.
				Drag( top, Middle( grab.Rect ), form.PointToScreen( new Point( 300, form.ClientSize.Height - 3 ) ) );
				Assert.Equal( DockedPosition.Bottom, standard.DockedPosition );

				// At 200 pixels wide the bottom toolbar cannot show "Find", so its tool has no
				// element.
				form.ClientSize = new Size( 200, 300 );
				UiHelper.Pump();
				Assert.Null( standard.Tools[ "Find" ].UIElement );

				UltraToolbarsDockArea bottom = (UltraToolbarsDockArea)standard.Tools[ "New" ].UIElement.Control;
				UIElement quickCustomize = FindElement( bottom.ControlElement, e => e is QuickCustomizeToolUIElement );
				// The overflowing tool is expected on a form other than the main one opened by the
				// quick customize click.
				UiHelper.Click( bottom, Middle( quickCustomize.Rect ) );

				bool found = false;
				foreach ( Form open in Application.OpenForms )
					found |= open != form && ShowsTool( open, "Find" );

				Assert.True( found );
			}
		}

		[Fact]
		public void DraggingAFloatingToolbarsBorderResizesItIntoRowsAndItsTitleFollowsARename()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				// The floating window is expected to open within the upper-left quarter of the
				// form's client area.
				form.Location = new Point( 200, 150 );
				UltraToolbar standard = form.toolbarsManager.Toolbars[ "Standard" ];
				standard.DockedPosition = DockedPosition.Floating;
				UiHelper.Pump();
				FloatingToolbarWindowBase window = (FloatingToolbarWindowBase)standard.Tools[ "New" ].UIElement.Control.FindForm();
				Rectangle before = window.Bounds;
				Point origin = form.PointToScreen( Point.Empty );
				Assert.InRange( window.Left - origin.X, 0, form.ClientSize.Width / 2 );
				Assert.InRange( window.Top - origin.Y, 0, form.ClientSize.Height / 2 );

				// Pulling the left border 150 pixels to the right narrows the window by more than
				// 100 pixels with its right edge fixed, so the tools wrap into rows and "Color"
				// lands below "New".
				Drag( window, new Point( 1, 30 ), window.PointToScreen( new Point( 151, 30 ) ) );

				Assert.True( window.Width < before.Width - 100 );
				Assert.Equal( before.Right, window.Right );
				// FloatingSize follows the size of the window's dock area after the resize.
				Assert.Equal( standard.FloatingSize, window.DockArea.Size );
				Assert.True( standard.Tools[ "Color" ].UIElement.Rect.Y > standard.Tools[ "New" ].UIElement.Rect.Bottom );

				standard.Text = "Renamed";
				// Renaming the toolbar updates the floating window's title.
				Assert.Equal( "Renamed", window.Text );
			}
		}

		[Fact]
		public void FloatingLocationOfADockedToolbarIsStoredBeforeAnyToolbarFloated()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbar standard = form.toolbarsManager.Toolbars[ "Standard" ];
				// A location set while the toolbar is docked, before any toolbar has floated, is
				// kept and read back unchanged.
				standard.FloatingLocation = new Point( 200, 150 );
				Assert.Equal( new Point( 200, 150 ), standard.FloatingLocation );
			}
		}

		[Fact]
		public void WhileCustomizingAToolDroppedAnywhereInAnEmptyFloatingToolbarsWindowLandsThere()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				// A new toolbar has no tools, so its floating window is empty.
				UltraToolbar empty = manager.Toolbars.AddToolbar( "Empty" );
				empty.DockedPosition = DockedPosition.Floating;
				empty.FloatingLocation = form.PointToScreen( new Point( 300, 150 ) );
				manager.BeforeDisplayCustomizeDialog += delegate( object sender, BeforeDisplayCustomizeDialogEventArgs e )
				{
					form.BeginInvoke( new MethodInvoker( delegate
					{
						Form window = Application.OpenForms.OfType<FloatingToolbarWindowBase>().Single( w => w.Toolbar == empty );
						// The dialog is moved 50 pixels beyond the window's bottom-right corner so
						// it does not cover the drop target.
						e.Dialog.Location = new Point( window.Right + 50, window.Bottom + 50 );
						UiHelper.Pump();
						UIElement tool = manager.Toolbars[ "Standard" ].Tools[ "New" ].UIElement;
						// The drop point is 8 pixels in from the window's bottom-right corner,
						// away from its top-left corner, and the tool must still join the empty
						// toolbar.
						Drag( tool.Control, Middle( tool.Rect ), window.PointToScreen( new Point( window.ClientSize.Width - 8, window.ClientSize.Height - 8 ) ) );
						e.Dialog.Close();
					} ) );
				};

				manager.Customize();

				Assert.True( empty.Tools.Exists( "New" ) );
			}
		}
	}
}
