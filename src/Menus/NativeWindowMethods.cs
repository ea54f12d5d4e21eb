/*
 * Carries out, with managed WinForms calls, the effects of several Windows window, painting, menu
 * and mouse hook calls that the menus rely on. Handles are resolved through Control.FromHandle,
 * and the form under a screen point is picked by ranking Application.OpenForms. Installed mouse
 * hooks sit in one locked list. Adding the first hook registers an application message filter and
 * removing the last one unregisters it. That filter hands each mouse message to the hook
 * procedures as a marshalled MOUSEHOOKSTRUCT, stopping at the first procedure that returns
 * nonzero.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Window helpers named after the Windows calls they stand for, done with managed WinForms calls (else the "nothing there" answer).
	/// </summary>
	internal static class NativeWindowMethods
	{
		#region Constants

		internal const int TRUE = 1;
		internal const int FALSE = 0;

		internal const int WH_MOUSE = 7;

		internal const int WM_PAINT = 0x000F;
		internal const int WM_SETREDRAW = 0x000B;
		internal const int WM_NCPAINT = 0x0085;
		internal const int WM_KEYDOWN = 0x0100;
		internal const int WM_KEYUP = 0x0101;
		internal const int WM_SYSKEYDOWN = 0x0104;
		internal const int WM_SYSKEYUP = 0x0105;
		internal const int WM_MOUSEMOVE = 0x0200;
		internal const int WM_LBUTTONDOWN = 0x0201;
		internal const int WM_RBUTTONDOWN = 0x0204;
		internal const int WM_MBUTTONDOWN = 0x0207;
		internal const int WM_MOUSELAST = 0x020D;
		internal const int WM_NCMOUSEMOVE = 0x00A0;
		internal const int WM_NCMOUSELAST = 0x00AD;

		private const int HTCLIENT = 1;
		private const uint RDW_UPDATENOW = 0x0100;
		private const uint RDW_ERASENOW = 0x0200;

		#endregion Constants

		#region Types

		/// <summary>
		/// The filter always passes ncode 0 and the message id as wparam. lparam points to a
		/// MOUSEHOOKSTRUCT buffer that is freed right after the message, so a procedure must not
		/// keep it.
		/// </summary>
		internal delegate int HookProc( int ncode, IntPtr wparam, IntPtr lparam );

		/// <summary>
		/// Sequential layout makes Marshal.StructureToPtr write the fields in their declared order.
		/// </summary>
		[StructLayout( LayoutKind.Sequential )]
		internal struct POINT
		{
			internal int x;
			internal int y;

			internal POINT( int x, int y )
			{
				this.x = x;
				this.y = y;
			}

			internal Point Point
			{
				get { return new Point( this.x, this.y ); }
			}
		}

		[StructLayout( LayoutKind.Sequential )]
		internal struct MOUSEHOOKSTRUCT
		{
			internal POINT pt;
			internal IntPtr hwnd;
			internal int hitTestCode;
			internal IntPtr dwExtraInfo;
		}

		#endregion Types

		#region Messages and painting

		/// <summary>
		/// Only WM_SETREDRAW with TRUE on a live control does anything, and it invalidates the
		/// control with its children. Every call returns zero.
		/// </summary>
		internal static IntPtr SendMessageApi( IntPtr hWnd, int msg, int wParam, IntPtr lParam )
		{
			Control control = FromHandle( hWnd );

			if ( control != null && msg == WM_SETREDRAW && wParam == TRUE )
				control.Invalidate( true );

			return IntPtr.Zero;
		}

		internal static bool RedrawWindowApi( IntPtr hWnd, IntPtr lprcUpdate, IntPtr hrgnUpdate, uint flags )
		{
			Control control = FromHandle( hWnd );

			if ( control == null )
				return false;

			control.Invalidate( true );

			// The control is painted at once only when UPDATENOW or ERASENOW is set. Otherwise the
			// invalidation waits for the next paint.
			if ( ( flags & ( RDW_UPDATENOW | RDW_ERASENOW ) ) != 0 )
				control.Update();

			return true;
		}

		internal static void ResetTreeTooltips( TreeView tree )
		{
			// A null or disposed tree, or one with tips off, is left alone, so this never turns
			// tips on.
			if ( tree == null || tree.IsDisposed || !tree.ShowNodeToolTips )
				return;

			tree.ShowNodeToolTips = false;
			tree.ShowNodeToolTips = true;
		}

		#endregion Messages and painting

		#region Windows

		internal static IntPtr WindowFromPointApi( Point point )
		{
			Form form = FormFromPoint( point );

			if ( form == null )
				return IntPtr.Zero;

			Control control = form;

			// Each pass converts the screen point to the current control's client coordinates and
			// steps into the visible child there. The deepest such control wins, or the form
			// itself if no child is under the point.
			while ( true )
			{
				Control child = control.GetChildAtPoint( control.PointToClient( point ), GetChildAtPointSkip.Invisible );

				if ( child == null )
					break;

				control = child;
			}

			return control.Handle;
		}

		internal static IntPtr GetParentApi( IntPtr hWnd )
		{
			Control control = FromHandle( hWnd );

			if ( control == null || control.Parent == null )
				return IntPtr.Zero;

			return control.Parent.Handle;
		}

		/// <summary>
		/// The active form; with none (no window manager, or one that focuses the window under the pointer), the form under the pointer, a popup counting as its root owner.
		/// </summary>
		internal static Form GetActiveFormApi()
		{
			Form active = Form.ActiveForm;

			if ( active != null )
				return active;

			Form form = FormFromPoint( Control.MousePosition );
			PopupControlBase.PopupHostForm popup = form as PopupControlBase.PopupHostForm;

			return popup != null ? popup.RootOwner : form;
		}

		/// <summary>
		/// A zero handle, an unknown handle and a disposed control all come back as null.
		/// </summary>
		private static Control FromHandle( IntPtr hWnd )
		{
			if ( hWnd == IntPtr.Zero )
				return null;

			Control control = Control.FromHandle( hWnd );

			if ( control == null || control.IsDisposed )
				return null;

			return control;
		}

		private static Form FormFromPoint( Point point )
		{
			Form found = null;
			int foundRank = -1;

			foreach ( Form form in Application.OpenForms )
			{
				if ( form.IsDisposed || !form.Visible || !form.Bounds.Contains( point ) )
					continue;

				// Popups first, then top-most windows, then the active window, then any other; an owned window lies above its owner.
				int rank = form is PopupControlBase.PopupHostForm ? 3 : form.TopMost ? 2 : form == Form.ActiveForm ? 1 : 0;

				if ( found != null && IsOwnedBy( form, found ) )
					rank = Math.Max( rank, foundRank );
				else if ( found != null && IsOwnedBy( found, form ) )
					continue;

				if ( rank >= foundRank )
				{
					found = form;
					foundRank = rank;
				}
			}

			return found;
		}

		/// <summary>
		/// The whole owner chain is walked, so indirect ownership counts too.
		/// </summary>
		private static bool IsOwnedBy( Form form, Form owner )
		{
			for ( Form o = form.Owner; o != null; o = o.Owner )
			{
				if ( o == owner )
					return true;
			}

			return false;
		}

		#endregion Windows

		#region Menus

		/// <summary>
		/// No menu handles exist here: destroying one reports failure, GetMenuApi gives zero, and
		/// GetSystemMenuApi returns the window handle itself.
		/// </summary>
		internal static bool DestroyMenuApi( IntPtr hMenu )
		{
			return false;
		}

		internal static IntPtr GetSystemMenuApi( IntPtr hWnd, bool bRevert )
		{
			return hWnd;
		}

		internal static IntPtr GetMenuApi( IntPtr hWnd )
		{
			return IntPtr.Zero;
		}

		internal static bool SetMenuApi( IntPtr hWnd, IntPtr hMenu )
		{
			// Succeeds only when a live window's menu is being cleared with a zero handle.
			return hMenu == IntPtr.Zero && FromHandle( hWnd ) != null;
		}

		#endregion Menus

		#region Mouse hook

		/// <summary>
		/// All hook calls lock this list. Handles come from ++lastHookId, so they start at 1 and
		/// are never zero, the failure value.
		/// </summary>
		private static ArrayList hooks = new ArrayList();
		private static int lastHookId = 0;
		private static MouseHookFilter mouseHookFilter = null;

		internal static IntPtr SetWindowsHookExApi( int idHook, HookProc lpfn, int hMod, int dwThreadId )
		{
			// Only WH_MOUSE with a procedure is accepted; hMod and dwThreadId are not used.
			if ( idHook != WH_MOUSE || lpfn == null )
				return IntPtr.Zero;

			lock ( hooks )
			{
				HookEntry entry = new HookEntry( new IntPtr( ++lastHookId ), lpfn );
				hooks.Add( entry );

				if ( mouseHookFilter == null )
				{
					mouseHookFilter = new MouseHookFilter();
					Application.AddMessageFilter( mouseHookFilter );
				}

				return entry.Handle;
			}
		}

		internal static bool UnhookWindowsHookExApi( IntPtr hhk )
		{
			lock ( hooks )
			{
				for ( int i = 0; i < hooks.Count; i++ )
				{
					if ( ( (HookEntry)hooks[i] ).Handle == hhk )
					{
						hooks.RemoveAt( i );

						// Once the last hook goes, the filter is removed, and a later install adds
						// a new one.
						if ( hooks.Count == 0 && mouseHookFilter != null )
						{
							Application.RemoveMessageFilter( mouseHookFilter );
							mouseHookFilter = null;
						}

						return true;
					}
				}
			}

			// An unknown or already removed handle gives false.
			return false;
		}

		internal static int CallNextHookExApi( IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam )
		{
			// A hook that chains to the next one gets 0, which the filter reads as the message not
			// being eaten.
			return 0;
		}

		private class HookEntry
		{
			internal readonly IntPtr Handle;
			internal readonly HookProc Proc;

			internal HookEntry( IntPtr handle, HookProc proc )
			{
				this.Handle = handle;
				this.Proc = proc;
			}
		}

		// Feeds the mouse messages of this thread to the installed hook procedures, as a WH_MOUSE hook would.
		private class MouseHookFilter : IMessageFilter
		{
			/// <summary>
			/// Passes each mouse message to the installed hook procedures; true when one of them eats it.
			/// </summary>
			public bool PreFilterMessage( ref Message m )
			{
				// Both ranges are inclusive, covering client and non-client mouse messages.
				bool client = m.Msg >= WM_MOUSEMOVE && m.Msg <= WM_MOUSELAST;
				bool nonClient = m.Msg >= WM_NCMOUSEMOVE && m.Msg <= WM_NCMOUSELAST;

				if ( !client && !nonClient )
					return false;

				HookEntry[] entries;
				lock ( hooks )
				{
					// The copy is walked outside the lock, so a procedure can hook or unhook while
					// messages are being passed on.
					entries = (HookEntry[])hooks.ToArray( typeof( HookEntry ) );
				}

				if ( entries.Length == 0 )
					return false;

				// The pointer's screen position: while a modal form is open, Mono hands a press on a disabled
				// child to its parent window with the point still relative to the child.
				MOUSEHOOKSTRUCT data = new MOUSEHOOKSTRUCT();
				Point screenPoint = Control.MousePosition;

				data.pt = new POINT( screenPoint.X, screenPoint.Y );
				data.hwnd = m.HWnd;
				// For non-client mouse messages wParam holds the hit-test code; client messages
				// get HTCLIENT.
				data.hitTestCode = client ? HTCLIENT : (int)m.WParam.ToInt64();

				// The finally frees the buffer even if a procedure throws.
				IntPtr buffer = Marshal.AllocHGlobal( Marshal.SizeOf( typeof( MOUSEHOOKSTRUCT ) ) );
				try
				{
					Marshal.StructureToPtr( data, buffer, false );

					foreach ( HookEntry entry in entries )
					{
						// Returning true from PreFilterMessage keeps the message from being
						// dispatched, and any remaining procedures are not called.
						if ( entry.Proc( 0, new IntPtr( m.Msg ), buffer ) != 0 )
							return true;
					}
				}
				finally
				{
					Marshal.FreeHGlobal( buffer );
				}

				return false;
			}
		}

		#endregion Mouse hook
	}
}
