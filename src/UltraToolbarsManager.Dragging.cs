/*
 * Handles the mouse-driven drag operations of the toolbars manager: tearing a tearaway toolbar off
 * its dropdown, moving tools while the customize dialog is open, and moving whole toolbars between
 * dock areas and floating windows. Each operation follows a Begin, Move, End sequence over shared
 * instance fields. Begin records the dragged object, the screen capture point and a pending flag.
 * Move returns early until the mouse leaves a threshold rectangle and then updates positions. End
 * applies or restores state and clears the dragged reference. The customize dialog's mouse
 * handlers route to whichever tool drag, tool resize or toolbar drag is in progress, while
 * IsFormActive and MeasureString serve as focus and text-size helpers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;
using System.Windows.Forms.VisualStyles;
using System.Security;
using System.Security.Permissions;


using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars.Design;

namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbarsManager

	public partial class UltraToolbarsManager : UltraComponentControlManagerBase, 
		IUltraLicensedComponent,
		ISupportInitialize,
		IToolsCollectionOwner,
		IExtenderProvider,
		IMessageFilter,
        IImageListProvider
	{
		#region Properties

		#region Internal and Private Properties

		/// <summary>
		/// Returns true in several cases. The active form may be this form, or one of this
		/// manager's floating toolbar windows. It may be this form's MDI parent with this form as
		/// its active child and no MDI merge. It may be owned, through the Owner chain, by this
		/// form. Or this form's ParentForm chain may reach the active form, or the active MDI child
		/// when the active form is an MDI container. In all other cases, and when there is no
		/// active form, the result is false.
		/// </summary>
		internal bool IsFormActive
		{
			get
			{
				Form thisForm;

				// Any exception from the permission assertion or the form lookups is caught below
				// and falls through to false.
				try
				{
					// We need to assert UI permission here. We don't know how times we get called and
					// we are using a Property and not a Method so we cannot add the attribute.
					new UIPermission(UIPermissionWindow.SafeTopLevelWindows).Assert();
					Form activeForm = NativeWindowMethods.GetActiveFormApi();
					Form thisFormParent;
					
					if (activeForm != null)
					{	
						thisForm = this.FindForm();

                        if (activeForm == thisForm)
							return true;
                        else if (thisForm != null && activeForm == thisForm.MdiParent &&
								 activeForm.ActiveMdiChild == thisForm && !this.IsMdiMerged)
							return true;
						else if (floatingWindows != null)
						{
							// A floating toolbar window belonging to this manager counts as this
							// form being active.
							foreach(FloatingToolbarWindowBase f in floatingWindows)
							{
								if (f == activeForm)
									return true;
							}
						}
					
						// A modal active form stops the check here, so forms owned by this one are
						// not treated as active while they are modal.
						if (activeForm.Modal)
							return false;

						for(thisFormParent = activeForm.Owner; thisFormParent != null; thisFormParent = thisFormParent.Owner)
						{
							if (thisFormParent == thisForm)
								return true;
						}

						// For an MDI container, only its active child is compared against this
						// form's ParentForm chain. The method then returns without the plain
						// parent walk below.
						if (activeForm.IsMdiContainer)
						{
							Form mdiChild = activeForm.ActiveMdiChild;

							while(thisForm != null)
							{
								if (thisForm.ParentForm == mdiChild)
									return true;
								thisForm = thisForm.ParentForm;
							}

							return false;
						}

						// Walks outward through this form's ParentForm chain, so a form nested
						// inside the active form counts as active.
						while(thisForm != null)
						{
							if (thisForm.ParentForm == activeForm)
								return true;
							thisForm = thisForm.ParentForm;
						}
					}
				}
				catch (Exception)
				{
				}

				return false;
			}
		}

		#endregion Internal and Private Properties

		#endregion //Properties

		#region Methods

		/// <summary>
		/// The null guard runs first, so a null argument always gives false. Otherwise the result
		/// is a reference comparison with the current toolbar drag.
		/// </summary>
		internal bool IsToolbarBeingDragged(UltraToolbar toolbar)
		{
			if (this.toolbarBeingDragged == null)
				return false;
									
			return this.toolbarBeingDragged == toolbar;
		}

		internal bool IsTearawayBeingDragged(TearawayToolBase tearaway)
		{
			if (this.tearawayBeingDragged == null)
				return false;
									
			return this.tearawayBeingDragged == tearaway;
		}

		/// <summary>
		/// True for any tool drag in progress, including one that is still pending below the
		/// movement threshold.
		/// </summary>
		internal bool IsToolBeingDragged()
		{
			return (this.toolBeingDragged != null);
		}
		internal bool IsToolBeingDragged(ToolBase tool)
		{
			if (this.toolBeingDragged == null)
				return false;
									
			return this.toolBeingDragged == tool;
		}

		/// <summary>
		/// Uses a default step of 5 for each color channel.
		/// </summary>
		internal static Color LightenColor(Color color)
		{
			return LightenColor(color, 5);
		}

		/// <summary>
		/// Adds amount to each RGB channel, caps each at 255 and keeps alpha. For example, (250,
		/// 100, 0) with 5 gives (255, 105, 5). Channels must stay at 0 or above, because
		/// Color.FromArgb rejects negative values.
		/// </summary>
		internal static Color LightenColor(Color color, int amount)
		{
		    return Color.FromArgb(color.A, Math.Min(color.R + amount, 255), Math.Min(color.G + amount, 255), Math.Min(color.B + amount, 255));
		}

		/// <summary>
		/// Measures text with a reference Graphics for the dock container. The font is chosen in
		/// this order: the given font, the default control font when there is no container, then a
		/// font built from the appearance over MenuFont, then MenuFont itself. The size is rounded
		/// up and widened by 3 pixels, plus 7 more for bold. For example, a 40.2 x 13.1 bold
		/// measurement rounds to 41 x 14 and returns 51 x 14.
		/// </summary>
		internal Size MeasureString(AppearanceData appearance, Font font, string stringToMeasure)
		{
			Graphics gr = DrawUtility.CreateReferenceGraphics(this.DockWithinContainer);

			Font measureFont;
			bool disposeFont = false;
			if (font != null)
				measureFont = font;
			else if (this.DockWithinContainer == null)
				measureFont = System.Windows.Forms.Control.DefaultFont;
			else
			{
				// The appearance is dereferenced only on this branch, so callers that pass a font,
				// or that run without a container, may pass a null appearance.
				measureFont = appearance.CreateFont(this.MenuFont);
				
				if (measureFont == null)
					measureFont = this.MenuFont;
				else
					disposeFont = true;
			}

			Size measuredSize;


			StringFormat sf = new StringFormat();
			// With Show, an ampersand marks the next character as a mnemonic and is not drawn
			// itself, so "&File" measures like "File".
			sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;

			// 10000 is the layout width, so text wraps only beyond that width.
			measuredSize = Size.Ceiling(gr.MeasureString(stringToMeasure, measureFont, 10000, sf));				
			sf.Dispose();

		
			measuredSize.Width += 3;

			// Bold strings need more space. The amount needed seems somewhat arbitrary, but has been determined to
			// be reasonable by trial and error.
			//
			if (measureFont.Bold)
			{
				measuredSize.Width += 7;
			}
		
			gr.Dispose();

			// Only a font created during this call is disposed. Caller-supplied fonts, the default
			// font and MenuFont are left alone.
			if (disposeFont)
				measureFont.Dispose();

			return measuredSize;
		}

		internal void OnCustomizeDialogMouseDown(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Serves the first active operation in the order tool drag, tool resize, toolbar drag.
		/// Only one operation is handled per call.
		/// </summary>
		internal void OnCustomizeDialogMouseMove(MouseEventArgs e)
		{
			if (null != this.toolBeingDragged)
				this.OnDragToolMove();
			else if (null != this.toolBeingResized)
				this.OnResizeToolMove();
			else if (null != this.toolbarBeingDragged)
				this.OnDragToolbarMove();
		}

		/// <summary>
		/// Uses the same precedence as the move handler and ends whichever operation is active.
		/// </summary>
		internal void OnCustomizeDialogMouseUp(MouseEventArgs e)
		{
			if (null != this.toolBeingDragged)
				this.OnDragToolEnd();
			else if (null != this.toolBeingResized)
				this.OnResizeToolEnd();
			else if (null != this.toolbarBeingDragged)
				this.OnDragToolbarEnd();
		}
		
 
		/// <summary>
		/// Starts a tearaway drag. The active tool is cleared, and the grab offset, capture point
		/// and threshold rectangle are stored with the drag marked pending. Dropdown auto close-up
		/// is suspended until OnDragTearawayEnd resumes it, and ToolbarModified fires with
		/// StartDrag for the tearaway toolbar.
		/// </summary>
		internal void OnDragTearawayBegin(TearawayToolBase tearaway, Point tearawayDragOffset, Rectangle tearawayDragThreshholdRect)
		{	
			// OnDragTearawayEnd restores this saved toolbar when the dropdown is still shown, so
			// it has to be saved before capture is cleared.
			this.holdToolbarWithCapture = this.toolbarWithCapture;
			this.toolbarWithCapture = null;

			this.InternalSetActiveTool(null, true, true);

			this.tearawayDragOffset = tearawayDragOffset;

			this.tearawayBeingDragged = tearaway;
			this.tearawayCapturePoint = Control.MousePosition;
			this.tearawayDragThreshholdRect = tearawayDragThreshholdRect;
			this.tearawayDragIsPending = true;

			DropDownManager.SuspendAutoCloseUp();

			this.FireEvent(ToolbarEventIds.ToolbarModified, new ToolbarModifiedEventArgs(tearaway.TearawayToolbar, ToolbarChangeType.StartDrag));
		}

		
		/// <summary>
		/// While the drag is pending, nothing changes until the mouse leaves the threshold
		/// rectangle. At that point the toolbar is made floating and visible at the mouse position,
		/// the dropdown is hidden, and the dock area reparents the toolbar's contained controls.
		/// After tear-off, the floating window follows the mouse.
		/// </summary>
		internal void OnDragTearawayMove()
		{
            
			if (null == this.tearawayBeingDragged)
				return;

			Point mousePos = System.Windows.Forms.Control.MousePosition;

			// An unchanged mouse position since the capture point leaves nothing to update.
			if (mousePos == this.tearawayCapturePoint)
				return;

	
			if (this.tearawayDragIsPending)
			{
				if (!this.tearawayDragThreshholdRect.Contains(mousePos))
				{
					this.tearawayDragIsPending = false;

					UltraToolbar tearawayToolbar = this.tearawayBeingDragged.TearawayToolbar;

					if (!tearawayToolbar.VisibleResolved ||
						tearawayToolbar.DockedPosition != DockedPosition.Floating)
					{
						tearawayToolbar.SetDockedPosition(DockedPosition.Floating);
					}

					Point screenLocation = mousePos;
					// Subtracting the grab offset keeps the grabbed point under the cursor. For
					// example, a mouse at (300, 200) with offset (10, 5) places the window at
					// (290, 195).
					screenLocation.Offset(-this.tearawayDragOffset.X, -this.tearawayDragOffset.Y);

					this.GetFloatingWindow(tearawayToolbar).Location = screenLocation;

					if (!tearawayToolbar.VisibleResolved)
						tearawayToolbar.Visible = true;

					this.tearawayBeingDragged.MenuAgent.HideDropDown();

					UltraToolbarsDockArea dockArea = this.GetToolbarDockArea(tearawayToolbar);

					if (dockArea != null)
						dockArea.ReparentContainedControls(tearawayToolbar, true);
				}
			}
			else 
			{
				if (this.tearawayBeingDragged.OwnerIsMenu ||
					this.tearawayBeingDragged.OwnerIsToolbar)
				{
					// For a tearaway owned by a menu or toolbar, moving back inside the threshold
					// rectangle hides the toolbar, shows the dropdown again and returns to
					// pending. The next exit from the rectangle then tears the toolbar off again.
					if (this.tearawayDragThreshholdRect.Contains(mousePos))
					{
						UltraToolbar tearawayToolbar = this.tearawayBeingDragged.TearawayToolbar;

						tearawayToolbar.Visible = false;
						this.tearawayBeingDragged.MenuAgent.UnHideDropDown();

						this.tearawayDragIsPending = true;

						return;
					}
				}
				Point screenLocation = mousePos;
				screenLocation.Offset(-this.tearawayDragOffset.X, -this.tearawayDragOffset.Y);

				this.GetFloatingWindow(this.tearawayBeingDragged.TearawayToolbar).Location = screenLocation;
			}

		}
		/// <summary>
		/// Requires a tearaway drag started by OnDragTearawayBegin, because tearawayBeingDragged is
		/// read directly. The method first resumes auto close-up and fires EndDrag. If the dropdown
		/// was hidden (the toolbar was torn off), it closes all popups and drops capture; otherwise
		/// it restores the toolbar that held capture before the drag. A toolbar-owned tearaway has
		/// its owning toolbar save its docked position before the drag reference is cleared.
		/// </summary>
		internal void OnDragTearawayEnd()
		{
			Cursor.Current = Cursors.Default;

			DropDownManager.ResumeAutoCloseUp();

			this.FireEvent(ToolbarEventIds.ToolbarModified, new ToolbarModifiedEventArgs(tearawayBeingDragged.TearawayToolbar, ToolbarChangeType.EndDrag));

			if (this.tearawayBeingDragged.MenuAgent.IsDropDownHidden)
			{
				this.PopupManager.CloseAllPopups();
				this.toolbarWithCapture = null;
				
			}
			else
			{
				this.toolbarWithCapture = this.holdToolbarWithCapture;
			}
			
			if (this.tearawayBeingDragged.OwnerIsToolbar)
				this.tearawayBeingDragged.OwningToolbar.SaveDockedPosition();

			this.tearawayBeingDragged = null;
		}

		/// <summary>
		/// Starts a tool drag during customization and does nothing when no customize dialog is
		/// open. It records the tool and capture point and marks the drag pending, so no move
		/// happens until OnDragToolMove sees the threshold exceeded.
		/// </summary>
		internal void OnDragToolBegin(ToolBase tool)
		{
			if (null == this.customizeDialog)
				return;

			// Capture the mouse
			this.SetCustomizeDialogCapture(true);

			// Notify the customize dialog's UI element
			this.customizeDialog.DragToolStart();

			this.toolBeingDragged = tool;
			this.toolCapturePoint = Control.MousePosition;
			this.toolDragIsPending = true;

			// Setup point info
			this.UpdateToolDragPointInfo(System.Windows.Forms.Control.MousePosition);
		}

		/// <summary>
		/// Refreshes the drag point info on every real move. While the drag is pending, that move
		/// only checks the threshold. Once the drag has started, it opens or closes popups under
		/// the drag point and updates the cursor.
		/// </summary>
		internal void OnDragToolMove()
		{
			if (null == this.toolBeingDragged)
				return;

			Point mousePos = System.Windows.Forms.Control.MousePosition;

			// No movement, no point going further
			if (mousePos == this.toolCapturePoint)
				return;

			// Update point info
			this.UpdateToolDragPointInfo(mousePos);

			// If drag is still pending (threshhold movement not yet exceeded)
			//
			if (this.toolDragIsPending)
			{
				// The box starts 2 pixels before the capture point and is 4 wide and 4 high. For
				// capture (100, 100) it covers x and y from 98 to 101, because Rectangle.Contains
				// excludes the right and bottom edges, so a move to (102, 100) starts the drag.
				int threshhold = 2;
				Rectangle thresholdRect = new Rectangle(this.toolCapturePoint.X - threshhold, this.toolCapturePoint.Y - threshhold, threshhold * 2, threshhold * 2);

				if (!thresholdRect.Contains(mousePos))
				{
					this.toolDragIsPending = false;

		
					this.SetToolDragCursor(mousePos);

					// Once the drag starts, an open dropdown of the dragged tool is closed.
					PopupToolBase popupTool = this.toolBeingDragged.PopupTool;

					if (null != popupTool && popupTool.IsOpen)
						popupTool.CloseDropDown(false);
				}

				return;
			}


			#region Present popup if dragging tool with a logical popup over it

			//
			// If the popup menu is visible and it is the result of a tool that
			// is over another toolbar tool, display it.
			//
			if (null != this.toolBeingDragged && 
				null != this.toolBeingDragged &&
				this.toolBeingDragged.IsVisibleOnMenus)
			{
				// Only a popup menu tool under the drag point is opened. Opening one first closes
				// the other open submenus of its owner, so only one submenu is open at a time.
				PopupMenuTool popupMenu = this.ToolDragPointInfo.VToolUnderDragPoint == null ? null : this.ToolDragPointInfo.VToolUnderDragPoint.Tool as PopupMenuTool;

				if (null != popupMenu && !popupMenu.IsOpen)
				{
					// Reset the other tools so we don't open both at the same time
					//
					if (popupMenu.OwnerIsToolbar)
					{
						if (popupMenu.OwningToolbar.ToolbarType == Infragistics.Win.UltraWinToolbars.ToolbarType.Menu)
							this.CloseAllOpenToolbarSubmenus();
						else
							popupMenu.OwningToolbar.CloseOpenSubmenuTools(null);
					}
					else if (popupMenu.OwnerIsMenu)
						popupMenu.OwningMenu.MenuAgent.CloseOpenSubmenuTools(null, false);

					// Show the pop-up
					//
					IPopupElement element = popupMenu.UIElement as IPopupElement;

					if (popupMenu.OwnerIsToolbar && popupMenu.OwningToolbar != null && popupMenu.OwningToolbar.SettingsResolved.AllowCustomizeResolved)
					{
						if (element != null && popupMenu.OwnerIsToolbar)
						{
							Rectangle popupRect = popupMenu.UIElement.Control.RectangleToScreen(popupMenu.UIElement.Rect);

							// On a customizable toolbar the popup opens only in the middle third
							// of the tool along the toolbar's direction. For example, a horizontal
							// tool 60 wide inflated by -20 keeps a 20-wide center band. Menu-owned
							// popups open without this check.
							if (popupMenu.OwningToolbar != null && popupMenu.OwningToolbar.IsVertical)
								popupRect.Inflate(0, -popupRect.Height / 3);
							else
								popupRect.Inflate(-popupRect.Width / 3, 0);

							if (popupRect.Contains(mousePos))
								element.ShowDropdown(false);
						}
					}
					else if (popupMenu.OwnerIsMenu)
						element.ShowDropdown(false);
				}

				// Close any currently opened popups
				if (null == popupMenu && null != this.ToolDragPointInfo.VToolUnderDragPoint)
				{
					// A non-popup tool under the drag point closes the open submenus of its
					// toolbar or menu.
					if (this.ToolDragPointInfo.VToolUnderDragPoint.OwnerIsToolbar)
					{
						if (this.ToolDragPointInfo.VToolUnderDragPoint.OwningToolbar.ToolbarType == Infragistics.Win.UltraWinToolbars.ToolbarType.Menu)
							this.CloseAllOpenToolbarSubmenus();
						else
							this.ToolDragPointInfo.VToolUnderDragPoint.OwningToolbar.CloseOpenSubmenuTools(null);
					}
					else if (this.ToolDragPointInfo.VToolUnderDragPoint.OwnerIsMenu)
						this.ToolDragPointInfo.VToolUnderDragPoint.OwningMenu.MenuAgent.CloseOpenSubmenuTools(null, false);
				}
			}
			#endregion //Pop Out Popup Tool
			
			this.SetToolDragCursor(mousePos);
		}
		/// <summary>
		/// Applies a finished tool drag: without Ctrl the tool is moved, with Ctrl it is copied.
		/// Dropping on the dragged tool itself, or after a cancel, changes nothing. Afterwards the
		/// drag fields are cleared, dialog capture is released, the dialog ends its drag display
		/// and child elements are marked dirty.
		/// </summary>
		internal void OnDragToolEnd()
		{
			Cursor.Current = Cursors.Default;

			// If there is a valid insertion point
			if (!this.ToolDragPointInfo.IsOverToolBeingDragged && !this.ToolDragPointInfo.DragCancelled)
			{
				bool move = ((Control.ModifierKeys & Keys.Control) != Keys.Control);

				// Remove firstgroup property from current tool if needed
				ToolsCollectionBase sourceCollection = this.toolBeingDragged.IsRootTool ? null : this.toolBeingDragged.ParentCollection;

				// Moving a tool that starts a group hands the group start to the tool after it, so
				// the group break stays in place. Design time uses InstanceProps and run time uses
				// the customized setting.
				if (this.DesignMode && null != this.toolBeingDragged.InstanceProps && this.toolBeingDragged.InstanceProps.IsFirstInGroup && move ||
					!this.DesignMode && this.toolBeingDragged.IsFirstInGroupResolved && move)
				{
					if (this.DesignMode)
						this.toolBeingDragged.InstanceProps.IsFirstInGroup = false;
					else
						this.toolBeingDragged.CustomizedIsFirstInGroup = DefaultableBoolean.False;

					int sourcePos = sourceCollection.IndexOf(this.toolBeingDragged);

					if (sourcePos + 1 < sourceCollection.Count)
					{
						if (this.DesignMode)
							sourceCollection[sourcePos + 1].InstanceProps.IsFirstInGroup = true;
						else
							sourceCollection[sourcePos + 1].CustomizedIsFirstInGroup = DefaultableBoolean.True;
					}
				}

				if (this.toolDragPointInfo.VToolContainingInsertionPoint != null && !this.toolDragPointInfo.IsOverNoDropZone)
				{
					// A drop on the far side of the target puts the tool after it, so the index is
					// one higher, and a target that is not a tool inserts at 0. A popup menu tool
					// is never inserted into its own Tools collection, and a null target
					// collection is skipped.
					bool putAtEnd = this.toolDragPointInfo.DrawInsertionPointAtFarEnd;

					ToolsCollectionBase targetCollection = ToolDragPointInfo.VToolContainingInsertionPoint.ParentCollection;

					int targetPos = ToolDragPointInfo.VToolContainingInsertionPoint.IsTool ?
						targetCollection.IndexOf(this.toolDragPointInfo.VToolContainingInsertionPoint.Tool) : 0;

					if (putAtEnd)
						targetPos++;

		
					// Insert the tool in the new position. We need to do this no matter what since 
					// we don't know that the order has changed or not.
					if ((!(this.ToolBeingDragged is PopupMenuTool) || ((PopupMenuTool)this.ToolBeingDragged).Tools != targetCollection) && targetCollection != null)
					{
						// Source collection is the same as the target collection:
						// Change the index
						//
						if (sourceCollection == targetCollection)
						{
							int sourcePos = sourceCollection.IndexOf(this.toolBeingDragged);

							// Taking the tool out of its old slot shifts later indexes down by
							// one, so a later target is reduced. For example, source 1 with target
							// 4 moves the tool to index 3, while source 4 with target 1 stays at
							// 1.
							int adjustedTargetPos = sourcePos < targetPos ? targetPos - 1 : targetPos;

							// With Ctrl held, a copy is inserted at the unadjusted position, and
							// the index it reports is used from then on.
							if (move)
								sourceCollection.ChangeIndexOf(this.toolBeingDragged, adjustedTargetPos);
							else
								adjustedTargetPos = targetCollection.InternalInsertAt(toolBeingDragged, targetPos, false);

							// If the tool is dropped to the left of the insertion point, set the 
							// firstingroup indicator
							//
							if (this.ToolDragPointInfo.VToolContainingInsertionPoint.IsTool && !this.toolDragPointInfo.DrawInsertionPointAtFarEnd &&
								this.toolDragPointInfo.VToolContainingInsertionPoint.Tool.IsFirstInGroupResolved)
							{
								if (this.DesignMode)
								{
									targetCollection[adjustedTargetPos].InstanceProps.IsFirstInGroup = true;
									this.toolDragPointInfo.VToolContainingInsertionPoint.Tool.InstanceProps.IsFirstInGroup = false;
								}
								else
								{
									targetCollection[adjustedTargetPos].CustomizedIsFirstInGroup = Infragistics.Win.DefaultableBoolean.True;
									this.toolDragPointInfo.VToolContainingInsertionPoint.Tool.CustomizedIsFirstInGroup = Infragistics.Win.DefaultableBoolean.False;
								}
							}

							this.RefreshToolCollectionDropDownContents(sourceCollection);

							// The tool at the final index becomes the one being customized.
							this.ToolBeingCustomized = targetCollection[adjustedTargetPos];
						}
						else
						{
							bool insertedSuccessfully = true;

							// A failed insert into another collection shows the exception message
							// in a warning box and leaves the source collection untouched.
							try
							{
								targetPos = targetCollection.InternalInsertAt(this.toolBeingDragged, targetPos, false);
							}
							catch (Exception ex)
							{
								insertedSuccessfully = false;

								MessageBox.Show(ex.Message, SR.GetString("DragToolErrorTitle"), MessageBoxButtons.OK,MessageBoxIcon.Warning);
							}

							if (insertedSuccessfully)
							{
								// If the tool is dropped to the left of the insertion point, set the 
								// firstingroup indicator
								//
								if (this.ToolDragPointInfo.VToolContainingInsertionPoint.IsTool && 
									!this.toolDragPointInfo.DrawInsertionPointAtFarEnd &&
									this.toolDragPointInfo.VToolContainingInsertionPoint.Tool.IsFirstInGroupResolved)
								{
									if (this.DesignMode)
									{
										targetCollection[targetPos].InstanceProps.IsFirstInGroup = true;
										this.toolDragPointInfo.VToolContainingInsertionPoint.Tool.InstanceProps.IsFirstInGroup = false;
									}
									else
									{
										targetCollection[targetPos].CustomizedIsFirstInGroup = Infragistics.Win.DefaultableBoolean.True;
										this.toolDragPointInfo.VToolContainingInsertionPoint.Tool.CustomizedIsFirstInGroup = Infragistics.Win.DefaultableBoolean.False;
									}
								}

								this.RefreshToolCollectionDropDownContents(targetCollection);

								this.ToolBeingCustomized = targetCollection[targetPos];

								// Removal from the source happens only after a successful insert,
								// only on a move, only for a tool with a source collection, and
								// only when the tool allows multiple instances.
								if (move && 
									sourceCollection != null && 
									this.toolBeingDragged.AllowMultipleInstancesResolved)
								{
									sourceCollection.RemoveHelper(this.toolBeingDragged, false);

									this.RefreshToolCollectionDropDownContents(sourceCollection);
								}
							}


						}
					}
				}
					// Invalid insertion point
					//
				else if (!this.toolDragIsPending && sourceCollection != null)
				{		
					// Reached when there is no insertion point or the point is a no-drop zone, the
					// drag has left the pending state and the tool has a source collection. In
					// that case the tool is removed from that collection.
					sourceCollection.RemoveHelper(this.toolBeingDragged, false);

					this.RefreshToolCollectionDropDownContents(sourceCollection);
				}
			}
			
			this.toolBeingDragged = null;
			this.toolDragPointInfo = null;

			// Release capture
			this.SetCustomizeDialogCapture(false);

			// customizeDialog is dereferenced here, so this method relies on a drag begun by
			// OnDragToolBegin, which returns early when there is no dialog.
			this.customizeDialog.DragToolEnd();

			// Make sure everything is up to date
			//
			this.DirtyChildElements();
		}

		/// <summary>
		/// Starts a toolbar drag, except when the manager is disabled at run time. It drops
		/// capture, activates the form, clears the active tool and records the offset and capture
		/// points. A docked toolbar starts four-way with its drag type pending until
		/// OnDragToolbarMove decides; a floating one is not pending. The position in the dock row
		/// is saved, or -1 when floating.
		/// </summary>
		internal void OnDragToolbarBegin(UltraToolbar toolbar, Point toolbarDragOffset)
		{
			if (!this.Enabled && !this.DesignMode)
				return;

			// Clear the drag snapshots in all of the docked areas so that we can
			// recalculate the new snapshot on the fly. This is prevent certain cases
			// where multiple toolbars were located on the same middle row of the docked
			// area, when the middle row was the second row. The snapshot was persisting 
			// across two or more drags and not updating. The 3rd row number was appearing 
			// in the 2nd row.
			//
			if (this.dockAreas != null)
			{
				for (int j = 0; j < this.dockAreas.Length; j++)
				{
					if (null != this.dockAreas[j])
						this.dockAreas[j].ClearLocationSnaphot();
				}
			}


			this.toolbarWithCapture = null;
			this.ActivateForm();
			this.InternalSetActiveTool(null, true, true);
			this.toolbarDragOffset = toolbarDragOffset;
			this.toolbarBeingDragged = toolbar;
			this.toolbarCapturePoint = Control.MousePosition;
			this.toolbarLastDragPoint = this.toolbarCapturePoint;
			this.originalCapturePoint = this.toolbarCapturePoint;
			this.toolbarDragTypeFourWay = true;
		
			if (toolbar.DockedPosition != DockedPosition.Floating)
				this.toolbarDragTypePending = true;
			else
				this.toolbarDragTypePending = false;

			this.toolbarDragStartDragEventFired = false;

			this.floatingWindowBeingDragged = this.GetFloatingWindow(toolbar);

			// Mouse capture goes to the customize dialog only while customizing.
			if (this.Customizing && null != this.customizeDialog)
				this.SetCustomizeDialogCapture(true);

			if (null != this.floatingWindowBeingDragged)
				this.floatingWindowBeingDragged.OnFloatingToolbarFadeTimer();

			Cursor.Current = Cursors.SizeAll;

			UltraToolbarsDockArea dockArea = this.GetToolbarDockArea(toolbar);

			if (dockArea != null)
				dockArea.ReparentContainedControls(toolbar, true);

			if (toolbar.DockedPosition != DockedPosition.Floating)
				this.holdToolbarTargetPositionInDockRow = toolbar.TargetPositionInDockedRow;
			else 
				this.holdToolbarTargetPositionInDockRow = -1;
		}
	
		/// <summary>
		/// Moves the dragged toolbar into a new row inserted at index 0 and lays out the dock area
		/// again. Every other toolbar's row number goes up by one. Toolbars after the dragged one
		/// in its old row also move left one column, never below 0, so row 2 column 3 becomes row 3
		/// column 2. The old row stays even if it is now empty. Returns whether the toolbar's
		/// docked position matches the area.
		/// </summary>
		private bool CreateNewDockRowAtTopHelper(UltraToolbarsDockArea dockArea)
		{
			DockRow row;

			// Remove the toolbar from wherever it was
			//
			for (int i = 0; i < dockArea.DockRows.Count; i++)
			{
				row = dockArea.DockRows[i] as DockRow;

				bool foundToolbarInRow = false;

				for(int j = 0; j < row.Toolbars.Count; j++)
				{
					UltraToolbar toolbarInRow = row.Toolbars[j] as UltraToolbar;

					if (toolbarInRow == this.toolbarBeingDragged)
					{
						foundToolbarInRow = true;

						continue;
					}

					toolbarInRow.InternalSetDockedRow(toolbarInRow.DockedRow + 1, false);

					if (foundToolbarInRow)
						toolbarInRow.InternalSetDockedColumn(Math.Max(0, toolbarInRow.DockedColumn - 1), false);
				}

				// remove the toolbar
				if (foundToolbarInRow)
					row.Toolbars.Remove(this.toolbarBeingDragged);
			}

			// Create a new row and insert it at position 0
			//
			row = new DockRow(dockArea);
			dockArea.DockRows.Insert(0, row);

			// Add the toolbar back in
			//
			row.Toolbars.Add(this.toolbarBeingDragged);
			this.toolbarBeingDragged.InternalSetDockedRow(0, false);
			this.toolbarBeingDragged.InternalSetDockedColumn(0, false);

			// Reposition
			//			
			dockArea.DirtyChildElements();
			dockArea.Update();

			return this.toolbarBeingDragged.DockedPosition == dockArea.DockedPosition;
		}

		/// <summary>
		/// When the dragged toolbar is alone in row 0 of an area with two or more rows, that row is
		/// removed. Every remaining toolbar's row number drops by one, and the dragged toolbar gets
		/// row 0 at dockedColumn. For example, rows [A] and [B, C]: B and C move to row 0. It
		/// returns false without changes when the dragged toolbar fills its row or the second row
		/// holds a single full-row toolbar.
		/// </summary>
		private bool CheckForEmptyRowAtTopHelper(UltraToolbarsDockArea dockArea, int dockedColumn)
		{
			bool toReturn = false;

			if (dockArea.DockRows.Count < 2)
				return false;

			// Count toolbars in first dockrow
			//
			int toolbarCount = ((DockRow)dockArea.DockRows[0]).Toolbars.Count;

			// If this is the only toolbar in the first toolbar, kill the row
			// and put the toolbar there
			//
			if (toolbarCount == 1 && ((DockRow)dockArea.DockRows[0]).Toolbars[0] == this.toolbarBeingDragged)
			{
				// Don't delete this row if it is the only row or the second row
				// is a fillEntireRow toolbar or if this toolbar is a 
				// fillentirerow toolbar
				//
				if (dockArea.DockRows.Count > 1)
				{
					DockRow secondRow = dockArea.DockRows[1] as DockRow;

					if (secondRow.Toolbars.Count == 1)
					{
						UltraToolbar secondRowToolbar = secondRow.Toolbars[0] as UltraToolbar;

						if (null != secondRowToolbar && secondRowToolbar.SettingsResolved.FillEntireRowResolved)
							return false;
					}
				}

				if (this.toolbarBeingDragged.SettingsResolved.FillEntireRowResolved)
					return false;

				UltraToolbar firstRowFirstToolbar = ((DockRow)dockArea.DockRows[0]).Toolbars[0] as UltraToolbar;

				if (null != firstRowFirstToolbar && firstRowFirstToolbar.SettingsResolved.FillEntireRowResolved)
					return false;

				// kill the row, move everything else up
				//
				for(int i = 1; i < dockArea.DockRows.Count; i++)
				{
					DockRow nthRow = dockArea.DockRows[i] as DockRow;
		
					foreach (UltraToolbar toolbar in nthRow.Toolbars)
					{
						toolbar.InternalSetDockedRow(toolbar.DockedRow - 1, false);
					}
				}

				dockArea.DockRows.RemoveAt(0);
				this.toolbarBeingDragged.InternalSetDockedRow(0, false);
				this.toolbarBeingDragged.InternalSetDockedColumn(dockedColumn, false);

				// Reposition
				//
				
				dockArea.DirtyChildElements();
				dockArea.Update();

				toReturn = this.toolbarBeingDragged.DockedPosition == dockArea.DockedPosition;
			}
			return toReturn;
		}

		/// <summary>
		/// Handles each move of a toolbar drag in stages. It settles the pending drag type, fires
		/// StartDrag once, and picks the target dock area with its row and column. It then
		/// repositions the toolbar and moves its floating window. Last, it fires Docked or Undocked
		/// when the docked position changed. Holding Ctrl sends the toolbar down the floating path.
		/// </summary>
		internal void OnDragToolbarMove()
		{

			if (null != this.toolbarBeingDragged)
			{
				Point dragPoint = Control.MousePosition;

				bool dockStateMayChange;

                // Ctrl on a docked toolbar, or no Ctrl on a floating one, means the dock state may
                // change. In that case even an unchanged mouse position is processed, so pressing
                // or releasing Ctrl takes effect without moving.
                if (((Control.ModifierKeys & Keys.Control) != 0))
					dockStateMayChange = toolbarBeingDragged.DockedPosition != DockedPosition.Floating;
				else
					dockStateMayChange = toolbarBeingDragged.DockedPosition == DockedPosition.Floating;

				if (!dockStateMayChange)
				{
					if (dragPoint == this.toolbarCapturePoint)
						return;

					if (dragPoint == this.toolbarLastDragPoint)
						return;
				}


				this.toolbarLastDragPoint = dragPoint;

				#region Determine toolbarDragTypeFourWay

				if (this.toolbarDragTypePending)
				{
					Size doubleClickSize = System.Windows.Forms.SystemInformation.DoubleClickSize;
					// The box is eight double-click sizes wide and high, centered on the original
					// point. With a 4 x 4 double-click size, the mouse must move about 16 pixels
					// in any direction before the drag type is decided.
					Rectangle thresholdRect = new Rectangle(	this.originalCapturePoint.X - 4 * doubleClickSize.Width, 
																this.originalCapturePoint.Y - 4 * doubleClickSize.Height, 
																8 * doubleClickSize.Width, 
																8 * doubleClickSize.Height);

					if (!thresholdRect.Contains(dragPoint))
					{
						this.toolbarDragTypePending = false;

						bool hasBumpedTools = false;

						// we must NOT be on a docked row by itself
						//
						UltraToolbarsDockArea toolbarsDockArea = this.toolbarBeingDragged.UIElement.Control as UltraToolbarsDockArea;
						if ((null != toolbarsDockArea) && (this.toolbarBeingDragged.DockedRow < toolbarsDockArea.DockRows.Count))
						{
							DockRow row = toolbarsDockArea.DockRows[this.toolbarBeingDragged.DockedRow] as DockRow;
							if (row.Toolbars.Count > 1)
							{
								for(int i = 0; i < row.Toolbars.Count; i++)
								{
									UltraToolbar toolbar = row.Toolbars[i] as UltraToolbar;

									if (null != toolbar && toolbar.ToolsHaveBeenBumped)
									{
										hasBumpedTools = true;
										break;
									}
								}
							}
						}

						// When tools in a shared row have been bumped, a drag that stays within
						// one double-click size plus 1 across the toolbar's direction becomes a
						// one-way drag along the row, with a matching cursor. Otherwise the drag
						// stays four-way.
						if (hasBumpedTools)
						{

							// are we mostly moving in the current orientation?
							if (this.toolbarBeingDragged.IsVertical && 
								Math.Abs(this.originalCapturePoint.X - dragPoint.X) <= doubleClickSize.Width + 1)
							{
								Cursor.Current = Cursors.SizeNS;
								this.toolbarDragTypeFourWay = false;
							}
							else if (!this.toolbarBeingDragged.IsVertical && 
								Math.Abs(this.originalCapturePoint.Y - dragPoint.Y) <= doubleClickSize.Height + 1)
							{
								Cursor.Current = Cursors.SizeWE;
								this.toolbarDragTypeFourWay = false;
							}
						}
					}
				}

				#endregion // Determine toolbarDragTypeFourWay
				#region Fire StartDrag

				if (!this.toolbarDragStartDragEventFired)
				{
					// The box covers X-1 through X, so moving 1 pixel right or down, or 2 pixels
					// left or up, fires StartDrag. The flag keeps it to once per drag.
					Size doubleClickSize = new Size(1, 1);
					Rectangle thresholdRect = new Rectangle(this.originalCapturePoint.X - doubleClickSize.Width, this.originalCapturePoint.Y - doubleClickSize.Height, 2 * doubleClickSize.Width, 2 * doubleClickSize.Height);

	
					if (!thresholdRect.Contains(dragPoint))
					{
						this.FireEvent(ToolbarEventIds.ToolbarModified, new ToolbarModifiedEventArgs(this.toolbarBeingDragged, ToolbarChangeType.StartDrag));
						
						this.toolbarDragStartDragEventFired = true;
					}
				}
				#endregion // Fire StartDrag


				UltraToolbarsDockArea toolbarDockArea;

				#region Determine toolbarDockArea

				// Ctrl gives no dock area, which forces the floating path. A four-way drag takes
				// the area under the mouse, and a one-way drag keeps the toolbar's current area.
				if ((Control.ModifierKeys & Keys.Control) != 0)
				{
					toolbarDockArea = null;
				}
				else if (this.toolbarDragTypeFourWay)
					toolbarDockArea = this.DockAreaFromDragPoint(dragPoint);
				else
					toolbarDockArea = this.GetToolbarDockArea(this.toolbarBeingDragged);
				#endregion // Determine toolbarDockArea

				#region Determine row/col/pos/dof information

				int dockedRow = 0;
				int dockedColumn = 0;
				int targetPositionInDockedRow = 0;
				DockedPosition targetDockedPosition;
				bool canDock = false;
				bool emptyRowCreated = false;

				if (null != toolbarDockArea)
				{
					// Staying in the toolbar's own area always allows docking. A different area
					// ends the pending state and is allowed only by that side's AllowDock setting.
					if (toolbarDockArea.DockedPosition == this.toolbarBeingDragged.DockedPosition)
						canDock = true;
					else
					{
						this.toolbarDragTypePending = false;

						if ((Control.ModifierKeys & Keys.Control) != 0)
							canDock = false;
						else
						{
							switch (toolbarDockArea.DockedPosition)
							{
								case DockedPosition.Left:
									canDock = this.toolbarBeingDragged.SettingsResolved.AllowDockLeftResolved;
									break;
								case DockedPosition.Top:
									canDock = this.toolbarBeingDragged.SettingsResolved.AllowDockTopResolved;
									break;
								case DockedPosition.Right:
									canDock = this.toolbarBeingDragged.SettingsResolved.AllowDockRightResolved;
									break;
								case DockedPosition.Bottom:
									canDock = this.toolbarBeingDragged.SettingsResolved.AllowDockBottomResolved;
									break;
							}
						}
					}
				}
				
				#region toolbarDockArea is not null

				if (null != toolbarDockArea && canDock)
				{
					// Both points are shifted by the grab offset. The client point gives the
					// target position along the row, and the screen point is used for the column
					// lookup.
					Point dragPointClientCoords = toolbarDockArea.PointToClient(dragPoint);
					Point dragPointClientCoordsUnadjusted = dragPoint;

					// offset these points by where the toolbar was grabbed
					//
					dragPointClientCoords.Offset(-this.toolbarDragOffset.X, -this.toolbarDragOffset.Y);
					dragPointClientCoordsUnadjusted.Offset(-this.toolbarDragOffset.X, -this.toolbarDragOffset.Y);
		

					if (this.toolbarDragTypeFourWay)
					{
						dockedRow = toolbarDockArea.DockRowIndexFromDragPoint(dragPoint, this.toolbarBeingDragged, this.toolbarBeingDragged.DockedRow);

						if (dockedRow == -1)
							dockedColumn = 0;
						else
						{
							dockedColumn = toolbarDockArea.DockColumnIndexFromDragPoint(this.toolbarBeingDragged, dragPointClientCoordsUnadjusted, dockedRow, this.toolbarBeingDragged.DockedRow, this.toolbarBeingDragged.DockedColumn);
						}


						if (dockedRow != this.toolbarBeingDragged.DockedRow || dockedColumn != this.toolbarBeingDragged.DockedColumn)
						{
							this.toolbarDragTypePending = false;
							toolbarDockArea.ClearLocationSnaphot();		// allow the hittest snapshot code to run again
						}

						// Row -1 is handled by creating a new row at the top and then using row 0.
						if (dockedRow == -1)
						{
							if (this.CreateNewDockRowAtTopHelper(toolbarDockArea))
								emptyRowCreated = true;

							dockedRow = 0;
						}
							// row 1 is special since if we filled all gaps
							// we might need to remove a whole row
						else if (dockedRow == 1)
                        
						{
							// Landing on row 1 may leave row 0 empty. When the dragged toolbar was
							// alone there, that row is removed and the target becomes row 0.
							if (this.CheckForEmptyRowAtTopHelper(toolbarDockArea, dockedColumn))
							{
								dockedRow = 0;
								emptyRowCreated = true;
							}
						}

					}
					else
					{
						// A one-way drag keeps its row and column and changes only its position
						// along the row.
						dockedRow = this.toolbarBeingDragged.DockedRow;
						dockedColumn = this.toolbarBeingDragged.DockedColumn;
					}

					// set specified changes
					//
					targetDockedPosition = toolbarDockArea.DockedPosition;

					// The position along the row is Y for vertical toolbars and X otherwise. For
					// example, a mouse at client X 250, grabbed 30 pixels in, gives 220.
					targetPositionInDockedRow = this.toolbarBeingDragged.IsVertical ? dragPointClientCoords.Y : dragPointClientCoords.X;
					this.toolbarBeingDragged.TargetPositionInDockedRow = targetPositionInDockedRow;
									
				}

				#endregion // toolbarDockArea is not null
				#region toolbarDockArea is null

				else 
				{
					// A docked toolbar whose settings forbid floating stays where it is for this
					// move.
					if (this.toolbarBeingDragged.DockedPosition != DockedPosition.Floating)
					{
						this.toolbarDragTypePending = false;

						// if these rules don't allow floating, don't convert it to a floating toolbar
						//
						if (!this.toolbarBeingDragged.SettingsResolved.AllowFloatingResolved)
							return;
					}


					targetDockedPosition = DockedPosition.Floating;

					
				}

				#endregion // toolbarDockArea is null
				#endregion // Determine row/col/pos/dof information


				DockedPosition currentDockedPosition = this.toolbarBeingDragged.DockedPosition;


				if (null != this.toolbarBeingDragged && this.toolbarBeingDragged.DockedPosition != DockedPosition.Floating)
				{
					if (this.toolbarBeingDragged.InitialDockPending)
						this.toolbarBeingDragged.InitialDockPending = false;
				}


				// Prevents ringing (i.e. when empty row is created, a row is destroyed because we still
				// think the mouse is next to a docking point)
				//
				if (!emptyRowCreated)
				{
					// Skipped after a row was created or removed, because the helper has already
					// placed the toolbar and laid out the area.
					this.toolbarBeingDragged.Reposition(targetDockedPosition, dockedRow, dockedColumn);

					// At design time, the designer is notified after each repositioning.
					if (this.IsDesignMode)
						this.NotifyDesignEnvironmentOfChange();
				}

				#region Floating Window Offset Handling

				// If we are floating, offset the capture point and the floating window
				//
				if (null != this.toolbarBeingDragged && this.toolbarBeingDragged.DockedPosition == DockedPosition.Floating &&
					null != this.floatingWindowBeingDragged)
				{
																	
					this.floatingWindowBeingDragged.OnFloatingToolbarFadeTimer();

					Point movePoint = this.floatingWindowBeingDragged.Location;
					// The window moves by the mouse delta since the capture point, and the capture
					// point advances by the same delta. For example, a window at (100, 100) with
					// capture (300, 200) and mouse (310, 195) moves to (110, 95), and the capture
					// point becomes (310, 195).
					movePoint.Offset(dragPoint.X - this.toolbarCapturePoint.X, dragPoint.Y - this.toolbarCapturePoint.Y);
					
					this.toolbarCapturePoint.Offset(dragPoint.X - this.toolbarCapturePoint.X, dragPoint.Y - this.toolbarCapturePoint.Y);
					this.floatingWindowBeingDragged.Location = movePoint;
				}

				#endregion // Floating Window Offset Handling

				// The comparison uses the position from before Reposition, so Docked or Undocked
				// fires only on a real change of docked position.
				if (null != this.toolbarBeingDragged && currentDockedPosition != this.toolbarBeingDragged.DockedPosition)
				{
					ToolbarModifiedEventArgs eventArgs;

					if (this.toolbarBeingDragged.DockedPosition == DockedPosition.Floating)
					{
						eventArgs = new ToolbarModifiedEventArgs(this.toolbarBeingDragged, ToolbarChangeType.Undocked);
					}
					else
					{
						eventArgs = new ToolbarModifiedEventArgs(this.toolbarBeingDragged, ToolbarChangeType.Docked);
					}							

					this.FireEvent(ToolbarEventIds.ToolbarModified, eventArgs);
				}
			}




		}
        #endregion Methods
    }

	#endregion // UltraToolbarsManager
}
