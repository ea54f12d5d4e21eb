using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ContextMenuUltra

	/// <summary>
	/// The context menu that the toolbars manager attaches to a control or notify icon; it shows the associated popup menu tool.
	/// </summary>
	public class ContextMenuUltra : IDisposable
	{
		private ContextMenu menu;

		/// <summary>
		/// Wraps the specified context menu.
		/// </summary>
		public ContextMenuUltra( ContextMenu menu )
		{
			this.menu = menu;
		}

		/// <summary>
		/// Returns the wrapped context menu.
		/// </summary>
		public ContextMenu Menu
		{
			get { return this.menu; }
		}

		/// <summary>
		/// Occurs before the context menu is displayed.
		/// </summary>
		public event EventHandler Popup
		{
			add { this.menu.Popup += value; }
			remove { this.menu.Popup -= value; }
		}

		/// <summary>
		/// Releases the wrapped context menu.
		/// </summary>
		public void Dispose()
		{
			this.menu.Dispose();
		}

		/// <summary>
		/// Wraps a context menu; a null menu gives null.
		/// </summary>
		public static implicit operator ContextMenuUltra( ContextMenu menu )
		{
			return null == menu ? null : new ContextMenuUltra( menu );
		}
	}

	#endregion ContextMenuUltra

	#region ContextMenuUltraConverter

	/// <summary>
	/// Offers "(None)" and the keys of the popup menu tools of the providing manager for the ContextMenuUltra extender property.
	/// </summary>
	public class ContextMenuUltraConverter : StringConverter
	{
		/// <summary>
		/// Returns true: the keys are offered in a list.
		/// </summary>
		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
			return true;
		}

		/// <summary>
		/// Returns true: only listed values are accepted.
		/// </summary>
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return true;
		}

		/// <summary>
		/// Returns "(None)" and the keys of the root popup menu tools.
		/// </summary>
		public override StandardValuesCollection GetStandardValues( ITypeDescriptorContext context )
		{
			ArrayList values = new ArrayList();
			values.Add( UltraToolbarsManager.NoneLiteral );

			UltraToolbarsManager manager = null;
			if ( null != context && null != context.PropertyDescriptor )
			{
				ExtenderProvidedPropertyAttribute attribute = context.PropertyDescriptor.Attributes[ typeof( ExtenderProvidedPropertyAttribute ) ] as ExtenderProvidedPropertyAttribute;
				if ( null != attribute )
					manager = attribute.Provider as UltraToolbarsManager;
			}

			if ( null != manager )
			{
				foreach ( ToolBase tool in manager.Tools )
				{
					if ( tool is PopupMenuTool )
						values.Add( tool.Key );
				}
			}

			return new StandardValuesCollection( values );
		}
	}

	#endregion ContextMenuUltraConverter

	#region DockWithinContainerConverter

	/// <summary>
	/// Lists the container controls on the design surface that the manager can dock its toolbars within.
	/// </summary>
	public class DockWithinContainerConverter : ReferenceConverter
	{
		/// <summary>
		/// Creates a converter for control references.
		/// </summary>
		public DockWithinContainerConverter() : base( typeof( Control ) )
		{
		}

		/// <summary>
		/// Allows the current container and the containers no other manager uses.
		/// </summary>
		protected override bool IsValueAllowed( ITypeDescriptorContext context, object value )
		{
			UltraToolbarsManager manager = null != context ? context.Instance as UltraToolbarsManager : null;
			if ( null == manager )
				return value is ContainerControl;

			return value == manager.DockWithinContainer || Array.IndexOf( manager.GetAvailableContainers(), value ) >= 0;
		}
	}

	#endregion DockWithinContainerConverter
}
