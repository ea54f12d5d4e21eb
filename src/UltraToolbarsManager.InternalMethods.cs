/*
 * Holds the toolbar manager's internal helpers that its dock areas, menus, floating windows and
 * editors call. They draw customize-mode drag and selection feedback, locate the hosting form or
 * container and controls in it, and map toolbars and tools to dock areas, floating windows and UI
 * elements. They pick cached chevron and quick-customize bitmaps and build transparent-color maps
 * for images. InternalSetActiveTool runs the activation sequence, firing the before/after events
 * around the shared activeTool field. The key-forwarding helpers must run in KeyDown, KeyPress,
 * KeyUp order because they share the editorWantedLastKeyDown flag.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Permissions;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinToolbars.Design;
using System.Security;

#endregion // Using directives

namespace Infragistics.Win.UltraWinToolbars
{
	#region UltraToolbarsManager Class

    public partial class UltraToolbarsManager :	
		UltraComponentControlManagerBase,
		IUltraLicensedComponent,
		ISupportInitialize,
		IToolsCollectionOwner,
		IExtenderProvider,
		IMessageFilter,
		IImageListProvider
	{
		#region Methods (Internal)

		#region DrawToolDragInsertionPoint

		/// <summary>
		/// Draws an I-beam marker along one edge of the element: a 2-pixel line plus four 1-pixel
		/// caps. For vertical mode with rect (10,20,30,20), the line runs x=13 from y=20 to 40 and
		/// the caps are (10,20)-(15,20), (11,21)-(14,21), (10,39)-(15,39) and (11,38)-(14,38);
		/// drawAtFarEnd shifts everything right by Width-6=24, so the line moves to x=37.
		/// </summary>
		internal static void DrawToolDragInsertionPoint(
			bool drawVerticalInsertionPoint,
			bool drawAtFarEnd,
			UIElement element,
			ref UIElementDrawParams drawParams)
		{
			// draw it
			Rectangle rect = element.Rect;
			// Holds the two endpoints of the thick center line.
			Point[] pen;
			// Holds four segments stored as consecutive point pairs (0-1, 2-3, 4-5, 6-7) that the
			// final loop draws as the caps; it is not a filled polygon.
			Point[] polygon;

			if (drawVerticalInsertionPoint)
			{
				pen = new Point[] 
				{ 
					new Point(rect.Left+3,rect.Top),
						new Point(rect.Left+3,rect.Bottom),
				};

				polygon = new Point[]
				{
					new Point(rect.Left,		rect.Top),
						new Point(rect.Left+5,		rect.Top),
						new Point(rect.Left+1,		rect.Top+1),
						new Point(rect.Left+4,		rect.Top+1),

						new Point(rect.Left,		rect.Bottom-1),
						new Point(rect.Left+5,		rect.Bottom-1),
						new Point(rect.Left+1,		rect.Bottom-2),
						new Point(rect.Left+4,		rect.Bottom-2)
				};

				// Offsetting by Width-6 puts the 6-pixel-wide marker flush against the right edge
				// instead of the left.
				if (drawAtFarEnd)
				{
					int	i;
					int	offset = rect.Width - 6;

					for (i = 0; i < 2; i++)
						pen[i].Offset(offset, 0);

					for (i = 0; i < 8; i++)
						polygon[i].Offset(offset, 0);
				}
			}
			else
			{
				// Horizontal mode mirrors the vertical case: the line runs along y=Top+3 and the
				// caps stand upright at the left and right ends.
				pen = new Point[] 
				{ 
					new Point(rect.Left,		rect.Top+3),
						new Point(rect.Right,		rect.Top+3),
				};


				polygon = new Point[]
				{
					new Point(rect.Left,		rect.Top),
						new Point(rect.Left,		rect.Top+5),
						new Point(rect.Left+1,		rect.Top+1),
						new Point(rect.Left+1,		rect.Top+4),

						new Point(rect.Right-1,		rect.Top),
						new Point(rect.Right-1,		rect.Top+5),
						new Point(rect.Right-2,		rect.Top+1),
						new Point(rect.Right-2,		rect.Top+4)
				};

				// Height-6 moves the marker from the top edge to the bottom edge.
				if (drawAtFarEnd)
				{
					int	i;
					int	offset = rect.Height - 6;

					for (i = 0; i < 2; i++)
						pen[i].Offset(0, offset);

					for (i = 0; i < 8; i++)
						polygon[i].Offset(0, offset);
				}
			}

			// The pen is built per call with width 2 and disposed right after, while the 1-pixel
			// caps use the shared system pen, which is not disposed here.
			Pen p = new Pen(SystemBrushes.ControlText, 2);
			drawParams.Graphics.DrawLine(p, pen[0], pen[1]);
			p.Dispose();

			for (int i = 0; i < 8; i += 2)
				drawParams.Graphics.DrawLine(SystemPens.ControlText, polygon[i], polygon[i+1]);
		}

		#endregion // DrawToolDragInsertionPoint

		#region DrawToolSelectionRect

		/// <summary>
		/// Insets the element bounds by one pixel on every side before drawing, so (0,0,20,10)
		/// becomes (1,1,18,8); this keeps the 2-pixel outline mostly inside the element.
		/// </summary>
		internal void DrawToolSelectionRect(UIElement element, ref UIElementDrawParams drawParams)
		{
			Rectangle rect = element.Rect;

			rect.Offset(1, 1);
			rect.Width -= 2;
			rect.Height -= 2;

			this.DrawToolSelectionRect(rect, ref drawParams);
		}

		/// <summary>
		/// Nothing is drawn while toolBeingResized is set, so a resize drag shows no selection
		/// outline.
		/// </summary>
		internal void DrawToolSelectionRect(Rectangle rect, ref UIElementDrawParams drawParams)
		{
			// Don't draw the rect while a tool is being resized
			//
			if (this.toolBeingResized == null)
			{
				Pen p = new Pen(SystemBrushes.ControlText, 2);
				drawParams.Graphics.DrawRectangle(p, rect);
				p.Dispose();
			}
		}

		#endregion // DrawToolSelectionRect

		#region FindContainer

		/// <summary>
		/// Resolution order is: the form from FindForm; then dockWithinContainer itself if it is a
		/// ContainerControl; then, in design mode, the first ContainerControl among the designer
		/// host's components; then the nearest ContainerControl ancestor of dockWithinContainer. It
		/// returns null when none is found or when walking the parents throws.
		/// </summary>
		internal ContainerControl FindContainer()
		{
			// Retrieve the ContainerControl that is the form this manager is on.
			//
			Form parentForm = this.FindForm();

			// If not found and a DockWithinContainer is present, use it.
			// 
			if ( null == parentForm )
			{
				// Without a dock-within container there is nothing to search from at run time, so
				// the design-time lookup is skipped as well.
				if ( null == this.dockWithinContainer )
					return null;

				ContainerControl cc = this.dockWithinContainer as ContainerControl;

				if ( null != cc )
					return cc;

				// if we are at design time maybe we can get it from the
				// designer host.
				if (this.IsDesignMode)
				{
					// Takes the first ContainerControl in component order; later ones are ignored.
					ContainerControl designerContainer = null;

					IDesignerHost designerHost = this.DesignerHost;
					int count = designerHost.Container.Components.Count;
					for ( int i = 0; i < count; i ++)
					{
						designerContainer = designerHost.Container.Components[i] as ContainerControl;

						if (designerContainer != null)
							break;
					}

					if (designerContainer != null)
						return designerContainer;
				}

				// Otherwise use the first container control among the
				// parents of the dock within container.
				//
				try
				{
					// Asserts window permission so that reading Parent up the chain does not fail
					// a permission demand; any exception ends the search with null.
					UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
					perm.Assert();

					// Starts at the parent because dockWithinContainer itself was already tested
					// as a ContainerControl above.
					for ( Control control = this.dockWithinContainer.Parent; null != control; control = control.Parent )
					{
						if ( control is ContainerControl )
							return (ContainerControl)control;
					}
				}
				catch (Exception)
				{
				}

				return null;
			}
			
			return parentForm;
		}

		#endregion // FindContainer

		#region FindForm

		/// <summary>
		/// Returns dockWithinContainer directly when it is a Form; otherwise it asks
		/// Control.FindForm. Exceptions are swallowed and turned into null.
		/// </summary>
		internal Form FindForm()
		{
			if (this.dockWithinContainer == null)
				return null;

			if (this.dockWithinContainer is Form)
				return (Form)this.dockWithinContainer;

			// The form this manager resides on may already be disposed,
			// so don't let an exception escape from here.
			//
			try
			{
				UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
				perm.Assert();

				return DockWithinContainer.FindForm();
			}
			catch (System.Exception)
			{
			}

			return null;
		}

		#endregion // FindForm

		#region ForceExitEditMode

		/// <summary>
		/// Ends editing with the same arguments in both branches. If a tool is active, only that
		/// tool's editor is checked; otherwise, when the toolbar holding capture has its
		/// quick-customize menu open, every tool on its bumped-tools toolbar is checked.
		/// </summary>
		internal void ForceExitEditMode()
		{
			if (activeTool != null)
			{
				// exit edit mode
				//
				if ( activeTool.Editor != null && activeTool.Editor.IsInEditMode )
				{
					activeTool.Editor.ExitEditMode( true, false );
				}
			}
			else if (this.ToolbarWithCapture != null && this.ToolbarWithCapture.QuickCustomizeTool.IsOpen)
			{
				QuickCustomizeAgent	agent = this.ToolbarWithCapture.QuickCustomizeTool.MenuAgent as QuickCustomizeAgent;
				if (agent != null)
				{
					// exit edit mode
					//
					if (agent.BumpedToolsToolbar != null)
					{
						ToolEnumerator iter = agent.BumpedToolsToolbar.Tools.GetEnumerator();

						while (iter.MoveNext())
						{
							ToolBase tool = iter.Current;

							if ( tool.Editor != null && tool.Editor.IsInEditMode )
								tool.Editor.ExitEditMode( true, false );
						}
					}
				}
			}
		}

		#endregion // ForceExitEditMode

		#region ForwardKeyDownToEditor

		/// <summary>
		/// Routes a key that reached the manager to the editor of toolBeingEdited when the editor
		/// is in edit mode, lacks focus, accepts the key as an input key, and no one has handled it
		/// yet. The flag it sets gates the matching KeyPress and KeyUp forwards.
		/// </summary>
		internal void ForwardKeyDownToEditor(KeyEventArgs e)
		{
			// Reset first so a declined KeyDown also blocks the KeyPress and KeyUp that follow it.
			this.editorWantedLastKeyDown = false;

			if (this.toolBeingEdited != null &&
				this.toolBeingEdited.Editor != null && 
				this.toolBeingEdited.Editor.IsInEditMode && 
				this.toolBeingEdited.Editor.Focused == false &&
				e.Handled  == false &&
				this.toolBeingEdited.Editor.IsInputKey(e.KeyData))
			{
				this.editorWantedLastKeyDown = true;
				this.editorOwner.RaiseKeyDown(e);
				e.Handled = true;
			}
		}

		#endregion // ForwardKeyDownToEditor

		#region ForwardKeyPressToEditor

		/// <summary>
		/// Forwards only when the preceding KeyDown went to the editor, so a character is never
		/// sent without its KeyDown.
		/// </summary>
		internal void ForwardKeyPressToEditor(KeyPressEventArgs e)
		{
			if (this.editorWantedLastKeyDown && 
				this.toolBeingEdited != null &&
				this.toolBeingEdited.Editor != null && 
				this.toolBeingEdited.Editor.IsInEditMode && 
				this.toolBeingEdited.Editor.Focused == false &&
				e.Handled  == false)
			{
				this.editorOwner.RaiseKeyPress(e);
				e.Handled = true;
			}
		}

		#endregion // ForwardKeyPressToEditor

		#region ForwardKeyUpToEditor

		/// <summary>
		/// Forwards the KeyUp under the same editor conditions as KeyPress, then clears the flag
		/// either way so the next key sequence starts fresh.
		/// </summary>
		internal void ForwardKeyUpToEditor(KeyEventArgs e)
		{
			if (this.editorWantedLastKeyDown)
			{
				if (this.toolBeingEdited != null && 
					this.toolBeingEdited.Editor != null && 
					this.toolBeingEdited.Editor.IsInEditMode && 
					this.toolBeingEdited.Editor.Focused == false &&
					e.Handled  == false)
				{
					this.editorOwner.RaiseKeyUp(e);
					e.Handled = true;
				}
			}

			this.editorWantedLastKeyDown = false;
		}

		#endregion // ForwardKeyUpToEditor

		#region GetAppropriateResizeCursor

		/// <summary>
		/// Points on the left or right edge get the east-west resize cursor; any other result, top
		/// or bottom included, gets the north-south cursor.
		/// </summary>
		internal Cursor GetAppropriateResizeCursor(UIElement element, Point point)
		{
			if (	ElementEdgeContainingPoint(element, point) == ToolResizeEdges.Left 
				||	ElementEdgeContainingPoint(element, point) == ToolResizeEdges.Right)
			{
				return this.CustomizeToolResizeCursorEW;
			}
			else
			{
				return this.CustomizeToolResizeCursorNS;
			}

		}

		#endregion // GetAppropriateResizeCursor

		#region GetChevronBitmap

		/// <summary>
		/// Toolbar chevrons point down on vertical toolbars and right on horizontal ones; menu
		/// chevrons always point down. Size follows the toolbar large-image field for toolbars and
		/// the UseLargeImagesOnMenu property for menus.
		/// </summary>
		internal Image GetChevronBitmap(bool forUseOnToolbar, bool toolBarIsVertical)
		{
			CachedBitmapIndex cachedBitmap = CachedBitmapIndex.ChevronRightSmall;

			if (forUseOnToolbar)
			{
				if (toolBarIsVertical)
				{
					if (this.useLargeImagesOnToolbar)
						cachedBitmap = CachedBitmapIndex.ChevronDownLarge;
					else
						cachedBitmap = CachedBitmapIndex.ChevronDownSmall;
				}
				else
				{
					if (this.useLargeImagesOnToolbar)
						cachedBitmap = CachedBitmapIndex.ChevronRightLarge;
					else
						cachedBitmap = CachedBitmapIndex.ChevronRightSmall;
				}
			}
			else
			{
				if (this.UseLargeImagesOnMenu)
					cachedBitmap = CachedBitmapIndex.ChevronDownLarge;
				else
					cachedBitmap = CachedBitmapIndex.ChevronDownSmall;
			}

			return this.GetCachedBitmap(cachedBitmap);
		}

		#endregion // GetChevronBitmap

		#region GetControlContainerTool

		/// <summary>
		/// Checks root tools in Tools; for each control-container tool it compares the root's
		/// control and, only when the control is not shared, each tool instance's own control. It
		/// returns null for a null control or no match.
		/// </summary>
		internal ToolBase GetControlContainerTool(Control containedControl)
		{
			if (containedControl == null)
				return null;

			foreach (ToolBase tool in this.Tools)
			{
				if (tool.IsControlContainer)
				{
					if (tool.Control == containedControl)
						return tool;

					// If the contained control is not shared then check the tool instances.
					//
					if ( ! tool.IsContainedControlShared )
						foreach (ToolBase childTool in tool.SharedProps.ToolInstances)
							if ( childTool.Control == containedControl )
								return childTool;
				}
			}

			return null;
		}

		#endregion // GetControlContainerTool

		#region GetControlFromName

		/// <summary>
		/// Searches the container from FindContainer and everything under it, with window
		/// permission asserted; any exception gives null.
		/// </summary>
		internal Control GetControlFromName(string name)
		{
			// Find the parent container control.
			//
			Control cc = this.FindContainer();

			if (cc == null)
				return null;

			try
			{
				UIPermission perm = new UIPermission(UIPermissionWindow.AllWindows);
				perm.Assert();

				return GetControlFromNameHelper(name, cc);
			}
			catch (Exception)
			{
			}

			return null;
		}
		/// <summary>
		/// Depth-first search that tests the parent before its children, so with duplicate names
		/// the first match in Controls order wins.
		/// </summary>
		private Control GetControlFromNameHelper(string name, Control parentControl)
		{
			if (name == parentControl.Name)
				return parentControl;

			// Search each child control for a matching name
			foreach(Control childControl in parentControl.Controls)
			{
				Control foundControl = GetControlFromNameHelper(name, childControl);

				if (foundControl != null)
					return foundControl;
			}

			return null;
		}

		#endregion // GetControlFromName

		#region GetDockAreas

		/// <summary>
		/// Returns the manager's own array, not a copy, so changes to its slots are seen by the
		/// manager.
		/// </summary>
		internal UltraToolbarsDockArea [] GetDockAreas()
		{
			return this.dockAreas;
		}

		#endregion // GetDockAreas

		#region GetDockAreaControlElement

		/// <summary>
		/// Gives the ControlElement of the first existing dock area among the four slots, or null
		/// when no dock area has been created.
		/// </summary>
		internal ControlUIElementBase GetDockAreaControlElement()
		{
			for (int i = 0; i < 4; i++)
			{
				if (this.dockAreas[i] != null)
					return this.dockAreas[i].ControlElement;
			}

			return null;
		}

		#endregion // GetDockAreaControlElement

		#region GetNextRandomNumber

		/// <summary>
		/// Random.Next includes min and excludes max, so (0,3) yields 0, 1 or 2.
		/// </summary>
		internal int GetNextRandomNumber(int min, int max)
		{
			return this.randomNumber.Next(min,max);
		}

		#endregion // GetNextRandomNumber

		#region GetToolbarDockArea

		/// <summary>
		/// Floating toolbars use the dock area inside their floating window, or null if no window
		/// exists yet. Any other docked position is used as an index into dockAreas, and that slot
		/// may be null.
		/// </summary>
		internal UltraToolbarsDockArea GetToolbarDockArea(UltraToolbar toolbar)
		{
			if (toolbar.DockedPosition == DockedPosition.Floating)
			{
                FloatingToolbarWindowBase window = this.GetFloatingWindow(toolbar);

				if (window == null)
					return null;

				return window.DockArea;
			}

			return this.dockAreas[(int)toolbar.DockedPosition];
		}

		#endregion // GetToolbarDockArea

		#region GetTransparentColorMap

		/// <summary>
		/// Uses Default for the image-list choice, so the resolved toolbar or menu list is
		/// consulted.
		/// </summary>
		internal ColorMap GetTransparentColorMap(object image, bool toolbar)
		{
			return this.GetTransparentColorMap(image, toolbar, DefaultableBoolean.Default);
		}
		/// <summary>
		/// Builds a map that turns the transparent color into Color.Transparent, or returns null
		/// when the image is null or no color other than Transparent applies.
		/// </summary>
		internal ColorMap GetTransparentColorMap(object image, bool toolbar, DefaultableBoolean smallImageList)
		{
			if (image == null)
				return null;

			Color transparentColor = this.ImageTransparentColor;

			// Anything that is not an Image object is treated as coming from an image list, and
			// that list's TransparentColor, when set, overrides ImageTransparentColor.
			if (!(image is Image))
			{
                ImageList imageList = null;

				switch (smallImageList)
				{
					// True prefers the small list and False prefers the large one. Each falls back
					// to the other list when the preferred one is null or empty; the fallback may
					// itself be null.
					case DefaultableBoolean.True:
						if (this.imageListSmall != null && this.imageListSmall.Images.Count > 0)
							imageList = this.imageListSmall;
						else
							imageList = this.imageListLarge;
						break;
					case DefaultableBoolean.False:
						if (this.imageListLarge != null && this.imageListLarge.Images.Count > 0)
							imageList = this.imageListLarge;
						else
							imageList = this.imageListSmall;
						break;
					default:
						if (toolbar)
							imageList = this.ImageListToolbarResolved;
						else
							imageList = this.ImageListMenuResolved;
						break;
				}

				if (imageList != null)
					if (imageList.TransparentColor != Color.Transparent)
						transparentColor = imageList.TransparentColor;
			}

			// Example: an image list whose TransparentColor is Magenta gives a map from Magenta to
			// Transparent; if both colors are Transparent, no map is needed.
			if (transparentColor == Color.Transparent)
				return null;

			ColorMap cm = new ColorMap();
			cm.NewColor = Color.Transparent;
			cm.OldColor = transparentColor;

			return cm;
		}

		#endregion // GetTransparentColorMap

		#region GetTransparentColorMapTable

		internal ColorMap[] GetTransparentColorMapTable(object image, bool toolbar)
		{
			return this.GetTransparentColorMapTable(image, toolbar, DefaultableBoolean.Default);
		}

		/// <summary>
		/// Wraps the single map into a one-element array, the shape ImageAttributes.SetRemapTable
		/// takes; it stays null when there is no map.
		/// </summary>
		internal ColorMap[] GetTransparentColorMapTable(object image, bool toolbar, DefaultableBoolean smallImageList)
		{
			ColorMap colorMap = this.GetTransparentColorMap(image, toolbar, smallImageList);

			if (colorMap == null)
				return null;

			ColorMap [] colorMaps = new ColorMap[1];
			colorMaps[0] = colorMap;

			return colorMaps;
		}

		#endregion // GetTransparentColorMapTable

		#region GetFloatingWindow

        /// <summary>
        /// Linear search over the floating windows for the one hosting this toolbar; null when the
        /// field is null or no window matches.
        /// </summary>
        internal FloatingToolbarWindowBase GetFloatingWindow(UltraToolbar toolbar)
		{
			if (floatingWindows != null)
			{
				foreach (FloatingToolbarWindowBase window in this.FloatingWindows)
				
					if (window.Toolbar == toolbar)
						return window;
			}

			return null;
		}

		#endregion // GetFloatingWindow	
    
		#region GetFloatingWindowLocation

		/// <summary>
		/// Returns a screen location for the toolbar's floating window. It returns Point.Empty when
		/// no stored location exists and no usable container is found.
		/// </summary>
		internal Point GetFloatingWindowLocation(UltraToolbar toolbar)
		{
			Point point = Point.Empty;

			// While this toolbar is dragged, the window follows the mouse minus the grab offset,
			// and the mouse point is also stored in toolbarCapturePoint.
			if (toolbarBeingDragged == toolbar)
			{
				point = Control.MousePosition;
				toolbarCapturePoint = point; 

				point.Offset(-toolbarDragOffset.X, -toolbarDragOffset.Y);
			}
			else
			{
				point = toolbar.FloatingLocation;

				// An empty stored location counts as unset, so a default position is derived from
				// the container.
				if (point == Point.Empty)
				{
					ContainerControl container = this.FindContainer();

					if (container != null && !container.IsDisposed && !container.Disposing)
					{
						point = container.PointToScreen(Point.Empty);

						// put it in the middle of the form and cascade each
						// floating window
						//
						point.X += container.Size.Width/3;
						point.Y += container.Size.Height/3;

						// Example: a container at screen (100,100) sized 600x300, with two
						// floating windows, gives (300 + 2×(caption height+2), 200 + 2×(caption
						// height+2)), so each new window cascades down and right.
						int offset = this.FloatingWindows.Count;

						point.X += offset*(FloatingToolbarCaptionHeight + 2); 
						point.Y += offset*(FloatingToolbarCaptionHeight + 2);
					}
				}
			}

			return point;
		}

		#endregion // GetFloatingWindowLocation

		#region GetQuickCustomize2003Bitmap

		/// <summary>
		/// The image depends on orientation and the large-image toolbar setting, giving four
		/// choices; the Bumped variant below picks among the bumped images the same way.
		/// </summary>
		internal Image GetQuickCustomize2003Bitmap(UltraToolbar toolbar)
		{
			CachedBitmapIndex cachedBitmap = CachedBitmapIndex.QuickCustomizeHorzSmall2003;

			if (toolbar.IsVertical)
			{
				if (this.useLargeImagesOnToolbar)
					cachedBitmap = CachedBitmapIndex.QuickCustomizeVertLarge2003;
				else
					cachedBitmap = CachedBitmapIndex.QuickCustomizeVertSmall2003;
			}
			else if (this.useLargeImagesOnToolbar)
				cachedBitmap = CachedBitmapIndex.QuickCustomizeHorzLarge2003;
			else
				cachedBitmap = CachedBitmapIndex.QuickCustomizeHorzSmall2003;

			return this.GetCachedBitmap(cachedBitmap);
		}
		internal Image GetQuickCustomizeBumped2003Bitmap(UltraToolbar toolbar)
		{
			CachedBitmapIndex cachedBitmap = CachedBitmapIndex.QuickCustomizeHorzBumpedSmall2003;

			if (toolbar.IsVertical)
			{
				if (this.useLargeImagesOnToolbar)
					cachedBitmap = CachedBitmapIndex.QuickCustomizeVertBumpedLarge2003;
				else
					cachedBitmap = CachedBitmapIndex.QuickCustomizeVertBumpedSmall2003;
			}
			else if (this.useLargeImagesOnToolbar)
				cachedBitmap = CachedBitmapIndex.QuickCustomizeHorzBumpedLarge2003;
			else
				cachedBitmap = CachedBitmapIndex.QuickCustomizeHorzBumpedSmall2003;

			return this.GetCachedBitmap(cachedBitmap);
		}

		#endregion // GetQuickCustomizeBumped2003Bitmap

		#region GetRootTool

		/// <summary>
		/// MDI merge tools are found in MergedTools by their interned lowercase key and underlying
		/// tool type; other tools are found by key in Tools. The result is null when no match
		/// exists.
		/// </summary>
		internal ToolBase GetRootTool(ToolBase tool)
		{
			if ( tool.IsMdiMergeTool )
			{
				return this.MergedTools[((IKeyedSubObjectEx)tool).KeyLowercaseInterned
					, tool.UnderlyingToolTypeID];
			}

			int index = this.Tools.IndexOf(tool.Key);

			if (index >= 0)
				return this.Tools[index];

			return null;
		}

		#endregion // GetRootTool

		#region GetUIElement
		/// <summary>
		/// Returns the element of the specified type whose associated object is specified
		/// </summary> 
		/// <param name="type">A type deriving from a UIElement</param>
		/// <param name="context">Any object that uses is used to associate an element</param>
		/// <returns>The element of the specified type whose associated object is specified</returns>
		internal UIElement GetUIElement(System.Type type, object context) 
		{
			// Search order: the parent manager for merged tools; the open quick-customize menu's
			// bumped dock area and popup; the toolbar's floating window or dock area; every dock
			// area and floating window when the context is not on a popup menu; then every popup
			// control and a dock area that is its first child. The original context is passed to
			// each GetDescendant call.
			UIElement matchingElement = null;

			ToolBase tool = context as ToolBase;	
			UltraToolbar toolbar = context as UltraToolbar;
			PopupMenuTool popupTool = context as PopupMenuTool;

			if (tool != null)
			{
				// While merged into an MDI parent, the elements belong to the parent manager, so
				// the lookup is handed to it with the attached parent tool.
				if (this.mdiParentManager != null && this.IsMdiMerged && tool.AttachedParentTool != null)
					return mdiParentManager.GetUIElement(type, tool.AttachedParentTool);
				
				toolbar = tool.OwningToolbar;
				popupTool = tool.OwningMenu;
			}

			// Only the first root toolbar with an open quick-customize menu is searched.
			if ( null != toolbar )
			{
				if ( null != toolbar.RootToolbars )
				{
					QuickCustomizeTool tool2 = null;

					int i;
					for (i=0; i < toolbar.RootToolbars.Length; i++)
					{
						if (toolbar.RootToolbars[i].QuickCustomizeTool.IsOpen)
						{
							tool2 = toolbar.RootToolbars[i].QuickCustomizeTool;
							break;
						}
					}

					if (tool2 != null)
					{
						UltraToolbarsDockArea dockArea = ((QuickCustomizeAgent)tool2.MenuAgent).BumpedToolsDockArea;

						if (dockArea != null)
						{
							matchingElement = dockArea.ControlElement.GetDescendant(type, context);

							if (matchingElement != null)
								return matchingElement;
						}

						QuickCustomizePopupControl popup = tool2.MenuAgent.PopupControl as QuickCustomizePopupControl;

						if (popup != null)
						{
							QuickCustomizePopupControlUIElement element = popup.UIElement;
							if (element != null)
							{
								matchingElement = element.GetDescendant(type, context);

								if (matchingElement != null)
									return matchingElement;
							}
						}
					}
				}

				if (toolbar.DockedPosition == DockedPosition.Floating)
				{
                    FloatingToolbarWindowBase window = this.GetFloatingWindow(toolbar);

					if (window != null)
					{
						matchingElement = window.DockArea.ControlElement.GetDescendant(type, context);

						if (matchingElement != null)
							return matchingElement;

						matchingElement = window.UIElement.GetDescendant(type, context);

						if (matchingElement != null)
							return matchingElement;
					}
				}
				else
				{
					if (this.dockAreas[(int)toolbar.DockedPosition] != null)
					{
						matchingElement = this.dockAreas[(int)toolbar.DockedPosition].ControlElement.GetDescendant(type, context);
						
						if (matchingElement != null)
							return matchingElement;
					}
				}
			}

			// A tool on a popup menu cannot be inside a dock area or floating window, so those are
			// skipped and only popup controls are searched.
			if (popupTool == null)
			{
                for (int i = 0; i < 4; i++)
				{
					if (this.dockAreas[i] != null)
					{
						matchingElement = this.dockAreas[i].ControlElement.GetDescendant(type, context);

						if (matchingElement != null)
							return matchingElement;
					}
				}

				foreach (FloatingToolbarWindowBase window2 in this.FloatingWindows)
				{
					matchingElement = window2.DockArea.ControlElement.GetDescendant(type, context);

					if (matchingElement != null)
						return matchingElement;
				}
			}

			foreach (PopupControlBase control in this.PopupControls)
			{
				if (control != null)
				{
					matchingElement = control.ControlElement.GetDescendant(type, context);

					if (matchingElement != null)
						return matchingElement;

					// Popups that host a dock area as their first child are searched there too,
					// since GetDescendant on the popup's own element did not find it.
					if (control.Controls.Count > 0 && control.Controls[0] is UltraToolbarsDockArea)
					{
						UltraToolbarsDockArea dockarea = control.Controls[0] as UltraToolbarsDockArea;

						if (dockarea != null)
						{
							matchingElement = dockarea.ControlElement.GetDescendant(type, context);

							if (matchingElement != null)
								return matchingElement;
						}
					}
				}
			}

			// Reaching here means every search failed, so this is null.
			return matchingElement;
		}

		#endregion // GetUIElement

		#region HideToolTip

		/// <summary>
		/// Clearing the field after disposal makes repeated calls do nothing.
		/// </summary>
		internal void HideToolTip()
		{
			if (this.toolTip != null)
			{
				this.toolTip.Hide();
				this.toolTip.Dispose();
				this.toolTip = null;
			}
		}

		#endregion // HideToolTip

		#region ImportMainMenu

		/// <summary>
		/// Shows the dialog modally, owned by the container from FindContainer, and disposes it
		/// when it closes; ImportToolbarControls below does the same with its dialog.
		/// </summary>
		internal void ImportMainMenu()
		{
			using (ImportMainMenuDialog form = new ImportMainMenuDialog(this))
				form.ShowDialog(this.FindContainer());
		}

		#endregion // ImportMainMenu

		#region ImportToolbarControls

		internal void ImportToolbarControls()
		{
			using (ImportToolbarControlsDialog form = new ImportToolbarControlsDialog(this))
				form.ShowDialog(this.FindContainer());
		}

		#endregion // ImportToolbarControls

		#region InternalGetService

		/// <summary>
		/// Exposes the protected GetService to other internal types.
		/// </summary>
		internal object InternalGetService( System.Type service )
		{
			return this.GetService( service );
		}

		#endregion // InternalGetService

		#region InternalSetActiveTool

		internal void InternalSetActiveTool(ToolBase tool, bool setOn, bool clearToolBeingEdited)
		{
			this.InternalSetActiveTool( tool, setOn, clearToolBeingEdited, false );
		}

		/// <summary>
		/// Activation sequence: the guards may return early; then BeforeToolActivate, which can
		/// cancel; the old tool's OnDeactivate and AfterToolDeactivate; the field update and
		/// AfterToolActivate; element refresh; then the status bar. Special tools never raise these
		/// events. With setOn false the active tool is cleared whatever tool is passed.
		/// </summary>
		internal void InternalSetActiveTool(ToolBase tool, bool setOn, bool clearToolBeingEdited, bool clearToolbarWithCaptureIfNecessary)
		{
			// Disabled tools are refused only when activating; deactivation still goes through.
			if (	setOn 
				&&	tool != null 
				&& !tool.EnabledResolved)
				return;

			// Runs before the edit guard below, so passing clearToolBeingEdited lets a different
			// tool activate. The clear stays in effect even if a later guard returns.
			if (clearToolBeingEdited && toolBeingEdited != null)
			{
				toolBeingEdited = null;
			}

			// In DesignMode we normally can't activate tools. However,
			// while we are executing the customize command we have to
			// allow the tools to activate otherwise the menus populate
			// in the 'design mode'. Because a lot of the tools need to
			// receive an OnPopup when they are applying their verb we
			// cannot just check if the tool is active within that code.
			//
			if (base.DesignMode && !this.Customizing)
				return;

			// Don't allow any new active tools to be set while a tool is
			// being edited.
			//
			if (this.toolBeingEdited != null && this.toolBeingEdited != tool)
				return;

			// If the list menu is open then don't activate any tools.
			// We need to do this to fix the tools appearing as if they are active
			// during the closeup of the menu.
			//
			if (setOn && this.ToolbarListMenuAgent.IsOpen)
				return;

			// Close the open submenus of the quick customize menu.
			//
			if ( tool != null )
			{
				// Activating a toolbar tool while its main root toolbar's quick-customize menu is
				// open closes that menu's open submenus, based on the tool's menu item.
				if ( setOn && 
					tool.OwnerIsToolbar && 
					tool.OwningToolbar.MainRootToolbar != null && 
					tool.OwningToolbar.MainRootToolbar.QuickCustomizeTool.IsOpen )
				{
					MenuItemBase mi;

					mi = tool.OwningToolbar.MainRootToolbar.QuickCustomizeTool.MenuAgent.GetMenuItemFromTool(tool);
					tool.OwningToolbar.MainRootToolbar.QuickCustomizeTool.MenuAgent.CloseOpenSubmenuTools( mi, true );
				}
			}

			// Don't activate a tool whose owner is not the toolbar with capture
			// unless we were asked to clear the toolbar with capture. A tool on a
			// menu is shown in a menu dropped from the toolbar with capture.
			//
			if (this.ToolbarWithCapture != null && (tool == null || !tool.OwnerIsMenu))
			{
				// The owner check applies only to tools whose owning toolbar has neither a
				// tearaway owner nor root toolbars. Such a tool activates only on the capture
				// toolbar, unless the caller asked to release capture, in which case
				// ToolbarWithCapture is set to null.
				if (setOn)
				{
					object owner = tool.UltimateOwner;

					if (	owner == null 
						||	!(owner is UltraToolbar) 
						|| (	((UltraToolbar)owner).TearawayToolOwner == null
							&&	((UltraToolbar)owner).RootToolbars == null)
						)
					{
						if (	owner == null
							||	owner.Equals(ToolbarWithCapture) == false)
						{
							// exit out without doing anything if the 
							// method wasn't invoked to clear the toolbar with capture
							if (!clearToolbarWithCaptureIfNecessary)
								return;

							this.ToolbarWithCapture = null;
						}
					}
				}
			}

			// Re-activating the current tool returns before any events, so handlers see no
			// duplicate activation.
			if (setOn)
			{
				if (this.activeTool == tool)
					return;
			}

			if (setOn)
			{
				if (tool != null && !tool.IsSpecialTool)
				{
					CancelableToolEventArgs e = new CancelableToolEventArgs(tool);

					this.FireEvent(ToolbarEventIds.BeforeToolActivate, e);

					if (e.Cancel)
						return;
				}
			}

			// The old tool is deactivated whether the new request is an activation or a
			// deactivation.
			if (this.activeTool != null)
			{
				ToolBase oldActiveTool = this.activeTool;

				this.activeTool.OnDeactivate();

				if (oldActiveTool.IsSpecialTool == false)
					this.FireEvent(ToolbarEventIds.AfterToolDeactivate,
						new ToolEventArgs(oldActiveTool));
			}

			// Pending dropdowns are cancelled only for toolbar tools, so opening a menu does not
			// follow a newer toolbar activation.
			if (setOn)
			{
				// if we are activating a tool then cancel any pending
				// dropdown requests.
				//
				if (tool != null && tool.OwnerIsToolbar)
					this.DropdownCloseupManager.CancelPendingDropdownRequest();
					 
				this.activeTool = tool;

				if (tool != null && tool.IsSpecialTool == false)
					this.FireEvent(ToolbarEventIds.AfterToolActivate, 
						new ToolEventArgs(tool));
			}
			else
			{
				this.activeTool = null;
			}

			// Attach the tool to its underlying tool
			//
			if (tool != null)
			{
				// Attaching and dirtying elements happen for both activation and deactivation, so
				// the tool repaints in its new state.
				tool.AttachToUnderlyingTool();

				// To be able to support the ChevronTool repopulating itself with
				// the ChevronUsedToolsDockArea we need to expire all the 
				// child elements so that each popup's ControlElement will
				// freshly populate itself
				//
				if (tool.OwnerIsMenu)
				{
					UIElement element = tool.UIElement;
					if (element != null)
						element.DirtyChildElements();
				}
				else if (tool.OwnerIsToolbar)
				{
					tool.DirtyOwnerElements();
				}
			}

			// Runs on every path that gets past the guards, including deactivation.
			this.RefreshStatusBar();
		}

		#endregion // InternalSetActiveTool

		#region InternalSetMdiParentManager

		/// <summary>
		/// Setting a parent marks the manager as merged at least once, and that flag is never reset
		/// here. Clearing the parent detaches every root tool and each of its instances.
		/// </summary>
		internal void InternalSetMdiParentManager(UltraToolbarsManager mdiParentManager)
		{
			this.mdiParentManager = mdiParentManager;

			if (mdiParentManager != null)
			{
				this.hasBeenMergedAtLeastOnce = true;
			}
			else
			{
				foreach (ToolBase tool in this.Tools)
				{
					tool.InternalDetach();

					foreach (ToolBase childTool in tool.SharedProps.ToolInstances)
						childTool.InternalDetach();
				}
			}
		}

		#endregion // InternalSetMdiParentManager
    
		#region InternalSetToolBeingEdited

		internal void InternalSetToolBeingEdited(ToolBase tool)
		{
			this.toolBeingEdited = tool;
		}

		#endregion // InternalSetToolBeingEdited

		#region InternalSetToolWithControlHelper

		/// <summary>
		/// Chooses which instance of a control-container tool hosts the shared control and
		/// reparents it to match. It returns null when rootTool has no control or is not a
		/// container, or when tool has different SharedProps. If dockArea is given but the tool's
		/// element sits on another control, it returns the previous holder unchanged.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal ToolBase InternalSetToolWithControlHelper(ToolBase tool, ToolBase rootTool, UltraToolbarsDockArea dockArea)
		{
			ToolBase previouslyAssignedTool = null;

			// Make sure the rootTool is valid.
			//
			if (rootTool == null || rootTool.Control == null || !rootTool.IsControlContainer)
				return null;
        
			// Ensure the shared props are ours.
			//
			if ( tool != null && tool.SharedProps != rootTool.SharedProps)
				return null;

			// Kept so the early return below can report the current holder without changing
			// anything.
			previouslyAssignedTool = rootTool.ToolWithContainedControl;

			// Make sure the passed in tool is attached;
			//
			ToolBase attachedTool = tool;
			if (attachedTool != null)
			{	
				UIElement element = attachedTool.UIElement;

				// A tool with no element is not shown anywhere, so the control is detached.
				if (element == null)
				{
					dockArea = null;
				}
				else
				{
					// A supplied dock area must be the control that actually shows the tool's
					// element; otherwise nothing is reparented.
					if (dockArea != null)
					{
						if (element.Control != dockArea)
							return previouslyAssignedTool;
					}
					else
					{
						dockArea = element.Control as UltraToolbarsDockArea;
					}
				}

				// Reset the attached tool to null (i.e. detach) only if we don't have
				// a dock area to re-parent the control into.
				//
				if ( null == dockArea )							
					attachedTool = null;
				else
				{
					// Controls in popup container tools are placed just inside the menu border,
					// one border thickness from the top-left corner.
					this.ReparentControl( attachedTool.Control, dockArea, rootTool );

					if ( null != attachedTool )
					{
						if ( attachedTool.PopupTool is PopupControlContainerToolBase )
						{
							if ( attachedTool.Control != null )
								attachedTool.Control.Location = new Point( this.Metrics.MenuBorderThickness, this.Metrics.MenuBorderThickness );
						}
					}
				}
			}

			// With no instance able to host it, the root's control is reparented with no dock
			// area, and null is returned.
			if ( attachedTool == null )	
                this.ReparentControl( rootTool.Control, null, rootTool );

			return attachedTool;
		}

		#endregion // InternalSetToolWithControlHelper

		#region IsDesignMode
		/// <summary>
		/// Gets a value indicating whether the control is in design mode.
		/// </summary>
		internal bool IsDesignMode
		{
			// Exposes the protected DesignMode to other internal types of the manager.
			get
			{
				return base.DesignMode;
			}
		}
		#endregion //IsDesignMode
		#endregion // Internal Methods
	}

	#endregion // UltraToolbarsManager Class
}
