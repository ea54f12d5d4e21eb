/*
 * Keeps a static list of open popups and closes them when a mouse button is pressed outside them.
 * OnPopupOpened adds a popup, installs an application-wide message filter on the first open and
 * raises ActivationChanged. OnPopupClosed removes the popup, removes the filter once the list is
 * empty and raises the event again. The filter sends every button-down message to OnMouseDown.
 * Between SuspendAutoCloseUp and ResumeAutoCloseUp, a click that would close the popups is only
 * recorded, and ResumeAutoCloseUp returns its point.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Keeps the open popup windows and closes them when the mouse is pressed outside of them.
	/// </summary>
	internal static class DropDownManager
	{
		#region Nested types

		internal delegate void ActivationChangedEventHandler( object sender, ActivationChangedEventArgs e );

		internal class ActivationChangedEventArgs : EventArgs
		{
			private Control popup;
			private bool opened;

			internal ActivationChangedEventArgs( Control popup, bool opened )
			{
				this.popup = popup;
				this.opened = opened;
			}

			internal Control Popup
			{
				get { return this.popup; }
			}

			internal bool Opened
			{
				get { return this.opened; }
			}
		}

		private class AutoCloseUpFilter : IMessageFilter
		{
			/// <summary>
			/// Closes the open popups on a mouse press outside of them; never eats the message.
			/// </summary>
			public bool PreFilterMessage( ref Message m )
			{
				switch ( m.Msg )
				{
					case 0x0201: case 0x0204: case 0x0207:	// WM_LBUTTONDOWN, WM_RBUTTONDOWN, WM_MBUTTONDOWN
					case 0x00A1: case 0x00A4: case 0x00A7:	// the non-client ones
						DropDownManager.OnMouseDown( Control.MousePosition );
						break;
				}

				// Returning false lets the message go on to its window, so the click that closes
				// the popups still reaches what was clicked.
				return false;
			}
		}

		#endregion Nested types

		#region Members

		private static ArrayList openPopups = new ArrayList();
		private static AutoCloseUpFilter filter = null;
		private static int suspendCount = 0;
		private static Point suspendedClickPoint = Point.Empty;

		internal static event ActivationChangedEventHandler ActivationChanged;

		#endregion Members

		#region Methods

		internal static void SuspendAutoCloseUp()
		{
			// Only the outermost suspend clears the stored point. For example: suspend, suspend, a
			// click at P, then each of the two resumes returns P, and the second one clears it.
			if ( suspendCount == 0 )
				suspendedClickPoint = Point.Empty;

			suspendCount++;
		}

		internal static Point ResumeAutoCloseUp()
		{
			// Extra resume calls leave the count at zero instead of going negative.
			if ( suspendCount > 0 )
				suspendCount--;

			Point point = suspendedClickPoint;

			if ( suspendCount == 0 )
				suspendedClickPoint = Point.Empty;

			return point;
		}

		internal static void CloseDropDown( Control owner )
		{
			// Loops over a copy because closing can change the list; the Contains check skips
			// popups that are no longer listed when their turn comes.
			foreach ( PopupControlBase popup in openPopups.ToArray() )
			{
				if ( !openPopups.Contains( popup ) )
					continue;

				// A null owner closes every listed popup; otherwise only the owner itself or
				// popups whose OwningControl is the owner close.
				if ( owner == null || owner == popup || owner == popup.OwningControl )
					popup.CloseFromManager();
			}
		}

		internal static bool IsPointInOpenPopup( Point screenPoint )
		{
			foreach ( PopupControlBase popup in openPopups )
			{
				if ( popup.ScreenBounds.Contains( screenPoint ) )
					return true;
			}

			return false;
		}

		internal static void OnPopupOpened( PopupControlBase popup )
		{
			if ( !openPopups.Contains( popup ) )
				openPopups.Add( popup );

			if ( filter == null )
			{
				filter = new AutoCloseUpFilter();
				Application.AddMessageFilter( filter );
			}

			RaiseActivationChanged( popup, true );
		}

		internal static void OnPopupClosed( PopupControlBase popup )
		{
			if ( !openPopups.Contains( popup ) )
				return;

			openPopups.Remove( popup );

			// The filter exists only while at least one popup is open; the next OnPopupOpened
			// installs a new one.
			if ( openPopups.Count == 0 && filter != null )
			{
				Application.RemoveMessageFilter( filter );
				filter = null;
			}

			RaiseActivationChanged( popup, false );
		}

		private static void OnMouseDown( Point screenPoint )
		{
			if ( openPopups.Count == 0 || IsPointInOpenPopup( screenPoint ) )
				return;

			foreach ( PopupControlBase popup in openPopups )
			{
				// While customizing, menus stay open for dragging tools from the customize dialog.
				UltraToolbarsManager manager = popup.MenuAgent.ToolbarsManager;

				if ( popup.ExclusionRect.Contains( screenPoint ) || ( manager != null && manager.Customizing ) )
					return;
			}

			if ( suspendCount > 0 )
			{
				suspendedClickPoint = screenPoint;
				return;
			}

			CloseDropDown( null );
		}

		private static void RaiseActivationChanged( Control popup, bool opened )
		{
			ActivationChangedEventHandler handler = ActivationChanged;

			// The sender is null because the class is static.
			if ( handler != null )
				handler( null, new ActivationChangedEventArgs( popup, opened ) );
		}

		#endregion Methods
	}
}
