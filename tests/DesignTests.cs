/*
 * Two tests of design-time support. The first hosts a Form in a DesignSurface, creates the manager
 * through the designer host and checks its container, its four dock areas and its designer verbs,
 * including the code that the sixth verb shows. The second turns an option set and seven kinds of
 * tool into InstanceDescriptors and invokes them between BeginInit and EndInit of a second
 * manager, checking type, key, AllowAllUp and the option set's link to the rebuilt tool.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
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
				// The surface view is put on a shown form so the root form's controls exist before
				// the manager is created.
				shell.Controls.Add(view);
				shell.Show();
				UiHelper.Pump();

				// Created through the host rather than with new, so the manager gets its designer
				// and site; Pump lets it dock into the root form.
				UltraToolbarsManager manager = (UltraToolbarsManager)host.CreateComponent(typeof(UltraToolbarsManager), "manager");
				UiHelper.Pump();
				Assert.Same(form, manager.DockWithinContainer);
				Assert.Equal(4, form.Controls.OfType<UltraToolbarsDockArea>().Count());

				IDesigner designer = host.GetDesigner(manager);
				DesignerVerb[] verbs = designer.Verbs.Cast<DesignerVerb>().ToArray();
				Assert.Equal(6, verbs.Length);
				// Verbs are taken by position: the fourth toggles HideToolbars and its check mark,
				// and the sixth shows generated code, disabled while the manager has no tools.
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
				// generate.Invoke shows a modal dialog and blocks, so this timer is started first;
				// it reads the first TextBox and closes the dialog, and Stop keeps it from firing
				// again.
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
				// The handler name comes from the component name "manager", and each tool key gets
				// its own case label.
				Assert.Contains("manager_ToolClick", code);
				Assert.Contains("case \"Open\":", code);
				Assert.Contains("case \"Bold\":", code);
			}
		}

		[Fact]
		public void DesignedToolsAndOptionSetAreWrittenAsConstructorCallsThatRebuildThem()
		{
			UltraToolbarsManager manager = new UltraToolbarsManager();
			manager.OptionSets.Add(true, "Align");
			manager.Tools.AddRange(new ToolBase[] { new ButtonTool("Open"), new StateButtonTool("Left"), new LabelTool("Name"), new ComboBoxTool("Size"),
				new FontListTool("Font"), new ControlContainerTool("Number"), new PopupControlContainerTool("Color") });
			((StateButtonTool)manager.Tools["Left"]).OptionSetKey = "Align";

			// as designer code: new XxxTool("key") and new OptionSet(true, "Align"), then the properties, then Tools.AddRange
			UltraToolbarsManager other = new UltraToolbarsManager();
			((ISupportInitialize)other).BeginInit();
			// The converter gives the constructor call that rebuilds the option set; Invoke runs
			// it, so AllowAllUp comes from the constructor argument true.
			InstanceDescriptor setCode = (InstanceDescriptor)TypeDescriptor.GetConverter(manager.OptionSets["Align"]).ConvertTo(manager.OptionSets["Align"], typeof(InstanceDescriptor));
			other.OptionSets.Add(setCode.Invoke());
			foreach (ToolBase tool in manager.Tools)
			{
				ToolBase rebuilt = (ToolBase)((InstanceDescriptor)TypeDescriptor.GetConverter(tool).ConvertTo(tool, typeof(InstanceDescriptor))).Invoke();
				Assert.Equal(tool.GetType(), rebuilt.GetType());
				Assert.Equal(tool.Key, rebuilt.Key);
				if (rebuilt is StateButtonTool)
					((StateButtonTool)rebuilt).OptionSetKey = "Align";
				other.Tools.Add(rebuilt);
			}
			((ISupportInitialize)other).EndInit();

			Assert.True(other.OptionSets["Align"].AllowAllUp);
			// After EndInit the option set holds the rebuilt "Left" tool of the second manager,
			// the same instance, not the original.
			Assert.Same(other.Tools["Left"], other.OptionSets["Align"].Tools["Left"]);
		}
	}
}
