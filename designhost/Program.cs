/*
 * Hosts a Windows Forms DesignSurface whose root component is a Form and fills that form with a
 * main menu, a ToolBar, a button and a user control, all created through the designer host. The
 * surface view sits beside a property grid, a combo box of site names and a panel of verb buttons.
 * Picking a name in the combo box, or clicking the button that creates an UltraToolbarsManager,
 * goes through Select. Select points the grid at the component and rebuilds one button per
 * designer verb, each keeping its DesignerVerb in Tag for UpdateVerbs to read. NameCreator
 * supplies the names for components created without one.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace DesignHost
{
	/// <summary>
	/// Does a form designer's part for the toolbars manager: a design surface with a form, the designer's verbs as buttons and a property grid.
	/// </summary>
	public class HostForm : Form
	{
		/// <summary>
		/// Owns the root form and every component created through the host; its View is the control
		/// shown on this form.
		/// </summary>
		private DesignSurface surface;
		/// <summary>
		/// Host of the surface: creates the components, and its Container and GetDesigner feed the
		/// list, the grid and the verbs.
		/// </summary>
		private IDesignerHost host;
		private FlowLayoutPanel verbPanel = new FlowLayoutPanel();
		private ComboBox componentList = new ComboBox();
		private PropertyGrid propertyGrid = new PropertyGrid();

		public HostForm()
		{
			this.Text = "Design host";
			this.ClientSize = new Size(980, 700);
			// The name creation service must be registered before the surface is built so the host
			// can name components created without an explicit name.
			ServiceContainer services = new ServiceContainer();
			services.AddService(typeof(INameCreationService), new NameCreator());
			// Passing the root type makes the surface create and site the root Form at once, so
			// RootComponent is ready on the next line.
			this.surface = new DesignSurface(services, typeof(Form));
			this.host = (IDesignerHost)this.surface.GetService(typeof(IDesignerHost));
			Form form = (Form)this.host.RootComponent;
			// Name and caption of the root form follow the site name it was given when the host
			// created it.
			form.Name = form.Text = form.Site.Name;
			form.Size = new Size(520, 380);

			// the designed form holds a main menu, a ToolBar control, a button and a user control
			MainMenu mainMenu = this.Create<MainMenu>("mainMenu1");
			MenuItem file = this.AddMenuItem(mainMenu.MenuItems, "menuFile", "&File");
			// AddMenuItem returns the created item, so its Shortcut can be set in the same
			// statement.
			this.AddMenuItem(file.MenuItems, "menuOpen", "&Open...").Shortcut = Shortcut.CtrlO;
			this.AddMenuItem(file.MenuItems, "menuSep", "-");
			this.AddMenuItem(file.MenuItems, "menuExit", "E&xit");
			form.Menu = mainMenu;
			ToolBar toolBar = this.Create<ToolBar>("toolBar1");
			toolBar.Buttons.Add(new ToolBarButton("New"));
			toolBar.Buttons.Add(new ToolBarButton("Save"));
			Button button = this.Create<Button>("button1");
			button.Text = button.Name;
			button.Location = new Point(20, 80);
			UserControl userControl = this.Create<UserControl>("userControl1");
			userControl.BorderStyle = BorderStyle.FixedSingle;
			userControl.SetBounds(200, 80, 200, 120);
			// Only Controls go into the form's control tree; the MainMenu and its items live in
			// the host's container alone.
			form.Controls.AddRange(new Control[] { toolBar, button, userControl });

			Control view = (Control)this.surface.View;
			view.Dock = DockStyle.Fill;
			this.propertyGrid.Dock = DockStyle.Right;
			this.propertyGrid.Width = 340;
			this.componentList.Dock = DockStyle.Top;
			this.componentList.DropDownStyle = ComboBoxStyle.DropDownList;
			// Refilled on every drop down, so components created since the last fill also appear.
			this.componentList.DropDown += delegate { this.FillComponentList(); };
			this.componentList.SelectedIndexChanged += delegate
			{
				// The items are site names, and the container's Components indexer looks a
				// component up by that name.
				IComponent component = this.host.Container.Components[(string)this.componentList.SelectedItem];
				// Select calls FillComponentList, which sets SelectedItem and raises this event
				// again; this check ends that second pass because the grid already shows the
				// component.
				if (component != this.propertyGrid.SelectedObject)
					this.Select(component);
			};
			this.verbPanel.Dock = DockStyle.Top;
			this.verbPanel.Height = 64;
			Button addManager = new Button();
			addManager.Text = "Add UltraToolbarsManager";
			addManager.AutoSize = true;
			// as a designer drops a component from the toolbox
			addManager.Click += delegate { this.Select(this.host.CreateComponent(typeof(UltraToolbarsManager))); };
			this.verbPanel.Controls.Add(addManager);
			// Docking lays out the last control of the collection first, so the verb panel takes
			// the top, the combo box sits under it, the grid takes the right side and the view
			// fills what is left.
			this.Controls.AddRange(new Control[] { view, this.propertyGrid, this.componentList, this.verbPanel });
			this.FillComponentList();
		}

		private T Create<T>(string name) where T : IComponent
		{
			// Creating with an explicit name sites the component in the host's container under
			// that name.
			T component = (T)this.host.CreateComponent(typeof(T), name);
			// Controls also get Control.Name set to the site name, so the grid shows the same name
			// the combo box lists.
			if (component is Control)
				((Control)(object)component).Name = name;
			return component;
		}

		private MenuItem AddMenuItem(Menu.MenuItemCollection items, string name, string text)
		{
			MenuItem item = this.Create<MenuItem>(name);
			item.Text = text;
			items.Add(item);
			return item;
		}

		/// <summary>
		/// Selects the component: the property grid shows it and its designer's verbs become buttons.
		/// </summary>
		private void Select(IComponent component)
		{
			this.propertyGrid.SelectedObject = component;
			this.FillComponentList();
			// Index 0 holds the "Add UltraToolbarsManager" button; disposing a verb button also
			// removes it from the panel, so the count shrinks until only that button is left.
			while (this.verbPanel.Controls.Count > 1)
				this.verbPanel.Controls[1].Dispose();
			// A null component clears the verb buttons and adds none.
			IDesigner designer = component == null ? null : this.host.GetDesigner(component);
			if (designer == null || designer.Verbs == null)
				return;
			foreach (DesignerVerb verb in designer.Verbs)
			{
				Button verbButton = new Button();
				verbButton.AutoSize = true;
				verbButton.Tag = verb;
				// Invoking a verb can change the verbs' states, so the buttons are refreshed right
				// after.
				verbButton.Click += delegate { verb.Invoke(); this.UpdateVerbs(); };
				// BeginInvoke posts the refresh to this form's message queue, so it runs after the
				// designer has finished changing the command.
				verb.CommandChanged += delegate { this.BeginInvoke(new MethodInvoker(this.UpdateVerbs)); };
				this.verbPanel.Controls.Add(verbButton);
			}
			this.UpdateVerbs();
		}

		/// <summary>
		/// Reads Verbs again (the designer recomputes their states there) and shows enabled and checked on the buttons.
		/// </summary>
		private void UpdateVerbs()
		{
			IComponent component = this.propertyGrid.SelectedObject as IComponent;
			DesignerVerbCollection verbs = component == null ? null : this.host.GetDesigner(component).Verbs;
			// Starts at 1 to skip the add-manager button, which has no verb in Tag.
			for (int i = 1; i < this.verbPanel.Controls.Count; i++)
			{
				DesignerVerb verb = (DesignerVerb)this.verbPanel.Controls[i].Tag;
				this.verbPanel.Controls[i].Enabled = verb.Enabled;
				this.verbPanel.Controls[i].Text = (verb.Checked ? "[x] " : "") + verb.Text;
			}
			// A verb can change the component's properties, so the grid is redrawn as well.
			this.propertyGrid.Refresh();
		}

		private void FillComponentList()
		{
			// The selection is taken from the grid before Clear, because the combo box loses its
			// own selection when its items are cleared.
			IComponent selected = this.propertyGrid.SelectedObject as IComponent;
			this.componentList.Items.Clear();
			foreach (IComponent component in this.host.Container.Components)
				this.componentList.Items.Add(component.Site.Name);
			if (selected != null)
				this.componentList.SelectedItem = selected.Site.Name;
		}

		[STAThread]
		static void Main()
		{
			Application.Run(new HostForm());
		}
	}

	/// <summary>
	/// Names new components as a designer does: the type name in camel case and the first free number.
	/// </summary>
	internal class NameCreator : INameCreationService
	{
		public string CreateName(IContainer container, Type dataType)
		{
			// The first letter of the type name is lowered: MenuItem gives "menuItem",
			// UltraToolbarsManager gives "ultraToolbarsManager".
			string baseName = char.ToLower(dataType.Name[0]) + dataType.Name.Substring(1);
			int i = 1;
			// Counts up from 1 past taken names: with "button1" and "button2" sited, Button gets
			// "button3"; a null container always gives suffix 1.
			while (container != null && container.Components[baseName + i] != null)
				i++;
			return baseName + i;
		}

		public bool IsValidName(string name)
		{
			// Any non-empty string passes; duplicates are not checked here.
			return !string.IsNullOrEmpty(name);
		}

		public void ValidateName(string name)
		{
			if (!this.IsValidName(name))
				throw new ArgumentException(name);
		}
	}
}
