/*
 * Lets the user write the toolbars manager's layout to a file or read one back, in the XML or
 * binary format chosen by the radio buttons. The Save and Load buttons each show a file dialog
 * filtered by that format, open a FileStream on the chosen file and pass it to the manager's
 * matching save or load method. Any exception is shown in a message box and the form stays open.
 * On load, the designer's component change service, when there is one, is told before and after so
 * it sees the new layout.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Design time dialog that saves the manager's layout to a file or loads it from one.
	/// </summary>
	internal class CustomizeDialogLoadSave : System.Windows.Forms.Form
	{
		#region Member Variables

		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.RadioButton opXml;
		private System.Windows.Forms.RadioButton opBinary;
		private System.Windows.Forms.CheckBox chSaveCustomizations;
		private System.Windows.Forms.Button cmdSave;
		private System.Windows.Forms.Button cmdLoad;
		private System.Windows.Forms.Button cmdClose;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Manager whose layout is written or replaced; set once by the constructor and used by
		/// both click handlers.
		/// </summary>
		private UltraToolbarsManager toolbarsManager = null;

		#endregion Member Variables

		#region Constructor

		internal CustomizeDialogLoadSave( UltraToolbarsManager toolbarsManager )
		{
			this.InitializeComponent();
			this.toolbarsManager = toolbarsManager;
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
			this.opXml = new System.Windows.Forms.RadioButton();
			this.opBinary = new System.Windows.Forms.RadioButton();
			this.chSaveCustomizations = new System.Windows.Forms.CheckBox();
			this.cmdSave = new System.Windows.Forms.Button();
			this.cmdLoad = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point( 8, 8 );
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size( 300, 30 );
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Save the tools and toolbars to a file, or load them from a file saved before.";
			// 
			// opXml
			// 
			this.opXml.Checked = true;
			this.opXml.Location = new System.Drawing.Point( 16, 44 );
			this.opXml.Name = "opXml";
			this.opXml.Size = new System.Drawing.Size( 120, 20 );
			this.opXml.TabIndex = 1;
			this.opXml.TabStop = true;
			this.opXml.Text = "&XML format";
			// 
			// opBinary
			// 
			this.opBinary.Location = new System.Drawing.Point( 150, 44 );
			this.opBinary.Name = "opBinary";
			this.opBinary.Size = new System.Drawing.Size( 120, 20 );
			this.opBinary.TabIndex = 2;
			this.opBinary.Text = "&Binary format";
			// 
			// chSaveCustomizations
			// 
			this.chSaveCustomizations.Checked = true;
			this.chSaveCustomizations.Location = new System.Drawing.Point( 16, 70 );
			this.chSaveCustomizations.Name = "chSaveCustomizations";
			this.chSaveCustomizations.Size = new System.Drawing.Size( 260, 20 );
			this.chSaveCustomizations.TabIndex = 3;
			this.chSaveCustomizations.Text = "Save &customizations";
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point( 8, 104 );
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size( 90, 24 );
			this.cmdSave.TabIndex = 4;
			this.cmdSave.Text = "&Save...";
			this.cmdSave.Click += new System.EventHandler( this.cmdSave_Click );
			// 
			// cmdLoad
			// 
			this.cmdLoad.Location = new System.Drawing.Point( 104, 104 );
			this.cmdLoad.Name = "cmdLoad";
			this.cmdLoad.Size = new System.Drawing.Size( 90, 24 );
			this.cmdLoad.TabIndex = 5;
			this.cmdLoad.Text = "&Load...";
			this.cmdLoad.Click += new System.EventHandler( this.cmdLoad_Click );
			// 
			// cmdClose
			// 
			this.cmdClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdClose.Location = new System.Drawing.Point( 226, 104 );
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size( 82, 24 );
			this.cmdClose.TabIndex = 6;
			this.cmdClose.Text = "Close";
			// 
			// CustomizeDialogLoadSave
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cmdClose;
			this.ClientSize = new System.Drawing.Size( 316, 138 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
																		   this.lblDescription,
																		   this.opXml,
																		   this.opBinary,
																		   this.chSaveCustomizations,
																		   this.cmdSave,
																		   this.cmdLoad,
																		   this.cmdClose} );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomizeDialogLoadSave";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Load/Save Configuration";
			this.ResumeLayout( false );
		}

		#endregion Disposal and Initialization

		#region Event Routines

		private string FileFilter
		{
			// Read each time a file dialog opens, so the filter follows the format option selected
			// at that moment.
			get { return this.opXml.Checked ? "XML files (*.xml)|*.xml|All files (*.*)|*.*" : "Binary files (*.dat)|*.dat|All files (*.*)|*.*"; }
		}

		private void cmdSave_Click( object sender, System.EventArgs e )
		{
			using ( SaveFileDialog dialog = new SaveFileDialog() )
			{
				dialog.Filter = this.FileFilter;
				if ( dialog.ShowDialog( this ) != DialogResult.OK )
					return;

				try
				{
					// FileMode.Create overwrites an existing file of that name; the checkbox value
					// is passed through so the manager decides whether customizations go into the
					// stream.
					using ( FileStream stream = new FileStream( dialog.FileName, FileMode.Create, FileAccess.Write ) )
					{
						if ( this.opXml.Checked )
							this.toolbarsManager.SaveAsXml( stream, this.chSaveCustomizations.Checked );
						else
							this.toolbarsManager.SaveAsBinary( stream, this.chSaveCustomizations.Checked );
					}
				}
				catch ( Exception ex )
				{
					// Covers failures in opening the file as well as in writing it; the form stays
					// open so the user can try again.
					MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				}
			}
		}

		private void cmdLoad_Click( object sender, System.EventArgs e )
		{
			using ( OpenFileDialog dialog = new OpenFileDialog() )
			{
				dialog.Filter = this.FileFilter;
				if ( dialog.ShowDialog( this ) != DialogResult.OK )
					return;

				// A change service is only found when the manager is sited, as on a design
				// surface; without one the load runs with no notifications.
				IComponentChangeService changeService = null != this.toolbarsManager.Site
					? this.toolbarsManager.Site.GetService( typeof( IComponentChangeService ) ) as IComponentChangeService : null;

				try
				{
					// Announced before the stream is opened; if the service throws here to refuse
					// the change, the catch below shows the message and nothing is loaded.
					if ( null != changeService )
						changeService.OnComponentChanging( this.toolbarsManager, null );

					using ( FileStream stream = new FileStream( dialog.FileName, FileMode.Open, FileAccess.Read ) )
					{
						if ( this.opXml.Checked )
							this.toolbarsManager.LoadFromXml( stream );
						else
							this.toolbarsManager.LoadFromBinary( stream );
					}

					// let the designer serialize the loaded layout
					if ( null != changeService )
						changeService.OnComponentChanged( this.toolbarsManager, null, null, null );
				}
				catch ( Exception ex )
				{
					// A failed load skips OnComponentChanged, so the designer only hears of a
					// change that finished.
					MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				}
			}
		}

		#endregion Event Routines
	}
}
