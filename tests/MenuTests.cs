/*
 * Tests drive the menus of the example form's main menu bar through UiHelper clicks, hovers and
 * raw OnMouseMove calls. They check when a menu opens and closes, which events fire, the status
 * bar text, the tooltip and short menus of recently used items. They also check the item's own
 * back color when painted, the keyboard focus after a menu closes, and the Disposed handlers left
 * on the form. Each test shows its own example form inside a using block.
 */
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class MenuTests
	{
		[Fact]
		public void ClickOnAMenuItemFiresToolClickAndClosesTheMenu()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				PopupMenuTool file = (PopupMenuTool)form.toolbarsManager.Toolbars["MainMenu"].Tools["File"];
				UiHelper.ClickTool(file);
				Assert.True(file.IsOpen);

				UIElement exit = file.Tools["Exit"].UIElement;
				// A click one pixel below the top edge of Exit's rectangle must neither fire Exit
				// nor close the menu.
				UiHelper.Click(exit.Control, new Point(exit.Rect.X + exit.Rect.Width / 2, exit.Rect.Y + 1));
				Assert.True(file.IsOpen);
				Assert.NotEqual("Exit", form.lastToolLabel.Text);

				// A proper click on Open fires it, as the label shows, and closes the menu.
				UiHelper.ClickTool(file.Tools["Open"]);
				Assert.Equal("Open", form.lastToolLabel.Text);
				Assert.False(file.IsOpen);
			}
		}

		[Fact]
		public void MovingBackFromAnOpenSubMenuClosesOnlyTheSubMenu()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				PopupMenuTool edit = (PopupMenuTool)form.toolbarsManager.Toolbars["MainMenu"].Tools["Edit"];
				UiHelper.ClickTool(edit);
				PopupMenuTool align = (PopupMenuTool)edit.Tools["AlignMenu"];
				// Hovering the AlignMenu item opens its submenu without a click.
				UiHelper.Hover(align.UIElement);
				Assert.True(align.IsOpen);
				UIElement alignLeft = align.Tools["AlignLeft"].UIElement;
				// A point inside AlignLeft, in screen coordinates, resolves to AlignLeft's own
				// control, so the submenu is really shown at that point.
				Point point = alignLeft.Control.PointToScreen(new Point(alignLeft.Rect.X + 10, alignLeft.Rect.Y + alignLeft.Rect.Height / 2));
				Assert.Same(alignLeft.Control, form.toolbarsManager.UIElementFromPoint(point).Control);

				// Moving back to Cut in the parent menu closes only the submenu, and Edit stays
				// open.
				UiHelper.Hover(edit.Tools["Cut"].UIElement);
				Assert.False(align.IsOpen);
				Assert.True(edit.IsOpen);
				UiHelper.ClickTool(edit.Tools["Cut"]);
				Assert.Equal("Cut", form.lastToolLabel.Text);
			}
		}

		[Fact]
		public void CancelledDropdownOpensNothing()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				int dropdowns = 0;
				// Cancelling in BeforeToolDropdown stops the menu from opening, so
				// AfterToolDropdown never fires.
				manager.BeforeToolDropdown += delegate(object sender, BeforeToolDropdownEventArgs e) { e.Cancel = true; };
				manager.AfterToolDropdown += delegate(object sender, ToolDropdownEventArgs e) { dropdowns++; };

				PopupMenuTool file = (PopupMenuTool)manager.Toolbars["MainMenu"].Tools["File"];
				UiHelper.ClickTool(file);
				Assert.False(file.IsOpen);
				Assert.Equal(0, dropdowns);
			}
		}

		[Fact]
		public void ShortMenuHidesItemsNotRecentlyUsedUntilExpandedAndAgainAfterTheMenusClose()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				PopupMenuTool file = (PopupMenuTool)form.toolbarsManager.Toolbars["MainMenu"].Tools["File"];
				// An item marked as not recently used is left out of the short menu, so it has no
				// UI element when the menu opens.
				file.Tools["Exit"].InstanceProps.RecentlyUsed = false;

				UiHelper.ClickTool(file);
				Assert.Null(file.Tools["Exit"].UIElement);
				UIElementsCollection items = file.Tools["Open"].UIElement.Parent.ChildElements;
				// The last child element of the popup is the expand button, and the click lands 2
				// pixels inside its corner.
				UIElement expandButton = items[items.Count - 1];
				UiHelper.Click(expandButton.Control, expandButton.Rect.Location + new System.Drawing.Size(2, 2));
				Assert.NotNull(file.Tools["Exit"].UIElement);

				// Choosing Open closes the menus; when File opens again, the menu is short again
				// and Exit is hidden.
				UiHelper.ClickTool(file.Tools["Open"]);
				UiHelper.ClickTool(file);
				Assert.True(file.IsOpen);
				Assert.Null(file.Tools["Exit"].UIElement);
			}
		}

		[Fact]
		public void HotTrackedToolOrMenuItemShowsItsTextInTheStatusBarUntilTheMouseLeaves()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				UIElement element = manager.Toolbars["Standard"].Tools["New"].UIElement;
				Control dockArea = element.Control;

				// A mouse move over New turns the status bar's AutoSense off and shows the tool's
				// text in it.
				UiHelper.Raise(dockArea, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, element.Rect.X + 2, element.Rect.Y + 2, 0));
				Assert.False(form.statusBar.AutoSense);
				Assert.Equal("Create a new document", form.statusBar.StatusText);

				// A point 3 pixels from the dock area's right edge is off the New tool, and there
				// AutoSense comes back on.
				UiHelper.Raise(dockArea, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, dockArea.Width - 3, element.Rect.Y + 2, 0));
				Assert.True(form.statusBar.AutoSense);

				PopupMenuTool file = (PopupMenuTool)manager.Toolbars["MainMenu"].Tools["File"];
				UiHelper.ClickTool(file);
				UIElement item = file.Tools["New"].UIElement;
				// Moving over a menu item shows the same text and leaves the menu open.
				UiHelper.Raise(item.Control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, item.Rect.X + 5, item.Rect.Y + 5, 0));
				Assert.True(file.IsOpen);
				Assert.Equal("Create a new document", form.statusBar.StatusText);
			}
		}

		[Fact]
		public void RestingOnAToolShowsItsToolTipWithItsShortcut()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				// With ShowShortcutsInToolTips set, the tooltip ends with the shortcut in
				// parentheses.
				manager.ShowShortcutsInToolTips = true;
				UIElement element = manager.Toolbars["Standard"].Tools["New"].UIElement;
				UiHelper.Raise(element.Control, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, element.Rect.X + 2, element.Rect.Y + 2, 0));
				// The pump runs 300 ms longer than the system hover time, so the hover has fired
				// before the tooltip is read.
				UiHelper.Pump(SystemInformation.MouseHoverTime + 300);

				// The manager's ToolTip is non-public and is read by reflection.
				Infragistics.Win.ToolTip toolTip = (Infragistics.Win.ToolTip)typeof(UltraToolbarsManager).GetProperty("ToolTip", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager, null);
				Assert.Equal("Create a new document (Ctrl+N)", toolTip.ToolTipText);
			}
		}

		[Fact]
		public void MovingTheMouseFromAnOpenMenuOntoAnotherMenuOnTheMenuBarOpensItsMenu()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbar menuBar = form.toolbarsManager.Toolbars["MainMenu"];
				// Paste sits on the menu bar as a tool that is not a menu, for the move at the end
				// of this test.
				menuBar.Tools.AddTool("Paste");
				UiHelper.Pump();
				PopupMenuTool file = (PopupMenuTool)menuBar.Tools["File"];
				PopupMenuTool edit = (PopupMenuTool)menuBar.Tools["Edit"];
				UiHelper.ClickTool(file);

				UiHelper.MoveOnto(edit.UIElement);
				Assert.True(edit.IsOpen);
				Assert.False(file.IsOpen);
				UiHelper.MoveOnto(file.UIElement);
				Assert.True(file.IsOpen);
				Assert.False(edit.IsOpen);
				// Moving onto Paste opens nothing, and File stays open; moving on to Edit then
				// switches menus again.
				UiHelper.MoveOnto(menuBar.Tools["Paste"].UIElement);
				Assert.True(file.IsOpen);
				UiHelper.MoveOnto(edit.UIElement);
				Assert.True(edit.IsOpen);
				Assert.False(file.IsOpen);
			}
		}

		[Fact]
		public void ClosedMenusLeaveNoDisposedHandlerOnTheirOwnerForm()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				// The form's Disposed handlers are counted through Component's non-public event
				// list; a null entry counts as zero.
				EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form, null);
				object disposedKey = typeof(Component).GetField("EventDisposed", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
				int handlers = events[disposedKey] == null ? 0 : events[disposedKey].GetInvocationList().Length;
				ToolBase file = form.toolbarsManager.Toolbars["MainMenu"].Tools["File"];

				// Each pass opens and closes File once. The count after five passes must equal the
				// count before, so closing a menu removes any Disposed handler its opening added.
				for (int i = 0; i < 5; i++)
				{
					UiHelper.ClickTool(file);
					UiHelper.ClickTool(file);
				}
				Assert.Equal(handlers, events[disposedKey] == null ? 0 : events[disposedKey].GetInvocationList().Length);
			}
		}

		[Fact]
		public void AnInactiveMenuItemShowsItsOwnBackColor()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				PopupMenuTool file = (PopupMenuTool)form.toolbarsManager.Toolbars["MainMenu"].Tools["File"];
				// Only Open gets a red back color, through its small appearance.
				file.Tools["Open"].InstanceProps.AppearancesSmall.Appearance.BackColor = Color.Red;
				UiHelper.ClickTool(file);

				Control popup = file.Tools["Open"].UIElement.Control;
				using (Bitmap bitmap = new Bitmap(popup.Width, popup.Height))
				{
					// The popup is drawn to a bitmap and sampled 8 pixels in from each item's
					// right edge at its vertical middle: red for Open and not red for Exit.
					popup.DrawToBitmap(bitmap, new Rectangle(Point.Empty, popup.Size));
					Rectangle open = file.Tools["Open"].UIElement.Rect;
					Rectangle exit = file.Tools["Exit"].UIElement.Rect;
					Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(open.Right - 8, open.Y + open.Height / 2).ToArgb());
					Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(exit.Right - 8, exit.Y + exit.Height / 2).ToArgb());
				}
			}
		}

		[Fact]
		public void AfterAMenuClosesItsFormHasTheKeyboardFocusAgain()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				PopupMenuTool file = (PopupMenuTool)form.toolbarsManager.Toolbars["MainMenu"].Tools["File"];
				UiHelper.ClickTool(file);
				UiHelper.ClickTool(file.Tools["Open"]);
				// The form has the focus again after a menu item is chosen.
				Assert.True(form.ContainsFocus);

				UiHelper.ClickTool(file);
				// The focus also returns when the menu is closed by clicking File a second time.
				UiHelper.ClickTool(file);
				Assert.True(form.ContainsFocus);
			}
		}
	}
}
