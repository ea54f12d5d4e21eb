using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Lists all the items of a list tool and selects the one the user picks.
	/// </summary>
	internal class MoreItemsDialog : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.ListBox lstItems;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private UltraToolbarsManager toolbarsManager = null;
		private ListTool listTool = null;

		#endregion Member Variables

		#region Constructor

		internal MoreItemsDialog( UltraToolbarsManager toolbarsManager, ListTool listTool )
		{
			this.InitializeComponent();
			this.toolbarsManager = toolbarsManager;
			this.listTool = listTool;

			this.Text = listTool.MoreItemsText.Replace( "&", string.Empty );

			foreach ( ListToolItem item in listTool.ListToolItems )
				this.lstItems.Items.Add( item.Text );

			if ( listTool.SelectedItemIndex >= 0 && listTool.SelectedItemIndex < this.lstItems.Items.Count )
				this.lstItems.SelectedIndex = listTool.SelectedItemIndex;
			else if ( this.lstItems.Items.Count > 0 )
				this.lstItems.SelectedIndex = 0;

			this.cmdOK.Enabled = this.lstItems.SelectedIndex >= 0;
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
			this.lstItems = new System.Windows.Forms.ListBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstItems
			// 
			this.lstItems.IntegralHeight = false;
			this.lstItems.Location = new System.Drawing.Point( 8, 11 );
			this.lstItems.Name = "lstItems";
			this.lstItems.Size = new System.Drawing.Size( 285, 264 );
			this.lstItems.TabIndex = 0;
			this.lstItems.DoubleClick += new System.EventHandler( this.cmdOK_Click );
			this.lstItems.SelectedIndexChanged += new System.EventHandler( this.lstItems_SelectedIndexChanged );
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point( 304, 11 );
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size( 115, 25 );
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler( this.cmdOK_Click );
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point( 304, 42 );
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size( 115, 25 );
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			// 
			// MoreItemsDialog
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size( 429, 285 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.lstItems,
																		   this.cmdOK,
																		   this.cmdCancel} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MoreItemsDialog";
			this.ShowInTaskbar = false;
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Event Routines

		private void lstItems_SelectedIndexChanged( object sender, System.EventArgs e )
		{
			this.cmdOK.Enabled = this.lstItems.SelectedIndex >= 0;
		}

		// selecting the item raises the list tool's ToolClick
		private void cmdOK_Click( object sender, System.EventArgs e )
		{
			int index = this.lstItems.SelectedIndex;
			if ( index < 0 )
				return;

			this.DialogResult = DialogResult.OK;
			this.Close();

			this.listTool.SelectedItemIndex = index;
		}

		#endregion Event Routines
	}
}
