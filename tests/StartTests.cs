/*
 * Checks the example form's toolbars manager: where its toolbars dock, and that a click on a tool
 * reaches ToolClick. It also checks that EventManager.SetEnabled switches ToolClick and the mouse
 * enter/leave events off and back on. Mouse input is sent straight to the dock area's protected
 * On* methods through UiHelper.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class StartTests
	{
		/// <summary>
		/// The New tool's element must sit on an UltraToolbarsDockArea docked Top, matching the
		/// Standard toolbar. A click must then put the tool's key into the form's label.
		/// </summary>
		[Fact]
		public void ExampleDocksItsToolbarsAndAClickReachesToolClick()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				UltraToolbar standard = manager.Toolbars["Standard"];
				Assert.Equal(DockedPosition.Top, standard.DockedPosition);
				Assert.True(manager.Toolbars["MainMenu"].IsMainMenuBar);

				ToolBase newTool = standard.Tools["New"];
				Assert.NotNull(newTool.UIElement);
				Assert.IsType<UltraToolbarsDockArea>(newTool.UIElement.Control);
				Assert.Equal(DockStyle.Top, newTool.UIElement.Control.Dock);

				UiHelper.ClickTool(newTool);
				Assert.Equal("New", form.lastToolLabel.Text);
			}
		}

		[Fact]
		public void ADisabledToolClickIsNotRaisedAndAHandlerRunsInProgress()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				List<bool> inProgress = new List<bool>();
				// The handler records whether the event manager reports ToolClick as in progress
				// while the handler runs. An empty list therefore proves the disabled event never
				// fired.
				manager.ToolClick += delegate { inProgress.Add(manager.EventManager.InProgress(ToolbarEventIds.ToolClick)); };
				ToolBase newTool = manager.Toolbars["Standard"].Tools["New"];

				manager.EventManager.SetEnabled(ToolbarEventIds.ToolClick, false);
				UiHelper.ClickTool(newTool);
				Assert.Empty(inProgress);

				manager.EventManager.SetEnabled(ToolbarEventIds.ToolClick, true);
				UiHelper.ClickTool(newTool);
				// A single true entry means the event was raised once and saw itself in progress.
				// The next assertion shows the flag is cleared once the event returns.
				Assert.Equal(new bool[] { true }, inProgress);
				Assert.False(manager.EventManager.InProgress(ToolbarEventIds.ToolClick));
			}
		}

		[Fact]
		public void MovingOntoAndOffAToolRaisesMouseEnterAndLeaveElementUnlessDisabled()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				List<UIElement> entered = new List<UIElement>();
				List<UIElement> left = new List<UIElement>();
				manager.MouseEnterElement += delegate(object sender, UIElementEventArgs e) { entered.Add(e.Element); };
				manager.MouseLeaveElement += delegate(object sender, UIElementEventArgs e) { left.Add(e.Element); };
				UIElement element = manager.Toolbars["Standard"].Tools["New"].UIElement;
				Control dockArea = element.Control;
				// onto lies 2 pixels inside the tool's top-left corner. off keeps roughly the same
				// row but sits 3 pixels from the dock area's right edge, which the test expects to
				// be outside New.
				MouseEventArgs onto = new MouseEventArgs(MouseButtons.None, 0, element.Rect.X + 2, element.Rect.Y + 2, 0);
				MouseEventArgs off = new MouseEventArgs(MouseButtons.None, 0, dockArea.Width - 3, element.Rect.Y + 2, 0);

				UiHelper.Raise(dockArea, "OnMouseMove", onto);
				Assert.Contains(element, entered);
				Assert.DoesNotContain(element, left);
				UiHelper.Raise(dockArea, "OnMouseMove", off);
				Assert.Contains(element, left);

				// The lists are emptied so that only events raised after disabling are counted.
				entered.Clear();
				left.Clear();
				manager.EventManager.SetEnabled(ToolbarEventIds.MouseEnterElement, false);
				manager.EventManager.SetEnabled(ToolbarEventIds.MouseLeaveElement, false);
				UiHelper.Raise(dockArea, "OnMouseMove", onto);
				UiHelper.Raise(dockArea, "OnMouseMove", off);
				Assert.Empty(entered);
				Assert.Empty(left);
			}
		}
	}
}
