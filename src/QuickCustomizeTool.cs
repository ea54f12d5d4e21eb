/*
 * A popup tool sits on a toolbar and drops down a quick-customize menu, which can open two more
 * menus: an add/remove menu that lists one toolbar's tools plus reset and customize items, and a
 * toolbar picker that lists the customizable root toolbars. Each of the two menu agents is created
 * the first time it is needed, then reused with its items cleared and refilled on each drop-down.
 * The addRemoveButtonsToolbar field records which toolbar the add/remove menu currently shows. The
 * tool also sizes itself from the chevron bitmap and supplies Office2003 colors while appearances
 * are resolved.
 */
#region Using directives

using System;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Shared;
using System.Windows.Forms;

#endregion

namespace Infragistics.Win.UltraWinToolbars
{
	internal sealed class QuickCustomizeTool : PopupToolBase
	{
		#region Private Variables

		internal const int MinimumToolHeight = 22;

		// Toolbar that owns this quick cust (needed for drawing beos and for drop down).
		private UltraToolbar toolbar = null;

		// For add/remove menu.
		private AddRemoveButtonsAgent addRemoveButtonsAgent = null;
		/// <summary>
		/// Set when the add/remove menu is filled from a toolbar and cleared by
		/// CloseAddRemoveButtonsMenu; a repeat request for the same toolbar while the menu is open
		/// is ignored by comparing against this.
		/// </summary>
		private UltraToolbar addRemoveButtonsToolbar = null;

		// For toolbar picker menu.
		private ToolbarPickerMenuAgent toolbarPickerAgent = null;

		#endregion // Private Variables

		#region Constructor

		/// <summary>
		/// The tool is told it belongs to the toolbar's Tools collection and is made its own root
		/// tool, so it acts as a complete tool without a separate root entry.
		/// </summary>
		internal QuickCustomizeTool(UltraToolbar toolbar)
			: base(string.Empty)
		{
			this.toolbar = toolbar;
			this.OnAddedToCollection(toolbar.Tools);
			this.SharedProps.InternalSetRootTool(this);
		}

		#endregion // Constructor

		#region Properties

		#region AddRemoveButtonsToolbar

		internal UltraToolbar AddRemoveButtonsToolbar
		{
			get { return this.addRemoveButtonsToolbar; }
		}
		#endregion // AddRemoveButtonsToolbar

		#region IsAddRemoveButtonsMenuOpen

		internal bool IsAddRemoveButtonsMenuOpen
		{
			get
			{
				return null != this.addRemoveButtonsAgent && this.addRemoveButtonsAgent.IsOpen;
			}
		}
		#endregion // IsAddRemoveButtonsMenuOpen

		#region IsToolbarPickerMenuOpen

		internal bool IsToolbarPickerMenuOpen
		{
			get
			{
				return null != this.toolbarPickerAgent && this.toolbarPickerAgent.IsOpen;
			}
		}
		#endregion // IsToolbarPickerMenuOpen

		#region Toolbar

		internal UltraToolbar Toolbar
		{
			get { return this.toolbar; }
		}
		#endregion // Toolbar

		#region AreAnyToolbarsCustomizable

		/// <summary>
		/// Returns false when the quick-customize button is hidden. With no picker root toolbars,
		/// it falls back to this toolbar's own setting; otherwise one customizable root toolbar is
		/// enough. Example: of three root toolbars, only the second allows customizing, so the
		/// result is true.
		/// </summary>
		internal bool AreAnyToolbarsCustomizable
		{
			get
			{
				if (false == this.ToolbarsManagerInControl.ShowQuickCustomizeButton)
					return false;

				UltraToolbar[] toolbars = this.Toolbar.GetToolbarPickerRootToolbars();
				if (null == toolbars || toolbars.Length < 1)
					return this.Toolbar.SettingsResolved.AllowCustomizeResolved;

				foreach (UltraToolbar tb in toolbars)
				{
					if (tb.SettingsResolved.AllowCustomizeResolved)
						return true;
				}

				return false;
			}
		}
		#endregion // AreAnyToolbarsCustomizable

		#endregion // Properties

		#region Methods

		#region CalculateLogicalSizeOfToolInstance

		/// <summary>
		/// On a vertical toolbar the bitmap's height feeds both dimensions; otherwise its width
		/// does. Example, assuming a bitmap 8 wide and a border width of 2 on a horizontal toolbar:
		/// width = 8+1+4 = 13 and height = 16+4 = 20, and a docked Office2003 toolbar makes the
		/// width 15.
		/// </summary>
		protected internal override Size CalculateLogicalSizeOfToolInstance()
		{
			UltraToolbar owningToolbar = this.OwningToolbar;
			Image imgSample = ToolbarsManager.GetChevronBitmap(true, this.Toolbar.IsVertical);

			int width, height;

			if (owningToolbar.IsVertical)
			{
				width = imgSample.Height + 1 + 2 * ToolBase.DEFAULT_BORDER_WIDTH;
				height = imgSample.Height * 2 + 2 * ToolBase.DEFAULT_BORDER_WIDTH;
			}
			else
			{
				width = imgSample.Width + 1 + 2 * ToolBase.DEFAULT_BORDER_WIDTH;
				height = imgSample.Width * 2 + 2 * ToolBase.DEFAULT_BORDER_WIDTH;
			}

			// Docked Office2003 toolbars get two extra pixels of width; floating ones keep the
			// base width.
			if (ToolbarStyle.Office2003 == this.ToolbarsManager.Style && this.Toolbar.DockedPosition != DockedPosition.Floating)
				width += 2;

			return new Size(width, height);
		}
		#endregion // CalculateLogicalSizeOfToolInstance

		#region CancelPendingDropDowns

		/// <summary>
		/// Cancels delayed drop-down requests for all three menus; the picker and add/remove agents
		/// are skipped while they have not been created yet.
		/// </summary>
		internal void CancelPendingDropDowns()
		{
			if (null != this.toolbarPickerAgent)
				this.ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest(this.toolbarPickerAgent);

			if (null != this.addRemoveButtonsAgent)
				this.ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest(this.addRemoveButtonsAgent);

			this.ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest(this.MenuAgent);
		}
		#endregion // CancelPendingDropDowns

		#region CloseAddRemoveButtonsMenu

		/// <summary>
		/// Cancelling the pending request after closing stops a delayed drop-down from reopening
		/// the menu. Clearing the toolbar lets the next request for any toolbar proceed.
		/// Invalidating the main popup redraws its contents.
		/// </summary>
		internal void CloseAddRemoveButtonsMenu()
		{
			if (null != this.addRemoveButtonsAgent)
			{
				if (this.addRemoveButtonsAgent.IsOpen)
					this.addRemoveButtonsAgent.CloseDropDown(false);

				ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest(this.addRemoveButtonsAgent);
			}

			this.addRemoveButtonsToolbar = null;

			if (null != this.MenuAgent.PopupControl)
				this.MenuAgent.PopupControl.Invalidate();
		}
		#endregion // CloseAddRemoveButtonsMenu

		#region CloseToolbarPickerMenu

		internal void CloseToolbarPickerMenu()
		{
			// Closing the picker always closes the add/remove menu first.
			this.CloseAddRemoveButtonsMenu();

			if (null != this.toolbarPickerAgent)
			{
				if (this.toolbarPickerAgent.IsOpen)
					this.toolbarPickerAgent.CloseDropDown(false);

				ToolbarsManager.DropdownCloseupManager.CancelPendingDropdownRequest(this.toolbarPickerAgent);
			}

			if (null != this.MenuAgent.PopupControl)
				this.MenuAgent.PopupControl.Invalidate();
		}
		#endregion // CloseToolbarPickerMenu

		#region DropDownAddRemoveButtonsMenu

		/// <summary>
		/// When the menu is already open for this toolbar, nothing happens; when it is open for
		/// another toolbar, it is closed and rebuilt. Tools are skipped when hidden by MDI merge,
		/// when they lack an underlying tool, or when they are not visible for the toolbar's
		/// orientation. Example: a vertical toolbar with five tools, one hidden by merge and one
		/// not visible on vertical toolbars, gives three tool items, followed by a reset item when
		/// customizing is allowed.
		/// </summary>
		internal void DropDownAddRemoveButtonsMenu(UltraToolbar toolbar, Control owningControl, Point point,
			Rectangle exclusionRect, DropDownPosition dropDownPosition, bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown)
		{
			if (null != this.addRemoveButtonsAgent && this.addRemoveButtonsAgent.IsOpen)
			{
				if (this.addRemoveButtonsToolbar == toolbar)
					return;

				this.CloseAddRemoveButtonsMenu();
			}

			// Capture and the active tool are set to this tool before the menu appears, so the
			// manager treats the quick-customize tool as active while its submenu is shown.
			this.ToolbarsManager.ToolbarWithCapture = this.Toolbar;
			this.ToolbarsManager.InternalSetActiveTool(this, true, true);

			if (null == this.addRemoveButtonsAgent)
				this.addRemoveButtonsAgent = new AddRemoveButtonsAgent(this);
			else
				this.addRemoveButtonsAgent.MenuItems.Clear();

			this.addRemoveButtonsToolbar = toolbar;
			foreach (ToolBase tlbrTool in toolbar.Tools)
			{
				if (tlbrTool.IsHiddenByMdiMerge)
					continue;

				// No point showing tools with no underlying tool
				if (null == tlbrTool.UnderlyingTool)
					continue;

				if (toolbar.IsVertical)
				{
					if (!tlbrTool.IsVisibleOnVerticalToolbars)
						continue;
				}
				else
				{
					if (!tlbrTool.IsVisibleOnToolbars)
						continue;
				}
				
				AddRemoveToolMenuItem item = new AddRemoveToolMenuItem(tlbrTool);
				this.addRemoveButtonsAgent.MenuItems.Add(item);
			}

			// Reset, and under Office2000 also Customize, are appended after the tool items only
			// when this toolbar allows customizing and the button is shown.
			if (toolbar.SettingsResolved.AllowCustomizeResolved && this.ToolbarsManagerInControl.ShowQuickCustomizeButton)
			{
				this.addRemoveButtonsAgent.MenuItems.Add(new ResetToolbarMenuItem(toolbar, this.addRemoveButtonsAgent));

				if (ToolbarStyle.Office2000 == this.ToolbarsManager.Style) 
					this.addRemoveButtonsAgent.MenuItems.Add(new CustomizeMenuItem(this.addRemoveButtonsAgent));
			}

			this.addRemoveButtonsAgent.DropDown(
				owningControl, point, exclusionRect, dropDownPosition, delay, closeIfAlreadyOpen, alignRight, autocloseDropdown);
		}
		#endregion // DropDownAddRemoveButtonsMenu

		#region DropDownToolbarPickerMenu

		/// <summary>
		/// Returns at once if the picker is already open. Otherwise the picker lists only the root
		/// toolbars that allow customizing. When the quick-customize button is hidden, the agent
		/// still drops down, but with no items.
		/// </summary>
		internal void DropDownToolbarPickerMenu(Control owningControl, Point point,
			Rectangle exclusionRect, DropDownPosition dropDownPosition, bool delay, bool closeIfAlreadyOpen, bool alignRight, bool autocloseDropdown)
		{
			if (null != this.toolbarPickerAgent && this.toolbarPickerAgent.IsOpen)
				return;

			this.ToolbarsManager.ToolbarWithCapture = this.Toolbar;
			this.ToolbarsManager.InternalSetActiveTool(this, true, true);

			if (null == this.toolbarPickerAgent)
				this.toolbarPickerAgent = new ToolbarPickerMenuAgent(this);
			else
				this.toolbarPickerAgent.MenuItems.Clear();

			// CreateMenuAgent here builds a QuickCustomizeAgent, and this cast relies on that to
			// reach RootToolbars.
			QuickCustomizeAgent qcAgent = this.MenuAgent as QuickCustomizeAgent;

			if (this.ToolbarsManagerInControl.ShowQuickCustomizeButton)
			{
				bool customizeAdded = false;
				foreach (UltraToolbar tlbr in qcAgent.RootToolbars)
				{
					if (tlbr.SettingsResolved.AllowCustomizeResolved)
					{
						ToolbarPickerMenuItem item = new ToolbarPickerMenuItem(this, tlbr);
						this.toolbarPickerAgent.MenuItems.Add(item);
						customizeAdded = true;
					}
				}

				// Customize is added only after at least one toolbar entry, so a picker with no
				// customizable toolbars shows no Customize item.
				if (customizeAdded)
					this.toolbarPickerAgent.MenuItems.Add(new CustomizeMenuItem(this.toolbarPickerAgent));
			}

			this.toolbarPickerAgent.DropDown(
				owningControl, point, exclusionRect, dropDownPosition, delay, closeIfAlreadyOpen, alignRight, autocloseDropdown);
		}
		#endregion // DropDownToolbarPickerMenu

		#region Clone

		/// <summary>
		/// The copy is built on the same owning toolbar through the constructor, then its remaining
		/// state is copied from this instance.
		/// </summary>
		protected internal override ToolBase Clone(bool cloneNewInstance)
		{
			QuickCustomizeTool copy = new QuickCustomizeTool(this.toolbar);
			copy.InitializeFrom(this, cloneNewInstance);
			return copy;
		}
		#endregion // Clone

		#region CreateMenuAgent

		/// <summary>
		/// The add/remove entry appears only when AreAnyToolbarsCustomizable holds;
		/// RefreshDropDownContents repeats this check after reinitializing the menu.
		/// </summary>
		internal override MenuAgentBase CreateMenuAgent()
		{
			QuickCustomizeAgent qcAgent = new QuickCustomizeAgent(this);
			if (this.AreAnyToolbarsCustomizable)
				qcAgent.MenuItems.Add(new AddRemoveButtonsMenuItem(this));

			return qcAgent;
		}
		#endregion // CreateMenuAgent

		#region DefaultDropDownArrowStyle

		protected override DropDownArrowStyle DefaultDropDownArrowStyle
		{
			get { return Infragistics.Win.UltraWinToolbars.DropDownArrowStyle.Standard; }
		}
		#endregion // DefaultDropDownArrowStyle

		#region GetToolbarUIElement

		/// <summary>
		/// The previous element is reused only when its exact type matches and it has the same
		/// parent; it is then reinitialized with the toolbar. Otherwise a new element is created.
		/// </summary>
		protected override UIElement GetToolbarUIElement(ToolBase tool, UIElement parentElement, UIElement previousElement,
			bool drawAsActive, bool drawAsPressed)
		{
			QuickCustomizeToolUIElement element = null;

			if (previousElement != null && previousElement.GetType() == typeof(QuickCustomizeToolUIElement))
				element = previousElement as QuickCustomizeToolUIElement;

			if (element == null || element.Parent != parentElement)
				element = new QuickCustomizeToolUIElement(parentElement, this.toolbar);
			else
				element.InitializeElement(this.toolbar);

			return element;
		}
		#endregion // GetToolbarUIElement

		#region GetToolbarUIElementType

		protected internal override Type GetToolbarUIElementType()
		{
			return typeof(QuickCustomizeToolUIElement);
		}
		#endregion // GetToolbarUIElementType

		#region OnDeactivate

		/// <summary>
		/// Marking the owner elements dirty makes them redraw without the active look.
		/// </summary>
		protected internal override void OnDeactivate()
		{
			this.DirtyOwnerElements();
		}
		#endregion // OnDeactivate

		#region RefreshDropDownContents

		protected internal override void RefreshDropDownContents()
		{
			if (null == this.MenuAgent)
				return;

			this.MenuAgent.ReInitialize();

			if (this.AreAnyToolbarsCustomizable)
				this.MenuAgent.MenuItems.Add(new AddRemoveButtonsMenuItem(this));
		}
		#endregion // RefreshDropDownContents

		#region ResolveAppearancePhase

		/// <summary>
		/// Each property is filled only if it was requested and not already set. The XOR then
		/// clears its flag, because the flag was just checked to be present, so the base class and
		/// later phases leave it alone.
		/// </summary>
		protected override void ResolveAppearancePhase(AppearanceResolutionPhase phase, UltraToolbarsManager manager, MenuSettings menuSettings, ToolbarSettings toolbarSettings, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, bool editArea, bool drawAsActive, bool drawAsPressed, bool largeImages)
		{
			// Office2003 hot-tracking applies while the menu is closed: a floating toolbar gets
			// one solid BackColor, and a docked one gets a two-color gradient.
			if (AppearanceResolutionPhase.HotTrack == phase && ToolbarStyle.Office2003 == manager.Style && !this.IsOpen)
			{
				if (((AppearancePropFlags.BackColor & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor))
				{
					if (this.Toolbar.DockedPosition != DockedPosition.Floating)
						appearance.BackColor = Office2003Colors.HighlightQuickCustomizeGradientLight;
					else
						appearance.BackColor = Office2003Colors.HighlightQuickCustomizeFloating;

					requestedProps ^= AppearancePropFlags.BackColor;
				}

				if (((AppearancePropFlags.BackColor2 & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor2))
				{
					if (this.Toolbar.DockedPosition != DockedPosition.Floating)
					{
						appearance.BackColor2 = Office2003Colors.HighlightQuickCustomizeGradientDark;
						requestedProps ^= AppearancePropFlags.BackColor2;
					}
				}

				if (((AppearancePropFlags.BackGradientStyle & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackGradientStyle))
				{
					if (this.Toolbar.DockedPosition != DockedPosition.Floating)
					{
						// The gradient runs across the toolbar: a vertical toolbar gets a
						// horizontal gradient and a horizontal toolbar gets a vertical one.
						if (this.Toolbar.IsVertical)
							appearance.BackGradientStyle = GradientStyle.Horizontal;
						else
							appearance.BackGradientStyle = GradientStyle.Vertical;

						requestedProps ^= AppearancePropFlags.BackGradientStyle;
					}
				}
			}

			// In the owner phase, an open tool on a toolbar in Default style gets a ControlDark
			// border.
			if (AppearanceResolutionPhase.ToolOwner == phase)
			{
				if (((AppearancePropFlags.BorderColor & requestedProps) != 0) && OwnerIsToolbar && IsOpen && ToolbarStyle.Default == manager.Style )
				{
					appearance.BorderColor = SystemColors.ControlDark;
					requestedProps ^= AppearancePropFlags.BorderColor;
				}
				if (ToolbarStyle.Office2003 == manager.Style)
				{
					// When open, the docked gradient runs dark to light, reversing the
					// light-to-dark order used when closed. A floating open tool gets a solid
					// color, and a floating closed tool is left to the base resolution.
					if (this.IsOpen)
					{
						if (((AppearancePropFlags.BackColor & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor))
						{
							if (this.Toolbar.DockedPosition == DockedPosition.Floating)
								appearance.BackColor = Office2003Colors.QuickCustomizeOpenFloating;
							else
								appearance.BackColor = Office2003Colors.QuickCustomizeOpenGradientDark;

							requestedProps ^= AppearancePropFlags.BackColor;
						}

						if (((AppearancePropFlags.BackColor2 & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor2))
						{
							if (this.Toolbar.DockedPosition != DockedPosition.Floating)
							{
								appearance.BackColor2 = Office2003Colors.QuickCustomizeOpenGradientLight;
								requestedProps ^= AppearancePropFlags.BackColor2;
							}
						}
					}
					else
					{
						if (((AppearancePropFlags.BackColor & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor))
						{
							if (this.Toolbar.DockedPosition != DockedPosition.Floating)
							{
								appearance.BackColor = Office2003Colors.QuickCustomizeGradientLight;
								requestedProps ^= AppearancePropFlags.BackColor;
							}
						}

						if (((AppearancePropFlags.BackColor2 & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackColor2))
						{
							if (this.Toolbar.DockedPosition != DockedPosition.Floating)
							{
								appearance.BackColor2 = Office2003Colors.QuickCustomizeGradientDark;
								requestedProps ^= AppearancePropFlags.BackColor2;
							}
						}
					}

					if (((AppearancePropFlags.BackGradientStyle & requestedProps) != 0) && !appearance.HasPropertyBeenSet(AppearancePropFlags.BackGradientStyle))
					{
						if (this.Toolbar.DockedPosition != DockedPosition.Floating)
						{
							if (this.Toolbar.IsVertical)
								appearance.BackGradientStyle = GradientStyle.Horizontal;
							else
								appearance.BackGradientStyle = GradientStyle.Vertical;

							requestedProps ^= AppearancePropFlags.BackGradientStyle;
						}
					}
				}
			}

			// The base class resolves whatever flags are still requested after the overrides
			// above.
			base.ResolveAppearancePhase(phase, manager, menuSettings, toolbarSettings, ref appearance, ref requestedProps, editArea, drawAsActive, drawAsPressed, largeImages);
		}
		#endregion // ResolveAppearancePhase

		#endregion // Methods
	}
}
