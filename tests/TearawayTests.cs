/*
 * Checks menus that allow tearaway. Dragging the File menu's tearaway strip onto the form must
 * float a new toolbar holding the menu's tools. Nested menus on a menu's tearaway toolbar, and in
 * the chevron, must carry their tools. The drag moves the real cursor and calls the popup's
 * protected mouse handlers, and non-public members are reached through reflection.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class TearawayTests
	{
		[Fact]
		public void DraggingTheTearBarOutOfTheMenuFloatsAToolbarWithTheMenusTools()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				( (PopupMenuTool)manager.Tools[ "File" ] ).AllowTearaway = true;
				UltraToolbar created = null;
				manager.TearawayToolbarCreated += delegate( object sender, TearawayToolbarCreatedEventArgs e ) { created = e.Toolbar; };

				PopupMenuTool file = (PopupMenuTool)manager.Toolbars[ "MainMenu" ].Tools[ "File" ];
				UiHelper.ClickTool( file );
				UIElement strip = null;
				// The strip is searched among the children of the Open item's grandparent element.
				// The last match wins, and no match fails the next assertion.
				foreach ( UIElement child in file.Tools[ "Open" ].UIElement.Parent.Parent.ChildElements )
				{
					if ( child is TearawayStripUIElement )
						strip = child;
				}

				Assert.NotNull( strip );
				Control popup = strip.Control;
				Point from = new Point( strip.Rect.X + strip.Rect.Width / 2, strip.Rect.Y + strip.Rect.Height / 2 );
				// The real cursor is moved together with the event coordinates so both agree
				// during the drag.
				Cursor.Position = popup.PointToScreen( from );
				UiHelper.Raise( popup, "OnMouseDown", new MouseEventArgs( MouseButtons.Left, 1, from.X, from.Y, 0 ) );
				Cursor.Position = form.PointToScreen( new Point( 300, 250 ) );
				// The drop point (300, 250) in form coordinates becomes popup client coordinates,
				// which can be negative outside the popup.
				Point to = popup.PointToClient( Cursor.Position );
				UiHelper.Raise( popup, "OnMouseMove", new MouseEventArgs( MouseButtons.Left, 0, to.X, to.Y, 0 ) );
				UiHelper.Raise( popup, "OnMouseUp", new MouseEventArgs( MouseButtons.Left, 1, to.X, to.Y, 0 ) );
				UiHelper.Pump();

				Assert.NotNull( created );
				Assert.Equal( DockedPosition.Floating, created.DockedPosition );
				Assert.True( created.Visible );
				// The floating toolbar must hold the menu's tools in menu order.
				Assert.Equal( new[] { "New", "Open", "Exit" }, new[] { created.Tools[ 0 ].Key, created.Tools[ 1 ].Key, created.Tools[ 2 ].Key } );
				Assert.True( created.Tools[ "Open" ].UIElement.Control.FindForm() is FloatingToolbarWindowBase );
				Assert.False( file.IsOpen );
			}
		}

		[Fact]
		public void PopupMenuCopiesOnATornAwayToolbarAndInTheChevronHaveTheMenusTools()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				PopupMenuTool edit = (PopupMenuTool)manager.Tools[ "Edit" ];
				edit.AllowTearaway = true;
				// Reads the non-public TearawayToolbar property by reflection. A renamed property
				// makes GetProperty return null and this line throw.
				UltraToolbar torn = (UltraToolbar)typeof( TearawayToolBase ).GetProperty( "TearawayToolbar", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( edit, null );
				Assert.Equal( 2, ( (PopupMenuTool)torn.Tools[ "AlignMenu" ] ).Tools.Count );

				UltraToolbar standard = manager.Toolbars[ "Standard" ];
				standard.Tools.AddTool( "AlignMenu" );
				// A 150-pixel-wide client area is meant to move AlignMenu off Standard, so the
				// toolbar returned by GetBumpedToolsToolbar should hold a copy of it.
				form.ClientSize = new Size( 150, 300 );
				UiHelper.Pump();
				UltraToolbar chevron = (UltraToolbar)typeof( UltraToolbar ).GetMethod( "GetBumpedToolsToolbar", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( standard, null );
				Assert.Equal( 2, ( (PopupMenuTool)chevron.Tools[ "AlignMenu" ] ).Tools.Count );
			}
		}
	}
}
