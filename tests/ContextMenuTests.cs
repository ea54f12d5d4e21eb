/*
 * Assigns the "Edit" popup as the context menu of a new text box, then raises that box's context
 * menu Popup through reflection. It clicks the Paste item, checks the label the example form
 * updates and that the popup closed, then clears the assignment with an empty key. Last, it checks
 * that ShowPopup throws ArgumentException for "NoSuchTool" and for "Cut".
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class ContextMenuTests
	{
		[Fact]
		public void RightClickDropsTheContextMenuAndAnItemFiresToolClick()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				TextBox textBox = new TextBox();
				form.Controls.Add(textBox);
				manager.SetContextMenuUltra(textBox, "Edit");
				Assert.Equal("Edit", manager.GetContextMenuUltra(textBox));

				RightClick(textBox);
				PopupMenuTool edit = (PopupMenuTool)manager.Tools["Edit"];
				Assert.True(edit.IsOpen);
				UiHelper.ClickTool(edit.Tools["Paste"]);
				Assert.Equal("Paste", form.lastToolLabel.Text);
				Assert.False(edit.IsOpen);

				// An empty key removes the assignment, so the getter then gives null rather than
				// "".
				manager.SetContextMenuUltra(textBox, "");
				Assert.Null(manager.GetContextMenuUltra(textBox));
				Assert.Throws<ArgumentException>(() => manager.ShowPopup("NoSuchTool"));
				Assert.Throws<ArgumentException>(() => manager.ShowPopup("Cut"));
			}
		}

		// What the control does on a right click: its context menu raises Popup.
		private static void RightClick(Control control)
		{
			// OnPopup is not public, so it is found by reflection and invoked on the ContextMenu
			// the text box carries; Pump then lets the queued messages run before IsOpen is
			// checked.
			typeof(Menu).Assembly.GetType("System.Windows.Forms.ContextMenu").GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control.ContextMenu, new object[] { EventArgs.Empty });
			UiHelper.Pump();
		}
	}
}
