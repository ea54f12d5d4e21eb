/*
 * Exercises popup tools by driving the example form, and a form built in code, with simulated
 * mouse input from UiHelper. A popup is opened by clicking near the right edge of the tool's
 * element through ClickArrow. Each test then checks the tool's IsOpen state, the visibility of the
 * hosted control, and the text the example form writes to lastToolLabel. Every test pumps messages
 * after a click so queued work runs before anything is asserted.
 */
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class PopupToolTests
	{
		/// <summary>
		/// The point (12, 52) in the colour box is expected to be red. The test checks that the
		/// pick reaches both the toolbar instance and the root tool, that the popup closes, and
		/// that the event fires once.
		/// </summary>
		[Fact]
		public void PickingAColourSetsSelectedColorRaisesToolValueChangedOnceAndCloses()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				PopupColorPickerTool color = (PopupColorPickerTool)manager.Toolbars["Standard"].Tools["Color"];
				int valueChanged = 0;
				// Counts every raise, so the later assertion of exactly 1 catches a duplicate
				// ToolValueChanged.
				manager.ToolValueChanged += delegate { valueChanged++; };

				ClickArrow(color);
				Assert.True(color.IsOpen);
				CustomColorBox box = (CustomColorBox)color.Control;
				Assert.True(box.Visible);
				UiHelper.Click(box, new Point(12, 52));

				Assert.Equal(Color.Red.ToArgb(), color.SelectedColor.ToArgb());
				// manager.Tools holds the root tool behind all instances, so this shows the colour
				// is shared and not only stored on the toolbar copy.
				Assert.Equal(Color.Red.ToArgb(), ((PopupColorPickerTool)manager.Tools["Color"]).SelectedColor.ToArgb());
				Assert.Equal(1, valueChanged);
				Assert.False(color.IsOpen);
				Assert.Equal("Color: Red", form.lastToolLabel.Text);
			}
		}

		[Fact]
		public void PickingAColourInTheChevronClosesItsPopupsAndTheChevronOpensAgain()
		{
			using (Example.MainForm form = UiHelper.ShowExample())
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				// A 180-pixel-wide client area leaves too little room on Standard, which is meant
				// to push the Color tool into the chevron's menu.
				form.ClientSize = new Size(180, 300);
				UiHelper.Pump();
				UiHelper.ClickElement(manager.Toolbars["Standard"].UIElement.GetDescendant(typeof(QuickCustomizeToolUIElement)));

				// The last instance in ToolInstances is taken to be the copy shown in the opened
				// chevron.
				PopupColorPickerTool copy = (PopupColorPickerTool)manager.Tools["Color"].SharedProps.ToolInstances.Cast<ToolBase>().Last();
				ClickArrow(copy);
				CustomColorBox box = (CustomColorBox)copy.Control;
				// The pointer rests on the colour as a user's does, so the form still counts as active.
				Cursor.Position = box.PointToScreen(new Point(12, 52));
				UiHelper.Click(box, new Point(12, 52));
				Assert.Equal("Color: Red", form.lastToolLabel.Text);
				Assert.False(copy.IsOpen);

				// The chevron element is fetched again after its popups close, and it must open on
				// a fresh click.
				ToolUIElement chevron = (ToolUIElement)manager.Toolbars["Standard"].UIElement.GetDescendant(typeof(QuickCustomizeToolUIElement));
				UiHelper.ClickElement(chevron);
				Assert.True(((PopupToolBase)chevron.Tool).IsOpen);
			}
		}

		/// <summary>
		/// Builds the manager by hand with a single Top dock area inside BeginInit and EndInit, so
		/// no example-form setup is involved.
		/// </summary>
		[Fact]
		public void PopupControlContainerToolDropsItsControlDownUnderTheTool()
		{
			using (Form form = new Form())
			using (Container components = new Container())
			{
				Panel panel = new Panel();
				panel.Size = new Size(120, 40);
				CheckBox checkBox = new CheckBox();
				checkBox.Text = "Bold";
				panel.Controls.Add(checkBox);

				UltraToolbarsManager manager = new UltraToolbarsManager(components);
				((ISupportInitialize)manager).BeginInit();
				manager.DockWithinContainer = form;
				UltraToolbarsDockArea dockArea = new UltraToolbarsDockArea();
				dockArea.DockedPosition = DockedPosition.Top;
				dockArea.ToolbarsManager = manager;
				form.Controls.Add(dockArea);
				PopupControlContainerTool tool = new PopupControlContainerTool("Options");
				tool.SharedProps.Caption = "Options";
				tool.Control = panel;
				manager.Tools.Add(tool);
				UltraToolbar toolbar = new UltraToolbar("Main");
				manager.Toolbars.Add(toolbar);
				toolbar.Tools.AddTool("Options");
				((ISupportInitialize)manager).EndInit();
				form.Show();
				UiHelper.Pump();

				ToolBase instance = toolbar.Tools["Options"];
				ClickArrow(instance);
				Assert.True(((PopupControlContainerTool)instance).IsOpen);
				Assert.True(panel.Visible);
				Rectangle toolRect = instance.UIElement.Control.RectangleToScreen(instance.UIElement.Rect);
				Rectangle panelRect = panel.RectangleToScreen(panel.ClientRectangle);
				// The screen gap from the tool's bottom to the panel's top must be 0 to 4 pixels.
				// For example, a tool bottom of 60 and a panel top of 62 give 2, which passes.
				Assert.InRange(panelRect.Top - toolRect.Bottom, 0, 4);
				// Checking the box before closing lets the final assertion show that the same
				// panel, with its state, is shown again.
				checkBox.Checked = true;

				((PopupControlContainerTool)instance).ClosePopup();
				UiHelper.Pump();
				Assert.False(panel.Visible);

				ClickArrow(instance);
				Assert.True(panel.Visible);
				Assert.True(checkBox.Checked);
			}
		}

		/// <summary>
		/// Clicks 4 pixels in from the element's right edge at half its height, with the height
		/// halved by integer division. For example, X 100, width 40, Y 5 and height 22 give the
		/// point (136, 16).
		/// </summary>
		private static void ClickArrow(ToolBase tool)
		{
			Rectangle rect = tool.UIElement.Rect;
			UiHelper.Click(tool.UIElement.Control, new Point(rect.Right - 4, rect.Y + rect.Height / 2));
		}
	}
}
