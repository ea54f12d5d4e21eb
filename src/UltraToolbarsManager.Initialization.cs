/*
 * Private helpers of the toolbars manager that connect it to its surroundings and load its
 * resources. Deserialized settings arrive through InitializeFrom, which swaps in each sub-object
 * and moves the SubObjectPropChanged subscription to it. HookupDeserializedObjects then
 * initializes the collections, links tools, option sets and toolbars, and places the toolbars in
 * dock areas. Form, editor and designer events are hooked once a dock container is set, and form
 * hooking waits while initialization is running. Built-in icons load lazily from embedded
 * resources into the cachedBitmaps array, rotated for each direction, and mouse-hook messages are
 * turned into button and action values for floating toolbar windows.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinDock;
using Infragistics.Shared;
using Win32 = Infragistics.Win.Win32;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// UltraToolbarsManager is the class that encapsulates the toolbar related functionality.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// <see cref="UltraToolbarsManager"/> is the class that encapsulates all of the structural information for <see cref="Toolbar">toolbars</see>
    /// and <see cref="MenuTool">menu tools</see>. The main class 
    /// contains all of the information about layout, functionality, style, appearance, etc. while the sub-objects, namely <see cref="UltraToolbar">UltraToolbars</see > 
    /// and <see cref="ToolBase">Tools</see>, are primarily used to encapsulate property values and events.
	/// </para>
	/// <para class="body">
	/// The main things to keep in mind when using this control are: 
	/// </para>
	/// <list type="number">
	/// <item>Everything is controlled through the UltraToolbarsManager.</item>
	/// <item>Tools are what is displayed on toolbars.</item>
	/// </list>
	/// <para class="body">
	/// UltraToolbarsManager is the root of the class structure of the menu and toolbar system.
	/// The UltraToolbarsManager also provides most of the events used by a developer
	/// and provides functionality for merging MDI child menu's with its own.
	/// </para>
	/// </remarks>
	/// <seealso cref="MergedTools"/>
	/// <seealso cref="ToolBase"/>
	/// <seealso cref="PopupMenuTool"/>
	/// <seealso cref="MenuTool"/>
	/// <seealso cref="MenusSettings"/>
	/// <seealso cref="ToolbarSettings"/>
	/// <seealso cref="UltraToolbar"/>
	/// <seealso cref="ToolbarsCollection"/>
	/// <seealso cref="ToolbarsUsage"/>
	/// <seealso cref="ToolbarStyle"/>
	/// <seealso cref="MenuAnimationStyle"/>
	/// <seealso cref="ToolTipDisplayStyle"/>
	/// <seealso cref="UltraToolbarsManager.FloatingToolbarFadeDelay"/>
	/// <seealso cref="UltraToolbarsManager.ShowFullMenusDelay"/>
	/// <seealso cref="UltraToolbarsManager.ShowMenuShadows"/>
	/// <seealso cref="UltraToolbarsManager.ShowQuickCustomizeButton"/>
	/// <seealso cref="UltraToolbarsManager.ShowShortcutsInToolTips"/>
	/// <seealso cref="UltraToolbarsManager.ShowToolTips"/>
	/// <seealso cref="UltraToolbarsManager.Toolbars"/>
	/// <seealso cref="UltraToolbarsManager.Tools"/>
	public partial class UltraToolbarsManager : 
		UltraComponentControlManagerBase,
		IUltraLicensedComponent,
		ISupportInitialize,
		IToolsCollectionOwner, 
		IExtenderProvider, 
		IMessageFilter,
		IImageListProvider
	{
		#region Private Methods

		#region EvaluateToolbarVisibility

		/// <summary>
		/// Acts only when the component is initialized and the resolved hide setting differs from
		/// lastHideToolbarsSetting. Before initialization the cached value is left alone, so the
		/// first call afterwards still applies a pending change.
		/// </summary>
		private void EvaluateToolbarVisibility( )
		{
			bool newHideToolbars = this.HideToolbarsResolved;

			if ( this.Initialized && newHideToolbars != this.lastHideToolbarsSetting )
			{
				// Hiding first leaves edit mode and closes popups, so no editor or menu stays open
				// for a toolbar that disappears, and then hides the floating windows.
				if ( newHideToolbars )
				{
					this.ForceExitEditMode();

					this.PopupManager.CloseAllPopups( );

					this.ShowFloatingWindows( false );
				}
				else
				{
					this.ShowFloatingWindows( true );
				}

				// Refresh the dock area sizes so the splitters are updated when the
				// toolbars are hidden or shown.
				//
				for ( int i = 0; i < 4; i++ )
				{
					// dockAreas may hold null entries, which are skipped.
					UltraToolbarsDockArea dockArea = this.dockAreas[ i ];
					if ( null != dockArea )
						dockArea.RefreshDockAreaSize( );
				}

				// Recorded last, so a repeated call with the same setting does no work.
				this.lastHideToolbarsSetting = newHideToolbars;
			}
		}

		#endregion // EvaluateToolbarVisibility

		#region ForwardMouseHookMessageToFloatingWindow
		
		/// <summary>
		/// Ignores the message when there is no window or it is disposed or being disposed, because
		/// PointToClient needs a live handle.
		/// </summary>
		internal void ForwardMouseHookMessageToFloatingWindow( MouseHookEventArgs e, FloatingToolbarWindowBase floatingWindow )
		{
			if ( null == floatingWindow || floatingWindow.IsDisposed || floatingWindow.Disposing )
				return;

			// The hook point is converted to the floating window's client coordinates, which is
			// what the forwarded handlers receive.
			Point ptClient = floatingWindow.PointToClient( e.Point );

			// The click count is fixed at 1 and the wheel delta at 0. The button comes from the
			// message id, so a mouse move carries MouseButtons.None.
			MouseEventArgs me = new MouseEventArgs( this.GetMouseButtonFromMouseMessage( e.MessageId ),
				1, ptClient.X, ptClient.Y, 0 );

			MouseAction mouseAction = this.GetMouseActionFromMouseMessage( e );

			// Only down, up and move are forwarded. A MouseDoubleClick result matches no case and
			// is dropped.
			switch ( mouseAction )
			{
				case MouseAction.MouseDown :
					floatingWindow.ForwardMouseDownMessage( me );
					break;
				case MouseAction.MouseUp :
					floatingWindow.ForwardMouseUpMessage( me );
					break;
				case MouseAction.MouseMove :
					floatingWindow.ForwardMouseMoveMessage( me );
					break;
			}
		}

		#endregion // ForwardMouseHookMessageToFloatingWindow

		#region GetAvailableContainers

		/// <summary>
		/// Design-time helper that lists the container controls on the designer surface this
		/// manager could dock within. Returns an empty array when there is no designer host.
		/// </summary>
		internal Control[] GetAvailableContainers()
		{
			IDesignerHost host = this.DesignerHost;

			if (host == null)
				return new Control[]{};

			// Both scratch arrays are sized to the component count, the upper bound for either
			// list.
			int componentCount = host.Container.Components.Count;
			int count = 0;

			int ultraToolbarsManagerCount = 0;

			Control[] containers = new Control[componentCount];
			UltraToolbarsManager[] ultraToolbarsManagers = new UltraToolbarsManager[componentCount];

			for (int i = 0; i < componentCount; i ++)
			{
				// Components that are not controls are checked only for being another toolbars
				// manager. Controls are kept when they are containers and not docking areas.
				Control component = host.Container.Components[i] as Control;
				if ( component == null )
				{
					UltraToolbarsManager manager = host.Container.Components[i] as UltraToolbarsManager;
					if ( manager != null && manager != this )
					{
						ultraToolbarsManagers[ultraToolbarsManagerCount] = manager;
						ultraToolbarsManagerCount ++;
					}
				}
				else if (!(component is Infragistics.Win.UltraWinDock.IDockingArea))
				{
					if (component is IContainerControl || component is ContainerControl)
					{
						containers[count] = component;
						count++;
					}
				}
			}

			int unavailCount = 0;

			// Containers already used as DockWithinContainer by another manager are blanked out.
			// Example: with a form and a user control on the surface and another manager docked
			// within the form, only the user control is left.
			for ( int i = 0; i < ultraToolbarsManagerCount; i++ )
			{
				for ( int j = 0; j < count; j++ )
				{
					if ( containers[j] != null && ultraToolbarsManagers[i].DockWithinContainer == containers[j] )
					{
						containers[j] = null;
						unavailCount++;
					}
				}
			}

			int count2 = 0;
			// The result holds exactly the non-null survivors, in designer component order.
			int realCount = count - unavailCount;
			Control[] availableContainers = new Control[realCount];
			if (realCount > 0)
			{
				for (int i = 0; i < count; i++)
					if (containers[i] != null)
					{
						availableContainers[count2] = containers[i];
						count2++;
					}
			}
			return availableContainers;
		}

		#endregion // GetAvailableContainers

		#region GetArrowBitmap
		
		/// <summary>
		/// Maps a size and orientation to a cache slot. Unknown sizes are treated as Small and
		/// unknown orientations as Right; for example, Medium with Up yields ArrowUpMedium.
		/// </summary>
		internal Image GetArrowBitmap( ArrowUIElement.ArrowOrientation orientation, ArrowUIElement.ArrowSize size )
		{
			CachedBitmapIndex index;

			switch ( size )
			{
				case ArrowUIElement.ArrowSize.Small :
				default :
					switch ( orientation )
					{
						case ArrowUIElement.ArrowOrientation.Down :
							index = CachedBitmapIndex.ArrowDownSmall;
							break;
						case ArrowUIElement.ArrowOrientation.Up :
							index = CachedBitmapIndex.ArrowUpSmall;
							break;
						case ArrowUIElement.ArrowOrientation.Right :
						default:
							index = CachedBitmapIndex.ArrowRightSmall;
							break;
						case ArrowUIElement.ArrowOrientation.Left :
							index = CachedBitmapIndex.ArrowLeftSmall;
							break;
					}
					break;
				case ArrowUIElement.ArrowSize.Medium :
					switch ( orientation )
					{						
						case ArrowUIElement.ArrowOrientation.Down :
							index = CachedBitmapIndex.ArrowDownMedium;
							break;
						case ArrowUIElement.ArrowOrientation.Up :
							index = CachedBitmapIndex.ArrowUpMedium;
							break;
						case ArrowUIElement.ArrowOrientation.Right :
						default:
							index = CachedBitmapIndex.ArrowRightMedium;
							break;
						case ArrowUIElement.ArrowOrientation.Left :
							index = CachedBitmapIndex.ArrowLeftMedium;
							break;
					}
					break;
				case ArrowUIElement.ArrowSize.ExtraLarge :
					switch ( orientation )
					{
						case ArrowUIElement.ArrowOrientation.Down :
							index = CachedBitmapIndex.ArrowDownExtraLarge;
							break;
						case ArrowUIElement.ArrowOrientation.Up :
							index = CachedBitmapIndex.ArrowUpExtraLarge;
							break;
						case ArrowUIElement.ArrowOrientation.Right :
						default:
							index = CachedBitmapIndex.ArrowRightExtraLarge;
							break;
						case ArrowUIElement.ArrowOrientation.Left :
							index = CachedBitmapIndex.ArrowLeftExtraLarge;
							break;
					}
					break;
			}

			return GetCachedBitmap( index );
		}

		#endregion // GetArrowBitmap

		#region GetCachedBitmap

		/// <summary>
		/// Images load on first request and stay in cachedBitmaps for later calls. Several slots
		/// share one resource file and differ only in how the loaded image is rotated.
		/// </summary>
		private Image GetCachedBitmap( CachedBitmapIndex index )
		{
			if ( null == this.cachedBitmaps[ (int)index ] )
			{
				string bitmapName;

				switch ( index )
				{
					case CachedBitmapIndex.DefaultForm :
						bitmapName = "DefaultForm.ico";
						break;
					case CachedBitmapIndex.CloseWindow :
						bitmapName = "CloseWindow.ico";
						break;
					case CachedBitmapIndex.RestoreWindow :
						bitmapName = "RestoreWindow.ico";
						break;
					case CachedBitmapIndex.MaximizeWindow :
						bitmapName = "MaximizeWindow.ico";
						break;
					case CachedBitmapIndex.MinimizeWindow :
						bitmapName = "MinimizeWindow.ico";
						break;
					case CachedBitmapIndex.ChevronRightLarge :
					case CachedBitmapIndex.ChevronDownLarge :
						bitmapName = "ChevronLarge.ico";
						break;
					case CachedBitmapIndex.ChevronDownSmall :
					case CachedBitmapIndex.ChevronRightSmall :
						bitmapName = "ChevronSmall.ico";
						break;
					case CachedBitmapIndex.ArrowRightSmall :
					case CachedBitmapIndex.ArrowDownSmall :
					case CachedBitmapIndex.ArrowLeftSmall :
					case CachedBitmapIndex.ArrowUpSmall :
						bitmapName = "ArrowSmall.ico";
						break;
					case CachedBitmapIndex.ArrowRightMedium :
					case CachedBitmapIndex.ArrowDownMedium :
					case CachedBitmapIndex.ArrowLeftMedium :
					case CachedBitmapIndex.ArrowUpMedium :
						bitmapName = "ArrowMedium.ico";
						break;
					case CachedBitmapIndex.ArrowRightExtraLarge :
					case CachedBitmapIndex.ArrowDownExtraLarge :
					case CachedBitmapIndex.ArrowLeftExtraLarge :
					case CachedBitmapIndex.ArrowUpExtraLarge :
						bitmapName = "ArrowExtraLarge.ico";
						break;
					case CachedBitmapIndex.CheckMark :
						bitmapName = "CheckMark.ico";
						break;
					case CachedBitmapIndex.DefaultButtonImage :
						bitmapName = "DefaultButtonImage.ico";
						break;
					case CachedBitmapIndex.DefaultVerticalTextboxToolImage :
						bitmapName = "DefaultVerticalTextboxToolImage.ico";
						break;
					case CachedBitmapIndex.DefaultPopupColorPicker :
						bitmapName = "PopupColorPicker.ico";
						break;
					case CachedBitmapIndex.QuickCustomizeHorzBumpedLarge2003 :
					case CachedBitmapIndex.QuickCustomizeVertBumpedLarge2003 :
						bitmapName = "QuickCustomizeBumpedLarge2003.ico";
						break;
					case CachedBitmapIndex.QuickCustomizeHorzBumpedSmall2003 :
					case CachedBitmapIndex.QuickCustomizeVertBumpedSmall2003 :
						bitmapName = "QuickCustomizeBumpedSmall2003.ico";
						break;
					case CachedBitmapIndex.QuickCustomizeHorzLarge2003 :
					case CachedBitmapIndex.QuickCustomizeVertLarge2003 :
						bitmapName = "QuickCustomizeLarge2003.ico";
						break;
					case CachedBitmapIndex.QuickCustomizeHorzSmall2003 :
					case CachedBitmapIndex.QuickCustomizeVertSmall2003 :
						bitmapName = "QuickCustomizeSmall2003.ico";
						break;
					// Slots without a resource name return null, and nothing is cached for them.
					default :
						return null;
				}

				Type type = typeof(UltraToolbarsManager);
				// The stream is kept in cachedBitmapStreams because an image made by
				// Image.FromStream reads from its stream for as long as the image lives. The
				// resource name is resolved relative to this type's namespace.
				this.cachedBitmapStreams[ (int)index ] = type.Module.Assembly.GetManifestResourceStream( type, bitmapName );
				Stream stream = this.cachedBitmapStreams[ (int)index ];				
				
				// When the resource is missing, the slot stays null, so every later call repeats
				// the lookup and returns null.
				if ( null != stream )
				{
					this.cachedBitmaps[ (int)index ] = Image.FromStream( stream );

					// The source art points right, and the rotations are clockwise: Down turns 90
					// degrees, Left 180 and Up 270. Vertical quick-customize images turn 90
					// degrees and are then mirrored horizontally.
					switch ( index )
					{
						case CachedBitmapIndex.ChevronRightLarge :
						case CachedBitmapIndex.ChevronRightSmall :
						case CachedBitmapIndex.ArrowRightSmall :
						case CachedBitmapIndex.ArrowRightMedium :
						case CachedBitmapIndex.ArrowRightExtraLarge :
						case CachedBitmapIndex.QuickCustomizeHorzLarge2003 :
						case CachedBitmapIndex.QuickCustomizeHorzSmall2003 :
						case CachedBitmapIndex.QuickCustomizeHorzBumpedSmall2003 :
						case CachedBitmapIndex.QuickCustomizeHorzBumpedLarge2003 :
							// the chevron icons are drawn right as a default orientation
							// so we dont' need to do anything to them
							break;
						case CachedBitmapIndex.ChevronDownLarge :
						case CachedBitmapIndex.ChevronDownSmall :
						case CachedBitmapIndex.ArrowDownSmall :
						case CachedBitmapIndex.ArrowDownMedium :
						case CachedBitmapIndex.ArrowDownExtraLarge :
							this.cachedBitmaps[ (int)index ].RotateFlip( RotateFlipType.Rotate90FlipNone );
							break;
						case CachedBitmapIndex.ArrowLeftSmall :
						case CachedBitmapIndex.ArrowLeftMedium :
						case CachedBitmapIndex.ArrowLeftExtraLarge :
							this.cachedBitmaps[ (int)index ].RotateFlip( RotateFlipType.Rotate180FlipNone );
							break;
						case CachedBitmapIndex.ArrowUpSmall :
						case CachedBitmapIndex.ArrowUpMedium :						
						case CachedBitmapIndex.ArrowUpExtraLarge :
							this.cachedBitmaps[ (int)index ].RotateFlip( RotateFlipType.Rotate270FlipNone );
							break;
						case CachedBitmapIndex.QuickCustomizeVertSmall2003 :
						case CachedBitmapIndex.QuickCustomizeVertLarge2003 :
						case CachedBitmapIndex.QuickCustomizeVertBumpedSmall2003 :
						case CachedBitmapIndex.QuickCustomizeVertBumpedLarge2003 :
							this.cachedBitmaps[ (int)index ].RotateFlip( RotateFlipType.Rotate90FlipX );
							break;
					}
				}
			}

			return this.cachedBitmaps[ (int)index ];
		}

		#endregion // GetCachedBitmap

		#region GetDefaultButtonBitmap

		/// <summary>
		/// The default images come from the shared cache, so every caller gets the same Image
		/// instance.
		/// </summary>
		internal Image GetDefaultButtonBitmap( )
		{
			return this.GetCachedBitmap( CachedBitmapIndex.DefaultButtonImage );
		}

		#endregion // GetDefaultButtonBitmap

		#region GetDefaultPopupColorPickerBitmap
		
		internal Image GetDefaultPopupColorPickerBitmap( )
		{
			return this.GetCachedBitmap( CachedBitmapIndex.DefaultPopupColorPicker );
		}

		#endregion // GetDefaultPopupColorPickerBitmap

		#region GetDefaultVerticalTextboxToolBitmap

		internal Image GetDefaultVerticalTextboxToolBitmap( )
		{
			return this.GetCachedBitmap( CachedBitmapIndex.DefaultVerticalTextboxToolImage );
		}

		#endregion // GetDefaultVerticalTextboxToolBitmap

		#region GetMouseButtonFromMouseMessage

		/// <summary>
		/// Maps client and non-client mouse messages to the button they report. Any other message
		/// id falls back to Left.
		/// </summary>
		internal MouseButtons GetMouseButtonFromMouseMessage( int messageID )
		{
			switch ( messageID )
			{
				case (int)Win32.Msg.WM_NCLBUTTONDBLCLK :
				case (int)Win32.Msg.WM_NCLBUTTONDOWN :
				case (int)Win32.Msg.WM_NCLBUTTONUP :
				case (int)Win32.Msg.WM_LBUTTONDBLCLK :
				case (int)Win32.Msg.WM_LBUTTONDOWN :
				case (int)Win32.Msg.WM_LBUTTONUP :
					return MouseButtons.Left;
				case (int)Win32.Msg.WM_NCMBUTTONDBLCLK :
				case (int)Win32.Msg.WM_NCMBUTTONDOWN :
				case (int)Win32.Msg.WM_NCMBUTTONUP :
				case (int)Win32.Msg.WM_MBUTTONDBLCLK :
				case (int)Win32.Msg.WM_MBUTTONDOWN :
				case (int)Win32.Msg.WM_MBUTTONUP :
					return MouseButtons.Middle;
				case (int)Win32.Msg.WM_NCRBUTTONDBLCLK :
				case (int)Win32.Msg.WM_NCRBUTTONDOWN :
				case (int)Win32.Msg.WM_NCRBUTTONUP :
				case (int)Win32.Msg.WM_RBUTTONDBLCLK :
				case (int)Win32.Msg.WM_RBUTTONDOWN :
				case (int)Win32.Msg.WM_RBUTTONUP :
					return MouseButtons.Right;
				case (int)Win32.Msg.WM_NCMOUSEMOVE :
				case (int)Win32.Msg.WM_MOUSEMOVE :
					return MouseButtons.None;
				default :
					return MouseButtons.Left;
			}
		}

		#endregion // GetMouseButtonFromMouseMessage

		#region GetMouseActionFromMouseMessage

		/// <summary>
		/// Groups down, up and move messages regardless of button or client area. Unknown ids
		/// default to MouseDown.
		/// </summary>
		internal MouseAction GetMouseActionFromMouseMessage( MouseHookEventArgs e )
		{
			switch ( e.MessageId )
			{
				case (int)Win32.Msg.WM_NCLBUTTONDOWN :
				case (int)Win32.Msg.WM_NCMBUTTONDOWN :
				case (int)Win32.Msg.WM_NCRBUTTONDOWN :
				case (int)Win32.Msg.WM_LBUTTONDOWN :
				case (int)Win32.Msg.WM_MBUTTONDOWN :
				case (int)Win32.Msg.WM_RBUTTONDOWN :
					return MouseAction.MouseDown;
				case (int)Win32.Msg.WM_NCLBUTTONUP :
				case (int)Win32.Msg.WM_NCMBUTTONUP :
				case (int)Win32.Msg.WM_NCRBUTTONUP :
				case (int)Win32.Msg.WM_LBUTTONUP :
				case (int)Win32.Msg.WM_MBUTTONUP :
				case (int)Win32.Msg.WM_RBUTTONUP :
					return MouseAction.MouseUp;
				case (int)Win32.Msg.WM_MOUSEMOVE :
				case (int)Win32.Msg.WM_NCMOUSEMOVE :
					return MouseAction.MouseMove;
				case (int)Win32.Msg.WM_NCLBUTTONDBLCLK :
				case (int)Win32.Msg.WM_NCMBUTTONDBLCLK :
				case (int)Win32.Msg.WM_NCRBUTTONDBLCLK :
				case (int)Win32.Msg.WM_LBUTTONDBLCLK :
				case (int)Win32.Msg.WM_MBUTTONDBLCLK :
				case (int)Win32.Msg.WM_RBUTTONDBLCLK :

					// A double-click counts as MouseDoubleClick only when the hook code is
					// HC_ACTION; otherwise it is treated as a button release.
					if ( e.HookCode == (int)Win32.HookCode.HC_ACTION )
						return MouseAction.MouseDoubleClick;
					else
						return MouseAction.MouseUp;
			}

			return MouseAction.MouseDown;
		}

		#endregion // GetMouseActionFromMouseMessage

		#region GetToolbarControls
		
		// Collects the toolbar controls contained within the passed in controls,
		// searching child controls recursively.
		//
		private void GetToolbarControls( ArrayList toolbars, Control.ControlCollection controls )
		{
			// loop over the controls passed in by the caller
			foreach ( Control control in controls )
			{
				// Only WinForms ToolBar controls are collected. The search is depth-first, so a
				// toolbar's own child controls are searched too, and results appear in
				// control-tree order.
				if ( control is System.Windows.Forms.ToolBar )
					toolbars.Add( control );

				// if this contol has subcontrols call ourselves recursively
				if ( control.Controls.Count > 0 )
					this.GetToolbarControls( toolbars, control.Controls );
			}
		}
		
		#endregion //GetToolbarControls

		#region HookComponentChangeService

		/// <summary>
		/// The flag is set only once the service is found, so a call made while no service is
		/// available leaves it clear and a later call can still hook. Without the flag, repeated
		/// calls would add duplicate handlers.
		/// </summary>
		private void HookComponentChangeService()
		{
			// Hook into the events of the IComponentChangeService service so we get
			// notified when a component is being removed or renamed.
			//
			if ( this.hookedIntoComponentChangeService )
				return;

			IComponentChangeService componentChangeSvc = this.GetService( typeof( System.ComponentModel.Design.IComponentChangeService ) )
				as System.ComponentModel.Design.IComponentChangeService;
			if ( null != componentChangeSvc )
			{
				this.hookedIntoComponentChangeService = true;
				componentChangeSvc.ComponentRemoving += new System.ComponentModel.Design.ComponentEventHandler( this.OnComponentRemoving );
				componentChangeSvc.ComponentRename += new System.ComponentModel.Design.ComponentRenameEventHandler( this.OnComponentRename );
			}
		}

		#endregion // HookComponentChangeService

		#region HookEditorEvents

		/// <summary>
		/// Subscribes this manager to an editor's edit-mode, key and value events. Drop-down and
		/// selection events are added only for editors that report SupportsDropDown.
		/// </summary>
		private void HookEditorEvents( EmbeddableEditorBase editor )
		{
			editor.AfterEnterEditMode += new EventHandler( this.OnEditor_AfterEnterEditMode );
			editor.AfterExitEditMode += new EventHandler( this.OnEditor_AfterExitEditMode );
			editor.BeforeEnterEditMode += new CancelEventHandler( this.OnEditor_BeforeEnterEditMode );
			editor.KeyDown += new KeyEventHandler( this.OnEditor_KeyDown );
			editor.KeyPress += new KeyPressEventHandler( this.OnEditor_KeyPress );
			editor.KeyUp += new KeyEventHandler( this.OnEditor_KeyUp );
			editor.ValueChanged += new EventHandler( this.OnEditor_ValueChanged );

			if ( editor.SupportsDropDown )
			{
				editor.BeforeDropDown += new CancelEventHandler( this.OnEditor_BeforeDropDown );
				editor.AfterDropDown += new EventHandler( this.OnEditor_AfterDropdown );
				editor.AfterCloseUp += new EventHandler( this.OnEditor_AfterCloseup );
				editor.SelectionChanged += new EventHandler( this.OnEditor_SelectionChanged );
			}
		}

		#endregion HookEditorEvents

		#region HookFormEvents
		private void HookFormEvents()
		{
			// Defer hooking into form events if the ultratoolbarsmanager is in its
			// initialization block. It will get hooked into after it's been fully
			// initialized.
			// 
			if ( this.initializing )
			{
				// The pending flag records that hooking was skipped.
				this.isHookFormEventsPending = true;
				return;
			}

			// Layout, move, resize and paint are hooked on any container. Activation, closing,
			// menu, size and location events are hooked only when the container is a Form.
			ContainerControl parentContainer = this.FindContainer( );

			if ( null != parentContainer )
			{
				parentContainer.Layout += new LayoutEventHandler( this.OnFormLayout );
				parentContainer.Move += new EventHandler( this.OnFormMove );
				parentContainer.Resize += new EventHandler( this.OnFormResize );
				parentContainer.Paint += new PaintEventHandler( this.OnFormPaint );
			}

			Form form = parentContainer as Form;
			if ( null != form )
			{
				form.Activated += new EventHandler( this.OnFormActivated );
				form.Closed += new EventHandler( this.OnFormClosed );
				form.Deactivate += new EventHandler( this.OnFormDeactivate );
				form.MenuStart += new EventHandler( this.OnFormMenuStart );
				form.SizeChanged += new EventHandler(this.OnFormSizeChanged);
				form.LocationChanged += new EventHandler(this.OnFormLocationChanged);

				// Seeded with the current state, so later changes are compared against the form's
				// real starting state.
				this.cachedFormWindowState = form.WindowState;
			}
		}

		#endregion //HookFormEvents

		#region HookupAllSubObjects

		/// <summary>
		/// Re-links every tool and toolbar to this manager and to each other, for use after the
		/// collections have been replaced as a whole.
		/// </summary>
		private void HookupAllSubObjects( )
		{
			// Hookup all tools to the handlers
			ToolEnumerator toolEnumerator = this.Tools.GetEnumerator( );
			while ( toolEnumerator.MoveNext( ) )
			{
				ToolBase tool = toolEnumerator.Current;

				PopupMenuTool popupMenuTool = tool as PopupMenuTool;
				// Popup menus hook up their child tools' shared properties before their own root
				// tool is set.
				if ( null != popupMenuTool )
					popupMenuTool.HookupToolsSharedProps( );

				// Points each tool's shared properties back at the tool itself as root.
				tool.SharedProps.InternalSetRootTool( tool );

				StateButtonTool stateButtonTool = tool as StateButtonTool;
				if ( null != stateButtonTool )
				{
					// Find the index of the option set by the key the tool already contains.
					//
					int index = this.OptionSets.IndexOf( stateButtonTool.OptionSetKey );

					// An unknown option set key gives index -1, and the tool is skipped. The
					// Exists check by key keeps a tool from being added to its set twice.
					if ( index >= 0 && !this.OptionSets[index].Tools.Exists( stateButtonTool.Key ) )
						this.OptionSets[index].Tools.Add( stateButtonTool);
				}
			}

			// Hookup all the toolbars as well
			//
			ToolbarsCollection.ToolbarEnumerator toolbarEnum = this.Toolbars.GetEnumerator( );
			// Toolbars are hooked after every tool has been prepared, so their HookupTools runs
			// against fully linked tools.
			while ( toolbarEnum.MoveNext( ) )
			{
				UltraToolbar tb = toolbarEnum.Current;

				tb.HookupTools( );
			}
		}

		#endregion // HookupAllSubObjects

		#region HookupDeserializedObjects
		/// <summary>
		/// Reconnects restored sub-objects after deserialization. Appearance holders are pointed at
		/// the Appearances collection and reattached to change notification.
		/// </summary>
		private void HookupDeserializedObjects()
		{
			if ( null != this.appearanceHolder )
			{
				this.appearanceHolder.Collection = this.Appearances;
				this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}

			if ( null != this.dockAreaAppearanceHolder )
			{
				this.dockAreaAppearanceHolder.Collection = this.Appearances;
				this.dockAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}

			if ( null != this.dockAreaVerticalAppearanceHolder )
			{
				this.dockAreaVerticalAppearanceHolder.Collection = this.Appearances;
				this.dockAreaVerticalAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}

			// Hookup the settings objects
			//
			if ( null != this.menuSettings )
				this.menuSettings.Initialize( this );

			if ( null != this.toolbarSettings )
				this.toolbarSettings.Initialize( this );

			// Merged tools get the same shared-property and root linking that ordinary tools get
			// in HookupAllSubObjects.
			if ( null != this.mergedTools )
			{
				// hook up the merged menus to receive property change notifications
				ToolEnumerator toolEnumerator = this.mergedTools.GetEnumerator( );

				while ( toolEnumerator.MoveNext( ) )
				{
					ToolBase mergedTool = toolEnumerator.Current;
					PopupMenuTool popupMenuTool = mergedTool as PopupMenuTool;
					if ( null != popupMenuTool )
						popupMenuTool.HookupToolsSharedProps( );

					mergedTool.SharedProps.InternalSetRootTool( mergedTool );
				}
			}

			// Initialize the sub objects that might have been restored from the
			// serialized file.
			//
			this.OptionSets.Initialize( this );
			// The collections are initialized before HookupAllSubObjects walks them. The MDI merge
			// and docking come afterwards, once tools and toolbars are linked.
			this.Tools.Initialize( this );
			this.MergedTools.Initialize( this );
			this.Toolbars.Initialize( this );

			this.HookupAllSubObjects();

			// Merges the active MDI child only when a child manager exists and merging is in
			// effect.
			if ( null != this.ActiveMdiChildManager && this.IsMdiMerged )
				this.MergeMdiChild( this.ActiveMdiChildManager );

			// Placing toolbars in their dock areas is the final step.
			this.Toolbars.AddToolbarsToDockAreas();
		}
		#endregion //HookupDeserializedObjects

		#region Initialize
		/// <summary>
		/// Asserts the AllWindows UI permission before subscribing to user preference changes. Any
		/// exception from the assert or the subscription is caught and ignored, so the caller
		/// continues either way.
		/// </summary>
		private void Initialize()
		{
			try
			{
				UIPermission permission = new UIPermission( UIPermissionWindow.AllWindows );
				permission.Assert( );
				
				// Hook this object up to get user preference change notification
				// events.
				//
				this.InitUserPreferenceChanged();
			}
			catch
			{
			}
		}
		#endregion //Initialize

		#region InitializeDockWithinContainer

		/// <summary>
		/// Setting the same container again returns before any registration or hooking. A new
		/// container is cached and registered as a docking area parent, and then designer and form
		/// events are hooked.
		/// </summary>
		private void InitializeDockWithinContainer( Control newDockWithinContainer )
		{
			if ( this.dockWithinContainer == newDockWithinContainer )
				return;

			// Cache the new container.
			//
			this.dockWithinContainer = newDockWithinContainer;
			Infragistics.Win.UltraWinDock.DockingAreaManager.RegisterDockingAreaParent( this.dockWithinContainer );

			// Hook into the events of the IComponentChangeService service.
			//
			this.HookComponentChangeService( );

			this.HookFormEvents();
		}
		#endregion //InitializeDockWithinContainer

		#region InitializeDockAreaToolbars

		/// <summary>
		/// The flag is set before the loop. Each of the five DockedPosition values, 0 through 4,
		/// then has its toolbars placed.
		/// </summary>
		private void InitializeDockAreaToolbars( )
		{
			this.dockAreaToolbarsInitialized = true;

			// Go thru 5 dock positions and place the toolbars in their appropriate dock
			// areas.
			//
			for ( int i = 0; i < 5; i++ )
				this.AddToolbarsToDockArea( (DockedPosition)i );
		}
		
		#endregion // InitializeDockAreaToolbars

		#region InitializeFrom
		/// <summary>
		/// Copies settings from a streamer object into this manager. For each sub-object, the
		/// change handler is removed from the old instance, the new instance is assigned, and the
		/// handler is added to it when it is non-null. Replaced objects therefore stop reporting
		/// changes, and a null in the streamer leaves the field null.
		/// </summary>
		private void InitializeFrom(UltraToolbarsStreamer uts)
		{
			if ( null != this.appearances )
				this.appearances.SubObjectPropChanged	-= this.SubObjectPropChangeHandler;

			this.appearances = uts.appearances;

			if ( null != uts.appearances )
			{
				// we have to initialize since the appearance collection 
				// does not get serialized.
				//
				this.appearances.Initialize(this);
				this.appearances.SubObjectPropChanged	+= this.SubObjectPropChangeHandler;
			}

			if ( null != this.appearanceHolder )
				this.appearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.appearanceHolder = uts.appearanceHolder;

			if ( null != uts.appearanceHolder )
				this.appearanceHolder.SubObjectPropChanged	+= this.SubObjectPropChangeHandler;

			if ( null != this.dockAreaAppearanceHolder )
				this.dockAreaAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.dockAreaAppearanceHolder = uts.dockAreaAppearanceHolder;

			if ( null != uts.dockAreaAppearanceHolder )
				this.dockAreaAppearanceHolder.SubObjectPropChanged	+= this.SubObjectPropChangeHandler;

			if ( null != this.dockAreaVerticalAppearanceHolder )
				this.dockAreaVerticalAppearanceHolder.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.dockAreaVerticalAppearanceHolder = uts.dockAreaVerticalAppearanceHolder;

			if ( null != uts.dockAreaVerticalAppearanceHolder )
				this.dockAreaVerticalAppearanceHolder.SubObjectPropChanged	+= this.SubObjectPropChangeHandler;

			// Plain values are copied directly, with no change notification.
			this.alwaysShowFullMenus			= uts.alwaysShowFullMenus;
			this.floatingToolbarFadeDelay		= uts.floatingToolbarFadeDelay;
			this.imageTransparentColor			= uts.imageTransparentColor;
			this.lockToolbars					= uts.lockToolbars;
			this.mdiMergeable					= uts.mdiMergeable;
			this.menuAnimationStyle				= uts.menuAnimationStyle;

			if ( null != this.menuSettings )
				this.menuSettings.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.menuSettings					= uts.menuSettings;

			if ( null != uts.menuSettings )
				this.menuSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			if ( null != this.mergedTools )
				this.mergedTools.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.mergedTools					= uts.mergedTools;

			if ( null != uts.mergedTools )
				this.mergedTools.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			if ( null != this.optionSets )
				this.optionSets.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.optionSets						= uts.optionSets;

			if ( null != uts.optionSets )
				this.optionSets.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			this.showFontNamesInFont			= uts.showFontNamesInFont;
			this.showFullMenusDelay				= uts.showFullMenusDelay;
			this.showMenuShadows				= uts.showMenuShadows;
			this.showQuickCustomizeButton		= uts.showQuickCustomizeButton;
			this.showShortcutsInToolTips		= uts.showShortcutsInToolTips;
			this.showToolTips					= uts.showToolTips;
			this.style							= uts.style;

			if ( null != this.toolbars )
				this.toolbars.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.toolbars						= uts.toolbars;


			if ( null != uts.toolbars )
				this.toolbars.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			if ( null != this.tools )
				this.tools.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.tools							= uts.tools;

			if ( null != uts.tools )
				this.tools.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			this.useLargeImagesOnMenu			= uts.useLargeImagesOnMenu;
			this.useLargeImagesOnToolbar		= uts.useLargeImagesOnToolbar;
		}
		#endregion // InitializeFrom

		#region InitializeSystemMenu

		/// <summary>
		/// Rebuilds the system menu tool for the given native menu handle and gives it the active
		/// MDI child form's icon as its image.
		/// </summary>
		internal void InitializeSystemMenu( IntPtr hMenu )
		{
			Form frmParent = this.ActiveMdiChildForm;
			
			// free up any memory we are using
			if ( null != this.systemMenuImage )
			{
				// The previous image and its backing stream are released on every call, including
				// calls that return early below.
				this.systemMenuImage.Dispose();
				this.systemMenuImage = null;
			}

			if ( null != this.systemMenuImageStream )
			{
				this.systemMenuImageStream.Close();
				this.systemMenuImageStream = null;
			}

			// Without a main menu bar, nothing further is built.
			if ( null == this.MainMenuBar )
				return;

			// initialize the icon to the form's icon
			System.Drawing.Icon icon = frmParent.Icon;

			if ( null != icon )
			{
				// to get the system menu icon we must serialize the icon to 
				// a stream and then create an image from the stream.
				// Note we must leave the stream open since Image.FromStream 
				// does not copy the stream data.
				//
				try
				{
					// Any failure while saving or reading the icon is caught. systemMenuImage then
					// stays null, and the default form image is used below.
					this.systemMenuImageStream = new MemoryStream();
					icon.Save( this.systemMenuImageStream );
					// Rewound after Save, because Image.FromStream reads from the current
					// position.
					this.systemMenuImageStream.Position = 0;
					this.systemMenuImage = Image.FromStream( this.systemMenuImageStream );
				}
				catch
				{
				}
			}
			
			// An existing system menu that already belongs to the main menu bar with the same
			// handle is reused. The finally block still runs and assigns the newly created image
			// to it.
			try
			{
				// replace the system menu with our own
				//
				if ( null != this.systemMenu && this.systemMenu.OwnerInternal == this.MainMenuBar 
					&& this.systemMenu.Handle == hMenu )
					return;

				// A new SystemMenuTool is owned by the main menu bar and filled from the native
				// menu.
				this.systemMenu = new SystemMenuTool( this.MainMenuBar, hMenu );
				this.systemMenu.PopuplateMenu( false );
			}
			finally
			{
				if ( null != this.systemMenu )
				{
					// Falls back to the cached DefaultForm image when no icon image was produced.
					if ( null != this.systemMenuImage )
						this.systemMenu.SharedProps.AppearancesSmall.Appearance.Image = this.systemMenuImage;
					else
						this.systemMenu.SharedProps.AppearancesSmall.Appearance.Image = this.GetCachedBitmap( CachedBitmapIndex.DefaultForm );
				}

				// Child elements are marked dirty on every path that reaches the try, so the menu
				// bar redraws.
				this.DirtyChildElements();
			}
		}

		#endregion // InitializeSystemMenu

		#region InitUserPreferenceChanged

		/// <summary>
		/// The handler is kept in a field. SystemEvents is static and holds a reference to this
		/// component for as long as the handler stays subscribed.
		/// </summary>
		private void InitUserPreferenceChanged( )
		{
			this.userPreferenceChangedHandler = new Microsoft.Win32.UserPreferenceChangedEventHandler( this.OnUserPreferenceChanged );
			Microsoft.Win32.SystemEvents.UserPreferenceChanged += this.userPreferenceChangedHandler;
		}

		#endregion // InitUserPreferenceChanged

		#endregion // Private Methods
	}
}
