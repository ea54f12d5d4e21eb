using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinToolbars
{
	#region PopupToolDropDownButtonUIElement Class

	/// <summary>
	/// Container for drawing the arrow for a menu tool
	/// </summary>
	public class PopupToolDropDownButtonUIElement : UIElement
	{			
		// Keep a cached instance of ArrowUIElement per element instance
		// 
		private ArrowUIElement			arrowElement			= null;

		internal PopupToolDropDownButtonUIElement( UIElement parent, ToolBase tool ) : base( parent )
		{
			this.PrimaryContext = tool;
		}

		/// <summary>
		/// Returns the border sides of the dropdown button
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
                // When the popup tool is open or its arrow isn't segmented,
                // the button uses the parent's borders except for the left side.
                // 
                if (this.Tool!=null)
                {
                    PopupToolBase popup = this.Tool.PopupTool;
                
					if ( popup != null && ( popup.IsOpen || !popup.DisplayDropDownArrowSegmented )
					     && this.Tool.ToolbarsManager.IsXpOr2003Style )
						return this.Parent.BorderSides & ( Border3DSide.Top | Border3DSide.Right | Border3DSide.Bottom );
                }

				return base.BorderSides;
			}
		}


		/// <summary>
		/// Returns the border style of the dropdown button
		/// </summary>
		/// <returns>The border style of the dropdown button</returns>
		public override UIElementBorderStyle BorderStyle
		{
			get 
			{
				PopupToolBase popup = this.Tool.PopupTool;

				// Inherit the Border from the parent when the menu is open
				if ( popup != null && popup.IsOpen )
				{
					if ( this.ToolbarsManager.Style == ToolbarStyle.Office2000 )
						return UIElementBorderStyle.Raised;
					else
						return this.Parent.BorderStyle;			
				}
				else
				{
					if ( this.ToolbarsManager.Style == ToolbarStyle.Office2000 )
					{
						if ( this.Tool.IsActiveTool )
							return UIElementBorderStyle.RaisedSoft;
						else
							return UIElementBorderStyle.None;
					}						
					else
						return this.Parent.BorderStyle;			
				}
			}
		}

		#region Base Overrides

		/// <summary>
		/// Do not draw any background
		/// </summary>
		/// <param name="drawParams">Paramaters to be used for drawing</param>
		protected override void DrawBackColor( ref UIElementDrawParams drawParams )
		{

		}

		/// <summary>
		/// Do not draw any image background
		/// </summary>	
		/// <param name="drawParams">Paramaters to be used for drawing</param>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			// Because the background is drawn by the drop down tool, don't draw it here to avoid painting twice
		}



		/// <summary>
		/// Called when mouse button is pressed
		/// </summary>
		/// <param name="e">MouseEventArgs</param>
		/// <param name="adjustableArea">True if mouse is adjustable area</param>
		/// <param name="captureMouseForElement">Element that is going to capture the mouse</param>
		/// <returns>True if handled - do not do standard processing</returns>
		protected override bool OnMouseDown(MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement )
		{
			// The parent is a popup tool ui element
			PopupToolUIElement parent = this.Parent as PopupToolUIElement;

			// Do not execute this if the parent is null because that would mean that 
			// this popup tool is no longer on the dock or the pane control data
			if ( parent != null )
				return parent.ForwardOnMouseDown( e, adjustableArea, ref captureMouseForElement );

			return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
		}

		#region PositionChildElements

		/// <summary>
		/// Called when the element's child elements need to be positioned.
		/// </summary>
		protected override void PositionChildElements()
		{            
			Rectangle		rect = this.Rect;
			Rectangle		arrowRect = new Rectangle (0,0,0,0);

			this.ChildElements.Clear();

			ArrowUIElement	localArrowElement = this.ArrowElement;

			arrowRect.Size = localArrowElement.Image.Size;
			arrowRect.Offset( rect.Left + ( rect.Width - arrowRect.Width ) / 2, rect.Top + (rect.Height - arrowRect.Height ) / 2 );

			localArrowElement.Rect = arrowRect;

			this.ChildElements.Add( localArrowElement );
		}
		#endregion PositionChildElements
		#endregion
	
		#region Properties

		/// <summary>
		/// Returns the associated tool
		/// </summary>
		public ToolBase Tool
		{
			get { return this.PrimaryContext as ToolBase; }
		}

		/// <summary>
		/// Returns the associated ToolbarsManager
		/// </summary>
		public UltraToolbarsManager ToolbarsManager
		{
			get{ return this.Tool.ToolbarsManager; }
		}

		/// <summary>
		/// Returns a cached instance of an ArrowUIElement
		/// </summary>
		internal ArrowUIElement ArrowElement
		{
			get
			{	
				ArrowUIElement.ArrowSize arrowSize = this.ToolbarsManager.UseLargeImagesOnToolbarResolved ? ArrowUIElement.ArrowSize.ExtraLarge : ArrowUIElement.ArrowSize.Small;
			
				if ( this.arrowElement == null )
					this.arrowElement = new ArrowUIElement(this, this.Tool.ToolbarsManager, ArrowUIElement.ArrowOrientation.Down, arrowSize);
				else
					this.arrowElement.Initialize(ArrowUIElement.ArrowOrientation.Down, arrowSize );
				
				return this.arrowElement;
			}
		}
		#endregion Properties

		#region Internal Methods

		#region InitializeElement
		internal void InitializeElement( ToolBase tool )
		{
			this.PrimaryContext = tool;
		}
		#endregion InitializeElement

		#endregion Internal Methods
	}
	#endregion PopupToolDropDownButtonUIElement Class

	#region ToolUIElement Class

	/// <summary>
	/// Adds borders when the tool is active or hot-tracked. Also handles clicking on the tool.
	/// </summary>
	public class ToolUIElement : UIElement
	{
		internal ToolUIElement( UIElement parent, ToolBase tool ) : base( parent )
		{
			this.PrimaryContext = tool;
		}

		#region Base class overrides

		/// <summary>
		/// Returns the border on if the mouse is over this element.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get 
			{
				if ( this.Tool.DrawAsActive && this.ActiveBorders )
				{
					if ( this.Tool.ToolbarsManager.Style == ToolbarStyle.Office2000 )
						return UIElementBorderStyle.RaisedSoft;
					else
						return UIElementBorderStyle.Solid;
				}

				return UIElementBorderStyle.None;
 
			}
		}

		/// <summary>
		/// See <see cref="UIElement.InitAppearance"/> for more information
		/// </summary>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			this.Tool.ResolveAppearance( ref appearance, ref requestedProps, this.Tool.DrawAsActive, this.Tool.IsPressed );
		}

		/// <summary>
		/// Called when the element is clicked
		/// </summary>
		protected override void OnClick()
		{
            base.OnClick();

			// Do not allow the tool to recieve click events while we are in customizing mode.
			if ( !this.ToolbarsManager.Customizing )
			{
				this.Tool.IncrementClickCount();

				// only call if new active tool
				if ( this.ToolbarsManager.ActiveTool != this.Tool )
					this.ToolbarsManager.InternalSetActiveTool( this.Tool, true, true, true );

				// Make sure the active tool is this tool
				if ( this.ToolbarsManager.ActiveTool == this.Tool )
					this.Tool.OnToolClick();
			}
		}

		/// <summary>
		/// Double clicking on the UI element is like doing to click operations.
		/// </summary>
		/// <param name="adjustableArea">True if double click occurred in the adjustable area</param>
		protected override void OnDoubleClick( bool adjustableArea )
		{
			this.OnClick();
		}

		/// <summary>
		/// Called when the mouse enters the element
		/// </summary>
		protected override void OnMouseEnter()
		{
			base.OnMouseEnter();        

			// don't do this if we're customizing
			if ( !this.ToolbarsManager.Customizing && this.ToolbarsManager.ToolBeingEdited == null )
				this.ToolbarsManager.InternalSetActiveTool( this.Tool, true, false );
		}

		/// <summary>
		/// Called when the mouse rests over the element: shows the tool's tooltip.
		/// </summary>
		protected override void OnMouseHover()
		{
			if ( this.Tool.ShouldDisplayToolTip )
				this.ToolbarsManager.ImmediateToolTipDisplayMode = true;
		}

		/// <summary>
		/// Called when the mouse leaves the element
		/// </summary>
		protected override void OnMouseLeave()
		{
			base.OnMouseLeave ();        

            if (this.ToolbarsManager == null)
                return;

			this.Tool.HideToolTip();
			this.ToolbarsManager.ImmediateToolTipDisplayMode = false;

			// don't do this if we're customizing
			if ( !this.ToolbarsManager.Customizing && this.ToolbarsManager.ToolBeingEdited == null )
			{
				if ( ( this.ToolbarsManager.ActiveTool == this.Tool || this.ToolbarsManager.ActiveTool == this.Tool.UnderlyingTool) && 
					( !this.Tool.OwnerIsToolbar || this.Tool.OwningToolbar != this.ToolbarsManager.ToolbarWithCapture ) )
						this.ToolbarsManager.InternalSetActiveTool( this.Tool, false, false );
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the primary context of the element as a tool
		/// </summary>
		public ToolBase Tool
		{
			get { return this.PrimaryContext as ToolBase; }
		}

		/// <summary>
		/// Gets the ToolbarsManager for the tool of the element
		/// </summary>
		public UltraToolbarsManager ToolbarsManager
		{
			get{ return this.Tool.ToolbarsManager; }
		}

		/// <summary>
		/// Returns true if the controlUIElement should draw borders
		/// </summary>
		protected internal virtual bool ActiveBorders
		{
			get
			{	
				// Don't draw the borders if there is a tool being edited
				if ( this.ToolbarsManager.ToolBeingEdited != null )
					return false;

				// Don't draw any borders if this is not the active tool
				if ( this.ToolbarsManager.ActiveTool != this.Tool )
					return false;

				// Don't draw any borders if there is a toolbar with capture
				// that is not the toolbar owning the tool
				if ( this.ToolbarsManager.ToolbarWithCapture != null	)
				{
					if ( this.Tool.OwnerIsToolbar && this.Tool.OwningToolbar == this.ToolbarsManager.ToolbarWithCapture )
						return true;


					// If the tool is shown on a popup toolbar,
					// then we should draw as active.
					//
					if (this.Tool.OwnerIsToolbar && this.Tool.OwningToolbar.ToolbarType == ToolbarType.Popup)
						return true;

					
					return false;
				}
				
				return this.ToolbarsManager.ToolbarWithCapture == null;
			}
		}
		#endregion

		#region Internal Methods

		#region InitializeElement
		internal void InitializeElement( ToolBase tool )
		{
			this.PrimaryContext = tool;
		}
		#endregion InitializeElement

		#endregion Internal Methods
	}

	#endregion ToolUIElement Class
}
