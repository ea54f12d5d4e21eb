/*
 * Sets up a run-time form the way designer code does: a label that shows the last tool used, a
 * status bar, four dock areas bound to an UltraToolbarsManager, and a set of tools. Every tool is
 * added once to the manager's Tools collection, then placed by key into popup menus and into two
 * toolbars. All of this setup happens between BeginInit and EndInit on the manager. The ToolClick
 * and ToolValueChanged handlers write the tool's key, and for the text box and color picker its
 * value, to the label. The manager is created in the form's component container, so the form's
 * Dispose releases it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;

namespace Example
{
	/// <summary>
	/// A form that sets up the toolbars component as an application does.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Owns the toolbars manager; it is disposed in Dispose.
		/// </summary>
		private IContainer components = new Container();
		public UltraToolbarsManager toolbarsManager;
		public Label lastToolLabel;
		public ExampleStatusBar statusBar;

		public MainForm()
		{
			this.Text = "Toolbars example";
			this.ClientSize = new Size(640, 400);
			this.lastToolLabel = new Label();
			this.lastToolLabel.Name = "lastToolLabel";
			this.lastToolLabel.Location = new Point(20, 120);
			this.lastToolLabel.AutoSize = true;
			this.lastToolLabel.Text = "(no tool clicked)";
			this.Controls.Add(this.lastToolLabel);
			this.statusBar = new ExampleStatusBar();
			this.Controls.Add(this.statusBar);

			// The container constructor adds the manager to components, which is how it gets
			// disposed with the form.
			this.toolbarsManager = new UltraToolbarsManager(this.components);
			((ISupportInitialize)this.toolbarsManager).BeginInit();
			// The form whose edges host the toolbars.
			this.toolbarsManager.DockWithinContainer = this;
			// One dock area per edge, named with the enum name, for example
			// "_MainForm_Toolbars_Dock_Area_Left".
			foreach (DockedPosition position in new DockedPosition[] { DockedPosition.Left, DockedPosition.Right, DockedPosition.Top, DockedPosition.Bottom })
			{
				UltraToolbarsDockArea dockArea = new UltraToolbarsDockArea();
				dockArea.Name = "_MainForm_Toolbars_Dock_Area_" + position;
				dockArea.DockedPosition = position;
				dockArea.ToolbarsManager = this.toolbarsManager;
				this.Controls.Add(dockArea);
			}

			PopupMenuTool fileMenu = new PopupMenuTool("File");
			fileMenu.SharedProps.Caption = "&File";
			PopupMenuTool editMenu = new PopupMenuTool("Edit");
			editMenu.SharedProps.Caption = "&Edit";
			ButtonTool newTool = new ButtonTool("New");
			newTool.SharedProps.Caption = "&New";
			newTool.SharedProps.Shortcut = Shortcut.CtrlN;
			newTool.SharedProps.ToolTipText = "Create a new document";
			newTool.SharedProps.AppearancesSmall.Appearance.Image = MakeImage(Color.SteelBlue);
			ButtonTool openTool = new ButtonTool("Open");
			openTool.SharedProps.Caption = "&Open";
			openTool.SharedProps.AppearancesSmall.Appearance.Image = MakeImage(Color.Goldenrod);
			ButtonTool exitTool = new ButtonTool("Exit");
			exitTool.SharedProps.Caption = "E&xit";
			ButtonTool cutTool = new ButtonTool("Cut");
			cutTool.SharedProps.Caption = "Cu&t";
			ButtonTool pasteTool = new ButtonTool("Paste");
			pasteTool.SharedProps.Caption = "&Paste";
			ListTool listTool = new ListTool("Recent");
			listTool.ListToolItems.Add("One", "One");
			listTool.ListToolItems.Add("Two", "Two");
			listTool.ListToolItems.Add("Three", "Three");
			// The two state buttons below join this option set through OptionSetKey "Align".
			this.toolbarsManager.OptionSets.Add(false, "Align");
			StateButtonTool leftTool = new StateButtonTool("AlignLeft");
			leftTool.OptionSetKey = "Align";
			leftTool.SharedProps.Caption = "Left";
			StateButtonTool rightTool = new StateButtonTool("AlignRight");
			rightTool.OptionSetKey = "Align";
			rightTool.SharedProps.Caption = "Right";
			PopupMenuTool alignMenu = new PopupMenuTool("AlignMenu");
			alignMenu.SharedProps.Caption = "&Align";
			TextBoxTool findTool = new TextBoxTool("Find");
			findTool.SharedProps.Caption = "Find";
			PopupColorPickerTool colorTool = new PopupColorPickerTool("Color");
			colorTool.SharedProps.Caption = "Color";

			// Tools must be in the manager before any menu or toolbar refers to them by key in the
			// lines that follow.
			this.toolbarsManager.Tools.AddRange(new ToolBase[] {
				fileMenu, editMenu, newTool, openTool, exitTool, cutTool, pasteTool, listTool,
				leftTool, rightTool, alignMenu, findTool, colorTool });

			fileMenu.Tools.AddToolRange(new string[] { "New", "Open", "Exit" });
			// Only this instance of Exit in the File menu starts a new group; other instances of
			// the tool are not affected.
			fileMenu.Tools["Exit"].InstanceProps.IsFirstInGroup = true;
			editMenu.Tools.AddToolRange(new string[] { "Cut", "Paste", "Recent", "AlignMenu" });
			alignMenu.Tools.AddToolRange(new string[] { "AlignLeft", "AlignRight" });

			UltraToolbar menuBar = new UltraToolbar("MainMenu");
			menuBar.Text = "Main Menu";
			// The main menu bar takes docked row 0 and the Standard toolbar row 1 below it.
			menuBar.IsMainMenuBar = true;
			menuBar.DockedRow = 0;
			UltraToolbar standard = new UltraToolbar("Standard");
			standard.Text = "Standard";
			standard.DockedRow = 1;
			this.toolbarsManager.Toolbars.AddRange(new UltraToolbar[] { menuBar, standard });
			menuBar.Tools.AddToolRange(new string[] { "File", "Edit" });
			// Each key names a tool added above; the same tools also appear in the menus.
			standard.Tools.AddToolRange(new string[] { "New", "Open", "AlignLeft", "AlignRight", "Find", "Color" });

			// Handlers are attached before EndInit, so they are in place when initialization
			// completes.
			this.toolbarsManager.ToolClick += new ToolClickEventHandler(this.OnToolClick);
			this.toolbarsManager.ToolValueChanged += new ToolEventHandler(this.OnToolValueChanged);
			((ISupportInitialize)this.toolbarsManager).EndInit();
		}

		private static Image MakeImage(Color color)
		{
			// A 16x16 bitmap with a 12x12 square at (2,2), leaving a 2-pixel transparent border.
			Bitmap bitmap = new Bitmap(16, 16);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.Transparent);
				using (Brush brush = new SolidBrush(color))
					g.FillRectangle(brush, 2, 2, 12, 12);
			}
			return bitmap;
		}

		private void OnToolClick(object sender, ToolClickEventArgs e)
		{
			// Shows the key of the tool clicked, for example "Open", whether it was clicked in a
			// menu or on a toolbar.
			this.lastToolLabel.Text = e.Tool.Key;
			if (e.Tool.Key == "Exit")
				this.Close();
		}

		private void OnToolValueChanged(object sender, ToolEventArgs e)
		{
			// The text box shows its text, as in "Find: abc", the color picker shows the color's
			// name, and any other tool shows only its key.
			TextBoxTool textBox = e.Tool as TextBoxTool;
			PopupColorPickerTool colorPicker = e.Tool as PopupColorPickerTool;
			if (textBox != null)
				this.lastToolLabel.Text = e.Tool.Key + ": " + textBox.Text;
			else if (colorPicker != null)
				this.lastToolLabel.Text = e.Tool.Key + ": " + colorPicker.SelectedColor.Name;
			else
				this.lastToolLabel.Text = e.Tool.Key;
		}

		protected override void Dispose(bool disposing)
		{
			// Disposing the container also disposes the toolbars manager created in it.
			if (disposing)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// A status bar that shows the status text of the tool under the mouse.
		/// </summary>
		public class ExampleStatusBar : StatusBar, IStatusBar
		{
			/// <summary>
			/// True until set otherwise; while true, the status text starts out empty.
			/// </summary>
			private bool autoSense = true;

			public bool AutoSense
			{
				get { return this.autoSense; }
				// Turning AutoSense on clears any text left in the bar.
				set { this.autoSense = value; if (value) this.Text = string.Empty; }
			}

			/// <summary>
			/// Status text is the bar's own Text, in both directions.
			/// </summary>
			public string StatusText
			{
				get { return this.Text; }
				set { this.Text = value; }
			}
		}

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.Run(new MainForm());
		}
	}
}
