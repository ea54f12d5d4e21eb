/*
 * Imports the top-level items of the form's MainMenu into the toolbars manager. The constructor
 * lists those items with ampersands removed and disables Import when there are none. Import adds a
 * new toolbar under a unique key and then walks the menu tree recursively: each item becomes a new
 * root tool with a unique key, and an instance of it is added to the toolbar or to its parent
 * popup's tools. Separator items only mark the next tool as the first in a group. Optionally the
 * menu is then removed from the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Design time dialog that turns the form's MainMenu into tools and a main menu bar.
	/// </summary>
	internal class ImportMainMenuDialog : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.ListBox lstMenus;
		private System.Windows.Forms.CheckBox chDetachMenu;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private UltraToolbarsManager toolbarsManager = null;
		private MainMenu mainMenu = null;

		#endregion Member Variables

		#region Constructor

		internal ImportMainMenuDialog( UltraToolbarsManager toolbarsManager )
		{
			this.InitializeComponent();
			this.toolbarsManager = toolbarsManager;
			// May be null; the list then stays empty and Import stays disabled.
			this.mainMenu = toolbarsManager.FormMainMenu;

			if ( null != this.mainMenu )
			{
				foreach ( MenuItem item in this.mainMenu.MenuItems )
					this.lstMenus.Items.Add( item.Text.Replace( "&", string.Empty ) );
			}

			this.cmdOK.Enabled = this.lstMenus.Items.Count > 0;
		}

		#endregion Constructor

		#region Disposal and Initialization

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( null != this.components )
					this.components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lblDescription = new System.Windows.Forms.Label();
			this.lstMenus = new System.Windows.Forms.ListBox();
			this.chDetachMenu = new System.Windows.Forms.CheckBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point( 8, 8 );
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size( 300, 30 );
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "These menus of the form's main menu are imported as popup menu tools on a main menu bar:";
			// 
			// lstMenus
			// 
			this.lstMenus.IntegralHeight = false;
			this.lstMenus.Location = new System.Drawing.Point( 8, 42 );
			this.lstMenus.Name = "lstMenus";
			this.lstMenus.SelectionMode = System.Windows.Forms.SelectionMode.None;
			this.lstMenus.Size = new System.Drawing.Size( 300, 120 );
			this.lstMenus.TabIndex = 1;
			// 
			// chDetachMenu
			// 
			this.chDetachMenu.Checked = true;
			this.chDetachMenu.Location = new System.Drawing.Point( 8, 168 );
			this.chDetachMenu.Name = "chDetachMenu";
			this.chDetachMenu.Size = new System.Drawing.Size( 300, 20 );
			this.chDetachMenu.TabIndex = 2;
			this.chDetachMenu.Text = "&Detach the main menu from the form";
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point( 148, 196 );
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size( 76, 24 );
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "&Import";
			this.cmdOK.Click += new System.EventHandler( this.cmdOK_Click );
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point( 232, 196 );
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size( 76, 24 );
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			// 
			// ImportMainMenuDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size( 316, 228 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.lblDescription,
																		   this.lstMenus,
																		   this.chDetachMenu,
																		   this.cmdOK,
																		   this.cmdCancel} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportMainMenuDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import Main Menu";
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Event Routines

		private void cmdOK_Click( object sender, System.EventArgs e )
		{
			try
			{
				// Gives "MainMenu", or "MainMenu2", "MainMenu3" and so on when that key is taken.
				UltraToolbar menuBar = new UltraToolbar( GetUniqueToolbarKey( this.toolbarsManager, "MainMenu" ) );
				menuBar.Text = "Main Menu";
				this.toolbarsManager.Toolbars.Add( menuBar );

				// The new toolbar becomes the main menu bar only when the manager has none yet.
				if ( null == this.toolbarsManager.MainMenuBar )
					menuBar.IsMainMenuBar = true;

				ImportMenuItems( this.toolbarsManager, menuBar.Tools, this.mainMenu.MenuItems );

				if ( this.chDetachMenu.Checked )
				{
					Form form = this.toolbarsManager.FindForm();
					if ( null != form && form.Menu == this.mainMenu )
						TypeDescriptor.GetProperties( form )[ "Menu" ].SetValue( form, null );
				}

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch ( Exception ex )
			{
				// Tools and the toolbar added before the exception stay in the manager, and the
				// form stays open.
				MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
		}

		#endregion Event Routines

		#region Import Helpers

		internal static string GetUniqueToolKey( UltraToolbarsManager toolbarsManager, string baseKey )
		{
			if ( null == baseKey || baseKey.Length == 0 )
				baseKey = "Tool";

			string key = baseKey;
			// Numbering starts at 2: "Open", then "Open2", "Open3" until a free key is found.
			for ( int i = 2; toolbarsManager.Tools.Exists( key ); i++ )
				key = baseKey + i.ToString();

			return key;
		}

		internal static string GetUniqueToolbarKey( UltraToolbarsManager toolbarsManager, string baseKey )
		{
			string key = baseKey;
			for ( int i = 2; toolbarsManager.Toolbars.Exists( key ); i++ )
				key = baseKey + i.ToString();

			return key;
		}

		// creates a root tool for every menu item (a popup menu tool for items with sub items)
		// and puts an instance of it into the target collection
		internal static void ImportMenuItems( UltraToolbarsManager toolbarsManager, ToolsCollection target, Menu.MenuItemCollection items )
		{
			bool beginGroup = false;

			foreach ( MenuItem item in items )
			{
				if ( item.Text == "-" )
				{
					// A separator creates no tool; several in a row still mark only the next item,
					// and a trailing one has no effect.
					beginGroup = true;
					continue;
				}

				string caption = item.Text;
				// Uses the item's Name when set, else the caption without ampersands and ellipses:
				// "&Save As..." gives "Save As".
				string baseKey = null != item.Name && item.Name.Length > 0 ? item.Name : caption.Replace( "&", string.Empty ).Replace( "...", string.Empty ).Trim();
				// Items with sub items become popup menus; checked or radio-check items become
				// state buttons; all others become plain buttons.
				ToolBase tool = CreateTool( toolbarsManager, baseKey, caption, item.MenuItems.Count > 0, item.Checked || item.RadioCheck, item.Checked, item.Enabled, item.Visible );
				tool.SharedProps.Shortcut = item.Shortcut;

				if ( tool is PopupMenuTool )
					ImportMenuItems( toolbarsManager, ((PopupMenuTool)tool).Tools, item.MenuItems );

				AddInstance( target, tool, ref beginGroup );
			}
		}

		// creates a root tool under a unique key: a popup menu tool, a state button tool or a button tool
		internal static ToolBase CreateTool( UltraToolbarsManager toolbarsManager, string baseKey, string caption, bool popup, bool state, bool isChecked, bool enabled, bool visible )
		{
			string key = GetUniqueToolKey( toolbarsManager, baseKey );

			ToolBase tool;
			if ( popup )
				tool = new PopupMenuTool( key );
			else if ( state )
				tool = new StateButtonTool( key );
			else
				tool = new ButtonTool( key );

			// Caption, enabled and visible are set only after the tool has been added to the
			// manager's Tools.
			toolbarsManager.Tools.Add( tool );
			tool.SharedProps.Caption = caption;
			tool.SharedProps.Enabled = enabled;
			tool.SharedProps.Visible = visible;

			if ( tool is StateButtonTool )
				((StateButtonTool)tool).Checked = isChecked;

			return tool;
		}

		// puts an instance of the tool into the target collection, the first of a group after a separator
		internal static void AddInstance( ToolsCollection target, ToolBase tool, ref bool beginGroup )
		{
			target.Add( tool );

			if ( beginGroup )
			{
				// Sets the flag on the instance just added, which is the last entry of the target,
				// and clears the flag so only one tool begins the group.
				target[ target.Count - 1 ].InstanceProps.IsFirstInGroup = true;
				beginGroup = false;
			}
		}

		#endregion Import Helpers
	}
}
