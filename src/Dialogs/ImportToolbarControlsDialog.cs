using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Design time dialog that turns the form's ToolBar controls into tools and toolbars.
	/// </summary>
	internal class ImportToolbarControlsDialog : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.CheckedListBox lstToolbars;
		private System.Windows.Forms.CheckBox chHideControls;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private UltraToolbarsManager toolbarsManager = null;
		private ToolBar[] toolbarControls = null;

		#endregion Member Variables

		#region Constructor

		internal ImportToolbarControlsDialog( UltraToolbarsManager toolbarsManager )
		{
			this.InitializeComponent();
			this.toolbarsManager = toolbarsManager;
			this.toolbarControls = toolbarsManager.FormToolbarControls;

			if ( null != this.toolbarControls )
			{
				foreach ( ToolBar toolBar in this.toolbarControls )
					this.lstToolbars.Items.Add( toolBar.Name, true );
			}

			this.cmdOK.Enabled = this.lstToolbars.Items.Count > 0;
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
			this.lstToolbars = new System.Windows.Forms.CheckedListBox();
			this.chHideControls = new System.Windows.Forms.CheckBox();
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
			this.lblDescription.Text = "Choose the ToolBar controls whose buttons are imported as tools on new toolbars:";
			// 
			// lstToolbars
			// 
			this.lstToolbars.CheckOnClick = true;
			this.lstToolbars.IntegralHeight = false;
			this.lstToolbars.Location = new System.Drawing.Point( 8, 42 );
			this.lstToolbars.Name = "lstToolbars";
			this.lstToolbars.Size = new System.Drawing.Size( 300, 120 );
			this.lstToolbars.TabIndex = 1;
			// 
			// chHideControls
			// 
			this.chHideControls.Checked = true;
			this.chHideControls.Location = new System.Drawing.Point( 8, 168 );
			this.chHideControls.Name = "chHideControls";
			this.chHideControls.Size = new System.Drawing.Size( 300, 20 );
			this.chHideControls.TabIndex = 2;
			this.chHideControls.Text = "&Hide the imported ToolBar controls";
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
			// ImportToolbarControlsDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size( 316, 228 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.lblDescription,
																		   this.lstToolbars,
																		   this.chHideControls,
																		   this.cmdOK,
																		   this.cmdCancel} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ImportToolbarControlsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Import ToolBar Controls";
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Event Routines

		private void cmdOK_Click( object sender, System.EventArgs e )
		{
			try
			{
				for ( int i = 0; i < this.lstToolbars.Items.Count; i++ )
				{
					if ( this.lstToolbars.GetItemChecked( i ) )
						this.ImportToolBar( this.toolbarControls[ i ] );
				}

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
		}

		#endregion Event Routines

		#region Private Methods

		private void ImportToolBar( ToolBar toolBar )
		{
			UltraToolbar toolbar = new UltraToolbar( ImportMainMenuDialog.GetUniqueToolbarKey( this.toolbarsManager, toolBar.Name ) );
			toolbar.Text = toolBar.Name;
			this.toolbarsManager.Toolbars.Add( toolbar );

			bool beginGroup = false;

			foreach ( ToolBarButton button in toolBar.Buttons )
			{
				if ( button.Style == ToolBarButtonStyle.Separator )
				{
					beginGroup = true;
					continue;
				}

				string caption = null != button.Text && button.Text.Length > 0 ? button.Text : button.ToolTipText;
				string baseKey = null != button.Name && button.Name.Length > 0 ? button.Name : caption;
				ToolBase tool = ImportMainMenuDialog.CreateTool( this.toolbarsManager, baseKey, caption, button.Style == ToolBarButtonStyle.DropDownButton && button.DropDownMenu is ContextMenu,
					button.Style == ToolBarButtonStyle.ToggleButton, button.Pushed, button.Enabled, button.Visible );
				tool.SharedProps.ToolTipText = button.ToolTipText;

				ImageList imageList = toolBar.ImageList;
				if ( null != imageList && button.ImageIndex >= 0 && button.ImageIndex < imageList.Images.Count )
					tool.SharedProps.AppearancesSmall.Appearance.Image = imageList.Images[ button.ImageIndex ];

				if ( tool is PopupMenuTool )
					ImportMainMenuDialog.ImportMenuItems( this.toolbarsManager, ((PopupMenuTool)tool).Tools, button.DropDownMenu.MenuItems );

				ImportMainMenuDialog.AddInstance( toolbar.Tools, tool, ref beginGroup );
			}

			if ( this.chHideControls.Checked )
				TypeDescriptor.GetProperties( toolBar )[ "Visible" ].SetValue( toolBar, false );
		}

		#endregion Private Methods
	}
}
