// Stand-in for the outside docking library: keeps docking areas outermost in their parent. Written from src/'s calls only.
using System;
using System.Collections;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinDock
{
	/// <summary>
	/// Implemented by controls that are docking areas of a container.
	/// </summary>
	public interface IDockingArea
	{
	}

	/// <summary>
	/// Keeps the docking areas of registered parents docked outside their other docked controls.
	/// </summary>
	public static class DockingAreaManager
	{
		private static readonly Hashtable registrations = new Hashtable();

		/// <summary>
		/// Registers a parent of docking areas (counted; one Unregister per Register).
		/// </summary>
		public static void RegisterDockingAreaParent( Control parent )
		{
			if ( parent == null )
				return;

			object count = DockingAreaManager.registrations[ parent ];
			DockingAreaManager.registrations[ parent ] = count == null ? 1 : (int)count + 1;

			if ( count == null )
				parent.ControlAdded += new ControlEventHandler( DockingAreaManager.OnControlAdded );

			DockingAreaManager.KeepDockingAreasOutermost( parent );
		}

		/// <summary>
		/// Undoes one registration of the parent.
		/// </summary>
		public static void UnregisterDockingAreaParent( Control parent )
		{
			if ( parent == null )
				return;

			object count = DockingAreaManager.registrations[ parent ];

			if ( count == null )
				return;

			if ( (int)count > 1 )
			{
				DockingAreaManager.registrations[ parent ] = (int)count - 1;
				return;
			}

			DockingAreaManager.registrations.Remove( parent );
			parent.ControlAdded -= new ControlEventHandler( DockingAreaManager.OnControlAdded );
		}

		/// <summary>
		/// Returns the docking priority of the control: 1 for a docking area, 0 for any other control.
		/// </summary>
		public static int GetPriorityLevel( Control control )
		{
			return control is IDockingArea ? 1 : 0;
		}

		private static void OnControlAdded( object sender, ControlEventArgs e )
		{
			DockingAreaManager.KeepDockingAreasOutermost( (Control)sender );
		}

		// WinForms docks the last control of the collection first, so the docking areas are kept
		// at the end of the collection, in their current order.
		private static void KeepDockingAreasOutermost( Control parent )
		{
			Control.ControlCollection controls = parent.Controls;
			ArrayList areas = new ArrayList();
			bool inPlace = true;

			for ( int i = 0; i < controls.Count; i++ )
			{
				if ( controls[i] is IDockingArea )
					areas.Add( controls[i] );
				else if ( areas.Count > 0 )
					inPlace = false;
			}

			if ( inPlace )
				return;

			foreach ( Control area in areas )
				controls.SetChildIndex( area, controls.Count - 1 );
		}
	}
}
