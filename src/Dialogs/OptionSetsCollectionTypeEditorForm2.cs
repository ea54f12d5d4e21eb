using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Asks for the key of a new option set and adds it to the collection.
	/// </summary>
	internal class OptionSetsCollectionTypeEditorForm2 : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Label lblKey;
		private System.Windows.Forms.TextBox txtKey;
		private System.Windows.Forms.CheckBox chAllowAllUp;
		private System.Windows.Forms.Button cmdOK;
		private System.Windows.Forms.Button cmdCancel;
		private System.ComponentModel.Container components = null;

		private OptionSetsCollection optionSetsCollection = null;

		#endregion Member Variables

		#region Constructor

		internal OptionSetsCollectionTypeEditorForm2( OptionSetsCollection optionSetsCollection )
		{
			this.InitializeComponent();
			this.optionSetsCollection = optionSetsCollection;
			this.txtKey.Text = "OptionSet" + ( optionSetsCollection.Count + 1 ).ToString();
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
			this.lblKey = new System.Windows.Forms.Label();
			this.txtKey = new System.Windows.Forms.TextBox();
			this.chAllowAllUp = new System.Windows.Forms.CheckBox();
			this.cmdOK = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblKey
			// 
			this.lblKey.Location = new System.Drawing.Point( 8, 11 );
			this.lblKey.Name = "lblKey";
			this.lblKey.Size = new System.Drawing.Size( 40, 16 );
			this.lblKey.TabIndex = 0;
			this.lblKey.Text = "&Key:";
			// 
			// txtKey
			// 
			this.txtKey.Location = new System.Drawing.Point( 52, 8 );
			this.txtKey.Name = "txtKey";
			this.txtKey.Size = new System.Drawing.Size( 208, 20 );
			this.txtKey.TabIndex = 1;
			// 
			// chAllowAllUp
			// 
			this.chAllowAllUp.Checked = true;
			this.chAllowAllUp.Location = new System.Drawing.Point( 52, 34 );
			this.chAllowAllUp.Name = "chAllowAllUp";
			this.chAllowAllUp.Size = new System.Drawing.Size( 208, 20 );
			this.chAllowAllUp.TabIndex = 2;
			this.chAllowAllUp.Text = "&Allow all up";
			// 
			// cmdOK
			// 
			this.cmdOK.Location = new System.Drawing.Point( 104, 64 );
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size( 75, 24 );
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler( this.cmdOK_Click );
			// 
			// cmdCancel
			// 
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point( 185, 64 );
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size( 75, 24 );
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "Cancel";
			// 
			// OptionSetsCollectionTypeEditorForm2
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size( 268, 96 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.lblKey,
																		   this.txtKey,
																		   this.chAllowAllUp,
																		   this.cmdOK,
																		   this.cmdCancel} );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OptionSetsCollectionTypeEditorForm2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New OptionSet";
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Event Routines

		private void cmdOK_Click( object sender, System.EventArgs e )
		{
			try
			{
				this.optionSetsCollection.Add( this.chAllowAllUp.Checked, this.txtKey.Text.Trim() );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				return;
			}

			this.DialogResult = DialogResult.OK;
		}

		#endregion Event Routines
	}
}
