/*
 * Holds the toolbar's internal layout, docking and keyboard logic. AdjustToolWidths fits a docked
 * toolbar into an extent by stretching or shrinking spring tools and setting BumpedFromToolbar on
 * tools that don't fit. GetBumpedToolsToolbar then gathers those flagged tools into a popup
 * toolbar, and ShowQuickCustomizeTool reads toolsHaveBeenBumped. Floating layout is computed by
 * ToolbarMetrics: it splits the tools into ToolGroup objects at group starts, and each group
 * appends itself to ToolbarToolRow rows no wider than a limit. Keyboard navigation moves
 * activation along the Tools order or, on a floating toolbar, between those rows; customize-mode
 * snapshots are restored at the end unless an InternalSet method clears them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Security;
using System.Security.Permissions;
using Infragistics.Shared;
using Infragistics.Win;

using Infragistics.Win.Layout;
using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class UltraToolbar
	{
		#region Internal Methods

		/// <summary>
		/// Makes the tools fit into extent pixels. Every call first clears each tool's bump flag
		/// and spring width and records its width. If the toolbar is narrower than extent, the
		/// extra width goes to spring tools, but only when FillEntireRowResolved is set. Otherwise
		/// the excess is removed in three stages: bump tools wider than the whole extent, shrink
		/// spring tools toward their minimum widths, then bump tools in priority order. The main
		/// menu bar stops after the second stage.
		/// </summary>
		internal void AdjustToolWidths( int extent )
		{
			int[] toolWidths;
			int[] minToolWidths;
			ArrayList springTools = null;
			int springToolCount = 0;
			int availableShrink = 0;
			int currentWidth;

			// The finally clears toolsHaveBeenBumped on every exit from this block, the early
			// returns included. The flag is therefore true afterwards only when the priority stage
			// below bumps a tool in this call.
			try
			{
				// Layout is left untouched while customizing; bump flags and spring widths from
				// the previous call stay as they were.
				if ( this.ToolbarsManager.Customizing )
					return;

				if ( this.Tools.Count < 1 )
					return;

				toolWidths = new int[ this.Tools.Count ];
				minToolWidths = new int[ this.Tools.Count ];

				for ( int i = 0; i < this.Tools.Count; i++ )
				{
					ToolBase tool = this.Tools[i];
					// Every call starts from a clean state, so a tool bumped last time is
					// considered again.
					tool.BumpedFromToolbar = false;
					tool.SpringWidth = 0;

					// Hidden tools count as width 0 and never become spring candidates.
					if ( tool.VisibleResolved )
						toolWidths[i] = tool.WidthResolved;
					else
						toolWidths[i] = 0;

					// Every visible spring tool counts toward sharing extra width, but only those
					// wider than their minimum can give width back. Example: width 120 and minimum
					// 50 add 70 to availableShrink.
					if ( toolWidths[i] > 0 && tool.SpringResolved )
					{
						springToolCount++;
						minToolWidths[i] = tool.MinWidthResolved;

						int shrinkable = toolWidths[i] - minToolWidths[i];
						if ( shrinkable > 0 )
						{
							if ( null == springTools )
								springTools = new ArrayList( 5 );

							springTools.Add( tool );
							availableShrink += shrinkable;
						}
					}
				}

				// Width is read after the bump flags and spring widths have been cleared above.
				currentWidth = this.Width;

				if ( currentWidth == extent )
					return;

				if ( currentWidth < extent )
				{
					if ( this.SettingsResolved.FillEntireRowResolved && springToolCount > 0 )
					{
						int extraWidth = extent - currentWidth;
						// Each spring tool gets at most a share of extraWidth / count + 1, and
						// later tools take whatever is left. Example: 10 extra pixels over 3
						// spring tools gives a share of 4, so the tools receive 4, 4 and 2.
						int extraWidthPerTool = Math.Min( extraWidth, extraWidth / springToolCount + 1 );

						for ( int i = 0; i < this.Tools.Count; i++ )
						{
							ToolBase tool = this.Tools[i];
							if ( tool.VisibleResolved && tool.SpringResolved )
							{
								int extraForTool = Math.Min( extraWidthPerTool, extraWidth );
								// SpringWidth becomes the recorded width plus this tool's share.
								tool.SpringWidth = toolWidths[i] + extraForTool;
								extraWidth -= extraForTool;
							}
						}
					}

					return;
				}
			}
			finally
			{
				this.toolsHaveBeenBumped = false;
			}

			// This point is reached only when the toolbar is wider than extent. excessWidth is the
			// number of pixels that must go; for example, Width 400 and extent 300 leave 100.
			int excessWidth = currentWidth - extent;

			// bump the tools that are wider than the available extent
			//
			for ( int i = 0; i < this.Tools.Count; i++ )
			{
				// A tool wider than the whole extent cannot fit on any row, so it is bumped
				// whatever else happens and its full width leaves the excess. This stage does not
				// set toolsHaveBeenBumped.
				if ( toolWidths[i] > extent )
				{
					ToolBase tool = this.Tools[i];
					if ( tool.SpringResolved && tool.SpringWidth > extent )
					{
						tool.BumpedFromToolbar = true;
						excessWidth -= tool.SpringWidth;
					}
					else
					{
						tool.BumpedFromToolbar = true;
						excessWidth -= toolWidths[i];
					}
				}
			}

			// Bumping the oversized tools may already be enough.
			if ( excessWidth <= 0 )
				return;

			// shrink the spring tools down to their minimum widths
			//
			if ( null != springTools )
			{
				// ArrayList.Sort orders the spring tools by ToolBase's own comparison, and that
				// order decides which tools shrink first.
				if ( springTools.Count > 1 )
					springTools.Sort();

				// Shrinking never removes more than the spring tools can give up in total.
				// Example: with an excess of 30 and tools able to give 20 and 15, the first
				// shrinks by 20, the second by 10, and the excess reaches 0.
				int shrinkLeft = Math.Min( availableShrink, excessWidth );
				for ( int i = 0; i < springTools.Count; i++ )
				{
					ToolBase tool = springTools[i] as ToolBase;
					if ( !tool.BumpedFromToolbar )
					{
						// tool.Index is used to index arrays that were filled by position in
						// this.Tools, so the two must agree.
						int shrinkable = toolWidths[tool.Index] - minToolWidths[tool.Index];
						int shrink = Math.Min( shrinkLeft, shrinkable );
						tool.SpringWidth = toolWidths[tool.Index] - shrink;
						shrinkLeft -= shrink;
						excessWidth -= shrink;

						if ( shrinkLeft < 1 )
							break;
					}
				}
			}

			// A main menu bar never bumps tools by priority, so it may stay wider than extent.
			if ( excessWidth < 1 || this.IsMainMenuBar )
				return;

			// bump the tools in priority order until the rest fits
			//
			ArrayList toolsInPriorityOrder = this.Tools.GetToolsInPriorityOrder();
			// Tools are bumped one at a time in the order GetToolsInPriorityOrder returns. Each
			// bump sets toolsHaveBeenBumped, which ShowQuickCustomizeTool reads to keep the button
			// on a docked toolbar even when customizing is not allowed.
			int groupCount = 0;
			for ( int i = 0; i < toolsInPriorityOrder.Count; i++ )
			{
				ToolBase tool = toolsInPriorityOrder[i] as ToolBase;
				if ( tool.VisibleResolved && !tool.BumpedFromToolbar )
				{
					int toolWidth = toolWidths[tool.Index];
					this.toolsHaveBeenBumped = true;
					tool.BumpedFromToolbar = true;
					excessWidth -= toolWidth;

					if ( tool.IsFirstInGroupResolved )
						groupCount++;

					// groupCount counts bumped tools that started a group. Once their separator
					// widths (6 each) exceed the size of the remaining excess, the running
					// subtraction is replaced by a fresh Width minus extent.
					if ( groupCount * VERTICAL_SEPARATOR_WIDTH > Math.Abs( excessWidth ) )
						excessWidth = this.Width - extent;

					if ( excessWidth < 1 )
						return;
				}
			}
		}

		/// <summary>
		/// Cancels drop-downs that are scheduled but not yet open on the quick customize tool, the
		/// system menu and each tool's popup. Only items whose menu agent already exists are
		/// touched.
		/// </summary>
		internal void CancelPendingSubmenuDropDowns()
		{
			if ( null != this.quickCustomizeTool )
				this.quickCustomizeTool.CancelPendingDropDowns();

			if ( this.ShowSystemMenu && null != this.ToolbarsManager.SystemMenu && this.ToolbarsManager.SystemMenu.IsMenuAgentCreated )
				this.ToolbarsManager.SystemMenu.MenuAgent.CancelPendingDropDown();

			foreach ( ToolBase tool in this.Tools )
			{
				if ( null != tool.PopupTool )
				{
					PopupToolBase popupTool = tool.PopupTool;
					if ( popupTool.IsMenuAgentCreated )
						popupTool.MenuAgent.CancelPendingDropDown();
				}
			}
		}

		/// <summary>
		/// Copies only position, floating geometry, flags, key, text and visibility into a new
		/// toolbar. Tools, settings, tag and MDI merge state are not copied.
		/// </summary>
		internal UltraToolbar Clone()
		{
			UltraToolbar toolbar = new UltraToolbar( this.Key );

			toolbar.dockedColumn = this.dockedColumn;
			toolbar.dockedPosition = this.dockedPosition;
			toolbar.dockedRow = this.dockedRow;
			toolbar.floatingLocation = this.floatingLocation;
			toolbar.floatingSize = this.floatingSize;
			toolbar.isMainMenuBar = this.isMainMenuBar;
			toolbar.isStockToolbar = this.isStockToolbar;
			toolbar.Key = base.Key;
			toolbar.showInToolbarList = this.showInToolbarList;
			toolbar.text = this.text;
			toolbar.visible = this.visible;

			// When the manager has an MDI parent manager, the column of a cloned toolbar moves up
			// by 5000, so column 2 becomes 5002. The main menu bar keeps its column.
			if ( !toolbar.isMainMenuBar && null != this.ToolbarsManager && null != this.ToolbarsManager.MdiParentManager )
				toolbar.dockedColumn += 5000;

			return toolbar;
		}

		/// <summary>
		/// Closes every open drop-down of this toolbar except the one belonging to excludeTool;
		/// pass null to close all of them, as the DockedPosition setter does.
		/// </summary>
		internal void CloseOpenSubmenuTools( ToolBase excludeTool )
		{
			if ( null != this.quickCustomizeTool && this.quickCustomizeTool != excludeTool && this.quickCustomizeTool.IsOpen )
				this.quickCustomizeTool.MenuAgent.CloseDropDown( false );

			if ( this.ShowSystemMenu && null != this.ToolbarsManager.SystemMenu && this.ToolbarsManager.SystemMenu != excludeTool && this.ToolbarsManager.SystemMenu.IsOpen )
				this.ToolbarsManager.SystemMenu.MenuAgent.CloseDropDown( false );

			foreach ( ToolBase tool in this.Tools )
			{
				if ( !tool.Equals( excludeTool ) && null != tool.PopupTool )
				{
					PopupToolBase popupTool = tool.PopupTool;
					if ( popupTool.IsMenuAgentCreated )
						popupTool.MenuAgent.CloseDropDown( false );
				}
			}
		}

		/// <summary>
		/// The metrics object lays itself out in its constructor, so each call recomputes the rows
		/// for the given cached size and resize delta.
		/// </summary>
		internal UltraToolbar.ToolbarMetrics GetMetrics( Size cachedSize, Size delta )
		{
			return new UltraToolbar.ToolbarMetrics( this, cachedSize, delta );
		}

		/// <summary>
		/// Returns a popup toolbar holding copies of bumped tools, or null. For Office2000 style or
		/// a floating toolbar, only this toolbar's tools are used, and the result depends on
		/// ToolsHaveBeenBumped from the last AdjustToolWidths. Otherwise every toolbar in the same
		/// dock row contributes, and the popup is kept only if one of them has a visible bumped
		/// tool. Tearaway and popup toolbars never produce one.
		/// </summary>
		internal UltraToolbar GetBumpedToolsToolbar()
		{
			if ( ToolbarStyle.Office2000 == this.ToolbarsManager.Style || DockedPosition.Floating == this.DockedPosition )
			{
				if ( !this.ToolsHaveBeenBumped )
					return null;

				return new UltraToolbar( this, new UltraToolbar[] { this } );
			}

			if ( null != this.tearawayToolOwner || null != this.rootToolbars )
				return null;

			UltraToolbar bumpedToolsToolbar = null;

			try
			{
				UltraToolbar[] pickerRootToolbars = this.GetToolbarPickerRootToolbars();
				if ( null == pickerRootToolbars )
					return null;

				bumpedToolsToolbar = new UltraToolbar( this, pickerRootToolbars );

				if ( bumpedToolsToolbar.Tools.Count > 0 )
					return bumpedToolsToolbar;

				// An empty popup toolbar is disposed rather than returned.
				bumpedToolsToolbar.Dispose();
			}
			catch ( Exception )
			{
				// Failures are swallowed and give null while the toolbar has a manager; without a
				// manager the exception is rethrown.
				if ( null == this.ToolbarsManager )
					throw;
			}

			return null;
		}

		/// <summary>
		/// Lists the toolbars whose bumped tools share one popup: only this one for Office2000
		/// style or when floating, otherwise every toolbar in this toolbar's dock row. Returns null
		/// for tearaway or popup toolbars, when no dock area is found, or when the row lookup
		/// fails.
		/// </summary>
		internal UltraToolbar[] GetToolbarPickerRootToolbars()
		{
			if ( ToolbarStyle.Office2000 == this.ToolbarsManager.Style || DockedPosition.Floating == this.DockedPosition )
				return new UltraToolbar[] { this };

			if ( null != this.tearawayToolOwner || null != this.rootToolbars )
				return null;

			UltraToolbarsDockArea dockArea = this.ToolbarsManager.GetToolbarDockArea( this );
			if ( null == dockArea )
				return null;

			try
			{
				// DockedRow is used as an index into the dock area's rows, and any exception from
				// that lookup is caught below.
				DockRow dockRow = dockArea.DockRows[ this.DockedRow ] as DockRow;
				if ( null == dockRow )
					return null;

				return dockRow.Toolbars.ToArray( typeof( UltraToolbar ) ) as UltraToolbar[];
			}
			catch ( Exception )
			{
				if ( null == this.ToolbarsManager )
					throw;

				return null;
			}
		}

		/// <summary>
		/// Appends matching tools to the caller's list instead of returning a new one. It tests
		/// Visible rather than VisibleResolved, so a toolbar hidden only by an MDI merge still
		/// contributes.
		/// </summary>
		internal void GetToolsThatMatchMnemonic( char charCode, ArrayList toolsForThisMnemonic )
		{
			if ( !this.Visible )
				return;

			foreach ( ToolBase tool in this.Tools )
			{
				if ( tool.IsMnemonic( charCode ) )
					toolsForThisMnemonic.Add( tool );
			}
		}

		/// <summary>
		/// Links each tool instance to the shared properties of its root tool in the manager's
		/// Tools. A tool with no root tool gets one made from a clone of itself. If that fails, or
		/// the key lookup afterwards finds nothing, the instance is removed from this toolbar.
		/// </summary>
		internal void HookupTools()
		{
			if ( null == this.ToolbarsManager )
				return;

			for ( int i = 0; i < this.Tools.Count; i++ )
			{
				ToolBase tool = this.Tools[i];
				ToolBase rootTool = this.ToolbarsManager.GetRootTool( tool );

				if ( null != rootTool )
				{
					tool.InternalSetSharedProps( rootTool.SharedProps );
					continue;
				}

				// add a root tool for the tool if there isn't one
				//
				try
				{
					// Any exception while cloning or adding the root tool is swallowed and falls
					// through to removal.
					ToolBase clonedTool = tool.Clone( true );
					this.ToolbarsManager.Tools.Add( clonedTool );

					rootTool = this.ToolbarsManager.Tools[ tool.Key ];
					if ( null != rootTool )
					{
						tool.InternalSetSharedProps( rootTool.SharedProps );
						continue;
					}
				}
				catch ( Exception )
				{
				}

				// i-- makes the loop revisit this index, which now holds the next tool after
				// RemoveAt.
				this.Tools.RemoveAt( i );
				i--;
			}
		}

		/// <summary>
		/// The parent collection is set first so that ToolbarsManager resolves through it during
		/// the calls below. The deserialization constructor assigns tools and settings directly,
		/// bypassing the lazy getters that subscribe SubObjectPropChangeHandler, so the
		/// subscriptions are added here. Each further call adds another subscription.
		/// </summary>
		internal void Initialize( ToolbarsCollection toolbars )
		{
			this.InternalSetParentCollection( toolbars );

			if ( null != this.tools )
			{
				this.tools.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				this.tools.Initialize( this );
			}

			if ( null != this.toolbarSettings )
			{
				this.toolbarSettings.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				this.toolbarSettings.Initialize( this );
			}
		}

		/// <summary>
		/// Sets the column without repositioning or change notification and drops the column and
		/// target-position snapshots, so OnCustomizeModeEnd keeps this value.
		/// </summary>
		internal void InternalSetDockedColumn( int dockedColumn )
		{
			this.InternalSetDockedColumn( dockedColumn, true );
		}

		/// <summary>
		/// Pass false to keep the snapshots, so that OnCustomizeModeEnd still restores the
		/// pre-customize column.
		/// </summary>
		internal void InternalSetDockedColumn( int dockedColumn, bool clearSnapShotValues )
		{
			this.dockedColumn = dockedColumn;

			if ( clearSnapShotValues )
			{
				this.dockedColumnSnapShot = -1;
				this.targetPositionInDockedRowSnapShot = -1;
			}
		}

		internal void InternalSetDockedRow( int dockedRow )
		{
			this.InternalSetDockedRow( dockedRow, true );
		}

		/// <summary>
		/// Setting the row clears the row, column and target-position snapshots. Setting only the
		/// column leaves the row snapshot in place.
		/// </summary>
		internal void InternalSetDockedRow( int dockedRow, bool clearSnapShotValues )
		{
			this.dockedRow = dockedRow;

			if ( clearSnapShotValues )
			{
				this.dockedRowSnapShot = -1;
				this.dockedColumnSnapShot = -1;
				this.targetPositionInDockedRowSnapShot = -1;
			}
		}

		/// <summary>
		/// Assigns the field directly, with no VerifyCanBeModified check and no change
		/// notification, unlike the public setter; InternalSetFloatingSize below works the same
		/// way.
		/// </summary>
		internal void InternalSetFloatingLocation( Point location )
		{
			this.floatingLocation = location;
		}

		internal void InternalSetFloatingSize( Size size )
		{
			this.floatingSize = size;
		}

		/// <summary>
		/// ToolbarsManager is looked up through this collection before any other route.
		/// </summary>
		internal void InternalSetParentCollection( ToolbarsCollection parentCollection )
		{
			base.PrimaryCollection = parentCollection;
		}

		internal void InternalSetToolbarSettings( ToolbarSettings settings )
		{
			this.toolbarSettings = settings;
		}

		/// <summary>
		/// Binds an MDI merge toolbar to the toolbar it mirrors. Passing null destroys the floating
		/// window first, even when nothing was bound. The manager's ChildToolbarPropChangeHandler
		/// moves from the old underlying toolbar to the new one, so only the current one forwards
		/// changes. A merge toolbar that loses its underlying toolbar is marked hidden by the
		/// merge.
		/// </summary>
		internal void InternalSetUnderlyingToolbar( UltraToolbar underlyingToolbar )
		{
			if ( null == underlyingToolbar )
				this.ToolbarsManager.DestroyFloatingWindowForToolbar( this );

			if ( this.underlyingToolbar == underlyingToolbar )
				return;

			if ( null != this.underlyingToolbar )
				this.underlyingToolbar.SubObjectPropChanged -= this.ToolbarsManager.ChildToolbarPropChangeHandler;

			this.underlyingToolbar = underlyingToolbar;

			if ( null != this.underlyingToolbar )
				this.underlyingToolbar.SubObjectPropChanged += this.ToolbarsManager.ChildToolbarPropChangeHandler;
			else if ( this.isMdiMergeToolbar )
				this.isHiddenByMdiMerge = true;
		}

		/// <summary>
		/// Applies a visibility change. The main menu bar cannot be shown or hidden once the
		/// manager is initialized; the check runs before the field changes, so a throw leaves the
		/// toolbar as it was.
		/// </summary>
		internal void InternalSetVisible( bool newVisibleValue, bool bypassDockUpdateForMergedToolbars )
		{
			if ( newVisibleValue == this.visible )
				return;

			if ( null != this.ToolbarsManager && this.ToolbarsManager.Initialized && this.IsMainMenuBar )
				throw new InvalidOperationException( SR.GetString( "LE_V2_Exception_55" ) );

			this.visible = newVisibleValue;

			if ( null != this.ToolbarsManager && this.ToolbarsManager.Initialized )
			{
				// With bypassDockUpdateForMergedToolbars true, as the Visible setter passes it,
				// MDI merge toolbars and toolbars hidden by a merge keep their dock area
				// membership. With false, the dock area is always updated from VisibleResolved.
				if ( !bypassDockUpdateForMergedToolbars || ( !this.IsMdiMergeToolbar && !this.IsHiddenByMdiMerge ) )
				{
					if ( this.VisibleResolved )
						this.ToolbarsManager.AddToolbarToDockArea( this );
					else
						this.ToolbarsManager.RemoveToolbarFromDockArea( this );
				}

				// ToolbarModified (Opened or Closed) fires only for toolbars not hidden by an MDI
				// merge, while the property change below is always sent.
				if ( !this.IsHiddenByMdiMerge )
				{
					ToolbarModifiedEventArgs e;

					if ( this.visible )
						e = new ToolbarModifiedEventArgs( this, ToolbarChangeType.Opened );
					else
						e = new ToolbarModifiedEventArgs( this, ToolbarChangeType.Closed );

					this.ToolbarsManager.FireEvent( ToolbarEventIds.ToolbarModified, e );
				}
			}

			this.NotifyPropChange( PropertyIds.Visible );
		}

		/// <summary>
		/// Takes snapshots of the docked row, column and target position when customize mode
		/// starts.
		/// </summary>
		internal void OnCustomizeModeBegin()
		{
			this.dockedColumnSnapShot = this.dockedColumn;
			this.dockedRowSnapShot = this.dockedRow;
			this.targetPositionInDockedRowSnapShot = this.targetPositionInDockedRow;
		}

		/// <summary>
		/// Restores each snapshot that is still set and then clears all three. Example: with a row
		/// snapshot of 2, a move through InternalSetDockedRow(4) clears the snapshot, so row 4
		/// stays. InternalSetDockedRow(4, false) keeps the snapshot, and the row goes back to 2.
		/// </summary>
		internal void OnCustomizeModeEnd()
		{
			if ( -1 != this.dockedRowSnapShot )
				this.dockedRow = this.dockedRowSnapShot;

			if ( -1 != this.dockedColumnSnapShot )
				this.dockedColumn = this.dockedColumnSnapShot;

			if ( -1 != this.targetPositionInDockedRowSnapShot )
				this.targetPositionInDockedRow = this.targetPositionInDockedRowSnapShot;

			this.dockedRowSnapShot = -1;
			this.dockedColumnSnapShot = -1;
			this.targetPositionInDockedRowSnapShot = -1;
		}

		/// <summary>
		/// Moves keyboard focus inside this toolbar and returns whether the key was handled. A
		/// focused tool owned by a different toolbar is refused. On a horizontal toolbar, left and
		/// right follow the tool order, while up and down open a popup or editor or move between
		/// floating rows. On a toolbar docked left or right the two axes swap.
		/// </summary>
		internal bool ProcessNavigationKey( ToolBase toolWithFocus, Keys keyCode )
		{
			if ( null != toolWithFocus && toolWithFocus.Owner != this )
				return false;

			Keys originalKeyCode = keyCode;

			// tab moves to the next tool, shift+tab to the previous one
			//
			if ( Keys.Tab == keyCode )
			{
				// Tab becomes Right and Shift+Tab becomes Left. originalKeyCode keeps the Tab so
				// that an editor tool reached by Tab enters edit mode below.
				if ( Keys.Shift == ( Control.ModifierKeys & Keys.Shift ) )
					keyCode = Keys.Left;
				else
					keyCode = Keys.Right;
			}

			ToolBase toolToFocus = null;

			switch ( keyCode )
			{
				case Keys.Enter:
					// Enter goes to the focused tool only when it is enabled; otherwise the method
					// falls through and returns false.
					if ( null != toolWithFocus && toolWithFocus.EnabledResolved )
						return toolWithFocus.OnEnterKeyPressed();
					break;

				case Keys.Left:
				case Keys.Right:
				{
					if ( this.IsVertical )
					{
						if ( null != toolWithFocus && null != toolWithFocus.PopupTool )
							return this.OpenPopupViaKey( toolWithFocus.PopupTool );

						// ActivateToolAboveOrBelowViaKey acts only on floating toolbars, so in
						// this vertical branch it always returns false.
						return this.ActivateToolAboveOrBelowViaKey( toolWithFocus, Keys.Right == keyCode );
					}

					bool toolActivated = this.ActivateToolLeftOrRightViaKey( toolWithFocus, Keys.Left == keyCode );

					// When Tab moved activation to a different tool that has an editor, that tool
					// goes straight into edit mode.
					if ( toolActivated && Keys.Tab == originalKeyCode
						&& null != this.ToolbarsManager.ActiveTool
						&& this.ToolbarsManager.ActiveTool != toolWithFocus
						&& null != this.ToolbarsManager.ActiveTool.Editor )
						this.ToolbarsManager.ActiveTool.EnterEditMode();

					return toolActivated;
				}

				case Keys.Up:
				case Keys.Down:
				{
					if ( this.IsVertical )
					{
						// On a vertical toolbar, up and down step through the Tools order the way
						// left and right do on a horizontal one.
						if ( Keys.Up == keyCode )
							toolToFocus = this.Tools.GetPreviousTool( toolWithFocus, true, true, false, true );
						else
							toolToFocus = this.Tools.GetNextTool( toolWithFocus, true, true, false, true );
					}
					else
					{
						if ( null != toolWithFocus && null != toolWithFocus.PopupTool )
							return this.OpenPopupViaKey( toolWithFocus.PopupTool );

						if ( null != toolWithFocus && null != toolWithFocus.Editor )
						{
							// An editor tool enters edit mode on its embeddable element and drops
							// its list down when the editor supports it. The key counts as handled
							// even if edit mode did not start.
							UIElement element = toolWithFocus.UIElement;

							if ( null != element )
								element = element.GetDescendant( typeof( EmbeddableUIElementBase ) );

							if ( null != element )
							{
								toolWithFocus.Editor.EnterEditMode( element as EmbeddableUIElementBase );

								if ( toolWithFocus.Editor.IsInEditMode && toolWithFocus.Editor.SupportsDropDown )
									toolWithFocus.Editor.DropDown();

								return true;
							}
						}

						return this.ActivateToolAboveOrBelowViaKey( toolWithFocus, Keys.Up == keyCode );
					}
					break;
				}
			}

			// Only the vertical Up/Down branch sets toolToFocus; every other path has already
			// returned or leaves it null, which gives false.
			return null != toolToFocus && this.ActivateToolViaKey( toolWithFocus, toolToFocus );
		}

		/// <summary>
		/// Dirties the child elements of whichever floating window or dock area shows this toolbar.
		/// </summary>
		internal void RefreshDockAreaContents()
		{
			if ( DockedPosition.Floating == this.dockedPosition )
			{
				FloatingToolbarWindowBase floatingWindow = this.ToolbarsManager.GetFloatingWindow( this );
				if ( null != floatingWindow )
					floatingWindow.DirtyChildElements();
			}
			else
			{
				UltraToolbarsDockArea dockArea = this.ToolbarsManager.GetToolbarDockArea( this );
				if ( null != dockArea )
					dockArea.DirtyChildElements();
			}
		}

		/// <summary>
		/// Clears the same bump and spring state that AdjustToolWidths resets, without recomputing
		/// any widths.
		/// </summary>
		internal void ResetToolDockedSettings()
		{
			this.toolsHaveBeenBumped = false;

			for ( int i = 0; i < this.Tools.Count; i++ )
			{
				ToolBase tool = this.Tools[i];
				tool.BumpedFromToolbar = false;
				tool.SpringWidth = 0;
			}
		}

		/// <summary>
		/// Docks the toolbar back at the position, row and column recorded by SaveDockedPosition.
		/// Does nothing if none was recorded, since positionWhenLastDocked starts as Floating.
		/// </summary>
		internal void RestoreLastDockedPosition()
		{
			if ( DockedPosition.Floating != this.positionWhenLastDocked )
				this.Reposition( this.positionWhenLastDocked, this.dockedRowWhenLastDocked, this.dockedColumnWhenLastDocked );
		}

		/// <summary>
		/// Records the current dock spot only while docked, so floating never overwrites the last
		/// docked position.
		/// </summary>
		internal void SaveDockedPosition()
		{
			if ( DockedPosition.Floating != this.dockedPosition )
			{
				this.positionWhenLastDocked = this.dockedPosition;
				this.dockedRowWhenLastDocked = this.dockedRow;
				this.dockedColumnWhenLastDocked = this.dockedColumn;
			}
		}

		/// <summary>
		/// The enum is validated before anything changes. The toolbar leaves the manager's dock
		/// area while the old position still holds and is added back after the field changes, so it
		/// moves from the old area to the new one. Both steps run even when the value is unchanged,
		/// but the change notification is sent only when it differs.
		/// </summary>
		internal void SetDockedPosition( DockedPosition newDockedPosition )
		{
			bool positionChanged = newDockedPosition != this.dockedPosition;

			if ( !Enum.IsDefined( typeof( DockedPosition ), newDockedPosition ) )
				throw new InvalidEnumArgumentException( SR.GetString( "LE_V2_Exception_56" ) );

			if ( null != this.ToolbarsManager )
				this.ToolbarsManager.RemoveToolbarFromDockArea( this );

			this.dockedPosition = newDockedPosition;

			if ( null != this.ToolbarsManager )
				this.ToolbarsManager.AddToolbarToDockArea( this );

			if ( positionChanged )
				this.NotifyPropChange( PropertyIds.DockedPosition );
		}

		/// <summary>
		/// Toolbars marked Inherited cannot be changed while the manager is in design mode; the
		/// public setters in this class call this check before changing state.
		/// </summary>
		internal void VerifyCanBeModified()
		{
			if ( this.inherited && null != this.ToolbarsManager && this.ToolbarsManager.IsDesignMode )
				throw new NotSupportedException( SR.GetString( "LE_V2_Exception_113" ) );
		}

		#endregion // Internal Methods

		#region Private Methods

		/// <summary>
		/// Moves activation to the tool in the row above or below on a floating toolbar; docked
		/// toolbars return false. Metrics are built from FloatingSize with no delta, and a
		/// single-row layout has nothing to move to.
		/// </summary>
		private bool ActivateToolAboveOrBelowViaKey( ToolBase toolWithFocus, bool above )
		{
			if ( DockedPosition.Floating != this.DockedPosition )
				return false;

			ToolBase toolToFocus = null;
			UltraToolbar.ToolbarMetrics metrics = this.GetMetrics( this.FloatingSize, Size.Empty );

			if ( null != metrics && metrics.GetToolRows().Length > 1 )
			{
				if ( above )
					toolToFocus = metrics.GetToolAbove( toolWithFocus, true, false );
				else
					toolToFocus = metrics.GetToolBelow( toolWithFocus, true, false );

				// At the top or bottom edge, a popup of bumped tools hands activation to the first
				// item of an open quick customize menu on one of its root toolbars, clearing the
				// active tool first. Otherwise the search restarts from the opposite edge.
				if ( null == toolToFocus )
				{
					// move into the open quick customize menu of a root toolbar
					//
					if ( null != this.rootToolbars )
					{
						foreach ( UltraToolbar rootToolbar in this.rootToolbars )
						{
							if ( rootToolbar.QuickCustomizeTool.IsOpen )
							{
								if ( rootToolbar.QuickCustomizeTool.MenuAgent.MenuItems.Count > 0 )
								{
									this.ToolbarsManager.InternalSetActiveTool( (ToolBase)null, false, true );
									rootToolbar.QuickCustomizeTool.MenuAgent.MenuItems[0].Activate();
								}

								return true;
							}
						}
					}

					if ( above )
						toolToFocus = metrics.GetToolAbove( null, true, false );
					else
						toolToFocus = metrics.GetToolBelow( null, true, false );
				}
			}

			if ( null != toolToFocus )
				return this.ActivateToolViaKey( toolWithFocus, toolToFocus );

			return false;
		}

		/// <summary>
		/// Uses the same edge handling as the row version, but along the Tools order. Past the
		/// first or last selectable tool it moves into an open quick customize menu of a root
		/// toolbar, or wraps to the other end.
		/// </summary>
		private bool ActivateToolLeftOrRightViaKey( ToolBase toolWithFocus, bool left )
		{
			ToolBase toolToFocus = null;

			if ( left )
				toolToFocus = this.Tools.GetPreviousTool( toolWithFocus, true, true, false, false );
			else
				toolToFocus = this.Tools.GetNextTool( toolWithFocus, true, true, false, false );

			if ( null == toolToFocus )
			{
				// move into the open quick customize menu of a root toolbar
				//
				if ( null != this.rootToolbars )
				{
					foreach ( UltraToolbar rootToolbar in this.rootToolbars )
					{
						if ( rootToolbar.QuickCustomizeTool.IsOpen )
						{
							if ( rootToolbar.QuickCustomizeTool.MenuAgent.MenuItems.Count > 0 )
							{
								this.ToolbarsManager.InternalSetActiveTool( (ToolBase)null, false, true );
								rootToolbar.QuickCustomizeTool.MenuAgent.MenuItems[0].Activate();
							}

							return true;
						}
					}
				}

				if ( left )
					toolToFocus = this.Tools.GetPreviousTool( null, true, true, false, false );
				else
					toolToFocus = this.Tools.GetNextTool( null, true, true, false, false );
			}

			if ( null != toolToFocus )
				return this.ActivateToolViaKey( toolWithFocus, toolToFocus );

			return false;
		}

		/// <summary>
		/// Activates toolToFocus and returns true, or returns false when there is no new tool.
		/// Toolbar capture release and menu animation are switched off during the switch, and the
		/// finally sets both back to true whatever they were before.
		/// </summary>
		private bool ActivateToolViaKey( ToolBase toolWithFocus, ToolBase toolToFocus )
		{
			if ( null == toolToFocus || toolToFocus == toolWithFocus )
				return false;

			this.ToolbarsManager.AllowToolbarCaptureRelease = false;
			this.ToolbarsManager.MenuAnimationEnabled = false;

			try
			{
				PopupToolBase popupTool = null;

				if ( null != toolWithFocus )
					popupTool = toolWithFocus.PopupTool;

				// The focused tool's open drop-down is closed before activation moves.
				if ( null != popupTool && popupTool.IsOpen )
					popupTool.CloseDropDown();

				this.ToolbarsManager.InternalSetActiveTool( toolToFocus, true, true );

				// In auto drop-down mode, while this toolbar holds capture, the newly active
				// tool's popup opens too, and Update paints it immediately.
				if ( this.AutoDropDownMode && toolToFocus.IsActiveTool 
					&& this == this.ToolbarsManager.ToolbarWithCapture
					&& null != toolToFocus.PopupTool )
				{
					toolToFocus.PopupTool.DropDown();

					if ( toolToFocus.PopupTool.IsOpen )
						toolToFocus.PopupTool.MenuAgent.PopupControl.Update();
				}
			}
			finally
			{
				this.ToolbarsManager.AllowToolbarCaptureRelease = true;
				this.ToolbarsManager.MenuAnimationEnabled = true;
			}

			return true;
		}

		/// <summary>
		/// Opens a popup from the keyboard, returning false if it was already open or did not open.
		/// For popups other than menus, the popup's form is activated and any contained control
		/// gets focus.
		/// </summary>
		private bool OpenPopupViaKey( PopupToolBase popupTool )
		{
			if ( null == popupTool || popupTool.IsOpen )
				return false;

			popupTool.DropDown();

			if ( !popupTool.IsOpen )
				return false;

			if ( !( popupTool.UnderlyingTool is PopupMenuTool ) )
			{
				try
				{
					UIPermission permission = null;

					// The UIPermission is asserted only when DisposableObject.HasSamePublicKey
					// accepts the popup's type. A SecurityException from activation or focus is
					// swallowed, and the popup still counts as opened.
					if ( DisposableObject.HasSamePublicKey( popupTool.GetType() ) )
					{
						permission = new UIPermission( UIPermissionWindow.AllWindows );
						permission.Assert();
					}

					popupTool.MenuAgent.PopupControl.FindForm().Activate();

					if ( popupTool.IsControlContainer && null != popupTool.Control )
						popupTool.Control.Focus();
				}
				catch ( SecurityException )
				{
				}
			}

			return true;
		}

		#endregion // Private Methods

		#region IToolsCollectionOwner Members

		/// <summary>
		/// Tool keys may repeat in this toolbar's collection but may not be empty, and tools added
		/// to it are cloned.
		/// </summary>
		bool IToolsCollectionOwner.AllowDuplicateKeysInCollection( ToolsCollectionBase toolsCollection )
		{
			return true;
		}

		bool IToolsCollectionOwner.AllowEmptyKeysInCollection( ToolsCollectionBase toolsCollection )
		{
			return false;
		}

		bool IToolsCollectionOwner.CloneToolsWhenAddedToCollection( ToolsCollectionBase toolsCollection )
		{
			return true;
		}

		/// <summary>
		/// Tearaway toolbars and popups of bumped tools have a read-only tool collection.
		/// </summary>
		bool IToolsCollectionOwner.CollectionIsReadOnly( ToolsCollectionBase toolsCollection )
		{
			return null != this.tearawayToolOwner || null != this.rootToolbars;
		}

		UltraToolbarsManager IToolsCollectionOwner.ToolbarsManager
		{
			get
			{
				return this.ToolbarsManager;
			}
		}

		object IToolsCollectionOwner.Object
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// A control container tool whose control no instance hosts yet is given this instance as
		/// host in this toolbar's dock area. Nothing happens without a manager or a dock area.
		/// </summary>
		void IToolsCollectionOwner.OnToolAddedToCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
			if ( null == this.ToolbarsManager )
				return;

			ControlContainerTool controlContainerTool = tool.UnderlyingTool as ControlContainerTool;

			if ( null != controlContainerTool && null == controlContainerTool.ToolWithContainedControl )
			{
				UltraToolbarsDockArea dockArea = this.ToolbarsManager.GetToolbarDockArea( this );
				if ( null != dockArea )
					tool.SetToolWithContainedControl( true, dockArea );
			}
		}

		/// <summary>
		/// Releases the contained control only when this instance is the one hosting it.
		/// </summary>
		void IToolsCollectionOwner.OnToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
			ControlContainerTool controlContainerTool = tool.UnderlyingTool as ControlContainerTool;

			if ( null != controlContainerTool && controlContainerTool.ToolWithContainedControl == tool )
				tool.SetToolWithContainedControl( false, null );
		}

		/// <summary>
		/// IsSubclassOf excludes ToolBase itself, so only derived tool types are accepted.
		/// </summary>
		bool IToolsCollectionOwner.CanAddType( Type type, ToolsCollectionBase toolsCollection )
		{
			return type.IsSubclassOf( typeof( ToolBase ) );
		}

		#endregion // IToolsCollectionOwner Members

		#region Others

		#region ToolbarDockPositionComparer class

		/// <summary>
		/// Orders toolbars by docked position enum value, then row, then column; for the same
		/// position, row 1 column 3 sorts before row 2 column 0. Both arguments must be
		/// UltraToolbar instances.
		/// </summary>
		internal class ToolbarDockPositionComparer : System.Collections.IComparer
		{
			#region Compare

			public int Compare( Object x, Object y )
			{
				UltraToolbar arg1 = x as UltraToolbar;
				UltraToolbar arg2 = y as UltraToolbar;

				if ( arg1.DockedPosition < arg2.DockedPosition ) { return -1; }
				if ( arg1.DockedPosition > arg2.DockedPosition ) { return 1; }
				if ( arg1.DockedRow < arg2.DockedRow ) { return -1; }
				if ( arg1.DockedRow > arg2.DockedRow ) { return 1; }
				if ( arg1.DockedColumn < arg2.DockedColumn ) { return -1; }
				if ( arg1.DockedColumn > arg2.DockedColumn ) { return 1; }
				return 0;
			}

			#endregion Compare

		}

		#endregion // ToolbarDockPositionComparer class

		#region ToolbarMetrics class

		/// <summary>
		/// Row layout of a toolbar's tools for a width limit. Each ToolGroup appends its tools to
		/// the last ToolbarToolRow and starts new rows as needed, and Size totals the rows with
		/// padding and borders.
		/// </summary>
		internal sealed class ToolbarMetrics
		{
			private UltraToolbar toolbar = null;
			private ArrayList toolRows = null;

			internal ToolbarMetrics( UltraToolbar toolbar, Size cachedSize, Size delta )
			{
				this.toolbar = toolbar;
				this.toolRows = new ArrayList( 10 );

				this.CalculateFloatingMetrics( cachedSize, delta );
			}

			internal void CalculateFloatingMetrics( Size cachedSize, Size delta )
			{
				Size availableSize;

				// An empty cachedSize means there is no size yet, so the limit is the virtual
				// screen less 6 pixels across and 6 plus the caption height down. Otherwise the
				// cached size plus the drag delta is used, capped by the same screen limits.
				if ( Size.Empty == cachedSize )
				{
					availableSize = SystemInformation.VirtualScreen.Size;
					availableSize.Width -= 6;

					if ( null != this.Toolbar && null != this.Toolbar.ToolbarsManager )
						availableSize.Height -= 6 + this.Toolbar.ToolbarsManager.FloatingToolbarCaptionHeight;
					else
						availableSize.Height -= 6 + SystemInformation.ToolWindowCaptionHeight;
				}
				else
				{
					availableSize = cachedSize;
					availableSize.Width = Math.Min( availableSize.Width + delta.Width, SystemInformation.VirtualScreen.Size.Width - 6 );

					if ( null != this.Toolbar && null != this.Toolbar.ToolbarsManager )
						availableSize.Height = Math.Min( availableSize.Height + delta.Height, SystemInformation.VirtualScreen.Size.Height - ( this.Toolbar.ToolbarsManager.FloatingToolbarCaptionHeight + 6 ) );
					else
						availableSize.Height = Math.Min( availableSize.Height + delta.Height, SystemInformation.VirtualScreen.Size.Height - ( SystemInformation.ToolWindowCaptionHeight + 6 ) );
				}

				// count the tool groups
				//
				int groupCount = 0;
				// A group starts at the first visible tool and at each visible tool marked first
				// in group. Example: visible A and B, visible C (first in group) and hidden D
				// (first in group) make 2 groups.
				bool hasVisibleTool = false;

				for ( int i = 0; i < this.toolbar.Tools.Count; i++ )
				{
					ToolBase tool = this.toolbar.Tools[i];
					if ( tool.VisibleResolved && ( tool.IsFirstInGroupResolved || !hasVisibleTool ) )
					{
						groupCount++;
						hasVisibleTool = true;
					}
				}

				// With no visible tools, the toolbar still needs one group if it shows the quick
				// customize, close or system menu tool; otherwise there are no rows at all.
				if ( 0 == groupCount )
				{
					if ( this.Toolbar.QuickCustomizeToolWidth > 0 || null != this.Toolbar.CloseWindowTool || this.Toolbar.SystemMenuToolSize.Width > 0 )
					{
						groupCount = 1;
					}
					else
					{
						this.toolRows.Clear();
						return;
					}
				}

				UltraToolbar.ToolGroup[] toolGroups = new UltraToolbar.ToolGroup[ groupCount ];
				int groupIndex = 0;
				int narrowestToolWidth = 0;
				int widestToolWidth = 0;
				int shortestToolHeight = 0;
				int tallestToolHeight = 0;

				if ( !hasVisibleTool )
				{
					// A group built with a null first tool holds only those extra tools.
					toolGroups[0] = new UltraToolbar.ToolGroup( this, null );
					narrowestToolWidth = toolGroups[0].NarrowestToolWidth;
					shortestToolHeight = toolGroups[0].ShortestToolHeight;
					widestToolWidth = toolGroups[0].WidestToolWidth;
					tallestToolHeight = toolGroups[0].TallestToolHeight;
				}
				else
				{
					hasVisibleTool = false;

					for ( int i = 0; i < this.toolbar.Tools.Count; i++ )
					{
						ToolBase tool = this.toolbar.Tools[i];
						if ( tool.VisibleResolved && ( tool.IsFirstInGroupResolved || !hasVisibleTool ) )
						{
							hasVisibleTool = true;

							UltraToolbar.ToolGroup group = new UltraToolbar.ToolGroup( this, tool );
							toolGroups[groupIndex] = group;

							// Zero is treated as unset when combining the groups' ranges, so the
							// first group's values are taken as they are.
							if ( 0 == narrowestToolWidth )
								narrowestToolWidth = group.NarrowestToolWidth;
							else
								narrowestToolWidth = Math.Min( narrowestToolWidth, group.NarrowestToolWidth );

							if ( 0 == shortestToolHeight )
								shortestToolHeight = group.ShortestToolHeight;
							else
								shortestToolHeight = Math.Min( shortestToolHeight, group.ShortestToolHeight );

							if ( 0 == widestToolWidth )
								widestToolWidth = group.WidestToolWidth;
							else
								widestToolWidth = Math.Max( widestToolWidth, group.WidestToolWidth );

							if ( 0 == tallestToolHeight )
								tallestToolHeight = group.TallestToolHeight;
							else
								tallestToolHeight = Math.Max( tallestToolHeight, group.TallestToolHeight );

							groupIndex++;
						}
					}
				}

				int maxWidth = availableSize.Width;
				// The first layout uses the available width, but never less than the widest tool.
				this.CalculateFloatingMetricsHelper( toolGroups, Math.Max( widestToolWidth, maxWidth ) );

				if ( 0 != delta.Height )
				{
					// growing taller: make the rows narrower
					//
					if ( delta.Height > 0 )
					{
						// Dragging taller narrows the limit one narrowest-tool width at a time,
						// laying out again at each step. It stops when the height comes within
						// half the shortest tool of the available height, or when the limit
						// reaches the widest tool. Example: limit 300, narrowest 20 and widest 60
						// tries 280, 260 and so on, down to 60 at most.
						while ( maxWidth > widestToolWidth 
							&& this.Size.Height < availableSize.Height - shortestToolHeight / 2 )
						{
							maxWidth = Math.Max( widestToolWidth, maxWidth - narrowestToolWidth );
							this.CalculateFloatingMetricsHelper( toolGroups, maxWidth );
						}
					}

					// growing shorter: make the rows wider
					//
					if ( delta.Height < 0 )
					{
						// Dragging shorter widens the limit the same way. It stops when one row is
						// left, when the height falls below the available height plus half the
						// shortest tool, or when the screen width minus 6 is reached.
						while ( this.toolRows.Count > 1 
							&& this.Size.Height >= availableSize.Height + shortestToolHeight / 2 )
						{
							maxWidth = Math.Min( SystemInformation.VirtualScreen.Width - 6, maxWidth + narrowestToolWidth );
							this.CalculateFloatingMetricsHelper( toolGroups, maxWidth );

							if ( maxWidth >= SystemInformation.VirtualScreen.Width - 6 )
								break;
						}
					}
				}

				// If the measured toolbar is wider than the last limit, the groups are laid out
				// once more with that width plus one as the limit.
				Size size = this.Size;
				if ( size.Width > maxWidth )
					this.CalculateFloatingMetricsHelper( toolGroups, size.Width + 1 );
			}

			/// <summary>
			/// Each layout starts with no rows; the groups are laid out in order, each continuing
			/// the last row.
			/// </summary>
			private void CalculateFloatingMetricsHelper( UltraToolbar.ToolGroup[] toolGroups, int maxWidth )
			{
				this.toolRows.Clear();

				for ( int i = 0; i < toolGroups.Length; i++ )
					toolGroups[i].CalculateMetrics( maxWidth );
			}

			/// <summary>
			/// Finds the tool in the nearest row above startAtTool at the same horizontal offset.
			/// Rows are scanned bottom-up: rows before the one holding startAtTool are skipped, and
			/// rows with no selectable tool are passed over. With a null start, the scan begins at
			/// offset 0 in the bottom row. wrapAround retries from the bottom once.
			/// </summary>
			internal ToolBase GetToolAbove( ToolBase startAtTool, bool selectableToolsOnly, bool wrapAround )
			{
				if ( null == this.toolRows || this.toolRows.Count < 0 )
					return null;

				int offset = 0;
				UltraToolbar.ToolbarToolRow startRow = null;

				for ( int i = this.toolRows.Count - 1; i >= 0; i-- )
				{
					UltraToolbar.ToolbarToolRow row = this.toolRows[i] as UltraToolbar.ToolbarToolRow;

					if ( null != startAtTool )
					{
						if ( null == startRow && row.Contains( startAtTool ) )
						{
							startRow = row;
							offset = startRow.GetToolOffset( startAtTool );
							continue;
						}

						if ( null == startRow )
							continue;
					}

					ToolBase tool = row.GetToolAtOffset( offset, selectableToolsOnly );
					if ( null != tool )
						return tool;
				}

				if ( wrapAround && null != startAtTool )
					return this.GetToolAbove( null, selectableToolsOnly, false );

				return null;
			}

			/// <summary>
			/// Mirrors GetToolAbove, scanning rows top-down and wrapping to the top row.
			/// </summary>
			internal ToolBase GetToolBelow( ToolBase startAtTool, bool selectableToolsOnly, bool wrapAround )
			{
				if ( null == this.toolRows || this.toolRows.Count < 0 )
					return null;

				int offset = 0;
				UltraToolbar.ToolbarToolRow startRow = null;

				for ( int i = 0; i < this.toolRows.Count; i++ )
				{
					UltraToolbar.ToolbarToolRow row = this.toolRows[i] as UltraToolbar.ToolbarToolRow;

					if ( null != startAtTool )
					{
						if ( null == startRow && row.Contains( startAtTool ) )
						{
							startRow = row;
							offset = startRow.GetToolOffset( startAtTool );
							continue;
						}

						if ( null == startRow )
							continue;
					}

					ToolBase tool = row.GetToolAtOffset( offset, selectableToolsOnly );
					if ( null != tool )
						return tool;
				}

				if ( wrapAround && null != startAtTool )
					return this.GetToolBelow( null, selectableToolsOnly, false );

				return null;
			}

			internal UltraToolbar.ToolbarToolRow[] GetToolRows()
			{
				UltraToolbar.ToolbarToolRow[] rows = new UltraToolbar.ToolbarToolRow[ this.toolRows.Count ];

				for ( int i = 0; i < this.toolRows.Count; i++ )
					rows[i] = this.toolRows[i] as UltraToolbar.ToolbarToolRow;

				return rows;
			}

			/// <summary>
			/// Creates the first row when none exists, so callers always get a row to add to.
			/// </summary>
			internal UltraToolbar.ToolbarToolRow GetLastToolRow()
			{
				if ( this.toolRows.Count > 0 )
					return this.toolRows[ this.toolRows.Count - 1 ] as UltraToolbar.ToolbarToolRow;

				return this.InternalAddRow();
			}

			internal UltraToolbar.ToolbarToolRow InternalAddRow()
			{
				UltraToolbar.ToolbarToolRow row = new UltraToolbar.ToolbarToolRow( this );
				this.toolRows.Add( row );
				return row;
			}

			/// <summary>
			/// Height is the sum of the row heights plus 5 pixels for each flagged row; width is
			/// that of the widest row. Grab handle, padding, 2 pixels for Office2000 style and
			/// borders when docked are then added. An empty layout still gets the default tool
			/// height, plus the default tool width while customizing.
			/// </summary>
			internal Size Size
			{
				get
				{
					Size size = Size.Empty;
					ToolbarSettingsResolved settingsResolved = this.toolbar.SettingsResolved;

					for ( int i = 0; i < this.toolRows.Count; i++ )
					{
						UltraToolbar.ToolbarToolRow row = this.toolRows[i] as UltraToolbar.ToolbarToolRow;
						Size rowSize = row.Size;

						size.Height += rowSize.Height;
						size.Width = Math.Max( size.Width, rowSize.Width );

						if ( row.NeedsHorizontalSeparator )
							size.Height += UltraToolbar.HORIZONTAL_SEPARATOR_HEIGHT;
					}

					if ( 0 == size.Height )
						size.Height = ToolBase.DEFAULT_TOOL_HEIGHT;

					if ( 0 == size.Width && this.Toolbar.ToolbarsManager.Customizing )
						size.Width += ToolBase.DEFAULT_TOOL_WIDTH;

					size.Width += this.Toolbar.GrabHandleWidth + settingsResolved.PaddingLeftResolved + settingsResolved.PaddingRightResolved;
					size.Height += settingsResolved.PaddingTopResolved + settingsResolved.PaddingBottomResolved;

					if ( this.toolbar.GrabHandleWidth > 0 )
						size.Width += UltraToolbar.GRABHANDLE_PADDING_AFTER;

					if ( ToolbarStyle.Office2000 == this.toolbar.ToolbarsManager.Style )
						size.Width += 2;

					if ( DockedPosition.Floating != this.toolbar.DockedPosition )
					{
						UIElementBorderWidths borderWidths = DrawUtility.CalculateBorderWidths( settingsResolved.BorderStyleDockedResolved, Border3DSide.All );

						size.Width += 1 + borderWidths.Left + borderWidths.Right;
						size.Height += borderWidths.Top + borderWidths.Bottom;
					}

					return size;
				}
			}

			internal UltraToolbar Toolbar
			{
				get
				{
					return this.toolbar;
				}
			}
		}

		#endregion // ToolbarMetrics class

		#region ToolGroup class

		/// <summary>
		/// One run of visible tools from a group-start tool up to the next, plus the extra tools
		/// drawn with it. The system menu goes before the first group; the quick customize,
		/// minimize, restore and close tools go after the last group. The group keeps each tool's
		/// size and its own size range for ToolbarMetrics.
		/// </summary>
		internal sealed class ToolGroup
		{
			private UltraToolbar.ToolbarMetrics metrics = null;
			private ToolBase firstVisibleTool = null;
			private Size[] toolSizes = null;
			private ToolBase[] tools = null;
			private int narrowestToolWidth = 0;
			private int widestToolWidth = 0;
			private int shortestToolHeight = 0;
			private int tallestToolHeight = 0;

			internal ToolGroup( UltraToolbar.ToolbarMetrics metrics, ToolBase firstVisibleTool )
			{
				this.metrics = metrics;
				this.firstVisibleTool = firstVisibleTool;

				UltraToolbar toolbar = this.metrics.Toolbar;

				int toolCount = 0;
				// When IndexOf gives -1, as for a group without a first tool, the scan starts at
				// index 0.
				int firstToolIndex = Math.Max( 0, toolbar.Tools.IndexOf( firstVisibleTool ) );
				bool isLastGroup = true;
				bool isFirstGroup = true;

				for ( int i = 0; i < toolbar.Tools.Count; i++ )
				{
					ToolBase tool = toolbar.Tools[i];
					if ( tool.VisibleResolved )
					{
						// A visible tool before the start index means this is not the first group;
						// i jumps so the loop continues at firstToolIndex.
						if ( i < firstToolIndex )
						{
							isFirstGroup = false;
							i = firstToolIndex - 1;
						}
						else
						{
							// Reaching another group's start ends this group and shows it is not
							// the last one.
							if ( tool.IsFirstInGroupResolved && tool != firstVisibleTool )
							{
								isLastGroup = false;
								break;
							}

							toolCount++;
						}
					}
				}

				int extraToolCount = 0;
				int quickCustomizeToolWidth = 0;
				Size systemMenuToolSize = Size.Empty;
				Size systemActionToolSize = Size.Empty;

				if ( isFirstGroup )
				{
					systemMenuToolSize = toolbar.SystemMenuToolSize;
					if ( systemMenuToolSize.Width > 0 )
						extraToolCount++;
				}

				if ( isLastGroup )
				{
					quickCustomizeToolWidth = toolbar.QuickCustomizeToolWidth;
					if ( quickCustomizeToolWidth > 0 )
						extraToolCount++;

					if ( null != toolbar.CloseWindowTool )
					{
						systemActionToolSize = toolbar.CloseWindowTool.CalculateLogicalSizeOfToolInstance();
						extraToolCount++;

						if ( null != toolbar.RestoreWindowTool )
							extraToolCount++;

						if ( null != toolbar.MinimizeWindowTool )
							extraToolCount++;
					}
				}

				// The arrays hold the group's own tools plus the counted extra tools, in the order
				// system menu, tools, quick customize, minimize, restore, close.
				this.toolSizes = new Size[ toolCount + extraToolCount ];
				this.tools = new ToolBase[ toolCount + extraToolCount ];

				int index = 0;

				if ( systemMenuToolSize.Width > 0 )
				{
					this.tools[0] = toolbar.ToolbarsManager.SystemMenu;
					this.toolSizes[0].Width = systemMenuToolSize.Width;
					this.toolSizes[0].Height = systemMenuToolSize.Height;
					this.MaintainToolSizeRangeHelper( this.toolSizes[0] );
					index++;
				}

				for ( int i = firstToolIndex; i < toolbar.Tools.Count; i++ )
				{
					ToolBase tool = toolbar.Tools[i];
					if ( tool.VisibleResolved )
					{
						if ( tool.IsFirstInGroupResolved && tool != firstVisibleTool )
							break;

						this.tools[index] = tool;
						this.toolSizes[index] = tool.CalculateLogicalSizeOfToolInstance();
						// The logical size supplies the height, but the width comes from
						// WidthResolved.
						this.toolSizes[index].Width = tool.WidthResolved;
						this.MaintainToolSizeRangeHelper( this.toolSizes[index] );
						index++;
					}
				}

				int quickCustomizeToolIndex = -1;

				if ( quickCustomizeToolWidth > 0 )
				{
					this.tools[index] = toolbar.QuickCustomizeTool;
					quickCustomizeToolIndex = index;
					index++;
				}

				// Minimize, restore and close all take the close tool's size, and that size enters
				// the range only once.
				if ( systemActionToolSize.Width > 0 )
				{
					if ( null != toolbar.MinimizeWindowTool )
					{
						this.tools[index] = toolbar.MinimizeWindowTool;
						this.toolSizes[index] = systemActionToolSize;
						index++;
					}

					if ( null != toolbar.RestoreWindowTool )
					{
						this.tools[index] = toolbar.RestoreWindowTool;
						this.toolSizes[index] = systemActionToolSize;
						index++;
					}

					this.tools[index] = toolbar.CloseWindowTool;
					this.toolSizes[index] = systemActionToolSize;
					index++;

					this.MaintainToolSizeRangeHelper( systemActionToolSize );
				}

				// the quick customize tool is as tall as the tallest tool in the group
				//
				if ( quickCustomizeToolIndex >= 0 )
				{
					// The quick customize size is filled in last, so its height matches the
					// group's tallest tool, with a minimum of 22.
					this.toolSizes[quickCustomizeToolIndex].Width = quickCustomizeToolWidth;
					this.toolSizes[quickCustomizeToolIndex].Height = Math.Max( 22, this.tallestToolHeight );
					this.MaintainToolSizeRangeHelper( this.toolSizes[quickCustomizeToolIndex] );
				}
			}

			/// <summary>
			/// Appends this group's tools to the metrics rows within maxWidth; a group with no
			/// sizes adds nothing.
			/// </summary>
			internal void CalculateMetrics( int maxWidth )
			{
				bool needsHorizontalSeparator = false;

				if ( null == this.toolSizes || this.toolSizes.Length < 1 )
					return;

				UltraToolbar.ToolbarToolRow row = this.metrics.GetLastToolRow();

				// start a new row if the whole group doesn't fit on the last one
				//
				if ( row.Size.Width > 0 )
				{
					// If the row already has tools and the whole group plus padding would overflow
					// it, the group starts on a new row. Outside Office2003 style, that row is
					// flagged for a horizontal separator. Example: row 180, group 90, padding 2
					// and 2, limit 250 gives 274, so a new row starts.
					ToolbarSettingsResolved settingsResolved = this.metrics.Toolbar.SettingsResolved;

					if ( row.Size.Width + this.SingleRowSize.Width + settingsResolved.PaddingLeftResolved + settingsResolved.PaddingRightResolved > maxWidth )
					{
						if ( ToolbarStyle.Office2003 != this.metrics.Toolbar.ToolbarsManager.Style )
							needsHorizontalSeparator = true;

						row = this.metrics.InternalAddRow();
					}
				}

				for ( int i = 0; i < this.toolSizes.Length; i++ )
				{
					ToolBase tool = this.tools[i];
					Size toolSize = this.toolSizes[i];

					if ( 0 != row.Size.Width )
					{
						// Inside the group, a tool that would overflow wraps on its own. Before
						// the minimize button, the row must hold all three window buttons plus the
						// extra padding. Example: row 200, buttons 16, padding 2, limit 240 gives
						// 200 + 2 + 48 = 250, so the buttons wrap together.
						if ( row.Size.Width + toolSize.Width > maxWidth )
						{
							row = this.metrics.InternalAddRow();
						}
						else if ( tool is SystemActionTool && tool == this.metrics.Toolbar.MinimizeWindowTool )
						{
							// keep the minimize, restore and close buttons together
							//
							if ( row.Size.Width + UltraToolbar.CloseButtonExtraPadding + 3 * toolSize.Width > maxWidth )
								row = this.metrics.InternalAddRow();
						}
					}

					// Only the group's first tool passes the separator flag to its row.
					row.InternalAddTool( tool, toolSize, needsHorizontalSeparator );
					needsHorizontalSeparator = false;
				}
			}

			/// <summary>
			/// A zero range value counts as unset, so the first size fills it.
			/// </summary>
			private void MaintainToolSizeRangeHelper( Size toolSize )
			{
				if ( 0 == this.narrowestToolWidth )
					this.narrowestToolWidth = toolSize.Width;
				else
					this.narrowestToolWidth = Math.Min( this.narrowestToolWidth, toolSize.Width );

				if ( 0 == this.shortestToolHeight )
					this.shortestToolHeight = toolSize.Height;
				else
					this.shortestToolHeight = Math.Min( this.shortestToolHeight, toolSize.Height );

				if ( 0 == this.widestToolWidth )
					this.widestToolWidth = toolSize.Width;
				else
					this.widestToolWidth = Math.Max( this.widestToolWidth, toolSize.Width );

				if ( 0 == this.tallestToolHeight )
					this.tallestToolHeight = toolSize.Height;
				else
					this.tallestToolHeight = Math.Max( this.tallestToolHeight, toolSize.Height );
			}

			internal int NarrowestToolWidth
			{
				get
				{
					return this.narrowestToolWidth;
				}
			}

			internal int ShortestToolHeight
			{
				get
				{
					return this.shortestToolHeight;
				}
			}

			/// <summary>
			/// Sums widths only, without tool spacing or separators; the height is that of the
			/// tallest tool.
			/// </summary>
			internal Size SingleRowSize
			{
				get
				{
					Size size = Size.Empty;

					if ( null != this.toolSizes && this.toolSizes.Length > 0 )
					{
						for ( int i = 0; i < this.toolSizes.Length; i++ )
						{
							Size toolSize = this.toolSizes[i];
							size.Width += toolSize.Width;
							size.Height = Math.Max( size.Height, toolSize.Height );
						}
					}

					return size;
				}
			}

			internal int TallestToolHeight
			{
				get
				{
					return this.tallestToolHeight;
				}
			}

			internal int WidestToolWidth
			{
				get
				{
					return this.widestToolWidth;
				}
			}
		}

		#endregion // ToolGroup class

		#region ToolbarToolRow class

		/// <summary>
		/// One laid-out row. Its size grows as tools are added, and ToolbarMetrics and ToolGroup
		/// test that size against their limits.
		/// </summary>
		internal sealed class ToolbarToolRow
		{
			private UltraToolbar.ToolbarMetrics metrics = null;
			private Size size = Size.Empty;
			private ArrayList tools = null;
			private bool needsHorizontalSeparator = false;

			internal ToolbarToolRow( UltraToolbar.ToolbarMetrics metrics )
			{
				this.metrics = metrics;
				this.tools = new ArrayList( this.metrics.Toolbar.Tools.Count );
			}

			internal bool Contains( ToolBase tool )
			{
				if ( null == this.tools )
					return false;

				return this.tools.Contains( tool );
			}

			/// <summary>
			/// Walks the row adding each tool's width and spacing, plus a separator before a group
			/// start that is not first in the row. Returns the selectable tool spanning
			/// targetOffset; in a gap the closer neighbour wins, and past the end the last
			/// selectable tool is returned. Example: previous tool ends at 50 and the next starts
			/// at 56; target 51 picks the previous tool, target 54 the next.
			/// </summary>
			internal ToolBase GetToolAtOffset( int targetOffset, bool selectableToolsOnly )
			{
				if ( null == this.tools )
					return null;

				int offset = 0;
				int toolExtent = 0;
				int previousToolEnd = 0;
				ToolBase previousTool = null;

				foreach ( ToolBase tool in this.tools )
				{
					if ( 0 != offset && tool.IsFirstInGroupResolved )
						offset += UltraToolbar.VERTICAL_SEPARATOR_WIDTH;

					toolExtent = tool.WidthResolved + this.metrics.Toolbar.SettingsResolved.ToolSpacingResolved;

					if ( !selectableToolsOnly || ( tool.CanActivate && tool.EnabledResolved ) )
					{
						if ( offset + toolExtent > targetOffset )
						{
							// pick whichever of this tool and the previous one is closer
							//
							if ( offset > targetOffset && null != previousTool && offset - targetOffset > targetOffset - previousToolEnd )
								return previousTool;

							return tool;
						}

						previousTool = tool;
						previousToolEnd = offset + toolExtent;
					}

					offset += toolExtent;
				}

				return previousTool;
			}

			/// <summary>
			/// Uses the same offset rules as GetToolAtOffset; a tool not in the row gives 0.
			/// </summary>
			internal int GetToolOffset( ToolBase tool )
			{
				if ( null == this.tools || null == tool )
					return 0;

				int offset = 0;

				foreach ( ToolBase rowTool in this.tools )
				{
					if ( 0 != offset && rowTool.IsFirstInGroupResolved )
						offset += UltraToolbar.VERTICAL_SEPARATOR_WIDTH;

					if ( rowTool == tool )
						return offset;

					offset += rowTool.WidthResolved + this.metrics.Toolbar.SettingsResolved.ToolSpacingResolved;
				}

				return 0;
			}

			internal ToolBase[] GetTools()
			{
				ToolBase[] rowTools = new ToolBase[ this.tools.Count ];

				for ( int i = 0; i < this.tools.Count; i++ )
					rowTools[i] = this.tools[i] as ToolBase;

				return rowTools;
			}

			/// <summary>
			/// Width grows by the tool's width and spacing, by a separator for a group start after
			/// the first tool, and by the extra padding before the minimize button. Height adds top
			/// and bottom padding except on the main menu bar and in a tearaway toolbar of a popup
			/// control container. Once a separator is requested, the flag stays set.
			/// </summary>
			internal void InternalAddTool( ToolBase tool, Size toolSize, bool needsHorizontalSeparator )
			{
				this.needsHorizontalSeparator = this.needsHorizontalSeparator || needsHorizontalSeparator;

				ToolbarSettingsResolved settingsResolved = this.metrics.Toolbar.SettingsResolved;

				this.size.Width += toolSize.Width + settingsResolved.ToolSpacingResolved;

				if ( 0 != this.tools.Count && tool.IsFirstInGroupResolved )
					this.size.Width += UltraToolbar.VERTICAL_SEPARATOR_WIDTH;

				if ( tool is SystemActionTool && tool == this.metrics.Toolbar.MinimizeWindowTool )
					this.size.Width += UltraToolbar.CloseButtonExtraPadding;

				if ( !this.metrics.Toolbar.IsMainMenuBar )
				{
					if ( null == this.metrics.Toolbar.TearawayToolOwner )
						this.size.Height = Math.Max( toolSize.Height + settingsResolved.PaddingTopResolved + settingsResolved.PaddingBottomResolved, this.size.Height );
					else if ( this.metrics.Toolbar.TearawayToolOwner is PopupControlContainerTool )
						this.size.Height = Math.Max( toolSize.Height, this.size.Height );
					else
						this.size.Height = Math.Max( toolSize.Height + settingsResolved.PaddingTopResolved + settingsResolved.PaddingBottomResolved, this.size.Height );
				}
				else
				{
					this.size.Height = Math.Max( toolSize.Height, this.size.Height );
				}

				this.tools.Add( tool );
			}

			internal bool NeedsHorizontalSeparator
			{
				get
				{
					return this.needsHorizontalSeparator;
				}
			}

			internal Size Size
			{
				get
				{
					return this.size;
				}
			}

			internal int ToolCount
			{
				get
				{
					return this.tools.Count;
				}
			}
		}

		#endregion // ToolbarToolRow class

		#region ToolAreaInformation struct

		internal partial struct ToolAreaInformation
		{
			/// <summary>
			/// Layout results for a toolbar; the Height property reads ToolbarMetrics.Size.Height
			/// from a value built by FromToolbar.
			/// </summary>
			public Rectangle ToolArea;
			public Rectangle GrabHandleArea;
			public Point FirstToolLocation;
			public UltraToolbar.ToolbarMetrics ToolbarMetrics;
		}

		#endregion // ToolAreaInformation struct

		#endregion Others
	}
}
