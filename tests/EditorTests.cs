/*
 * Tests drive the example form's toolbars manager through UiHelper and check in-place editing and
 * list picking. The first two tests click a TextBoxTool into edit mode and set text on its hosted
 * TextBox, then commit with Enter or cancel with Escape, and check Locked and disabled tools. The
 * third test clicks a ListTool's entries in the Edit menu, first directly and then through the
 * "more items" dialog once MaxItemsToDisplay is lowered. Each test shows its own example form in a
 * using block so the form is disposed afterwards. ClickIntoEditMode is the shared step that enters
 * edit mode and hands back the edit control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class EditorTests
	{
		[Fact]
		public void TextBoxToolEditCommitsTextAndRaisesToolValueChanged()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				TextBoxTool find = (TextBoxTool)manager.Toolbars["Standard"].Tools["Find"];
				int valueChanged = 0;
				List<Keys> keysDown = new List<Keys>();
				// Counts every ToolValueChanged so the test can check that a single commit raises
				// it exactly once.
				manager.ToolValueChanged += delegate { valueChanged++; };
				// Records the KeyData of every key the manager reports for a tool, so the Enter
				// sent below can be found in the list.
				manager.ToolKeyDown += delegate(object sender, ToolKeyEventArgs e) { keysDown.Add(e.KeyData); };

				TextBox textBox = ClickIntoEditMode(find);
				// The text is set directly instead of typed; only the Enter key goes through the
				// control's OnKeyDown, which is what commits the edit.
				textBox.Text = "abc";
				UiHelper.Raise(textBox, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				// Lets queued messages run so the commit and its events finish before the
				// assertions.
				UiHelper.Pump();

				Assert.Equal("abc", find.Text);
				Assert.Equal(1, valueChanged);
				// The example form's label shows "Find" after the commit, so the commit also
				// reached the form's own handling of the tool.
				Assert.Equal("Find", form.lastToolLabel.Text);
				Assert.Contains(Keys.Enter, keysDown);
			}
		}

		[Fact]
		public void EscapeKeepsTheOldTextAndALockedOrDisabledToolDoesNotEdit()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				TextBoxTool find = (TextBoxTool)form.toolbarsManager.Toolbars["Standard"].Tools["Find"];

				TextBox textBox = ClickIntoEditMode(find);
				textBox.Text = "abc";
				UiHelper.Raise(textBox, "OnKeyDown", new KeyEventArgs(Keys.Enter));
				// Clicking Find again re-enters edit mode, and the same TextBox found earlier is
				// edited again.
				UiHelper.ClickTool(find);
				textBox.AppendText("zz");
				// While editing, find.Text already follows the control, so "abc" plus the appended
				// "zz" reads "abczz" before any commit.
				Assert.Equal("abczz", find.Text);
				UiHelper.Raise(textBox, "OnKeyDown", new KeyEventArgs(Keys.Escape));
				UiHelper.Pump();
				Assert.False(find.IsInEditMode);
				// Escape leaves edit mode and restores the last committed value: "abczz" goes back
				// to "abc".
				Assert.Equal("abc", find.Text);

				// A Locked tool must not enter edit mode when clicked.
				find.Locked = true;
				UiHelper.ClickTool(find);
				Assert.False(find.IsInEditMode);

				find.Locked = false;
				// Unlocked but disabled through SharedProps, so the disabled case is checked on
				// its own and not masked by Locked.
				find.SharedProps.Enabled = false;
				UiHelper.ClickTool(find);
				Assert.False(find.IsInEditMode);
			}
		}

		[Fact]
		public void ListToolItemClickSelectsItAndMoreItemsDialogPicksTheRest()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				ListTool recent = (ListTool)manager.Tools["Recent"];
				List<ToolClickEventArgs> clicks = new List<ToolClickEventArgs>();
				manager.ToolClick += delegate(object sender, ToolClickEventArgs e) { clicks.Add(e); };

				// The opened Edit menu has 6 item elements, and the element at index 4 is the
				// Recent list's entry with index 2, as the assertions after the click show.
				List<UIElement> items = UiHelper.OpenMenu(manager, "Edit");
				Assert.Equal(6, items.Count);
				UiHelper.ClickElement(items[4]);
				Assert.Equal(2, recent.SelectedItemIndex);
				// Single requires exactly one ToolClick, and that click carries the clicked
				// ListToolItem.
				Assert.Same(recent.ListToolItems[2], clicks.Single().ListToolItem);

				// With only 2 entries shown, the menu still has 6 elements, and the element at
				// index 4 now opens the "more items" dialog instead of picking an entry.
				recent.MaxItemsToDisplay = 2;
				items = UiHelper.OpenMenu(manager, "Edit");
				Assert.Equal(6, items.Count);
				int listed = 0;
				// The delegate is queued before the click so it runs from the message loop while
				// the dialog is open. It finds the dialog by type name, records how many entries
				// it lists, selects entry 1 and presses OK.
				form.BeginInvoke(new MethodInvoker(delegate
				{
					Form dialog = Application.OpenForms.Cast<Form>().First(f => f.GetType().Name == "MoreItemsDialog");
					ListBox list = dialog.Controls.OfType<ListBox>().First();
					listed = list.Items.Count;
					list.SelectedIndex = 1;
					dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
				}));
				UiHelper.ClickElement(items[4]);
				// The dialog lists 3 entries, and picking dialog entry 1 sets SelectedItemIndex to
				// 1.
				Assert.Equal(3, listed);
				Assert.Equal(1, recent.SelectedItemIndex);
			}
		}

		/// <summary>
		/// Clicks the tool, asserts that it is in edit mode and returns the one visible TextBox
		/// hosted in the tool's control. Single throws if no TextBox or more than one TextBox is
		/// visible.
		/// </summary>
		private static TextBox ClickIntoEditMode(TextBoxTool tool)
		{
			UiHelper.ClickTool(tool);
			Assert.True(tool.IsInEditMode);
			return tool.UIElement.Control.Controls.OfType<TextBox>().Single(t => t.Visible);
		}
	}
}
