using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Design time dialog that shows a ToolClick event handler with a case for every tool of the manager.
	/// </summary>
	internal class CustomizeDialogGenerateCode : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.TextBox txtCode;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.Button cmdCopy;
		private System.Windows.Forms.Button cmdClose;
		private System.ComponentModel.Container components = null;

		private UltraToolbarsManager toolbarsManager = null;

		#endregion Member Variables

		#region Constructor

		internal CustomizeDialogGenerateCode( UltraToolbarsManager toolbarsManager )
		{
			this.InitializeComponent();
			this.toolbarsManager = toolbarsManager;
			this.txtCode.Text = this.GenerateCode();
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
			this.txtCode = new System.Windows.Forms.TextBox();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.cmdCopy = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtCode
			// 
			this.txtCode.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtCode.Font = new System.Drawing.Font( "Courier New", 9F );
			this.txtCode.Multiline = true;
			this.txtCode.Name = "txtCode";
			this.txtCode.ReadOnly = true;
			this.txtCode.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtCode.TabIndex = 0;
			this.txtCode.WordWrap = false;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.AddRange( new System.Windows.Forms.Control[] {
																					  this.cmdCopy,
																					  this.cmdClose} );
			this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size( 500, 40 );
			this.pnlButtons.TabIndex = 1;
			// 
			// cmdCopy
			// 
			this.cmdCopy.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdCopy.Location = new System.Drawing.Point( 292, 8 );
			this.cmdCopy.Name = "cmdCopy";
			this.cmdCopy.Size = new System.Drawing.Size( 112, 24 );
			this.cmdCopy.TabIndex = 0;
			this.cmdCopy.Text = "&Copy to Clipboard";
			this.cmdCopy.Click += new System.EventHandler( this.cmdCopy_Click );
			// 
			// cmdClose
			// 
			this.cmdClose.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point( 412, 8 );
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size( 80, 24 );
			this.cmdClose.TabIndex = 1;
			this.cmdClose.Text = "Close";
			// 
			// CustomizeDialogGenerateCode
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size( 500, 400 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.txtCode,
																		   this.pnlButtons} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.MinimizeBox = false;
			this.Name = "CustomizeDialogGenerateCode";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Generate ToolClick Code";
			this.pnlButtons.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Methods

		private string GenerateCode()
		{
			string managerName = null != this.toolbarsManager.Site && null != this.toolbarsManager.Site.Name
				? this.toolbarsManager.Site.Name : "ultraToolbarsManager1";

			StringBuilder sb = new StringBuilder();
			sb.Append( "private void " ).Append( managerName ).Append( "_ToolClick(object sender, Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)\r\n" );
			sb.Append( "{\r\n" );
			sb.Append( "\tswitch (e.Tool.Key)\r\n" );
			sb.Append( "\t{\r\n" );

			foreach ( ToolBase tool in this.toolbarsManager.Tools )
			{
				sb.Append( "\t\tcase \"" ).Append( tool.Key.Replace( "\\", "\\\\" ).Replace( "\"", "\\\"" ) ).Append( "\":" );
				sb.Append( "    // " ).Append( tool.GetType().Name ).Append( "\r\n" );
				sb.Append( "\t\t\t// Place code here\r\n" );
				sb.Append( "\t\t\tbreak;\r\n\r\n" );
			}

			sb.Append( "\t}\r\n" );
			sb.Append( "}\r\n" );

			return sb.ToString();
		}

		private void cmdCopy_Click( object sender, System.EventArgs e )
		{
			try
			{
				Clipboard.SetDataObject( this.txtCode.Text, true );
			}
			catch ( Exception ex )
			{
				MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
			}
		}

		#endregion Methods
	}
}
