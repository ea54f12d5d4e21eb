// Stand-in for the outside base library: property grid and About editor used at design time. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.Shared
{
	/// <summary>
	/// The property grid used on the component's editor pages.
	/// </summary>
	public class UltraPropPagePropertyGrid : PropertyGrid
	{
	}

	/// <summary>
	/// Editor of the About property: shows a box with the component's name and version.
	/// </summary>
	public class AboutDialogEditor : UITypeEditor
	{
		/// <summary>
		/// Returns Modal.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Shows the About box and returns the value unchanged.
		/// </summary>
		public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object value )
		{
			Type type = context != null && context.Instance != null ? context.Instance.GetType() : typeof( AboutDialogEditor );
			AssemblyName name = type.Assembly.GetName();
			string text = type.Name + Environment.NewLine + name.Name + " " + name.Version;

			IWin32Window owner = null;
			IUIService uiService = provider == null ? null : provider.GetService( typeof( IUIService ) ) as IUIService;

			if ( uiService != null )
				owner = uiService.GetDialogOwnerWindow();

			MessageBox.Show( owner, text, "About" );

			return value;
		}
	}
}
