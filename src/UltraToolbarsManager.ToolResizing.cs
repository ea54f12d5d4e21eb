using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Runtime.Remoting; 
using System.Security.Permissions;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Shared.Serialization;
using Infragistics.Win.UltraWinToolbars.Design;


namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbarsManager class declaration

	public partial class UltraToolbarsManager
	{
		#region OnDragToolbarEnd

		internal void OnDragToolbarEnd( )
		{
			// Clear the location snapshots of the dock areas now that the drag
			// has ended.
			//
			if ( null != this.dockAreas )
			{
				for ( int i = 0; i < this.dockAreas.Length; i++ )
				{
					if ( null != this.dockAreas[i] )
						this.dockAreas[i].ClearLocationSnaphot( );
				}
			}

			// If toolbar being dragged is null then it was already processed.
			//
			if ( null !=  this.toolbarBeingDragged )
			{
				// Save off the floating window being dragged before resetting it.
				//
				FloatingToolbarWindowBase floatingWindow = this.floatingWindowBeingDragged;
				if ( null != this.floatingWindowBeingDragged )
				{
					// If the toolbarBeingDragged is not free floating then we need to 
					// close this floating window.
					//
					if ( DockedPosition.Floating != this.toolbarBeingDragged.DockedPosition )
					{
						this.floatingWindowBeingDragged.DockArea.RemoveToolbar( this.toolbarBeingDragged );

						// Close the floating window.
						//
						this.floatingWindowBeingDragged.Close( );

						((System.IDisposable)this.floatingWindowBeingDragged).Dispose();
						floatingWindow = null;
					}					

					this.floatingWindowBeingDragged = null;
				}

				if ( this.toolbarDragTypePending )
				{
					this.toolbarBeingDragged = null;

					// If the floating window wasn't disposed then fade it out
					//
					if ( null != floatingWindow )
					{
						floatingWindow.OnFloatingToolbarFadeTimer( );
					}
					return;
				}

				// Since there are nested tool events, store of the reference to toolbarBeingDragged 
				// then set it to null before firing off the event since the event might result in
				// nested OnDragToolbarEnd calls.
				//
				UltraToolbar toolbar = this.toolbarBeingDragged;

				if ( DockedPosition.Floating == toolbar.DockedPosition 
					&& this.holdToolbarTargetPositionInDockRow > -1 )
				{
					toolbar.TargetPositionInDockedRow = 
						this.holdToolbarTargetPositionInDockRow;
				}

				this.toolbarBeingDragged = null;

				// Since we are using reparenting to implement the floating toolbar, make sure 
				// to put all child controls back in the dock area in case their parents were 
				// reparented to the floating window.
				//
				UltraToolbarsDockArea dockArea = this.GetToolbarDockArea( toolbar );
				if ( null != dockArea )
					dockArea.ReparentContainedControls( toolbar, true );

				// Fire off the fire end drag event.
				//
				if ( this.toolbarDragStartDragEventFired )
					this.FireEvent( ToolbarEventIds.ToolbarModified, new ToolbarModifiedEventArgs( toolbar, ToolbarChangeType.EndDrag ) );

				// Save the docking settings of the tools after the drag completed.
				//
				toolbar.SaveDockedPosition();

				// If the floating window isn't disposed then fade it out and move the 
				// toolbar to the floating window's location.
				//
				if ( null != floatingWindow )
				{
					floatingWindow.OnFloatingToolbarFadeTimer( );

					// Set the floating position of the toolbar so when it's switched between docked
					// and floating all its settings remain intact. 
					//
					toolbar.InternalSetFloatingLocation( floatingWindow.Location );
				}
			}
		}

		#endregion // OnDragToolbarEnd

		#region OnDrawToolResizeRect

		internal void OnDrawToolResizeRect( Control control, ref UIElementDrawParams drawParams )
		{
			if ( null == toolBeingResized || this.toolResizeLastRect == Rectangle.Empty )
				return;

			if ( null == control || control.IsDisposed || control.Disposing )
				return;

			if ( control.RectangleToScreen( control.DisplayRectangle ).Contains( this.toolResizeLastRect ) )
			{
				Rectangle r = control.RectangleToClient( this.toolResizeLastRect );						

				// Adjust the rect since we want to be inside the white border
				r.Offset(1,1);
				r.Width  -= 2;
				r.Height -= 2;

				this.DrawToolSelectionRect( r, ref drawParams );
			}
		}

		#endregion // OnDrawToolResizeRect 

		#region OnResizeToolBegin
		
		internal void OnResizeToolBegin( ToolBase tool, ToolResizeEdges toolResizeInitialEdge )
		{
			if ( ToolResizeEdges.None == toolResizeInitialEdge )
				return;

			// We can only resize tools while the customize dialog is open.
			//
			if ( null == this.customizeDialog )
				return;

			this.SetCustomizeDialogCapture( true );

			this.toolBeingResized = tool;
			this.toolResizeLastRect = this.toolResizeInitialRect 
				= tool.UIElement.Control.RectangleToScreen( tool.UIElement.Rect );
			this.toolResizeInitialEdge = toolResizeInitialEdge;

			// We need to first erase the border of the actual tool however.
			// If we don't do that then it will show up on top of the resizing 
			// rectangle.
			//
			this.toolBeingResized.UIElement.Invalidate( true );

			ControlPaint.DrawReversibleFrame( this.GetToolResizeFrame( toolResizeInitialRect ), SystemColors.Control, FrameStyle.Dashed );
		}

		#endregion // OnResizeToolBegin

		#region GetToolResizeFrame

		/// <summary>
		/// Returns the reversible frame drawn for the rect of the tool being resized, by the edge being dragged.
		/// </summary>
		private Rectangle GetToolResizeFrame( Rectangle rect )
		{
			// The reversible frame is drawn slightly inside the tool's rect since the
			// tool's ui element gets shrinked by one pixel.
			//
			if ( ToolResizeEdges.Left == toolResizeInitialEdge || ToolResizeEdges.Top == toolResizeInitialEdge )
				return new Rectangle( rect.X + 1, rect.Y + 1, rect.Width - 1, rect.Height - 1 );
			else if ( ToolResizeEdges.Right == toolResizeInitialEdge )
				return new Rectangle( rect.X, rect.Y + 1, rect.Width, rect.Height - 1 );
			else
				return new Rectangle( rect.X + 1, rect.Y, rect.Width - 1, rect.Height );
		}

		#endregion // GetToolResizeFrame

		#region OnResizeToolMove

		internal void OnResizeToolMove( )
		{
			if ( null == toolBeingResized )
				return;

			Point pt = Control.MousePosition;
			Rectangle oldRect = this.toolResizeLastRect;
			Rectangle newRect = this.toolResizeLastRect;
			
			int dx = 0;
				
			if ( ToolResizeEdges.Left == toolResizeInitialEdge )
				dx = this.toolResizeLastRect.Right - pt.X;
				
			if ( ToolResizeEdges.Right == toolResizeInitialEdge )
				dx = pt.X - this.toolResizeLastRect.Left;

			if ( ToolResizeEdges.Top == toolResizeInitialEdge )
				dx = this.toolResizeLastRect.Bottom - pt.Y;

			if ( ToolResizeEdges.Bottom == toolResizeInitialEdge )
				dx = pt.Y - this.toolResizeLastRect.Top;

			// Tools on menus can't be resized past their initial left edge; in that
			// case just leave it at the initial rect.
			//
			if ( this.toolBeingResized.OwnerIsMenu && ToolResizeEdges.Left == toolResizeInitialEdge
				&& pt.X > this.toolResizeInitialRect.X )
			{
				newRect = this.toolResizeInitialRect;
			}
			else if ( dx < this.toolBeingResized.MinWidthResolved )
			{
				if ( ToolResizeEdges.Left == toolResizeInitialEdge )
				{
					newRect.X = newRect.Right - this.toolBeingResized.MinWidthResolved;
					newRect.Width = this.toolBeingResized.MinWidthResolved;
				}
				else if ( ToolResizeEdges.Right == toolResizeInitialEdge )
				{
					newRect.Width = this.toolBeingResized.MinWidthResolved;
				}
				else if ( ToolResizeEdges.Top == toolResizeInitialEdge )
				{
					newRect.Y = newRect.Bottom - this.toolBeingResized.MinWidthResolved;
					newRect.Height = this.toolBeingResized.MinWidthResolved;
				}
				else 
				{
					newRect.Height = this.toolBeingResized.MinWidthResolved;
				}
			}
			else if ( this.toolBeingResized.OwnerIsToolbar )
			{
				Rectangle clientRect = this.toolBeingResized.UIElement.Control.RectangleToScreen( 
					this.toolBeingResized.UIElement.Control.DisplayRectangle );	

				if ( ToolResizeEdges.Left == toolResizeInitialEdge
					&& pt.X < clientRect.Left )
				{
					newRect.X = clientRect.Left;
					newRect.Width = this.toolResizeInitialRect.Right - clientRect.Left;
				}
				else if ( ToolResizeEdges.Right == toolResizeInitialEdge
					&& pt.X > clientRect.Right )
				{
					newRect.Width = clientRect.Right - newRect.Left;				
				}
				else if ( ToolResizeEdges.Top == toolResizeInitialEdge
					&& pt.Y < clientRect.Top )
				{
					newRect.Y = clientRect.Top;
					newRect.Height = this.toolResizeInitialRect.Bottom - clientRect.Top;
				}
				else if ( ToolResizeEdges.Bottom == toolResizeInitialEdge
					&& pt.Y > clientRect.Bottom )
				{
					newRect.Height = clientRect.Bottom - newRect.Top;				
				}
				else if ( ToolResizeEdges.Left == toolResizeInitialEdge )
				{
					newRect.X = newRect.Right - dx;
					newRect.Width = dx;
				}
				else if ( ToolResizeEdges.Right == toolResizeInitialEdge )
				{
					newRect.Width = dx;
				}
				else if ( ToolResizeEdges.Top == toolResizeInitialEdge )
				{
					newRect.Y = newRect.Bottom - dx;
					newRect.Height = dx;
				}
				else 
				{
					newRect.Height = dx;
				}
			}
			else
			{
				if ( ToolResizeEdges.Left == toolResizeInitialEdge )
				{
					newRect.X = newRect.Right - dx;
					newRect.Width = dx;
				}
				else if ( ToolResizeEdges.Right == toolResizeInitialEdge )
				{
					newRect.Width = dx;
				}
				else if ( ToolResizeEdges.Top == toolResizeInitialEdge )
				{
					newRect.Y = newRect.Bottom - dx;
					newRect.Height = dx;
				}
				else
				{
					newRect.Height = dx;
				}
			}

			if ( !newRect.Equals( oldRect ) )
			{
				ControlPaint.DrawReversibleFrame( this.GetToolResizeFrame( oldRect ), SystemColors.Control, FrameStyle.Dashed );
				ControlPaint.DrawReversibleFrame( this.GetToolResizeFrame( newRect ), SystemColors.Control, FrameStyle.Dashed );

				this.toolResizeLastRect = newRect;
			}			
		}

		#endregion // OnResizeToolMove

		#region OnResizeToolEnd
		
		internal void OnResizeToolEnd( )
		{
			Cursor.Current = Cursors.Default;

			ControlPaint.DrawReversibleFrame( this.GetToolResizeFrame( toolResizeLastRect ), SystemColors.Control, FrameStyle.Dashed );

			if ( ToolResizeEdges.Left == toolResizeInitialEdge || ToolResizeEdges.Right == toolResizeInitialEdge )
			{
				int dx = 0;

				if ( toolBeingResized.OwnerIsToolbar )
				{
					dx = this.toolResizeLastRect.Width - this.toolResizeInitialRect.Width;
				}
				else
				{
					MenuItemBase menuItem = 
						toolBeingResized.UIElement.GetContext( typeof( MenuItemBase ), true ) as MenuItemBase;
					if ( null != menuItem )
						dx = toolResizeLastRect.Width - toolResizeInitialRect.Width
							+ menuItem.MenuAgent.GetMenuItemWidthDelta( menuItem );
					else
						dx = toolResizeLastRect.Width - toolResizeInitialRect.Width;
				}

				this.toolBeingResized.UnderlyingTool.InstanceProps.Width = 
					this.toolBeingResized.WidthResolved + dx;
			}
			else
			{
				this.toolBeingResized.UnderlyingTool.InstanceProps.Width = 
					this.toolBeingResized.WidthResolved + ( this.toolResizeLastRect.Height - this.toolResizeInitialRect.Height );
			}

			// If tool being resized is a menu then we need to recalculate the its drop down since the
			// items don't stretch themselves to fill the drop-down's width.
			//
			if ( this.toolBeingResized.OwnerIsMenu )
				toolBeingResized.OwningMenu.MenuAgent.RecalculateDropdownSize();

			this.toolBeingResized = null;
			this.toolResizeLastRect = Rectangle.Empty;

			this.SetCustomizeDialogCapture( false );

			this.DirtyChildElements( );
		}

		#endregion // OnResizeToolEnd

		
		#region PerformExitEditModeTasks

		internal void PerformExitEditModeTasks( )
		{
			if ( null != this.ToolBeingEdited )
			{
				FontListTool fontListTool = this.ToolBeingEdited.UnderlyingTool as FontListTool;
				FontNameEditor fontNameEditor = this.ToolBeingEdited.Editor as FontNameEditor;

				if ( null != fontListTool && null != fontNameEditor )
				{
					fontListTool.MruItems.All = fontNameEditor.MRUList;
				}
			}
		}

		#endregion // PerformExitEditModeTasks

		#region PointInToolResizeArea

		internal static bool PointInToolResizeArea( ToolResizeEdges resizeArea, Rectangle toolRect, Point point )
		{
			if ( ToolResizeEdges.None == resizeArea )
				return false;
		
			Rectangle r = Rectangle.Empty;
			int resizeAreaWidth = 5;
		
			ArrayList resizeAreaList = new ArrayList( 4 );

			if ( ( resizeArea & ToolResizeEdges.Top ) == ToolResizeEdges.Top )
				resizeAreaList.Add ( ToolResizeEdges.Top );
			
			if ( ( resizeArea & ToolResizeEdges.Bottom ) == ToolResizeEdges.Bottom )
				resizeAreaList.Add ( ToolResizeEdges.Bottom );

			if ( ( resizeArea & ToolResizeEdges.Left ) == ToolResizeEdges.Left )
				resizeAreaList.Add ( ToolResizeEdges.Left );

			if ( ( resizeArea & ToolResizeEdges.Right ) == ToolResizeEdges.Right )
				resizeAreaList.Add ( ToolResizeEdges.Right );

			foreach ( ToolResizeEdges resizeEdge in resizeAreaList )
			{				
				r = toolRect;

				// Now, calculate the area encapsulating the edge being checked.
				//
				switch ( resizeEdge )
				{
					case ToolResizeEdges.Top :
						r.Height = resizeAreaWidth;
						break;

					case ToolResizeEdges.Bottom:
						r.Y = r.Bottom - resizeAreaWidth;
						r.Height = resizeAreaWidth;
						break;
					
					case ToolResizeEdges.Left:
						r.Width = resizeAreaWidth;
						break;

					case ToolResizeEdges.Right:
						r.X = r.Right - resizeAreaWidth;
						r.Width = resizeAreaWidth;
						break;

					case ToolResizeEdges.Top | ToolResizeEdges.Bottom:
						break;
				}

				if ( r.Contains( point ) )
					return true;
			}

			return false;
		}

		#endregion // PointInToolResizeArea

		#region ProcessMenuMouseDownWhileCustomizing

		// This has to do with the customize dialog where you can drag the menu items out on to the
		// menus while it's in display.
		//
		internal void ProcessMenuMouseDownWhileCustomizing( ControlUIElementBase controlElement, MouseEventArgs e )
		{
			if ( null == controlElement || !this.Customizing )
				return;

			Control c = controlElement.Control;

			if ( null == c || c.IsDisposed || c.Disposing )
				return;

			Point pt = new Point( e.X, e.Y );

			UIElement element = controlElement.ElementFromPoint( pt );

			if ( null == element )
				return;

			MenuItemBase menuItem = null;				

			// Walk up the element chain within the control to find the menu item.
			//
			while ( controlElement != element )
			{
				menuItem = element.GetContext( typeof( MenuItemBase ), false ) as MenuItemBase;
				if ( null != menuItem )
					break;

				element = element.Parent;
			}

			if ( null == menuItem || null == menuItem.Tool || null == menuItem.ParentCollection || menuItem.Tool.IsSpecialTool )
				return;

			if ( null != this.menuItemBeingCustomized && !this.menuItemBeingCustomized.Disposed && null != this.menuItemBeingCustomized.ParentCollection )					
				this.menuItemBeingCustomized.IsBeingCustomized = false;									
			
			menuItem.IsBeingCustomized = true;
			this.menuItemBeingCustomized = menuItem;

			// To make round of closing all open submenus each time you press
			// left mouse button on a menu.
			//
			menuItem.MenuAgent.CloseOpenSubmenuTools( null, false );

			// To render it i.e. "push" it
			//
			element.Parent.Invalidate( );

			if ( MouseButtons.Right == e.Button )
			{
				Point ptScreen = c.PointToScreen( new Point( e.X, e.Y ) );
				menuItem.DisplayCustomizeContextMenu( ptScreen );
			}

			// In case of normal button, toggle the combo or drop down.
			//
			if ( null != menuItem.Tool && menuItem.Tool.UnderlyingTool is PopupMenuTool 
				&& MouseButtons.Left == e.Button )
			{
				if ( menuItem.IsOpen )
					menuItem.CloseDropDown( false );
				else
				{
					Rectangle r;

					// if this is "Xp" or "Office 2003" Style, adjust the rectangle.
					if ( this.IsXpOr2003Style )
					{							
						PopupMenuControlUIElement popupControlElement = element.GetAncestor( typeof( PopupMenuControlUIElement ) ) 
							as PopupMenuControlUIElement;

						// update the rectangle
						if ( null != popupControlElement )
						{
							r = popupControlElement.Rect;
							r.Inflate( -1, -1 );
						}
						else
						{
							r = element.Rect;
						}
					}
					else
						r = element.Rect;

					Point clientPoint = new Point( r.Right, element.Rect.Top );							
					menuItem.DropDown( menuItem.MenuAgent.PopupControl, c.PointToScreen( clientPoint ), c.RectangleToScreen( r ), DropDownPosition.SubMenu, false, false, false, true );
				}

			}

			if ( MouseButtons.Left == e.Button )
			{
				if ( element.PointInAdjustableArea( pt ) )
				{
					OnResizeToolBegin( menuItem.Tool, ElementEdgeContainingPoint( element, pt ) );					
				}
				else
				{
					OnDragToolBegin( menuItem.Tool );
				}
			}	
		}

		#endregion // ProcessMenuMouseDownWhileCustomizing

		#region ProcessToolbarMouseDownWhileCustomizing

		internal bool ProcessToolbarMouseDownWhileCustomizing( ControlUIElementBase controlElement, MouseEventArgs e )
		{					
			if ( null == controlElement || !this.Customizing )
				return false;
			
			Control c = controlElement.Control;

			if ( null == c || c.IsDisposed || c.Disposing )
				return false;

			Point pt = new Point( e.X, e.Y );

			UIElement element = controlElement.ElementFromPoint(pt);

			if ( null == element )
				return false;
			
			UltraToolbar toolbarBeingDragged = null;

			if ( c is FloatingToolbarWindow )
			{
				if ( MouseButtons.Left != e.Button )
					return false;

				if ( element is Infragistics.Win.TextUIElement )
					element = element.Parent;

				if ( false == ( element is FloatingToolbarCaptionAreaUIElement ) )
					return false;

				toolbarBeingDragged = ((FloatingToolbarWindow)c).Toolbar;
			}

			// grab handle area
			if ( element is GrabHandleUIElement && MouseButtons.Left == e.Button )
				toolbarBeingDragged = ((GrabHandleUIElement)element).Toolbar;
			
			if ( null != toolbarBeingDragged )
			{				
				// Inherited toolbars can't be dragged at design time.
				//
				if ( toolbarBeingDragged.Inherited && this.DesignMode )
					return false;

				Point toolbarDragOffset = ToolbarUIElement.GetToolbarDragOffset( toolbarBeingDragged
					, (ToolbarUIElement)toolbarBeingDragged.UIElement, pt );				
				this.OnDragToolbarBegin( toolbarBeingDragged, toolbarDragOffset );
				return true;
			}
	
			// loop thru and find the tool
			ToolBase tool = null;			
			while ( controlElement != element )
			{
				tool = element.GetContext( typeof( ToolBase ), false ) as ToolBase;
				if ( null != tool )
					break;

				element = element.Parent;
			}

			if ( null == tool )
				return false;

			// Special tools are excluded from drag/resize as well as context menus.
			//
			if ( tool.IsSpecialTool )
				return false;

			// Ignore clicks if toolbar customization is disabled for the tool's owning toolbar.
			//
			if ( tool.OwnerIsToolbar && !tool.OwningToolbar.SettingsResolved.AllowCustomizeResolved )
				return true;

			this.ToolBeingCustomized = tool;
			
			if ( tool is PopupMenuTool )
			{
				if ( MouseButtons.Right == e.Button )
				{
					PopupMenuTool popupTool = (PopupMenuTool)tool;

					// Close all open submenus when the tool is on a toolbar.
					//
					if ( ToolbarType.Standard == popupTool.OwningToolbar.ToolbarType )
						CloseAllOpenToolbarSubmenus();

					Point ptScreen = c.PointToScreen ( new Point ( e.X, e.Y ) );
								
					if ( null != this.CustomizeDialog )
						this.CustomizeDialog.DisplayToolContextMenu ( popupTool, ptScreen );
				}

				if ( MouseButtons.Left == e.Button )
				{
					PopupMenuTool popupTool = (PopupMenuTool)tool;

					// If that popup is already open then simply close it when its dropdown
					// arrow is clicked.
					//
					if ( popupTool.IsOpen )
					{
						popupTool.CloseDropDown( false );
					}
					else
					{
						if ( null != popupTool.OwningToolbar 
							&& ToolbarType.Standard == popupTool.OwningToolbar.ToolbarType )
							CloseAllOpenToolbarSubmenus();
						
						Control controlToDisplayOn = null;

						if ( ToolbarType.Standard == popupTool.OwningToolbar.ToolbarType )
							controlToDisplayOn = this.DockWithinContainer;
						else
							controlToDisplayOn = c;

						Point location;

						if ( popupTool.OwningToolbar.IsVertical )
							location = c.PointToScreen ( new Point ( element.Rect.X, element.Rect.Top ) );
						else
							location = c.PointToScreen ( new Point ( element.Rect.X, element.Rect.Bottom ) );

						DropDownPosition dropDownPosition = popupTool.OwningToolbar.IsVertical ? 
							DropDownPosition.OnRightHandSide : DropDownPosition.BelowControl;

						popupTool.DropDown( controlToDisplayOn, 
							location,
							c.RectangleToScreen( element.Rect ), 
							dropDownPosition, 
							false, 
							true, 
							false, 
							true,
							null );
					}

					this.OnDragToolBegin( popupTool );
				}
				
				return true;
			}
			
			if ( ToolbarType.Standard == tool.OwningToolbar.ToolbarType )
				CloseAllOpenToolbarSubmenus();

			if ( MouseButtons.Right == e.Button )
			{
				Point ptScreen = element.Control.PointToScreen( new Point ( e.X, e.Y ) );
							
				if ( null != this.CustomizeDialog )
					this.CustomizeDialog.DisplayToolContextMenu( tool, ptScreen );
			}

			if ( MouseButtons.Left == e.Button )
			{
				if ( element.PointInAdjustableArea( pt ) )
				{
					OnResizeToolBegin( tool, ElementEdgeContainingPoint( element, pt ) );
				}
				else
				{						
					OnDragToolBegin( tool );
				}	
			}
			return true;
		}

		#endregion // ProcessToolbarMouseDownWhileCustomizing

		#region RaiseMouseHookEvent

		internal static void RaiseMouseHookEvent( UltraToolbarsManager.MouseHookEventArgs e )
		{
			if ( null != UltraToolbarsManager.mouseHookDelegate )
				UltraToolbarsManager.mouseHookDelegate( null, e );
		}

		#endregion // RaiseMouseHookEvent

		#region RefreshStatusBar
	
		private void RefreshStatusBar()
		{
			// There is no reason to call this at design time.
			//
			if ( this.IsDesignMode )
				return;

			if ( null == this.DockWithinContainer )
				return;

			bool autoSense = false;
			string statusText = null;

			if ( this.Customizing )
				statusText = string.Empty;
			else if ( null != this.ActiveTool )
				statusText = this.ActiveTool.ToolTipTextResolved;
			else
				autoSense = true;

			// Update every status bar on the container.
			//
			foreach ( Control control in this.DockWithinContainer.Controls )
			{
				IStatusBar statusBar = control as IStatusBar;

				if ( null != statusBar )
				{
					statusBar.AutoSense = autoSense;

					if ( !autoSense )
						statusBar.StatusText = statusText;
				}
			}
		}
	
		#endregion //RefreshStatusBar

		#region RemoveToolbarFromDockArea

		internal void RemoveToolbarFromDockArea( UltraToolbar toolbar )
		{
			if ( DockedPosition.Floating == toolbar.DockedPosition )
			{
				FloatingToolbarWindowBase floatingWindow = GetFloatingWindow( toolbar );
				if ( null != floatingWindow )
				{
					// When a customize dialog is being customized on its own toolbar, we need
					// to temporarily reparent the toolbar and the customize dialog. 
					//
					if ( this.IsToolbarBeingDragged( toolbar ) )
					{
						floatingWindow.DockArea.ReparentContainedControls( toolbar, false );

						try
						{
							if ( floatingWindow == Form.ActiveForm )
								this.ActivateForm( );
						}
						catch ( Exception )
						{
							this.ActivateForm( );
						}

						floatingWindow.Hide( );
						return;
					}

					// Since we are removing the toolbar from the floating window, we are not gonna
					// fire the toolbar removed event.
					//
					toolbar.InternalSetFloatingLocation( floatingWindow.Location );
					toolbar.InternalSetFloatingSize( floatingWindow.DockArea.Size );

					floatingWindow.DockArea.RemoveToolbar( toolbar );

					// Close and destroy the floating window
					//
					floatingWindow.Close( );
					((System.IDisposable)floatingWindow).Dispose( );
				}
			}
			else
			{
				int position = (int)toolbar.DockedPosition;

				if ( null == this.dockAreas[position] )
					return;

				this.dockAreas[position].RemoveToolbar( toolbar );
			}		
		}

		#endregion // RemoveToolbarFromDockArea

		#region ReparentControl
		
		internal void ReparentControl( Control control, Control newParent, ToolBase rootTool )
		{
			// Don't do anything if we are in design mode since we don't want to reparent
			// controls to form material and what not.
			//
			if ( this.DesignMode )
				return;

			// If the control is being reparented back into the dock area then we
			// need to show it. If it's being parented into a floating window then
			// we also need to show it since the window could already be hidden.
			//
			bool shouldShowControl = null != newParent;

			try
			{
				UIPermission perm = new UIPermission( UIPermissionWindow.SafeTopLevelWindows );
				perm.Assert( );

				if ( control.Parent == newParent )
					return;

				// Remove the control from the parent's controls collection..
				//
				Control oldParent = control.Parent;
				if ( null != oldParent )
				{
					// Also set the focus to the parent if parent.parent is a form.
					//
					Form parentForm = oldParent.FindForm( );

					if ( null != parentForm )
					{
						if ( parentForm.ActiveControl == control
							|| control.Contains( parentForm.ActiveControl ) )
						{
							try
							{
								parentForm.ActiveControl = control.Parent;
							}
							catch { }
						}
					}
	
					oldParent.Controls.Remove( control );
				}

				if ( !shouldShowControl )
				{
					// Set it to not be visible and put it back into the dock area's
					// control collection. We don't *dispose* it so that we can reuse it
					// later.
					//
					control.Visible = false;
					newParent = rootTool.UnderlyingTool.ToolbarsManager.FindForm( );
				}

				// Set the control's parent. Here we may need to suspend and resume layout
				// of the new parent control.
				//
				if ( null != newParent )
				{
					if ( shouldShowControl )
						newParent.SuspendLayout( );

					Form findForm = newParent.FindForm( );
					if ( shouldShowControl && null != findForm )
						findForm.SuspendLayout( );						

					// Reset the dock style.
					//
					control.Dock = DockStyle.None;

					control.Visible = shouldShowControl;

					// Create the handle on the control and create the control itself.
					// NOTE: Don't reverse the order of the following code lines. When
					// the handle is created, Windows sends some messages which if
					// ProcessCmdKey is reimplemented, can be intercepted. Any such
					// interceptions in ProcessCmdKey can result in the periodic
					// exception in the control creation.
					//
					if ( !control.IsHandleCreated )
					{
						IntPtr myHandle = control.Handle;
						control.CreateControl();
					}

					// Add the control to the new parent.			
					//
					newParent.Controls.Add ( control );

					// Set the control's parent to the new parent.
					//
					control.Parent = newParent;

					// Tree control doesn't properly readjust the tooltips when reparented
					// so manually reset the tooltip stuff.
					//
					if ( control is TreeView )
						NativeWindowMethods.ResetTreeTooltips ( (TreeView)control );

					// Tree control doesn't properly readjust the tooltips when reparented
					// so manually reset the tooltip stuff.
					//
					if ( control is TreeView )
						NativeWindowMethods.ResetTreeTooltips ( (TreeView)control );

					if ( shouldShowControl )
					{
						// Resume layout and activate the form.
						//
						if ( null != findForm )
						{
							newParent.ResumeLayout( false );

							// Activate the form only when the control is being reparented
							// onto a parent control which is considered to be visible.
							//
							if ( shouldShowControl )
							{
								findForm.ResumeLayout( false );
								findForm.Activate( );
							}
						}
						else
						{
							// Resume the layout.
							//
							newParent.ResumeLayout( false );
						}
					}
				}
				else
				{
					control.Parent = null;
				}
			}
			catch	( Exception ) { }
		}

		#endregion // ReparentControl

		#region RepositionToolbar

		internal void RepositionToolbar( UltraToolbar toolbar, DockedPosition newDockPosition
			, int newDockRow, int newDockColumn, bool exclusiveOnRow )
		{
			if ( newDockPosition != toolbar.DockedPosition )
			{
				// Just set the row and such since when the toolbar's position is
				// changed, the toolbar manager will take care of updating the docking.
				//
				toolbar.InternalSetDockedRow( newDockRow );
				toolbar.InternalSetDockedColumn( newDockColumn );

				toolbar.DockedPosition = newDockPosition;
				return;
			}

			// If there are no dock areas then just return.
			//
			if ( !this.dockAreaToolbarsInitialized )
				return;

			// If the toolbar is not floating, then just update the dock area.
			//
			if ( DockedPosition.Floating != toolbar.DockedPosition )
			{
				UltraToolbarsDockArea dockArea = this.dockAreas[ (int)toolbar.DockedPosition ];

				if ( null != dockArea )
				{
					dockArea.RepositionToolbar( toolbar, newDockRow, newDockColumn, exclusiveOnRow );
					dockArea.ControlElement.DirtyChildElements( );
				}
			}
		}

		#endregion // RepositionToolbar

		#region ResolveMergeType

		internal static MenuMergeType ResolveMergeType( ToolBase parentTool, ToolBase childTool )
		{ 
			MenuMergeType mergeType = childTool.SharedProps.MergeType;

			if ( MenuMergeType.Default == mergeType )
				mergeType = parentTool.SharedProps.MergeType;

			if ( MenuMergeType.Default == mergeType )
				mergeType = childTool.DefaultMergeType;

			return mergeType;
		}

		#endregion // ResolveMergeType

		#region RestoreMenus

		// Restore the system menus that may have been added back when destroying the menus.
		//
		internal void RestoreMenus( )
		{
			if ( (IntPtr)0 != this.cachedParentMenu )
			{
				try
				{
					SecurityPermission perm = new SecurityPermission( SecurityPermissionFlag.UnmanagedCode );
					perm.Assert( );

					// Set the menu back to what it was before we started messing with this control.
					// This is more correct than setting it to IntPtr.Zero. Because the control
					// could already have menus assigned to it.
					// 
					NativeWindowMethods.SetMenuApi( this.FindContainer( ).Handle, this.cachedParentMenu );
					this.DirtyChildElements( );
				}
				catch ( Exception )
				{
				}

				this.cachedParentMenu = IntPtr.Zero;
			}

			this.cachedMdiChildWindowState = FormWindowState.Normal;

			if ( null != this.systemMenu )
			{
				this.systemMenu = null;
				this.DirtyChildElements( );
			}
			
			if ( null != this.systemMenuImage )
			{
				this.systemMenuImage.Dispose();
				this.systemMenuImage = null;
			}

			if ( null != this.systemMenuImageStream )
			{
				this.systemMenuImageStream.Close();
				this.systemMenuImageStream = null;
			}
		}

		#endregion // RestoreMenus
	}

	#endregion // UltraToolbarsManager class declaration
}
