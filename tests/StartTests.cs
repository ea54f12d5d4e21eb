using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class StartTests
	{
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
				manager.ToolClick += delegate { inProgress.Add(manager.EventManager.InProgress(ToolbarEventIds.ToolClick)); };
				ToolBase newTool = manager.Toolbars["Standard"].Tools["New"];

				manager.EventManager.SetEnabled(ToolbarEventIds.ToolClick, false);
				UiHelper.ClickTool(newTool);
				Assert.Empty(inProgress);

				manager.EventManager.SetEnabled(ToolbarEventIds.ToolClick, true);
				UiHelper.ClickTool(newTool);
				Assert.Equal(new bool[] { true }, inProgress);
				Assert.False(manager.EventManager.InProgress(ToolbarEventIds.ToolClick));
			}
		}
	}
}
