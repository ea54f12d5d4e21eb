/*
 * Each test shows the example form and drives the toolbars manager's customize dialog or its
 * popups, then asserts on tools, toolbars or manager state. Work inside the dialog is queued from
 * BeforeDisplayCustomizeDialog, by BeginInvoke or by WhenOpen timers, so it runs from the message
 * loop while Customize() still has the dialog up; each such block ends by closing the dialog.
 * Private controls and manager fields are read through the reflective Get helper, and MenuItem
 * searches the visible popups for an item element.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class CustomizeTests
	{
		/// <summary>
		/// Public and non-public instance members, for Get and for the reflective
		/// DisplayToolContextMenu call.
		/// </summary>
		private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		[Fact]
		public void CustomizeListsTheToolbarsAndUntickingOneHidesIt()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				List<string> listed = null;
				bool customizingWhileOpen = false;
				// The handler runs before the dialog is shown, so BeginInvoke defers the work
				// until the message loop runs with the dialog open.
				manager.BeforeDisplayCustomizeDialog += delegate(object sender, BeforeDisplayCustomizeDialogEventArgs e)
				{
					CustomizeDialog dialog = e.Dialog;
					form.BeginInvoke(new MethodInvoker(delegate
					{
						CheckedListBox list = (CheckedListBox)Get(dialog, "lstToolbars");
						listed = list.Items.Cast<object>().Select(item => item.ToString()).ToList();
						customizingWhileOpen = (bool)Get(manager, "Customizing");
						// Unticking "Standard" in the toolbar list must hide that toolbar, which
						// the assertion after Customize() checks.
						list.SetItemChecked(listed.IndexOf("Standard"), false);
						dialog.Close();
					}));
				};

				manager.Customize();

				Assert.Equal(new[] { "Main Menu", "Standard" }, listed);
				// Customizing is read while the dialog is open (true) and again after it closed
				// (false).
				Assert.True(customizingWhileOpen);
				Assert.False(manager.Toolbars["Standard"].Visible);
				Assert.False((bool)Get(manager, "Customizing"));
			}
		}

		[Fact]
		public void NewCommandRefusesAnExistingKey()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				List<string> messages = new List<string>();
				int toolCount = manager.Tools.Count;
				manager.BeforeDisplayCustomizeDialog += delegate(object sender, BeforeDisplayCustomizeDialogEventArgs e)
				{
					CustomizeDialog dialog = e.Dialog;
					// Nested waiters: each is registered before the click that opens its form, so
					// its timer is already polling when that form appears.
					WhenOpen(f => f == dialog, delegate
					{
						WhenOpen(f => f.GetType().Name == "NewCommandDialog", delegate(Form newCommand)
						{
							TextBox key = newCommand.Controls.OfType<TextBox>().Single();
							Button ok = newCommand.Controls.OfType<Button>().Single(b => b.Text == "OK");
							key.Text = "New";
							// The message box is the form owned by the new-command dialog; its
							// caption is recorded and it is closed so the next step can run.
							WhenOpen(f => f.Owner == newCommand, delegate(Form box)
							{
								messages.Add(box.Text);
								box.Close();
							});
							// "New" already exists in the example, so this OK must be refused with
							// a message box; "Save" is then accepted.
							ok.PerformClick();
							key.Text = "Save";
							ok.PerformClick();
						});
						((TabControl)Get(dialog, "tabMain")).SelectedIndex = 1;
						((Button)Get(dialog, "cmdNewCommand")).PerformClick();
						dialog.Close();
					});
				};

				manager.Customize();

				// Exactly one refusal, and the tool count grows by one, for the ButtonTool "Save".
				Assert.Equal(new[] { "Invalid Key" }, messages);
				Assert.Equal(toolCount + 1, manager.Tools.Count);
				Assert.IsType<ButtonTool>(manager.Tools["Save"]);
			}
		}

		[Fact]
		public void NameBoxOfTheToolContextMenuRenamesTheTool()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				ToolBase tool = manager.Toolbars["Standard"].Tools["New"];
				manager.BeforeDisplayCustomizeDialog += delegate(object sender, BeforeDisplayCustomizeDialogEventArgs e)
				{
					CustomizeDialog dialog = e.Dialog;
					WhenOpen(f => f == dialog, delegate
					{
						// Opens the dialog's tool context menu for the "New" tool at (100, 100);
						// clicking the first child of its "name" item puts a TextBox on the popup
						// control.
						dialog.GetType().GetMethod("DisplayToolContextMenu", AnyInstance).Invoke(dialog, new object[] { tool, new Point(100, 100) });
						UiHelper.Pump();
						UIElement item = ((PopupMenuTool)Get(dialog, "ToolContextMenu")).Tools["name"].UIElement;
						UiHelper.ClickElement(item.ChildElements[0]);
						TextBox box = item.Control.Controls.OfType<TextBox>().Single();
						box.Text = "Brand";
						// Enter raised through OnKeyDown commits the typed text as the tool's
						// caption.
						UiHelper.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Enter));
						UiHelper.Pump();
						dialog.Close();
					});
				};

				manager.Customize();

				Assert.Equal("Brand", tool.CaptionResolved);
			}
		}

		[Fact]
		public void AddOrRemoveButtonsHidesAToolAndResetToolbarBringsItBack()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				UltraToolbar standard = manager.Toolbars["Standard"];
				UIElement toolbarElement = standard.Tools["New"].UIElement.Parent;
				// The quick customize element of the Standard toolbar opens a popup; the next
				// clicks go to Add or Remove Buttons and then to the Standard entry, which lists
				// that toolbar's tools.
				UiHelper.ClickElement(toolbarElement.ChildElements.Cast<UIElement>().Single(e => e.GetType().Name == "QuickCustomizeToolUIElement"));
				UiHelper.ClickElement(MenuItem(manager, "AddRemoveButtonsUIElement", null));
				UiHelper.ClickElement(MenuItem(manager, null, "Standard"));

				// Clicking a tool's entry hides the tool, and the entry is still found afterwards
				// in an open popup.
				UiHelper.ClickElement(MenuItem(manager, null, "Open"));
				Assert.False(standard.Tools["Open"].VisibleResolved);
				Assert.NotNull(MenuItem(manager, null, "Open"));

				UiHelper.ClickElement(MenuItem(manager, "ResetToolbarMenuItem", null));
				Assert.True(standard.Tools["Open"].VisibleResolved);
			}
		}

		[Fact]
		public void CancelledBeforeToolbarListDropdownShowsNoList()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				Control dockArea = manager.Toolbars["MainMenu"].Tools["File"].UIElement.Control;
				int raised = 0;
				manager.BeforeToolbarListDropdown += delegate(object sender, BeforeToolbarListDropdownEventArgs e)
				{
					raised++;
					// Only the first raise is cancelled, so the first right click shows no toolbar
					// list and the second one does.
					e.Cancel = raised == 1;
				};

				// A right click 20 pixels in from the right end of the dock area, 5 pixels down,
				// is expected to raise BeforeToolbarListDropdown once.
				UiHelper.Click(dockArea, new Point(dockArea.Width - 20, 5), MouseButtons.Right);
				Assert.Equal(1, raised);
				Assert.Null(MenuItem(manager, "ToolbarListMenuItem", null));

				UiHelper.Click(dockArea, new Point(dockArea.Width - 20, 5), MouseButtons.Right);
				Assert.Equal(2, raised);
				Assert.NotNull(MenuItem(manager, "ToolbarListMenuItem", null));
			}
		}

		[Fact]
		public void CommandsListScrollsToItsLastCommand()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				// Twenty extra tools lengthen the commands list.
				for (int i = 0; i < 20; i++)
					manager.Tools.Add(new ButtonTool("Extra" + i));
				Rectangle last = Rectangle.Empty, client = Rectangle.Empty;
				manager.BeforeDisplayCustomizeDialog += delegate(object sender, BeforeDisplayCustomizeDialogEventArgs e)
				{
					CustomizeDialog dialog = e.Dialog;
					WhenOpen(f => f == dialog, delegate
					{
						((TabControl)Get(dialog, "tabMain")).SelectedIndex = 1;
						UiHelper.Pump();
						ListBox list = (ListBox)Get(dialog, "lstTools");
						// Selecting the last command must scroll it into view, which the assertion
						// checks against the list's client area.
						list.SelectedIndex = list.Items.Count - 1;
						UiHelper.Pump();
						last = list.GetItemRectangle(list.SelectedIndex);
						client = list.ClientRectangle;
						dialog.Close();
					});
				};

				manager.Customize();

				Assert.True(client.Contains(last), last + " out of " + client);
			}
		}

		[Fact]
		public void RestingOnAGrabHandleLeavesTheMouseToTheCommandsList()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				UIElement toolbarElement = manager.Toolbars["Standard"].Tools["New"].UIElement.Parent;
				UIElement grabHandle = toolbarElement.ChildElements.Cast<UIElement>().Single(e => e is GrabHandleUIElement);
				Control dockArea = grabHandle.Control;
				bool overHandle = false, overList = true;
				manager.BeforeDisplayCustomizeDialog += delegate(object sender, BeforeDisplayCustomizeDialogEventArgs e)
				{
					CustomizeDialog dialog = e.Dialog;
					WhenOpen(f => f == dialog, delegate
					{
						// The dialog is moved 20 pixels below the dock area so the toolbar's grab
						// handle stays reachable.
						dialog.Location = dockArea.PointToScreen(new Point(0, dockArea.Height + 20));
						((TabControl)Get(dialog, "tabMain")).SelectedIndex = 1;
						UiHelper.Pump();
						Point handlePoint = new Point(grabHandle.Rect.X + grabHandle.Rect.Width / 2, grabHandle.Rect.Y + grabHandle.Rect.Height / 2);
						Cursor.Position = dockArea.PointToScreen(handlePoint);
						// 0x0200 is WM_MOUSEMOVE; the dialog should hold capture while the mouse
						// rests on the grab handle, and release it over the commands list.
						UiHelper.HookMouseMessage(dockArea, 0x0200, handlePoint);
						overHandle = dialog.Capture;
						Cursor.Position = ((Control)Get(dialog, "lstTools")).PointToScreen(new Point(20, 10));
						UiHelper.HookMouseMessage((Control)Get(dialog, "lstTools"), 0x0200, new Point(20, 10));
						overList = dialog.Capture;
						// Capture is released by hand before closing so it does not outlive the
						// dialog.
						dialog.Capture = false;
						dialog.Close();
					});
				};

				manager.Customize();

				Assert.True(overHandle);
				Assert.False(overList);
			}
		}

		[Fact]
		public void PressOnAToolOfALeftDockedOrFloatingToolbarTakesThatTool()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				UltraToolbar standard = manager.Toolbars["Standard"];
				List<object> dragged = new List<object>();
				// The form sits at the screen origin and the dialog 50 pixels to its right, so the
				// dialog never covers the toolbar.
				form.Location = Point.Empty;
				manager.BeforeDisplayCustomizeDialog += delegate(object sender, BeforeDisplayCustomizeDialogEventArgs e)
				{
					CustomizeDialog dialog = e.Dialog;
					WhenOpen(f => f == dialog, delegate
					{
						dialog.Location = new Point(form.Right + 50, 0);
						// The same press is tried with Standard docked left and then floating.
						foreach (DockedPosition position in new[] { DockedPosition.Left, DockedPosition.Floating })
						{
							standard.DockedPosition = position;
							UiHelper.Pump();
							UIElement element = standard.Tools["New"].UIElement;
							Point point = new Point(element.Rect.X + element.Rect.Width / 2, element.Rect.Y + element.Rect.Height / 2);
							PressOnDisabledDockArea(element.Control, point);
							// Each press should pick up the tool itself and no floating window,
							// giving tool, null for both positions.
							dragged.Add(Get(manager, "ToolBeingDragged"));
							dragged.Add(Get(manager, "FloatingWindowBeingDragged"));
							// The mouse up ends the press before the toolbar is moved again.
							UiHelper.Raise(element.Control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
						}
						dialog.Close();
					});
				};

				manager.Customize();

				Assert.Equal(new object[] { standard.Tools["New"], null, standard.Tools["New"], null }, dragged);
			}
		}

		// presses the left button at a point of the dock area as Mono hands a press on a disabled window's child to its parent:
		// the mouse hook sees the message first, then the parent gets the press unless the hook eats it, both with the point relative to the dock area
		private static void PressOnDisabledDockArea(Control dockArea, Point point)
		{
			Cursor.Position = dockArea.PointToScreen(point);
			// 0x0201 is WM_LBUTTONDOWN; HookMouseMessage returns true when the hook consumed it,
			// in which case the parent gets no OnMouseDown.
			if (!UiHelper.HookMouseMessage(dockArea.Parent, 0x0201, point))
				UiHelper.Raise(dockArea.Parent, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0));
		}

		// runs the action from the message loop once a visible form matches
		private static void WhenOpen(System.Func<Form, bool> match, System.Action<Form> action)
		{
			// A Windows Forms timer ticks on the UI thread, so it also fires inside a modal loop.
			// Polls every 50 ms for a visible form that matches.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				Form found = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if (found == null)
					return;
				// Disposed before the action runs, so a modal loop inside the action cannot tick
				// it again and start the action a second time.
				timer.Dispose();
				action(found);
			};
			timer.Start();
		}

		// the element of the first item in an open popup whose menu item has the type and whose text or tool key matches
		private static UIElement MenuItem(UltraToolbarsManager manager, string itemType, string text)
		{
			List<UIElement> items = new List<UIElement>();
			// Only visible popup controls are searched; CollectMenuItems adds the item elements
			// under each popup's control element.
			foreach (Control popup in (IEnumerable)Get(manager, "PopupControls"))
			{
				if (popup.Visible)
					UiHelper.CollectMenuItems((UIElement)Get(popup, "ControlElement"), items);
			}
			return items.FirstOrDefault(e =>
			{
				object item = e.GetContext();
				// The element's context is either the tool itself or a menu item object whose Tool
				// member holds it.
				ToolBase tool = item as ToolBase ?? Get(item, "Tool") as ToolBase;
				// A null argument matches anything; itemType may name the context's type or the
				// element's type, and text may match the tool key, the item's ToString or its Text
				// member.
				return (itemType == null || item.GetType().Name == itemType || e.GetType().Name == itemType) &&
					(text == null || (tool != null && tool.Key == text) || item.ToString() == text || (string)Get(item, "Text") == text);
			});
		}

		private static object Get(object target, string member)
		{
			// Walks from the runtime type up through its base types with DeclaredOnly, because a
			// private member declared on a base class is not returned when looking it up on a
			// derived type. A property wins over a field of the same name at each level, and null
			// means no such member anywhere in the chain.
			for (System.Type type = target.GetType(); type != null; type = type.BaseType)
			{
				PropertyInfo property = type.GetProperty(member, AnyInstance | BindingFlags.DeclaredOnly);
				if (property != null)
					return property.GetValue(target, null);

				FieldInfo field = type.GetField(member, AnyInstance | BindingFlags.DeclaredOnly);
				if (field != null)
					return field.GetValue(target);
			}

			return null;
		}
	}
}
