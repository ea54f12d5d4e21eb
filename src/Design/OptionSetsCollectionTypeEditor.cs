#region Using Directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;
using System.Drawing.Design;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinToolbars;

#endregion // Using Directives

namespace Infragistics.Win.UltraWinToolbars.Design
{
	/// <summary>
	/// UITypeEditor for the OptionSetsCollection property editor.
	/// </summary>
	public sealed class OptionSetsCollectionTypeEditor : System.Drawing.Design.UITypeEditor
	{
		IWindowsFormsEditorService	edSvc		= null;
		OptionSetsCollectionTypeEditorForm	editorForm	= null;

		/// <summary>
		/// Constructor
		/// </summary>
		public OptionSetsCollectionTypeEditor()
		{
		}

		/// <summary>
		/// Gets the editor style used by the EditValue method. 
		/// In this case we are using modal form
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information. </param>
		/// <returns>The requested UITypeEditorEditStyle</returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) 
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Edits the specified object's value using the editor style indicated by the <see cref="GetEditStyle"/> method.
		/// </summary>
		/// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
		/// <param name="provider">A service provider object through which editing services may be obtained.</param>
		/// <param name="value">The object to edit.</param>
		/// <returns>The new value of the object.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) 
		{
			if ( context != null && context.Instance != null && provider != null )
			{
				edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if( edSvc != null )
				{
					OptionSetsCollection optionSetsCollection = value as OptionSetsCollection;
					if ( optionSetsCollection == null)
						return value;

					// Create and show the form
					editorForm = new OptionSetsCollectionTypeEditorForm(optionSetsCollection);
					edSvc.ShowDialog(editorForm);
					editorForm.Dispose();
				}
			}
			return value;
		}
	}
}
