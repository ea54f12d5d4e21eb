/*
 * Provides part of a component that manages a form's menus and toolbars. It writes its non-default
 * settings into a serialization record, decides when images should be scaled, and installs an
 * application message filter. It creates, fills and tears down four edge dock areas plus any
 * floating toolbar windows. When the hosting form is an MDI container, it attaches subclassers to
 * the MDI client and parent, strips the parent's native menu while a child is maximized, and
 * undoes menu merging by clearing underlying-tool links and hidden flags. Hit-testing checks
 * floating windows, then dock areas hosted in popups, then the fixed dock areas, and the first hit
 * wins. Most permission asserts and native calls sit in try blocks whose failures are swallowed,
 * so a refused permission yields a reduced window, null, or no action at all.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Infragistics.Shared.Serialization;
using System.Windows.Forms;
using System.Security.Permissions;
using Infragistics.Shared;
using System.Reflection;
using Infragistics.Win.UltraWinToolbars.Design;
using Infragistics.Win.UltraWinDock;
using System.Security;
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using Infragistics.Win.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbarsManager

	/// <summary>
	/// A control that allows for the creation of a full set of menus and toolbars that interact with each other.
	/// </summary>
	public partial class UltraToolbarsManager :
		UltraComponentControlManagerBase,
		IUltraLicensedComponent,
		System.ComponentModel.ISupportInitialize,
		IToolsCollectionOwner,
		IExtenderProvider,
		IMessageFilter,
		IImageListProvider
	{
		#region Serialization

		#region private SerializationHelper Method

		/// <summary>
		/// Method that will do the custom serialization. Use this method to provide custom behavior for any of the properties that we know to be serialized. Note that this will not include
		/// properties that are shadowing/encapsulating properties on the GetObjectData SerializationInfo. I.e any property that is carried over by that when being serialized
		/// will not be included here to avoid doing double serialization.
		/// </summary>
		protected internal virtual void SerializationHelper(SerializationInfo info, StreamingContext context)
		{
			// Replaces the assembly name recorded in the stream with a fixed name, instead of the
			// name of the assembly doing the writing.
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			// Each property is written only when its ShouldSerialize check passes. A property that
			// is not written leaves no entry under its key, and the string keys used here are the
			// names a reader must look up.
			if (this.ShouldSerializeAppearance())
				Utils.SerializeProperty(info, "Appearance", this.appearanceHolder);

			if (this.ShouldSerializeAppearances())
				Utils.SerializeProperty(info, "Appearances", this.appearances);

			if (this.ShouldSerializeDockAreaAppearance())
				Utils.SerializeProperty(info, "DockAreaAppearance", this.dockAreaAppearanceHolder);

			if (this.ShouldSerializeDockAreaVerticalAppearance())
				Utils.SerializeProperty(info, "DockAreaVerticalAppearance", this.dockAreaVerticalAppearanceHolder);

			if (this.ShouldSerializeAlwaysShowFullMenus())
				Utils.SerializeProperty(info, "AlwaysShowFullMenus", this.alwaysShowFullMenus);

			if (this.ShouldSerializeFloatingToolbarFadeDelay())
				Utils.SerializeProperty(info, "FloatingToolbarFadeDelay", this.floatingToolbarFadeDelay);

			if (this.ShouldSerializeImageTransparentColor())
				Utils.SerializeProperty(info, "ImageTransparentColor", this.imageTransparentColor);

			if (this.ShouldSerializeLockToolbars())
				Utils.SerializeProperty(info, "LockToolbars", this.lockToolbars);

			if (this.ShouldSerializeMdiMergeable())
				Utils.SerializeProperty(info, "MdiMergeable", this.mdiMergeable);

			if (this.ShouldSerializeMenuAnimationStyle())
				Utils.SerializeProperty(info, "MenuAnimationStyle", this.menuAnimationStyle);

			if (this.ShouldSerializeMenuSettings())
				Utils.SerializeProperty(info, "MenuSettings", this.menuSettings);

			if (this.ShouldSerializeMergedTools())
				Utils.SerializeProperty(info, "MergedTools", this.mergedTools);

			if (this.ShouldSerializeOptionSets())
				Utils.SerializeProperty(info, "OptionSets", this.optionSets);

			if (this.ShouldSerializeShowFontNamesInFont())
				Utils.SerializeProperty(info, "ShowFontNamesInFont", this.showFontNamesInFont);

			if (this.ShouldSerializeShowFullMenusDelay())
				Utils.SerializeProperty(info, "ShowFullMenusDelay", this.showFullMenusDelay);

			if (this.ShouldSerializeShowMenuShadows())
				Utils.SerializeProperty(info, "ShowMenuShadows", this.showMenuShadows);

			if (this.ShouldSerializeShowQuickCustomizeButton())
				Utils.SerializeProperty(info, "ShowQuickCustomizeButton", this.showQuickCustomizeButton);

			if (this.ShouldSerializeShowShortcutsInToolTips())
				Utils.SerializeProperty(info, "ShowShortcutsInToolTips", this.showShortcutsInToolTips);

			if (this.ShouldSerializeShowToolTips())
				Utils.SerializeProperty(info, "ShowToolTips", this.showToolTips);

			if (this.ShouldSerializeStyle())
				Utils.SerializeProperty(info, "Style", this.style);

			if (this.ShouldSerializeToolbars())
				Utils.SerializeProperty(info, "Toolbars", this.toolbars);

			if (this.ShouldSerializeTools())
				Utils.SerializeProperty(info, "Tools", this.tools);

			if (this.ShouldSerializeUseLargeImagesOnMenu())
				Utils.SerializeProperty(info, "UseLargeImagesOnMenu", this.useLargeImagesOnMenu);

			if (this.ShouldSerializeUseLargeImagesOnToolbar())
				Utils.SerializeProperty(info, "UseLargeImagesOnToolbar", this.useLargeImagesOnToolbar);

		}
		#endregion //SerializationHelper

		#endregion Serialization

		/// <summary>
		/// Returns true for an exact size match. A small target accepts any image larger than the
		/// small size in both dimensions, and a large target accepts any image no larger than the
		/// small size in both dimensions. Every other case returns false, so for a small target an
		/// image that is wider but not taller than the small size gives false. For a large target,
		/// an image between the small and large sizes also gives false.
		/// </summary>
		internal bool ShouldScaleImage(Size imageSize, Size requiredSize)
		{
			if (imageSize == requiredSize)
				return true;

			if (requiredSize == ImageSizeSmall)
				if (imageSize.Width > ImageSizeSmall.Width && imageSize.Height > ImageSizeSmall.Height)
					return true;

			if (requiredSize == ImageSizeLarge)
				if (imageSize.Width <= ImageSizeSmall.Width && imageSize.Height <= ImageSizeSmall.Height)
					return true;

			return false;
		}

		#region OnBeginInit,OnEndInit

		/// <summary>
		/// Called when BeginInit is called.
		/// </summary>
		protected virtual void OnBeginInit()
		{
		}

		/// <summary>
		/// Called when EndInit is called.
		/// </summary>
		protected virtual void OnEndInit()
		{
		}

		#endregion //OnBeginInit,OnEndInit

		#region AddMessageFilter
		/// <summary>
		/// Registers this component as an application-wide message filter at most once, and never
		/// at design time or while initialization is still running.
		/// </summary>
		internal void AddMessageFilter()
		{
			if (this.messageFilterActive == false && !this.DesignMode && !this.Initializing)
			{
				try
				{
					SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
					perm.Assert();

					// The flag is set only after registration succeeds. If AddMessageFilter
					// throws, the empty catch leaves messageFilterActive false, so a later call
					// tries to register again.
					Application.AddMessageFilter(this);
					this.messageFilterActive = true;

					CodeAccessPermission.RevertAssert();
				}
				catch
				{
				}
			}
		}
		#endregion AddMessageFilter

		#region AddToolbarsToDockArea
		/// <summary>
		/// Puts every visible toolbar whose docked position equals the target into that dock area.
		/// Floating toolbars are added as they are found. Toolbars bound for an edge area are
		/// collected and sorted with ToolbarDockPositionComparer, then added, so the order in which
		/// they are added follows their dock positions rather than their order in the Toolbars
		/// collection. Every toolbar that is added then saves its docked position.
		/// </summary>
		private void AddToolbarsToDockArea(DockedPosition targetDockArea)
		{
			ArrayList toolbarList = null;

			foreach (UltraToolbar toolbar in this.Toolbars)
			{
				// Toolbars whose VisibleResolved is false are never added to any area, floating
				// included.
				if (toolbar.VisibleResolved && toolbar.DockedPosition == targetDockArea)
				{
					if (targetDockArea == DockedPosition.Floating)
					{
						// if the targetDockArea is Floating, we can add the toolbar directly
						// to the dock area since there won't be any order dependancies like
						// when docking to Left, Right, Top or Bottom dock areas
						//
						this.AddToolbarToDockArea( toolbar );

						// If we're docking to the floating dock area, we'll also want to make sure
						// that the SavedDockedPosition is set to floating.
						//
						toolbar.SaveDockedPosition();
					}
					else
					{
						// The list is created only when the first edge toolbar matches, and it is
						// sized for every toolbar so it never needs to grow.
						if (toolbarList == null)
							toolbarList = new ArrayList(this.Toolbars.Count);

						toolbarList.Add(toolbar);
					}
				}
			}

			// Reached with a null list when nothing matched, and always when the target is
			// Floating, since floating toolbars never enter the list.
			if (toolbarList == null || toolbarList.Count < 1)
				return;

			// avoid sorting list if there's only one toolbar
			//
			if (toolbarList.Count > 1)
				toolbarList.Sort(new UltraToolbar.ToolbarDockPositionComparer());

			foreach (UltraToolbar toolbar in toolbarList)
			{
				// the toolbars are added to the dock areas in dock position order
				//
				this.AddToolbarToDockArea(toolbar);

				toolbar.SaveDockedPosition();
			}
		}
		#endregion AddToolbarsToDockArea

		#region CheckForFillControl
		/// <summary>
		/// At design time, once initialization has finished, offers to create a panel docked to
		/// fill the container and moves the container's ordinary child controls into it. Nothing
		/// happens when there is no designer host, when the container is an MDI form, when any
		/// child already has Dock set to Fill, or when the user answers No.
		/// </summary>
		private void CheckForFillControl(Control containerControl)
		{
			// only applies to designer
			//
			if (!this.DesignMode || !this.Initialized)
				return;

			// if there's no host then bail
			//
			IDesignerHost host = this.DesignerHost;
			if (host == null)
				return;

			// We don't need a fill area for mdi forms because there will be a
			// mdi client that is at a higher priority level.
			//
			if (containerControl is Form && ((Form)containerControl).IsMdiContainer)
				return;

			// check whether a control is already docked to fill the container
			//
			bool dockablePanelPresent = false;
			// Any child docked to Fill counts, not only a panel, so an existing Fill control
			// suppresses the whole offer.
			foreach (Control control in containerControl.Controls)
			{
				if (control.Dock == DockStyle.Fill)
				{
					dockablePanelPresent = true;
					break;
				}
			}

			// if there already is a fill control then bail
			//
			if (dockablePanelPresent)
				return;

			string message;
			Form form = containerControl as Form;
			if (form != null)
				message = SR.GetString("CreateFillPanelMessageTextForForms", form.Name);
			else
				message = SR.GetString("CreateFillPanelMessageTextForControls", containerControl.Name);

			// Yes is the default button, so pressing Enter creates the panel.
			DialogResult result = MessageBox.Show(message,
				SR.GetString("CreateFillPanelMessageTitle"),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1);

			if (result == DialogResult.No)
				return;


			// get a unique name for the fill panel
			//
			string fillPanelName = containerControl.Name + "_Fill_Panel";

			// begin create fill panel
			//
			Panel fillPanel = null;
			// counter counts creation attempts. After each failed attempt, an underscore and the
			// counter are appended, so suffixes accumulate: with a container named Form1, the
			// names tried are Form1_Fill_Panel, then Form1_Fill_Panel_1, then
			// Form1_Fill_Panel_1_2. When the tenth attempt fails (counter 10), the loop breaks
			// with fillPanel still null.
			int counter = 0;

			while (fillPanel == null)
			{
				try
				{
					// increment counter
					//
					counter++;

					// create the fill panel
					//
					fillPanel = host.CreateComponent(typeof(System.Windows.Forms.Panel), fillPanelName)
						as System.Windows.Forms.Panel;
				}
				catch (Exception)
				{
					// if we've tried 10 times, quit
					//
					if (counter > 9)
						break;

					// otherwise, try with a slightly different name
					//
					fillPanelName = fillPanelName + "_" + counter.ToString();
				}
			}

			// something is wrong, bail
			//
			if (fillPanel == null)
				return;

			// set the size of the panel to the control client rect...
			//
			fillPanel.Size = containerControl.ClientRectangle.Size;

			// suspend layout
			//
			containerControl.SuspendLayout();

			// Layout stays suspended while controls move, and the finally block resumes it with a
			// layout pass even if a move throws.
			try
			{
				// begin move controls to fill panel
				//
				Control[] controlsToMove = new Control[ containerControl.Controls.Count ];
				int controlsToMoveCount = 0;

				// populate list of controls to move
				//
				foreach (Control control in containerControl.Controls)
				{
					// don't move the docking and fill controls
					//
					if (control.Dock != DockStyle.None && 
						control is Infragistics.Win.UltraWinDock.IDockingArea)
						continue;

					// A control with a nonzero docking priority level stays in the container, so
					// only controls at level 0 move into the panel.
					if (0 != Infragistics.Win.UltraWinDock.DockingAreaManager.GetPriorityLevel(control))
						continue;

					controlsToMove[controlsToMoveCount] = control;
					controlsToMoveCount++;
				}

				// now move controls to the fill panel
				//
				if (controlsToMoveCount > 0)
				{
					for (int i = 0; i < controlsToMoveCount; i++ )
					{
						// remove child from parent
						//
						containerControl.Controls.Remove(controlsToMove[i]);

						// add control to fill panel
						//
						fillPanel.Controls.Add(controlsToMove[i]);

						// set parent
						//
						controlsToMove[i].Parent = fillPanel;
					}
				}

				// set fill panel properties
				//
				fillPanel.Visible = true;
				fillPanel.Dock = DockStyle.Fill;

				// The panel takes over the container's enabled state, cursor, context menu and
				// background image. The container's background image is then cleared, so the image
				// appears only on the panel.
				fillPanel.Enabled = containerControl.Enabled;
				fillPanel.Cursor = containerControl.Cursor;
				fillPanel.ContextMenu = containerControl.ContextMenu;

				fillPanel.BackgroundImage = containerControl.BackgroundImage;

				containerControl.BackgroundImage = null;

				// set scollable control properties
				//
				ScrollableControl scrollableControl = containerControl as ScrollableControl;

				// Scroll settings move to the panel, and AutoScroll is switched off on the
				// container, so only the panel scrolls.
				if (scrollableControl != null)
				{
					fillPanel.AutoScroll = scrollableControl.AutoScroll;
					fillPanel.AutoScrollMargin = scrollableControl.AutoScrollMargin;
					fillPanel.AutoScrollMinSize = scrollableControl.AutoScrollMinSize;
					fillPanel.AutoScrollPosition = scrollableControl.AutoScrollPosition;

					scrollableControl.AutoScroll = false;
				}

				// finally add fill panel to container
				//
				containerControl.Controls.Add(fillPanel);

				// bring it to the front
				//
				fillPanel.BringToFront();
			}
			finally
			{
				// resume layout
				//
				containerControl.ResumeLayout(true);
			}


		}
		#endregion CheckForFillControl

		#region CheckIfMdiClientSubclasserNeeded
		/// <summary>
		/// Brings the MDI subclassers in line with the form's state. They are wanted only when the
		/// form is dockWithinContainer, is an MDI container, has a handle, is neither disposing nor
		/// disposed, and design mode is off. When the wanted state already matches whether
		/// mdiClientSubClasser exists, nothing is done. Otherwise the subclassers are created or
		/// deactivated under an asserted permission set holding unmanaged-code and
		/// safe-top-level-window permissions, and any exception is swallowed.
		/// </summary>
		private void CheckIfMdiClientSubclasserNeeded(Form form)
		{
			bool createMdiClientSubClasser = false;
			if (form != null &&
				form == this.dockWithinContainer &&
				form.IsMdiContainer &&
				form.Disposing == false &&
				form.IsDisposed == false &&
				form.IsHandleCreated == true &&
				this.DesignMode == false)
			{	
				createMdiClientSubClasser = true;
			}

			// if the needed state is the same as the current state return
			//
			if (createMdiClientSubClasser)
			{
				// Already in the wanted state: either the subclassers exist and are wanted, or
				// they are absent and not wanted.
				if (this.mdiClientSubClasser != null)
					return;
			}
			else if (this.mdiClientSubClasser == null)
				return;

			// Wrapped in a try and catch and assert the permissions.
			//
			try 
			{
				// Starts from an empty permission set and adds the two permissions that are
				// asserted together.
				PermissionSet permissionSet = new PermissionSet( null );
				permissionSet.AddPermission( new SecurityPermission( SecurityPermissionFlag.UnmanagedCode ) );
				permissionSet.AddPermission( new UIPermission(  UIPermissionWindow.SafeTopLevelWindows ) );
				permissionSet.Assert( );

				if (createMdiClientSubClasser == false)
				{
					this.DeactivateMdiSubClassers();
				}
				else
				{
					this.CreateMdiSubClassers(form);
				}

				CodeAccessPermission.RevertAssert();
				CodeAccessPermission.RevertAssert();
			}
			catch
			{
			}		
		}
		#endregion CheckIfMdiClientSubclasserNeeded

		#region CheckMdiChildWindowState
		/// <summary>
		/// Keeps the parent form's native menu in step with the active MDI child's window state.
		/// With no active child or no main menu bar, the menus are restored. Otherwise the method
		/// acts only when the state differs from cachedMdiChildWindowState: a child that is not
		/// maximized restores the menus, while a maximized child has its system menu passed to
		/// InitializeSystemMenu and the parent's native menu detached.
		/// </summary>
		private void CheckMdiChildWindowState()
		{
			Form activeMdiChild = this.ActiveMdiChildForm;

			// If there is no mdi child then restore the menus using this method.
			//
			if (activeMdiChild == null || this.MainMenuBar == null)
			{
				this.RestoreMenus();
				return;
			}

			// if the window state hasn't changed then bail
			//
			if (activeMdiChild.WindowState == this.cachedMdiChildWindowState)
				return;

			// store the current child window state
			//
			this.cachedMdiChildWindowState = activeMdiChild.WindowState;

			// if this is not "maximized" the restore any orig. menu
			//
			if (activeMdiChild.WindowState != FormWindowState.Maximized)
			{
				this.RestoreMenus();

				// store the current child window state
				//
				this.cachedMdiChildWindowState = activeMdiChild.WindowState;
				return;

			}

			// begin unmanaged calls - need the appropriate permission
			//
			try
			{

				// Assert for the native window and menu calls below. Any failure is swallowed, and
				// cachedMdiChildWindowState keeps the new state, so the same state is not handled
				// again on the next check.
				SecurityPermission perm = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				perm.Assert();

				// get the system menu handle
				//
				IntPtr hsysMenu = NativeWindowMethods.GetSystemMenuApi(activeMdiChild.Handle, false);

				// if there's a handles system menu
				//
				if (hsysMenu != IntPtr.Zero)
				{
					this.InitializeSystemMenu(hsysMenu);
				}

				Form parentForm = this.FindForm();

				// if the active mdi child is maximized, then the parent form's menu has
				// to be stripped out and the system menu needs to reference the mdi child's
				// system menu
				//
				if (parentForm.Handle != IntPtr.Zero)
				{
					// Keeps the handle of the menu that SetMenuApi is about to detach from the
					// parent window.
					this.cachedParentMenu = NativeWindowMethods.GetMenuApi(parentForm.Handle);

					// only need to do this if there's a valid menu on hte form
				
					if (this.cachedParentMenu != IntPtr.Zero)
					{
						// since we're changing the parent form's menu, there's no 
						// need to do a recalc since UpdateHeight is going to occur
						//
						if (!this.processingSysCommand)
							NativeWindowMethods.SendMessageApi(parentForm.Handle, NativeWindowMethods.WM_SETREDRAW, NativeWindowMethods.FALSE, IntPtr.Zero);

						// Passing a zero menu handle removes the menu from the parent window. When
						// processingSysCommand is set, the redraw toggling around this call is
						// skipped.
						NativeWindowMethods.SetMenuApi(parentForm.Handle, IntPtr.Zero);

						if (!this.processingSysCommand)
						{
							// Re-enabling WM_SETREDRAW does not repaint the window by itself, so
							// an explicit RedrawWindow follows.
							NativeWindowMethods.SendMessageApi(parentForm.Handle, NativeWindowMethods.WM_SETREDRAW, NativeWindowMethods.TRUE, IntPtr.Zero);


							// need to force an update after we've reset the draw flag...
							//
							NativeWindowMethods.RedrawWindowApi(parentForm.Handle, IntPtr.Zero, IntPtr.Zero, 1671u);
						}
					}
				}
			}
			catch
			{
			}
		}
		#endregion CheckMdiChildWindowState

		#region ClearBitmapCache
		/// <summary>
		/// Disposes every cached bitmap and closes every cached stream in the two parallel caches,
		/// then nulls each slot. Slots that are already null are skipped, so a second call does
		/// nothing.
		/// </summary>
		private void ClearBitmapCache()
		{
			for (int i = 0; i < 33; i++)
			{
				if (null != this.cachedBitmaps[i])
				{
					this.cachedBitmaps[i].Dispose();
					this.cachedBitmaps[i] = null;
				}

				if (null != this.cachedBitmapStreams[i])
				{
					this.cachedBitmapStreams[i].Close();
					this.cachedBitmapStreams[i] = null;
				}
			}
		}
		#endregion ClearBitmapCache

		#region CreateMdiSubClassers
		/// <summary>
		/// Subclasses the first MdiClient found among the form's direct children, then subclasses
		/// the form itself. The parent subclasser is created only after a client subclasser exists,
		/// so a form without an MdiClient gets neither. Subclassers that already exist are kept.
		/// </summary>
		private void CreateMdiSubClassers(Form form)
		{
			// create the mdi client subclasser if it doesn't already exist
			//
			if (null == this.mdiClientSubClasser)
			{
				foreach (Control control in form.Controls)
				{
					if (control is MdiClient)
					{
						this.mdiClientSubClasser = new MdiClientSubClasser(this, control.Handle); 
						break;
					}
				}
			}

			// If mdi client was not found, then we shouldn't be creating the sub classer either.
			//
			if ( null != this.mdiClientSubClasser && null == this.mdiParentSubClasser)
				this.mdiParentSubClasser = new MdiParentSubClasser(this, form.Handle);
		}
		#endregion CreateMdiSubClassers

		#region DeactivateMdiSubClassers
		/// <summary>
		/// Releases both subclassers. Each field is nulled before Deactivate is called, so a
		/// recursive call back into this method finds nothing left and never deactivates the same
		/// object twice.
		/// </summary>
		private void DeactivateMdiSubClassers()
		{
			MdiClientSubClasser mdiSubClasser = this.mdiClientSubClasser as MdiClientSubClasser;

			if (mdiSubClasser != null)
			{
				// must release the object before deactivating since it may
				// recursively call back in this method
				//
				this.mdiClientSubClasser = null;
				mdiSubClasser.Deactivate();
			}

			MdiParentSubClasser mdiParentSubClasser = this.mdiParentSubClasser as MdiParentSubClasser;

			if (mdiParentSubClasser != null)
			{
				this.mdiParentSubClasser = null;
				mdiParentSubClasser.Deactivate();
			}
		}
		#endregion DeactivateMdiSubClassers

		#region DockAreaElementFromScreenPoint
		// A private helper method that given the location of the tools
		// cursor on screen, tests for which UltraToolbarsDockArea that  
		// screen location resides in, or null if it is not over any.    
		//                                                              
		// Returns: The UltraToolbarsDockArea that the screen point 
		// is over, or null of the point is not over any dock area    

		private ControlUIElementBase DockAreaElementFromScreenPoint(Point screenPoint)
		{
			// The native window under the point decides whether a floating window or popup is
			// considered. A floating window counts only when it, or one of its descendants, is
			// that window, so a floating window covered by another window does not claim the
			// point.
			IntPtr windowUnderPoint = WindowFromPoint(screenPoint);

			// if we're showing the customize dialog, don't take any of the
			// docking area into account
			//
			if (this.customizeDialog != null)
			{
				// While the customize dialog is open, a point inside its display rectangle never
				// resolves to a dock area element.
				Rectangle r = this.customizeDialog.RectangleToScreen(this.customizeDialog.DisplayRectangle);
				if (r.Contains(screenPoint))
					return null;
			}

			// first check the floating windows
			//
			if (this.FloatingWindows != null)
			{
				// Search order is floating windows first, then dock areas hosted in popups, then
				// the fixed dock areas, and the first match is returned.
				foreach (FloatingToolbarWindowBase window in this.FloatingWindows)
				{
					if (window == null || window.IsDisposed || window.Disposing)
						continue;

					// see if the window's handle is the window under the point
					//
					if (window.Handle != windowUnderPoint && !IsDescendantOf(windowUnderPoint, window.Handle))
						continue;

					// convert the dock area rect to screen coords...
					//
					Rectangle r = window.DockArea.RectangleToScreen(window.DockArea.ControlElement.Rect);

					// ..and test for the point in the ui element's rect
					//
					if (r.Contains(screenPoint))
						return window.DockArea.ControlElement;

					// A point inside the floating window's own element but outside its dock area,
					// such as on its caption, returns the window element instead.
					r = window.RectangleToScreen(window.UIElement.Rect);

					// test for floating windows caption as well
					if (r.Contains(screenPoint))
						return window.UIElement;
				}
			}

			// check the dock areas hosted within popup controls
			//
			foreach ( PopupControlBase popup in this.PopupControls )
			{
				// Only popups whose single child is exactly an UltraToolbarsDockArea, not a
				// subclass of it, are tested.
				if ( popup.Controls.Count == 1 &&
					popup.Controls[0].GetType() == typeof( UltraToolbarsDockArea ) )
				{
					UltraToolbarsDockArea dockArea = popup.Controls[0] as UltraToolbarsDockArea;
					if ( dockArea != null && !dockArea.IsDisposed && !dockArea.Disposing )
					{
						Rectangle r = popup.Controls[0].RectangleToScreen( dockArea.ControlElement.Rect );
						if (r.Contains( screenPoint ))
							return dockArea.ControlElement;
					}
				}
			}

			for (int i = 0; i < 4; ++i)
			{
				if (this.dockAreas[i] != null &&
					this.dockAreas[i].IsDisposed == false &&
					this.dockAreas[i].Disposing == false)
				{
					Rectangle r = this.dockAreas[i].RectangleToScreen(this.dockAreas[i].ControlElement.Rect);

					// if it's contained within the rect, then return the dock area.
					//
					if (r.Contains(screenPoint))
					{
						// make sure that the dock area isn't up against a visible
						// popup control that might be covering it up
						//
						foreach (object item in this.PopupControls)
						{
							// A hit on a fixed dock area is rejected when any popup window, or one
							// of its descendants, is the window under the point, because that
							// popup covers the dock area there.
							PopupControlBase popup = item as PopupControlBase;
							if (popup.Handle == windowUnderPoint || IsDescendantOf(windowUnderPoint, popup.Handle))
								return null;
						}

						return this.dockAreas[i].ControlElement;
					}
				}
			}

			return null;
		}
		#endregion DockAreaElementFromScreenPoint

		#region CreateCustomizeDialog

		/// <summary>
		/// Asserts and demands unmanaged-code permission and, when both succeed, builds the full
		/// CustomizeDialogEx. If either call fails, the assert is reverted and
		/// safe-top-level-window UI permission is tried instead, giving a plain CustomizeDialog.
		/// When that permission is also refused, the method returns null, so callers must handle a
		/// null dialog.
		/// </summary>
		private CustomizeDialog CreateCustomizeDialog( )
		{
			// Assert and demand the unmanaged code permission before creating the
			// full customize dialog.
			//
			SecurityPermission permission = new SecurityPermission( SecurityPermissionFlag.UnmanagedCode );
			try
			{
				permission.Assert( );
				permission.Demand( );
			}
			catch
			{
				CodeAccessPermission.RevertAssert( );

				// If the customize dialog fails to get created because of lack
				// of permissions, then see if UIPermission is allowed and try
				// creating the CustomizeDialog with out menu interceptors.
				// 
				UIPermission uiPermission = new UIPermission( UIPermissionWindow.SafeTopLevelWindows );
				try
				{
					uiPermission.Assert( );
					uiPermission.Demand( );
				}
				catch
				{
					return null;
				}

				return new CustomizeDialog( this, this.DesignMode );
			}

			return this.CreateCustomizeDialogEx( );
		}

		/// <summary>
		/// Called only after the unmanaged-code permission check in CreateCustomizeDialog has
		/// succeeded.
		/// </summary>
		private CustomizeDialog CreateCustomizeDialogEx(  )
		{
			return new CustomizeDialogEx( this, this.DesignMode );
		}

		#endregion // CreateCustomizeDialog

		#region CreateDockingAreas

		/// <summary>
		/// Creates the Left, Right, Top and Bottom dock areas in array slots 0 to 3. Each one is
		/// initialized with its position and given this manager, and then all four are added to the
		/// control in a single AddRange call, in that order. With a designer host, they are created
		/// as named designer components; without one, they are plain instances.
		/// </summary>
		private void CreateDockingAreas(Control control)
		{

			IDesignerHost host = this.DesignerHost;

			UltraToolbarsDockArea[] dockAreas = new UltraToolbarsDockArea[4];

			// Example: for a control named Form1, the areas are named _Form1 followed by
			// DOCK_AREA_NAME_SUFFIX and then Left, Right, Top or Bottom.
			string dockAreaName = "_"+control.Name + DOCK_AREA_NAME_SUFFIX;

			if (null != host)
			{
				dockAreas[0] = host.CreateComponent(typeof(Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea), 
					dockAreaName + "Left") as Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea;
			}
			else
			{
				dockAreas[0] = new UltraToolbarsDockArea();
			}

			dockAreas[0].Initialize(DockedPosition.Left);

			dockAreas[0].ToolbarsManager = this;


			if (null != host)
			{
				dockAreas[1] = host.CreateComponent(typeof(Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea), 
					dockAreaName + "Right") as Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea;
			}
			else
			{
				dockAreas[1] = new UltraToolbarsDockArea();
			}
			dockAreas[1].Initialize(DockedPosition.Right);
			dockAreas[1].ToolbarsManager = this;

			if (null != host)
			{
				dockAreas[2] = host.CreateComponent(typeof(Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea), 
					dockAreaName + "Top") as Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea;
			}
			else
			{
				dockAreas[2] = new UltraToolbarsDockArea();
			}

			dockAreas[2].Initialize(DockedPosition.Top);

			dockAreas[2].ToolbarsManager = this;

			if (null != host)
			{
				dockAreas[3] = host.CreateComponent(typeof(Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea), 
					dockAreaName + "Bottom") as Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea;
			}
			else
			{
				dockAreas[3] = new UltraToolbarsDockArea();
			}
			dockAreas[3].Initialize(DockedPosition.Bottom);

			dockAreas[3].ToolbarsManager = this;

			control.Controls.AddRange(dockAreas);

		}
		#endregion CreateDockingAreas

		#region CreateFloatingToolbarWindow

		/// <summary>
		/// Builds the full FloatingToolbarWindow under an unmanaged-code assert, and falls back to
		/// the base window only when the assert throws. CreateFloatingToolbarWindowFull catches its
		/// own exceptions and returns null, and that null is returned directly without trying the
		/// base window.
		/// </summary>
		private FloatingToolbarWindowBase CreateFloatingToolbarWindow(UltraToolbar toolbar)
		{
			try
			{
				// for non full-trust environments, we need to assert the unmanaged code
				// permission when creating the floating window.
				SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
				permission.Assert();
				
				return this.CreateFloatingToolbarWindowFull(toolbar);
			}
			catch ( Exception )
			{
				return this.CreateFloatingToolbarWindowBase(toolbar);
			}
		}

		private FloatingToolbarWindowBase CreateFloatingToolbarWindowFull( UltraToolbar toolbar )
		{
			try
			{
				return new FloatingToolbarWindow( toolbar );
			}
			catch ( Exception )
			{
				return null;
			}
		}

		/// <summary>
		/// Returns null when construction throws, so callers must handle a missing window.
		/// </summary>
		private FloatingToolbarWindowBase CreateFloatingToolbarWindowBase(UltraToolbar toolbar)
		{
			try { return new FloatingToolbarWindowBase( toolbar ); }
			catch( Exception ) { return null; }
		}

		#endregion // CreateFloatingToolbarWindow

		#region DefaultableBooleanToBool

		/// <summary>
		/// Default maps to the supplied fallback, False maps to false, and every other value,
		/// including True, maps to true.
		/// </summary>
		private bool DefaultableBooleanToBool(DefaultableBoolean defaultableBoolean, bool defaultValue)
		{
			if (defaultableBoolean == DefaultableBoolean.Default)
				return defaultValue;

			if (defaultableBoolean == DefaultableBoolean.False)
				return false;

			return true;
		}
		#endregion DefaultableBooleanToBool

		#region DestroyDockingAreas
		/// <summary>
		/// Detaches, destroys and nulls all four dock areas. With a designer host, destruction goes
		/// through the host inside a single designer transaction, which is committed at the end or
		/// cancelled if anything throws, so the removal forms one designer change. Without a host,
		/// each area is removed from dockWithinContainer and disposed directly.
		/// </summary>
		private void DestroyDockingAreas()
		{
			IDesignerHost host = this.DesignerHost;
			UltraToolbarsDockArea dockArea;

            DesignerTransaction dt = null;
			if (null != host)
                dt = host.CreateTransaction();

            try
            {
                for (int i = 0; i < 4; i++)
                {
                    dockArea = this.dockAreas[i];
                    
                    if (null != dockArea)
                    {
                        // The back-reference to this manager is cleared before the area is
                        // destroyed.
                        dockArea.ToolbarsManager = null;

                        if (null != host)
                        {
                            host.DestroyComponent(dockArea);
                        }
                        else
                        {
                            // Moves the area's hosted controls out first, because disposing a
                            // control disposes its children along with it.
                            dockArea.ReparentContainedControls(false);
                            dockWithinContainer.Controls.Remove(dockArea);
                            dockArea.Dispose();
                        }

                        this.dockAreas[i] = null;
                    }
                }

                if (null != dt)
                    dt.Commit();
            }
            catch
            {
                // The exception is swallowed after the cancel. Slots that were nulled before the
                // failure stay null.
                if (null != dt)
                    dt.Cancel();
            }
		}
		#endregion DestroyDockingAreas

		#region DestroyFloatingWindowForToolbar

		/// <summary>
		/// Stores the window's location as the toolbar's floating location and unhooks the Closed
		/// and Disposed handlers, so OnFloatingWindowClosed and OnFloatingWindowDisposed do not run
		/// for this teardown. The window is then closed, disposed and removed from floatingWindows.
		/// A toolbar with no floating window is ignored.
		/// </summary>
		internal void DestroyFloatingWindowForToolbar( UltraToolbar toolbar )
		{
			FloatingToolbarWindowBase window = this.GetFloatingWindow( toolbar );

			if ( null != window )
			{
				toolbar.InternalSetFloatingLocation( window.Location );

				window.Closed -= new EventHandler(this.OnFloatingWindowClosed);
				window.Disposed -= new EventHandler(this.OnFloatingWindowDisposed);

				window.Close( );
				window.Dispose( );
				this.floatingWindows.Remove( window );
			}
		}

		#endregion // DestroyFloatingWindowForToolbar

		#region DestroyFloatingWindows

		private void DestroyFloatingWindows( )
		{	
			// destroy any floating windows we created
			//
			if (null != this.floatingWindows && this.floatingWindows.Count > 0)
			{
				// Copies the windows to an array and clears the list before closing any of them,
				// so the loop never enumerates a list that closing or disposing could change.
				FloatingToolbarWindowBase[] floatingWindowBases = new FloatingToolbarWindowBase[this.floatingWindows.Count];
				this.floatingWindows.CopyTo( floatingWindowBases );
				this.floatingWindows.Clear( );

				foreach ( FloatingToolbarWindowBase window in floatingWindowBases )
				{
					window.Closed -= new EventHandler(this.OnFloatingWindowClosed);
					window.Disposed -= new EventHandler(this.OnFloatingWindowDisposed);

					window.Close( );
					window.Dispose( );
				}
			}
		}

		#endregion // DestroyFloatingWindows

		#region DisconnectMergedTools

		/// <summary>
		/// Undoes an MDI merge. Popup menus stop being marked as replaced, and MDI merge tools and
		/// toolbars lose their underlying tool or toolbar. Other tools are shown again, except that
		/// tools inside popup menus and toolbars stay hidden when MergeAsChildTool is set. Merged
		/// tools are unlinked and unhidden. Finally, floating windows whose toolbar is no longer
		/// visible are destroyed.
		/// </summary>
		private void DisconnectMergedTools( )
		{
			foreach ( ToolBase tool in this.Tools )
			{
				PopupMenuTool popupMenu = tool as PopupMenuTool;

				if ( null != popupMenu )
				{
					popupMenu.IsReplacedByMdiChildMenu = false;

					foreach ( ToolBase childTool in popupMenu.Tools )
					{
						// Inside a popup menu, a tool that is not a merge tool ends up hidden
						// exactly when MergeAsChildTool is true.
						if ( !childTool.IsMdiMergeTool )
							childTool.IsHiddenByMdiMerge = childTool.MergeAsChildTool;
					}

					// Since we are changing the MergeAsChild, BumpVersion to notify any
					// items collections that items have changed. This is done because
					// this method must get called when the form gets disposed in
					// which case items collection's cached data must be cleared.
					// 
					popupMenu.Tools.BumpVersion( );
				}

				if ( tool.IsMdiMergeTool )
				{
					tool.InternalSetUnderlyingTool( null );
				}
				else
				{
					// Tools at the top level of the Tools collection are always unhidden, whatever
					// their MergeAsChildTool value.
					tool.IsHiddenByMdiMerge = false;

					if ( null != tool.UnderlyingToolRaw )
						tool.InternalSetUnderlyingTool( null );
				}
			}

			foreach ( ToolBase tool in this.MergedTools )
			{
				tool.InternalSetUnderlyingTool( null );
				tool.IsHiddenByMdiMerge = false;
			}

			foreach ( UltraToolbar toolbar in this.Toolbars )
			{
				// Merge toolbars only lose their underlying toolbar, and their tools are left
				// untouched.
				if ( toolbar.IsMdiMergeToolbar )
				{
					toolbar.InternalSetUnderlyingToolbar( null );
					continue;
				}

				toolbar.IsHiddenByMdiMerge = false;

				foreach ( ToolBase tool in toolbar.Tools )
				{
					if ( tool.IsMdiMergeTool )
					{
						tool.InternalSetUnderlyingTool( null );
					}
					else
					{
						tool.IsHiddenByMdiMerge = tool.MergeAsChildTool;

						if ( null != tool.UnderlyingToolRaw )
							tool.InternalSetUnderlyingTool( null );
					}
				}
			}

			// i is stepped back after each destroy, so the entry that moves into index i after a
			// removal is checked next. Example: with windows A, B and C where A's toolbar is
			// hidden, A is destroyed at i = 0, i drops to -1 and then returns to 0, and B is
			// examined next.
			for ( int i = 0; i < this.FloatingWindows.Count; i++ )
			{
				FloatingToolbarWindowBase floatingWindow = this.FloatingWindows[i] as FloatingToolbarWindowBase;
				if ( null != floatingWindow && !floatingWindow.Toolbar.VisibleResolved )
				{
					this.DestroyFloatingWindowForToolbar( floatingWindow.Toolbar );
					i--;
				}
			}
		}

		#endregion // DisconnectMergedTools

		#region DisposeUserPrefChanged
		/// <summary>
		/// Unsubscribes the stored handler from the static SystemEvents.UserPreferenceChanged event
		/// and clears the field, so the static event no longer keeps this component reachable. A
		/// second call does nothing.
		/// </summary>
		private void DisposeUserPrefChanged()
		{
			if (null != this.userPreferenceChangedHandler)
			{
				Microsoft.Win32.SystemEvents.UserPreferenceChanged -= this.userPreferenceChangedHandler;
				this.userPreferenceChangedHandler = null;
			}
		}
		#endregion DisposeUserPrefChanged

		#region DockAreaFromDragPoint
		/// <summary>
		/// Returns the first dock area, checking slots 0 to 3 in order, whose IsDragOverPoint
		/// accepts the point for toolbarBeingDragged. It returns null when LockToolbars is true or
		/// no area accepts the point.
		/// </summary>
		private UltraToolbarsDockArea DockAreaFromDragPoint(System.Drawing.Point point)
		{
			if (this.LockToolbars == true)
				return null;

			UltraToolbarsDockArea dockArea;

			for (int i = 0; i < 4; i++)
			{
				dockArea = this.dockAreas[i];

				if (null != dockArea)
				{
					if (dockArea.IsDragOverPoint(point, this.toolbarBeingDragged))
						return dockArea;
				}
			}

			return null;
		}
		#endregion //DockAreaFromDragPoint

		#region ElementEdgeContainingPoint

		/// <summary>
		/// Returns the resize edge of a tool element that contains the point, checking Left, Right,
		/// Top and Bottom in that order, so a point in a corner reports Left or Right before Top or
		/// Bottom. Left and Right are tested only when the element can resize its width, and Top
		/// and Bottom only when it can resize its height. Elements that do not implement
		/// IProvideToolElementResizeInfo give Undefined.
		/// </summary>
		internal static ToolResizeEdges ElementEdgeContainingPoint(Infragistics.Win.UIElement element, System.Drawing.Point point)
		{
			IProvideToolElementResizeInfo resizeElement = element as IProvideToolElementResizeInfo;
			if (null == resizeElement)
				return ToolResizeEdges.Undefined;

			if (resizeElement.CanResizeWidth && PointInToolResizeArea(ToolResizeEdges.Left, element.Rect, point))
				return ToolResizeEdges.Left;

			if (resizeElement.CanResizeWidth && PointInToolResizeArea(ToolResizeEdges.Right, element.Rect, point))
				return ToolResizeEdges.Right;

			if (resizeElement.CanResizeHeight && PointInToolResizeArea(ToolResizeEdges.Top, element.Rect, point))
				return ToolResizeEdges.Top;

			if (resizeElement.CanResizeHeight && PointInToolResizeArea(ToolResizeEdges.Bottom, element.Rect, point))
				return ToolResizeEdges.Bottom;

			return ToolResizeEdges.Undefined;
		}

		#endregion // ElementEdgeContainingPoint
	}
	#endregion UltraToolbarsManager
}
