/*
 * Lets the user reorder, add, remove and group the tools of one toolbar or popup menu of the
 * toolbars manager. On load it fills two combo boxes with wrappers of the toolbars and popup menu
 * tools and preselects the toolbar chosen in the customize dialog. The list box mirrors the
 * SelectedTools collection one entry per tool in the same order, so list indexes are collection
 * indexes. Each edit changes that collection directly and then goes through OnToolsChanged, which
 * redraws the owner, dirties the manager's elements and reloads the list at a chosen index, which
 * in turn refreshes the buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Dialog to reorder, add, remove and group the tools of a toolbar or menu.
	/// </summary>
	internal class CustomizeDialogRearrangeCommands : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Label lblChoose;
		private System.Windows.Forms.RadioButton opToolbar;
		private System.Windows.Forms.ComboBox coToolbars;
		private System.Windows.Forms.RadioButton opMenu;
		private System.Windows.Forms.ComboBox coMenus;
		private System.Windows.Forms.Label lblControls;
		private System.Windows.Forms.ListBox lstControls;
		private System.Windows.Forms.Button cmdAdd;
		private System.Windows.Forms.Button cmdDelete;
		private System.Windows.Forms.Button cmdMoveUp;
		private System.Windows.Forms.Button cmdMoveDown;
		private System.Windows.Forms.CheckBox chBeginGroup;
		private System.Windows.Forms.Button cmdClose;
		private System.ComponentModel.Container components = null;

		private UltraToolbarsManager toolbarsManager = null;
		/// <summary>
		/// Only read at load, to find the toolbar to start with.
		/// </summary>
		private CustomizeDialog customizeDialog = null;
		/// <summary>
		/// Taken from the manager at construction; decides whether Begin a Group writes the
		/// instance property or the customized value.
		/// </summary>
		private bool designMode = false;

		#endregion Member Variables

		#region Constructor

		internal CustomizeDialogRearrangeCommands( UltraToolbarsManager toolbarsManager, CustomizeDialog customizeDialog )
		{
			this.InitializeComponent();
			this.toolbarsManager = toolbarsManager;
			this.customizeDialog = customizeDialog;
			this.designMode = toolbarsManager.IsDesignMode;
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
			this.lblChoose = new System.Windows.Forms.Label();
			this.opToolbar = new System.Windows.Forms.RadioButton();
			this.coToolbars = new System.Windows.Forms.ComboBox();
			this.opMenu = new System.Windows.Forms.RadioButton();
			this.coMenus = new System.Windows.Forms.ComboBox();
			this.lblControls = new System.Windows.Forms.Label();
			this.lstControls = new System.Windows.Forms.ListBox();
			this.cmdAdd = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.cmdMoveUp = new System.Windows.Forms.Button();
			this.cmdMoveDown = new System.Windows.Forms.Button();
			this.chBeginGroup = new System.Windows.Forms.CheckBox();
			this.cmdClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblChoose
			// 
			this.lblChoose.Location = new System.Drawing.Point( 8, 8 );
			this.lblChoose.Name = "lblChoose";
			this.lblChoose.Size = new System.Drawing.Size( 380, 16 );
			this.lblChoose.TabIndex = 0;
			this.lblChoose.Text = "Choose a menu or toolbar to rearrange:";
			// 
			// opToolbar
			// 
			this.opToolbar.Checked = true;
			this.opToolbar.Location = new System.Drawing.Point( 16, 30 );
			this.opToolbar.Name = "opToolbar";
			this.opToolbar.Size = new System.Drawing.Size( 90, 20 );
			this.opToolbar.TabIndex = 1;
			this.opToolbar.TabStop = true;
			this.opToolbar.Text = "&Toolbar:";
			this.opToolbar.CheckedChanged += new System.EventHandler( this.OnSourceChanged );
			// 
			// coToolbars
			// 
			this.coToolbars.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coToolbars.Location = new System.Drawing.Point( 110, 29 );
			this.coToolbars.Name = "coToolbars";
			this.coToolbars.Size = new System.Drawing.Size( 276, 21 );
			this.coToolbars.TabIndex = 2;
			this.coToolbars.SelectedIndexChanged += new System.EventHandler( this.OnSourceChanged );
			// 
			// opMenu
			// 
			this.opMenu.Location = new System.Drawing.Point( 16, 58 );
			this.opMenu.Name = "opMenu";
			this.opMenu.Size = new System.Drawing.Size( 90, 20 );
			this.opMenu.TabIndex = 3;
			this.opMenu.Text = "&Menu:";
			this.opMenu.CheckedChanged += new System.EventHandler( this.OnSourceChanged );
			// 
			// coMenus
			// 
			this.coMenus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.coMenus.Location = new System.Drawing.Point( 110, 57 );
			this.coMenus.Name = "coMenus";
			this.coMenus.Size = new System.Drawing.Size( 276, 21 );
			this.coMenus.TabIndex = 4;
			this.coMenus.SelectedIndexChanged += new System.EventHandler( this.OnSourceChanged );
			// 
			// lblControls
			// 
			this.lblControls.Location = new System.Drawing.Point( 8, 90 );
			this.lblControls.Name = "lblControls";
			this.lblControls.Size = new System.Drawing.Size( 260, 16 );
			this.lblControls.TabIndex = 5;
			this.lblControls.Text = "&Controls:";
			// 
			// lstControls
			// 
			this.lstControls.IntegralHeight = false;
			this.lstControls.Location = new System.Drawing.Point( 8, 108 );
			this.lstControls.Name = "lstControls";
			this.lstControls.Size = new System.Drawing.Size( 260, 196 );
			this.lstControls.TabIndex = 6;
			this.lstControls.SelectedIndexChanged += new System.EventHandler( this.lstControls_SelectedIndexChanged );
			// 
			// cmdAdd
			// 
			this.cmdAdd.Location = new System.Drawing.Point( 276, 108 );
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new System.Drawing.Size( 110, 24 );
			this.cmdAdd.TabIndex = 7;
			this.cmdAdd.Text = "&Add...";
			this.cmdAdd.Click += new System.EventHandler( this.cmdAdd_Click );
			// 
			// cmdDelete
			// 
			this.cmdDelete.Location = new System.Drawing.Point( 276, 138 );
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new System.Drawing.Size( 110, 24 );
			this.cmdDelete.TabIndex = 8;
			this.cmdDelete.Text = "&Delete";
			this.cmdDelete.Click += new System.EventHandler( this.cmdDelete_Click );
			// 
			// cmdMoveUp
			// 
			this.cmdMoveUp.Location = new System.Drawing.Point( 276, 168 );
			this.cmdMoveUp.Name = "cmdMoveUp";
			this.cmdMoveUp.Size = new System.Drawing.Size( 110, 24 );
			this.cmdMoveUp.TabIndex = 9;
			this.cmdMoveUp.Text = "Move &Up";
			this.cmdMoveUp.Click += new System.EventHandler( this.cmdMoveUp_Click );
			// 
			// cmdMoveDown
			// 
			this.cmdMoveDown.Location = new System.Drawing.Point( 276, 198 );
			this.cmdMoveDown.Name = "cmdMoveDown";
			this.cmdMoveDown.Size = new System.Drawing.Size( 110, 24 );
			this.cmdMoveDown.TabIndex = 10;
			this.cmdMoveDown.Text = "Move Do&wn";
			this.cmdMoveDown.Click += new System.EventHandler( this.cmdMoveDown_Click );
			// 
			// chBeginGroup
			// 
			this.chBeginGroup.Location = new System.Drawing.Point( 276, 230 );
			this.chBeginGroup.Name = "chBeginGroup";
			this.chBeginGroup.Size = new System.Drawing.Size( 110, 20 );
			this.chBeginGroup.TabIndex = 11;
			this.chBeginGroup.Text = "Begin a &Group";
			this.chBeginGroup.Click += new System.EventHandler( this.chBeginGroup_Click );
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point( 306, 312 );
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size( 80, 24 );
			this.cmdClose.TabIndex = 12;
			this.cmdClose.Text = "Close";
			// 
			// CustomizeDialogRearrangeCommands
			// 
			this.AcceptButton = this.cmdClose;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size( 394, 344 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.lblChoose,
																		   this.opToolbar,
																		   this.coToolbars,
																		   this.opMenu,
																		   this.coMenus,
																		   this.lblControls,
																		   this.lstControls,
																		   this.cmdAdd,
																		   this.cmdDelete,
																		   this.cmdMoveUp,
																		   this.cmdMoveDown,
																		   this.chBeginGroup,
																		   this.cmdClose} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomizeDialogRearrangeCommands";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rearrange Commands";
			this.Load += new System.EventHandler( this.CustomizeDialogRearrangeCommands_Load );
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Event Routines

		private void CustomizeDialogRearrangeCommands_Load( object sender, System.EventArgs e )
		{
			foreach ( UltraToolbar toolbar in this.toolbarsManager.Toolbars )
				this.coToolbars.Items.Add( new ToolbarListWrapper( toolbar ) );

			foreach ( ToolBase tool in this.toolbarsManager.Tools )
			{
				if ( tool is PopupMenuTool )
					this.coMenus.Items.Add( new ToolWrapper( tool ) );
			}

			// The menu option is disabled when the manager has no popup menu tools, so
			// SelectedTools then always reads the toolbar combo.
			this.opMenu.Enabled = this.coMenus.Items.Count > 0;

			// start with the toolbar selected in the customize dialog
			UltraToolbar selected = this.customizeDialog.SelectedToolbar;
			for ( int i = 0; i < this.coToolbars.Items.Count; i++ )
			{
				// Compared by reference; when nothing matches, for example when no toolbar is
				// selected, the fallback below picks the first toolbar.
				if ( ((ToolbarListWrapper)this.coToolbars.Items[ i ]).Toolbar == selected )
					this.coToolbars.SelectedIndex = i;
			}

			if ( this.coToolbars.SelectedIndex < 0 && this.coToolbars.Items.Count > 0 )
				this.coToolbars.SelectedIndex = 0;

			if ( this.coMenus.Items.Count > 0 )
				this.coMenus.SelectedIndex = 0;

			// Setting SelectedIndex above already reloads the list through OnSourceChanged; this
			// call still fills it when no index was set, such as with no toolbars.
			this.LoadControls( -1 );
		}

		/// <summary>
		/// Shared by both radio buttons and both combos; only the combo of the chosen source stays
		/// enabled, and the list restarts at its first entry.
		/// </summary>
		private void OnSourceChanged( object sender, System.EventArgs e )
		{
			this.coToolbars.Enabled = this.opToolbar.Checked;
			this.coMenus.Enabled = this.opMenu.Checked;
			this.LoadControls( -1 );
		}

		private void lstControls_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			this.UpdateButtons();
		}

		private void cmdAdd_Click( object sender, System.EventArgs e )
		{
			ToolsCollectionBase tools = this.SelectedTools;
			if ( null == tools )
				return;

			using ( CustomizeDialogAddCommand dialog = new CustomizeDialogAddCommand( this.toolbarsManager ) )
			{
				if ( dialog.ShowDialog( this ) != DialogResult.OK || null == dialog.SelectedTool )
					return;

				// Inserts before the selected entry, or appends when nothing is selected. With 3
				// tools and entry 1 selected, the new tool goes to index 1 and the old one moves
				// to 2; the index InternalInsertAt returns becomes the new selection.
				int index = this.lstControls.SelectedIndex < 0 ? tools.Count : this.lstControls.SelectedIndex;

				try
				{
					index = tools.InternalInsertAt( dialog.SelectedTool, index, false );
				}
				catch ( Exception ex )
				{
					MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
					// On failure the list is left as it was.
					return;
				}

				this.OnToolsChanged( tools, index );
			}
		}

		private void cmdDelete_Click( object sender, System.EventArgs e )
		{
			ToolsCollectionBase tools = this.SelectedTools;
			int index = this.lstControls.SelectedIndex;
			if ( null == tools || index < 0 )
				return;

			tools.RemoveHelper( tools[ index ], false );
			// Keeps the selection at the same position, clamped to the new last entry: deleting
			// index 2 of 3 tools selects min(2, 1) = 1. Deleting the only tool passes -1, and the
			// empty list then has no selection.
			this.OnToolsChanged( tools, Math.Min( index, tools.Count - 1 ) );
		}

		private void cmdMoveUp_Click( object sender, System.EventArgs e )
		{
			this.MoveSelectedTool( -1 );
		}

		private void cmdMoveDown_Click( object sender, System.EventArgs e )
		{
			this.MoveSelectedTool( 1 );
		}

		private void chBeginGroup_Click( object sender, System.EventArgs e )
		{
			ToolsCollectionBase tools = this.SelectedTools;
			int index = this.lstControls.SelectedIndex;
			if ( null == tools || index < 0 )
				return;

			ToolBase tool = tools[ index ];
			// By the time Click is raised the checkbox has already toggled, so Checked holds the
			// new state. In design mode the instance property is set; otherwise the customized
			// value is set to True or False.
			if ( this.designMode )
				tool.InstanceProps.IsFirstInGroup = this.chBeginGroup.Checked;
			else
				tool.CustomizedIsFirstInGroup = this.chBeginGroup.Checked ? DefaultableBoolean.True : DefaultableBoolean.False;

			this.OnToolsChanged( tools, index );
		}

		#endregion Event Routines

		#region Private Methods

		// the tools collection of the chosen toolbar or menu
		private ToolsCollectionBase SelectedTools
		{
			get
			{
				// Returns null when the active combo has no selection, which disables Add and
				// makes the edit handlers return early.
				if ( this.opToolbar.Checked )
				{
					ToolbarListWrapper w = this.coToolbars.SelectedItem as ToolbarListWrapper;
					return null != w ? w.Toolbar.Tools : null;
				}

				ToolWrapper t = this.coMenus.SelectedItem as ToolWrapper;
				return null != t ? ((PopupMenuTool)t.Tool).Tools : null;
			}
		}

		private void LoadControls( int indexToSelect )
		{
			this.lstControls.BeginUpdate();
			try
			{
				// Clearing the items also drops the selection, so it is set again below.
				this.lstControls.Items.Clear();

				ToolsCollectionBase tools = this.SelectedTools;
				if ( null != tools )
				{
					for ( int i = 0; i < tools.Count; i++ )
						this.lstControls.Items.Add( new ToolWrapper( tools[ i ] ) );
				}
			}
			finally
			{
				this.lstControls.EndUpdate();
			}

			// An index out of range falls back to the first entry, or to no selection for an empty
			// list.
			if ( indexToSelect >= 0 && indexToSelect < this.lstControls.Items.Count )
				this.lstControls.SelectedIndex = indexToSelect;
			else if ( this.lstControls.Items.Count > 0 )
				this.lstControls.SelectedIndex = 0;

			// Called directly because setting SelectedIndex does not run when the list is empty.
			this.UpdateButtons();
		}

		private void UpdateButtons()
		{
			int index = this.lstControls.SelectedIndex;
			ToolsCollectionBase tools = this.SelectedTools;

			this.cmdAdd.Enabled = null != tools;
			this.cmdDelete.Enabled = index >= 0;
			this.cmdMoveUp.Enabled = index > 0;
			// Move Up is off for the first entry and Move Down for the last, matching the range
			// guard in MoveSelectedTool.
			this.cmdMoveDown.Enabled = index >= 0 && index < this.lstControls.Items.Count - 1;
			this.chBeginGroup.Enabled = index >= 0;
			// Setting Checked from code does not raise Click, so showing the resolved group state
			// here does not write it back to the tool.
			this.chBeginGroup.Checked = index >= 0 && null != tools && tools[ index ].IsFirstInGroupResolved;
		}

		private void MoveSelectedTool( int offset )
		{
			ToolsCollectionBase tools = this.SelectedTools;
			int index = this.lstControls.SelectedIndex;
			// Ignores moves that would leave the collection, e.g. moving index 0 up to -1.
			if ( null == tools || index < 0 || index + offset < 0 || index + offset >= tools.Count )
				return;

			tools.ChangeIndexOf( tools[ index ], index + offset );
			// The selection follows the moved tool to its new index.
			this.OnToolsChanged( tools, index + offset );
		}

		// redraws the toolbar or menu and reloads the list
		private void OnToolsChanged( ToolsCollectionBase tools, int indexToSelect )
		{
			// The owner is redrawn according to its kind; owners of any other type only get the
			// element dirtying below.
			if ( tools.Owner is UltraToolbar )
				((UltraToolbar)tools.Owner).RefreshDockAreaContents();
			else if ( tools.Owner is PopupToolBase )
				((PopupToolBase)tools.Owner).RefreshDropDownContents();

			this.toolbarsManager.DirtyAllElements();
			this.LoadControls( indexToSelect );
		}

		#endregion Private Methods
	}
}
