using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class DesignTests
	{
		[Fact]
		public void DroppedManagerDocksWithinTheFormAndItsVerbsWork()
		{
			using (DesignSurface surface = new DesignSurface(typeof(Form)))
			using (Form shell = new Form())
			{
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				Form form = (Form)host.RootComponent;
				Panel fill = (Panel)host.CreateComponent(typeof(Panel), "fillPanel");
				fill.Dock = DockStyle.Fill;
				form.Controls.Add(fill);
				Control view = (Control)surface.View;
				view.Dock = DockStyle.Fill;
				shell.Controls.Add(view);
				shell.Show();
				UiHelper.Pump();

				UltraToolbarsManager manager = (UltraToolbarsManager)host.CreateComponent(typeof(UltraToolbarsManager), "manager");
				UiHelper.Pump();
				Assert.Same(form, manager.DockWithinContainer);
				Assert.Equal(4, form.Controls.OfType<UltraToolbarsDockArea>().Count());

				IDesigner designer = host.GetDesigner(manager);
				DesignerVerb[] verbs = designer.Verbs.Cast<DesignerVerb>().ToArray();
				Assert.Equal(6, verbs.Length);
				DesignerVerb hide = verbs[3], generate = verbs[5];
				Assert.False(generate.Enabled);

				hide.Invoke();
				Assert.True(manager.HideToolbars);
				Assert.True(hide.Checked);
				hide.Invoke();
				Assert.False(manager.HideToolbars);
				Assert.False(hide.Checked);

				manager.Tools.Add(new ButtonTool("Open"));
				manager.Tools.Add(new StateButtonTool("Bold"));
				Assert.True(designer.Verbs[5].Enabled);

				// read the code off the modal dialog, then close it
				string code = null;
				Timer timer = new Timer();
				timer.Interval = 100;
				timer.Tick += delegate
				{
					Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
					if (dialog == null)
						return;
					timer.Stop();
					code = dialog.Controls.OfType<TextBox>().First().Text;
					dialog.Close();
				};
				timer.Start();
				generate.Invoke();
				timer.Dispose();
				Assert.Contains("manager_ToolClick", code);
				Assert.Contains("case \"Open\":", code);
				Assert.Contains("case \"Bold\":", code);
			}
		}
	}
}
