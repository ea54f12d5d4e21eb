/*
 * Acts as the base agent for a popup tool: it keeps the tool it was built for and a source
 * control, and hands most of its work to that tool or the tool's owner. The toolbars manager's
 * PopupManager is told when a drop-down opens, fails or closes, so its record of open popups
 * follows the popup's life. The image list, appearance resolution and animation state come from
 * the tool, its owning toolbar or its owning menu.
 */
#region Using directives

using System;

using System.Drawing.Drawing2D;
using System.Windows.Forms;

using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win;
#endregion

namespace Infragistics.Win.UltraWinToolbars
{
	#region PopupToolAgentBase

	/// <summary>
	/// Base class for agents for popup tools
	/// </summary>
	internal abstract class PopupToolAgentBase : MenuAgentBase
	{
		#region Private Members

		private PopupToolBase popupTool = null;
		
		/// <summary>
		/// Null until InternalSetSourceControl is called; SourceControl only reads it back.
		/// </summary>
		private Control sourceControl = null;

		#endregion // Private Members

		#region Construction / Destruction

		/// <summary>
		/// popupTool is dereferenced for the base call before it is stored, so a null tool throws
		/// here.
		/// </summary>
		public PopupToolAgentBase( PopupToolBase popupTool ) : base ( popupTool.ToolbarsManagerInControl ) 
		{
			this.popupTool = popupTool;
		}

		#endregion
							

		#region DrawInterruptedBorders
									
		protected internal override bool DrawInterruptedBorders
		{
			get
			{
				return this.PopupTool.OwnerIsToolbar;
			}
		}

		#endregion DrawInterruptedBorders

		#region DropDownBegin

		protected override void DropDownBegin()
		{
			this.ToolbarsManager.PopupManager.PopupOpened( this, this.PopupTool );

		}

		#endregion

		#region DropDownFailed

		protected override void DropDownFailed()
		{
			// Balances the PopupOpened call made in DropDownBegin when the drop-down does not
			// open.
			this.ToolbarsManager.PopupManager.PopupClosed( this, this.PopupTool );
		}

		#endregion DropDownFailed

		#region ImageList

		protected internal override ImageList ImageList
		{
			get
			{
				return this.PopupTool.ImageList;
			}
		}

		#endregion ImageList

		#region IsMenuAnimationActive

		protected internal override bool IsMenuAnimationActive
		{
			get
			{
				// Office2000 style always reports animation as active. Otherwise the owning
				// toolbar or menu decides, and a tool with neither owner defaults to true.
				if ( this.ToolbarsManager.Style == ToolbarStyle.Office2000 )
					return true;

				if ( this.PopupTool.OwnerIsToolbar )
					return this.PopupTool.OwningToolbar.IsMenuAnimationActive;
				else if ( this.PopupTool.OwnerIsMenu )
					return this.PopupTool.OwningMenu.IsSubMenuAnimationActive;

				return true;
			}
			set
			{
				// With no toolbar or menu owner, the assigned value is dropped.
				if ( this.PopupTool.OwnerIsToolbar )
					this.PopupTool.OwningToolbar.IsMenuAnimationActive = value;
				else if ( this.PopupTool.OwnerIsMenu )
					this.PopupTool.OwningMenu.IsSubMenuAnimationActive = value;
			}
		}

		#endregion IsMenuAnimationActive

		#region OnPopupClosed

		protected internal override void OnPopupClosed(object sender, EventArgs e)
		{
			// The close is recorded first, then animation is turned back on for the tool, and only
			// then does the base handler run.
			this.ToolbarsManager.PopupManager.PopupClosed( this, this.PopupTool );

			// this should be reset to true if user wants animation
			this.PopupTool.IsSubMenuAnimationActive = true;
			
			base.OnPopupClosed (sender, e);
		}

		#endregion OnPopupClosed

		#region PopupTool
																		
		protected internal override PopupToolBase PopupTool
		{
			get
			{
				return this.popupTool;
			}
		}

		#endregion PopupTool

		#region ResolveMenuAppearance

		protected internal override void ResolveMenuAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			this.ToolbarsManager.ResolvePopupAppearance( this.PopupTool , ref appearance, ref requestedProps );
		}

		#endregion // ResolveMenuAppearance

		#region ShowSupplementalDropShadows

		/// <summary>
		/// Returns whether to display the supplemental shadows
		/// </summary>
		protected override bool ShowSupplementalDropShadows 
		{ 
			get 
			{
				// Supplemental shadows show only when the base allows them and the tool sits on a
				// toolbar.
				return base.ShowSupplementalDropShadows && this.PopupTool.OwnerIsToolbar;
			}
		}
		
		#endregion // ShowSupplementalDropShadows	

		#region SourceControl
		
		internal Control SourceControl { get { return this.sourceControl; } }
		

		#endregion // SourceControl

		#region InternalSetSourceControl
		
		internal void InternalSetSourceControl( Control sourceControl )
		{
			this.sourceControl = sourceControl;
		}

		#endregion // InternalSetSourceControl
	}

	#endregion // PopupToolAgentBase
}
