/*
 * Tests build an MDI parent and child forms that each have their own UltraToolbarsManager, and
 * check how the active child's toolbars merge into the parent's. The child's menus, menu items and
 * toolbar appear in the parent's manager, and clicks on them still reach the child's ToolClick
 * handler. Switching or closing children changes what is merged. AddManager is the shared setup.
 * ShowParent gives File (New, Close) and Window (a window list). ShowChild adds a Child menu, a
 * ChildBar toolbar and its own File whose Close caption carries the child's name, so captions show
 * which child is merged. Visible turns a tool collection into the comma-separated captions most
 * assertions compare.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class MdiTests
	{
		// Sets up a manager on the form as an application does: dock areas, tools, a main menu bar.
		private static UltraToolbarsManager AddManager( Form form, ToolBase[] tools, string[] menuBarKeys )
		{
			UltraToolbarsManager manager = new UltraToolbarsManager( new Container() );
			( (ISupportInitialize)manager ).BeginInit();
			manager.DockWithinContainer = form;
			// One dock area per side of the form, each bound to this manager.
			foreach ( DockedPosition position in new DockedPosition[] { DockedPosition.Left, DockedPosition.Right, DockedPosition.Top, DockedPosition.Bottom } )
			{
				UltraToolbarsDockArea dockArea = new UltraToolbarsDockArea();
				dockArea.DockedPosition = position;
				dockArea.ToolbarsManager = manager;
				form.Controls.Add( dockArea );
			}
			// The tools are registered before the menu bar adds them by key, so every entry of
			// menuBarKeys must be a key of one of the tools.
			manager.Tools.AddRange( tools );
			UltraToolbar menuBar = new UltraToolbar( "MainMenu" );
			menuBar.IsMainMenuBar = true;
			manager.Toolbars.Add( menuBar );
			menuBar.Tools.AddToolRange( menuBarKeys );
			( (ISupportInitialize)manager ).EndInit();
			return manager;
		}

		private static ToolBase Button( string key, string caption )
		{
			ButtonTool tool = new ButtonTool( key );
			tool.SharedProps.Caption = caption;
			return tool;
		}

		// A parent with File (New, Close) and Window (window list) menus.
		private static Form ShowParent( out UltraToolbarsManager manager )
		{
			Form parent = new Form();
			parent.IsMdiContainer = true;
			parent.ClientSize = new Size( 600, 400 );
			PopupMenuTool file = new PopupMenuTool( "File" );
			PopupMenuTool window = new PopupMenuTool( "Window" );
			// The File and Window menus get their items only after AddManager has registered those
			// keys with the manager.
			manager = AddManager( parent, new ToolBase[] { file, window, Button( "New", "New" ), Button( "Close", "Close" ), new MdiWindowListTool( "WindowList" ) }, new string[] { "File", "Window" } );
			file.Tools.AddToolRange( new string[] { "New", "Close" } );
			window.Tools.AddTool( "WindowList" );
			parent.Show();
			UiHelper.Pump();
			return parent;
		}

		// A child whose manager adds a "Child" menu and a toolbar, and replaces File's "Close".
		private static Form ShowChild( Form parent, string name, List<string> clicks )
		{
			Form child = new Form();
			child.Text = name;
			child.MdiParent = parent;
			PopupMenuTool file = new PopupMenuTool( "File" );
			PopupMenuTool childMenu = new PopupMenuTool( "Child" );
			// The child's Close caption is "Close " plus the child's name, for example "Close
			// One", so the merged File menu shows which child supplied it.
			UltraToolbarsManager manager = AddManager( child, new ToolBase[] { file, childMenu, Button( "Close", "Close " + name ), Button( "Hello", "Hello " + name ) }, new string[] { "File", "Child" } );
			file.Tools.AddTool( "Close" );
			childMenu.Tools.AddTool( "Hello" );
			UltraToolbar toolbar = new UltraToolbar( "ChildBar" );
			toolbar.DockedRow = 1;
			manager.Toolbars.Add( toolbar );
			toolbar.Tools.AddTool( "Hello" );
			// Each click is recorded as the child's name, a colon and the tool key, for example
			// "One:Hello".
			manager.ToolClick += delegate( object sender, ToolClickEventArgs e ) { clicks.Add( name + ":" + e.Tool.Key ); };
			child.Show();
			// Activating the child makes it the active MDI child, which is the one merged into the
			// parent.
			child.Activate();
			UiHelper.Pump();
			return child;
		}

		/// <summary>
		/// Joins the resolved captions of the visible tools, using the key when a caption is empty,
		/// for example "File,Window,Child"; an empty collection gives an empty string.
		/// </summary>
		private static string Visible( ToolsCollection tools )
		{
			List<string> captions = new List<string>();
			foreach ( ToolBase tool in tools )
			{
				if ( tool.VisibleResolved )
					captions.Add( tool.CaptionResolved.Length > 0 ? tool.CaptionResolved : tool.Key );
			}
			return string.Join( ",", captions.ToArray() );
		}

		[Fact]
		public void ActiveChildMergesItsMenusAndToolbarsIntoTheParent()
		{
			List<string> clicks = new List<string>();
			UltraToolbarsManager manager;
			using ( Form parent = ShowParent( out manager ) )
			{
				Form one = ShowChild( parent, "One", clicks );
				Form two = ShowChild( parent, "Two", clicks );
				UltraToolbar menuBar = manager.Toolbars["MainMenu"];

				foreach ( Form child in new Form[] { one, two } )
				{
					child.Activate();
					UiHelper.Pump();
					// The parent's File and Window come first, then the child's Child menu.
					Assert.Equal( "File,Window,Child", Visible( menuBar.Tools ) );
					// The parent's New is kept, and the child's Close replaces the parent's Close.
					Assert.Equal( "New,Close " + child.Text, Visible( ( (PopupMenuTool)manager.Tools["File"] ).Tools ) );
					// The third tool on the merged bar is the Child menu, and it shows this
					// child's Hello.
					Assert.Equal( "Hello " + child.Text, Visible( ( (PopupMenuTool)menuBar.Tools[2] ).Tools ) );
					Infragistics.Win.UIElement own = UltraToolbarsManager.FromForm( child ).Toolbars["ChildBar"].UIElement;
					// The child's own ChildBar shows nowhere on the child: it has no UI element or
					// its control is hidden.
					Assert.True( own == null || !own.Control.Visible );

					ToolBase hello = manager.Toolbars["ChildBar"].Tools[0];
					UiHelper.ClickTool( hello );
					// Clicking Hello on the parent's merged ChildBar is reported by the active
					// child's handler, under that child's name.
					Assert.Equal( child.Text + ":Hello", clicks[clicks.Count - 1] );
				}
			}
		}

		[Fact]
		public void WindowListActivatesAChildAndTheLastCloseUnmerges()
		{
			List<string> clicks = new List<string>();
			UltraToolbarsManager manager;
			using ( Form parent = ShowParent( out manager ) )
			{
				Form one = ShowChild( parent, "One", clicks );
				Form two = ShowChild( parent, "Two", clicks );
				MdiWindowListTool list = (MdiWindowListTool)manager.Tools["WindowList"];
				PopupMenuTool file = (PopupMenuTool)manager.Tools["File"];

				// Refreshing the list re-activates the active child; its merge must stay.
				list.RefreshWindowList();
				UiHelper.Pump();
				Assert.Equal( "New,Close Two", Visible( file.Tools ) );

				// Each window list item holds a child form in its Value, so selecting the item
				// whose Value is One activates One.
				foreach ( ListToolItem item in list.ListToolItems )
				{
					if ( item.Value == one )
						list.SelectedItemIndex = item.Index;
				}
				UiHelper.Pump();
				Assert.Same( one, parent.ActiveMdiChild );
				Assert.Equal( "New,Close One", Visible( file.Tools ) );

				one.Close();
				UiHelper.Pump();
				// Closing One leaves Two active and merged.
				Assert.Equal( "New,Close Two", Visible( file.Tools ) );
				two.Close();
				UiHelper.Pump();
				// After the last child closes, the menu bar and the File menu are back to the
				// parent's own tools.
				Assert.Equal( "File,Window", Visible( manager.Toolbars["MainMenu"].Tools ) );
				Assert.Equal( "New,Close", Visible( file.Tools ) );
			}
		}

		[Fact]
		public void MoreWindowsDialogActivatesTheChosenChild()
		{
			List<string> clicks = new List<string>();
			UltraToolbarsManager manager;
			using ( Form parent = ShowParent( out manager ) )
			{
				Form[] children = new Form[4];
				for ( int i = 0; i < children.Length; i++ )
					children[i] = ShowChild( parent, "C" + i, clicks );
				( (MdiWindowListTool)manager.Tools["WindowList"] ).MaxItemsToDisplay = 3;
				children[0].Activate();
				UiHelper.Pump();

				List<Infragistics.Win.UIElement> items = UiHelper.OpenMenu( manager, "Window" );
				// Queued before the click so it runs from the message loop while the dialog is
				// open. It selects the fourth entry, C3, and presses the accept button.
				parent.BeginInvoke( new MethodInvoker( delegate
				{
					Form dialog = Application.OpenForms.Cast<Form>().First( f => f.GetType().Name == "MoreWindowsDialog" );
					ListBox list = dialog.Controls.OfType<ListBox>().Single();
					list.ClearSelected();
					list.SelectedIndex = 3;
					dialog.AcceptButton.PerformClick();
				} ) );
				UiHelper.ClickElement( items[items.Count - 1] );
				Assert.Same( children[3], parent.ActiveMdiChild );
				Assert.Equal( "New,Close C3", Visible( ( (PopupMenuTool)manager.Tools["File"] ).Tools ) );
			}
		}

		[Fact]
		public void MaximizedChildPutsItsButtonsAndSystemMenuOnTheMenuBarBothRestoreItAndCtrlF4ClosesIt()
		{
			List<string> clicks = new List<string>();
			UltraToolbarsManager manager;
			using ( Form parent = ShowParent( out manager ) )
			{
				Form one = ShowChild( parent, "One", clicks );
				one.WindowState = FormWindowState.Maximized;
				UiHelper.Pump();
				// A maximized child adds SystemActionTool buttons to the parent's menu bar, three
				// of them, sorted here from left to right.
				List<Infragistics.Win.UIElement> buttons = manager.Toolbars["MainMenu"].UIElement.ChildElements.Cast<Infragistics.Win.UIElement>()
					.Where( e => e.PrimaryContext is SystemActionTool ).OrderBy( e => e.Rect.X ).ToList();
				Assert.Equal( 3, buttons.Count );
				// The middle of the three buttons restores the child to Normal.
				UiHelper.ClickElement( buttons[1] );
				Assert.Equal( FormWindowState.Normal, one.WindowState );

				one.WindowState = FormWindowState.Maximized;
				UiHelper.Pump();
				// The maximized child also puts one SystemMenuTool on the menu bar; opening it and
				// clicking SystemRestore restores the child as well.
				SystemMenuTool systemMenu = (SystemMenuTool)manager.Toolbars["MainMenu"].UIElement.ChildElements.Cast<Infragistics.Win.UIElement>()
					.Single( e => e.PrimaryContext is SystemMenuTool ).PrimaryContext;
				UiHelper.ClickTool( systemMenu );
				UiHelper.ClickTool( systemMenu.Tools["SystemRestore"] );
				Assert.Equal( FormWindowState.Normal, one.WindowState );

				// The key filter calls this on the system menu tool whose shortcut was pressed.
				one.WindowState = FormWindowState.Maximized;
				UiHelper.Pump();
				// The system menu item whose shortcut is CtrlF4 is found by its shortcut; invoking
				// it through the non-public method closes and disposes the child.
				ToolBase close = systemMenu.Tools.Cast<ToolBase>().Single( t => t.SharedProps.Shortcut == Shortcut.CtrlF4 );
				typeof( ToolBase ).GetMethod( "OnShortcutKeyPressed", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( close, null );
				UiHelper.Pump();
				Assert.True( one.IsDisposed );
			}
		}
	}
}
