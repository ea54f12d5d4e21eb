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
	}
}
