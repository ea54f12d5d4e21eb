using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Runtime.Serialization;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A <see cref="ToolBase"/> which serves as a placeholder for tools on the UI element tree which reference the same instance.
	/// </summary>
	[Serializable()]
	public sealed class MdiMergePlaceholderTool : ToolBase, ISerializable
	{
		#region Constructor

		internal MdiMergePlaceholderTool( string key )
			: base( key )
		{
		}

		#endregion // Constructor

		#region Serialization

		private MdiMergePlaceholderTool( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
		}
		

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			this.GetObjectData( info, context ); 
		}

		#endregion // Serialization

		#region Base Overrides...

		#region CalculateLogicalSizeOfToolInstance

		/// <summary>
		/// Invoked when the tool needs to calculate its logical size so it can be positioned in the UI.
		/// </summary>
		/// <returns>Returns the 'logical' size of the tool.</returns>
		protected internal override Size CalculateLogicalSizeOfToolInstance()
		{
			if ( null == this.UnderlyingTool )
				return Size.Empty;

			ToolBase attachedTarget = null;

			try
			{
				attachedTarget = this.AttachToUnderlyingTool();

				return this.UnderlyingTool.CalculateLogicalSizeOfToolInstance();
			}
			finally
			{
				if ( null != attachedTarget )
					attachedTarget.AttachToUnderlyingTool();
			}
		}

		#endregion // CalculateLogicalSizeOfToolInstance

		#region CanActivate

		/// <summary>
		/// Indicates whether the <see cref="ToolBase"/> instance can be put in the Active state.
		/// </summary>
		[Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override bool CanActivate
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;

				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.CanActivate;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // CanActivate

		#region CanSetDisplayStyle

		/// <summary>
		/// Invoked to indicate if the tool can set its appearance to display relative to the way it is being displayed (text, image, or image and text).
		/// </summary>
		protected internal override bool CanSetDisplayStyle
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;

				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.CanSetDisplayStyle;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // CanSetDisplayStyle

		#region CanSetToolWidth

		/// <summary>
		/// Invoked to determine if the tool instance can set it's width for its desired size.
		/// </summary>
		protected internal override bool CanSetToolWidth
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;

				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.CanSetToolWidth;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // CanSetToolWidth

		#region Clone

		/// <summary>
		/// Used to create a clone of the <see cref="ToolBase"/> instance.
		/// </summary>
		/// <param name="cloneNewInstance">When true the instance tools are cloned as well, otherwise only the tool will be attached to this instance</param>
		/// <returns>A clone of this instance.</returns>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			MdiMergePlaceholderTool clone = new MdiMergePlaceholderTool( this.Key );

			clone.InitializeFrom( this, cloneNewInstance );

			return clone;
		}

		#endregion // Clone

		#region Control [hide]

		/// <summary>
		/// Hidden; Returns a reference to the Control that this tool references. Only valid for controls placed on a toolbar.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		Browsable( false )]		
		public override Control Control
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.Control
					: null;
			}
			set
			{
				if ( null != this.UnderlyingTool )
				{
					this.UnderlyingTool.Control = value;
					return;
				}

				base.Control = value;
			}
		}

		#endregion // Control [hide]

		#region DefaultSize

		/// <summary>
		/// Identifies the default size of the tools
		/// </summary>
		public override System.Drawing.Size DefaultSize
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return Size.Empty;

				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.DefaultSize;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // DefaultSize

		#region DefaultAllowMultipleInstances

		/// <summary>
		/// Determines if a tool by default allows multiple instances.
		/// </summary>
		protected internal override bool DefaultAllowMultipleInstances
		{
			get
			{
				return null == this.UnderlyingTool
					? true
					: this.UnderlyingTool.DefaultAllowMultipleInstances;
			}
		}

		#endregion // DefaultAllowMultipleInstances

		#region DefaultBackColor

		/// <summary>
		/// Indicates the default background color.
		/// </summary>
		protected internal override Color DefaultBackColor
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return base.DefaultBackColor;
				
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.DefaultBackColor;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // DefaultBackColor
    
		#region DefaultForeColor

		/// <summary>
		/// Indicates the default foreground color.
		/// </summary>
		protected internal override Color DefaultForeColor
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return base.DefaultForeColor;
				
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.DefaultForeColor;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // DefaultForeColor

		#region DefaultImage

		/// <summary>
		/// Indicates the default image.
		/// </summary>
		protected internal override Image DefaultImage
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.DefaultImage
					: base.DefaultImage;
			}
		}

		#endregion // DefaultImage

		#region DefaultInstanceDisplaysImageOnMenus

		/// <summary>
		/// Indicates if the tool instance will display its image when in a menu.
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysImageOnMenus
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;
				
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.DefaultInstanceDisplaysImageOnMenus;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}
    
		#endregion // DefaultInstanceDisplaysImageOnMenus

		#region DefaultInstanceDisplaysImageOnToolbars

		/// <summary>
		/// Indicates if the tool instance will display its image when on a toolbar.
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysImageOnToolbars
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;
				
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.DefaultInstanceDisplaysImageOnToolbars;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // DefaultInstanceDisplaysImageOnToolbars

		#region DefaultInstanceDisplaysTextOnMenus

		/// <summary>
		/// Indicates if the tool instance will display its text when in a menu.
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysTextOnMenus
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;
				
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.DefaultInstanceDisplaysTextOnMenus;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // DefaultInstanceDisplaysTextOnMenus

		#region DefaultInstanceDisplaysTextOnToolbars

		/// <summary>
		/// Indicates if the tool instance will display its text when on a toolbar.
		/// </summary>
		protected internal override bool DefaultInstanceDisplaysTextOnToolbars
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;
				
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.DefaultInstanceDisplaysTextOnToolbars;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // DefaultInstanceDisplaysTextOnToolbars

		#region DefaultTextHAlign

		/// <summary>
		/// Indicates the default alignment for the text being displayed on the tool.
		/// </summary>
		protected internal override HAlign DefaultTextHAlign
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.DefaultTextHAlign
					: base.DefaultTextHAlign;
			}
		}

		#endregion // DefaultTextHAlign

		#region Editor

		/// <summary>
		/// Returns a reference to the WinForms editor that is embedded, if any, within the ToolBase instance.
		/// </summary>
		/// <remarks>
		/// <para><b>Note:</b> This editor is the editor that is hosted within the editor on a Toolbar, not to be confused with the editors on a Ribbon Group. The Infragistics.Win.UltraWinEditors.UltraEditorBase-derived editor associated with a Toolbar editor is stored as the <see cref="Control"/> property and on Ribbon Group editor tools (which are not the same as <see cref="EditorTool"/> instances) it is stored as the <see cref="ToolBase.ToolWithContainedControl"/> property.</para>
		/// </remarks>
		protected internal override EmbeddableEditorBase Editor
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.Editor
					: null;
			}
		}

		#endregion // Editor

		#region EditType

		/// <summary>
		/// Returns the type of data that the Editor is able to support when the Editor is hosted on the ToolBase instance.
		/// </summary>
		protected internal override Type EditType
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.EditType
					: base.EditType;
			}
		}

		#endregion // EditType

		#region EditValue

		/// <summary>
		/// Returns or sets an object whose value is represented by the Editor that is hosted on this ToolBase instance.
		/// </summary>
		protected internal override object EditValue
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.EditValue
					: null;
			}

			set
			{
				if ( null != this.UnderlyingTool )
				{
					this.UnderlyingTool.EditValue = value;
					return;
				}

				throw new NotSupportedException( SR.GetString( "LE_V2_Exception_21" ) );
			}
		}

		#endregion // EditValue

		#region GetColorRemapTable

		/// <summary>
		/// Used internally on the client to retrieve the list of colors to remap in the tool's Image.
		/// </summary>
		/// <param name="image">The image that will be displayed for this tool.</param>
		/// <returns>A ColorMap for each color in the image that needs to be remapped.</returns>
		protected internal override ColorMap[] GetColorRemapTable( object image, bool isOnToolbar )
		{
			return null != this.UnderlyingTool
					? this.UnderlyingTool.GetColorRemapTable( image, isOnToolbar )
					: null;
		}


		#endregion // GetColorRemapTable

		#region GetToolbarUIElementType

		/// <summary>
		/// Returns the Type of the UIElement used to display BaseToolbar-like objects for this instance.
		/// </summary>
		protected internal override Type GetToolbarUIElementType()
		{
			if ( null == this.UnderlyingTool )
				return null;

			ToolBase attachedTarget = null;

			try
			{
				attachedTarget = this.AttachToUnderlyingTool();

				return this.UnderlyingTool.GetToolbarUIElementType();
			}
			finally
			{
				if ( null != attachedTarget )
					attachedTarget.AttachToUnderlyingTool();
			}
		}

		#endregion // GetToolbarUIElementType

		#region GetVerticalToolbarUIElementType

		/// <summary>
		/// Returns the Type of the UIElement used to display vertical BaseToolbar-like objects for this instance.
		/// </summary>
		protected internal override Type GetVerticalToolbarUIElementType()
		{
			if ( null == this.UnderlyingTool )
				return null;

			ToolBase attachedTarget = null;

			try
			{
				attachedTarget = this.AttachToUnderlyingTool();

				return this.UnderlyingTool.GetVerticalToolbarUIElementType();
			}
			finally
			{
				if ( null != attachedTarget )
					attachedTarget.AttachToUnderlyingTool();
			}
		}

		#endregion // GetVerticalToolbarUIElementType

		#region InternalSetToolWithContainedControl

		/// <summary>
		/// Used to set an instance of a <see cref="ToolBase"/> onto another <see cref="ToolBase"/> instance with an Editor embedded in it. When the value is non-nullptr, it causes the <see cref="ToolBase"/> instance it to immediately set its <see cref="EditValue"/> to the specified tool's <see cref="ValueTool"/>.
		/// </summary>
		protected internal override void InternalSetToolWithContainedControl( ToolBase tool )
		{
			if ( null != this.UnderlyingTool )
			{
				this.UnderlyingTool.InternalSetToolWithContainedControl( tool );
				return;
			}

			base.InternalSetToolWithContainedControl( tool );
		}

		#endregion // InternalSetToolWithContainedControl

		#region IsControlContainer

		/// <summary>
		/// IsControleContainer
		/// </summary>
		public override bool IsControlContainer
		{
			get
			{
				return null != this.UnderlyingTool
					&& this.UnderlyingTool.IsControlContainer;
			}
		}

		#endregion // IsControlContainer 

		#region IsContainedControlShared

		/// <summary>
		/// Invoked to determine if the contained control, if any, is shared among all instances.
		/// </summary>
		protected internal override bool IsContainedControlShared
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.IsContainedControlShared
					: base.IsContainedControlShared;
			}
		}

		#endregion // IsContainedControlShared

		#region IsEditValueNullable

		/// <summary>
		/// Indicates if the EditValue can be a null value. String types are never null value.
		/// </summary>
		protected internal override bool IsEditValueNullable
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.IsEditValueNullable
					: base.IsEditValueNullable;
			}
		}

		#endregion // IsEditValueNullable

		#region IsPressed

		/// <summary>
		/// Returns a value indicating whether the tool is displayed in a pressed state
		/// </summary>
		protected internal override bool IsPressed
		{
			get
			{
				return null != this.UnderlyingTool
					&& this.UnderlyingTool.IsPressed;
			}
		}

		#endregion // IsPressed

		#region IsVisibleOnMenus

		/// <summary>
		/// Indicates if this tool should be shown in a popup menu
		/// </summary>
		protected internal override bool IsVisibleOnMenus
		{
			get
			{
				if ( null == this.UnderlyingTool )
					return false;

				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					return this.UnderlyingTool.IsVisibleOnMenus;
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // IsVisibleOnMenus

		#region IsVisibleOnToolbars

		/// <summary>
		/// Indicates if the tool has a UI element on the to a toolbar.
		/// </summary>
		protected internal override bool IsVisibleOnToolbars
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.IsVisibleOnToolbars
					: base.IsVisibleOnToolbars;
			}
		}

		#endregion // IsVisibleOnToolbars

		#region IsVisibleOnVerticalToolbars

		/// <summary>
		/// Indicates if the tool has a UI element on the to a vertical toolbar.
		/// </summary>
		protected internal override bool IsVisibleOnVerticalToolbars
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.IsVisibleOnVerticalToolbars
					: base.IsVisibleOnVerticalToolbars;
			}
		}

		#endregion // IsVisibleOnVerticalToolbars

		#region OnCustomizeModeBegin

		/// <summary>
		/// Invoked after the toolbar has entered customize mode.
		/// </summary>
		protected internal override void OnCustomizeModeBegin()
		{
			if ( null != this.UnderlyingTool )
			{
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					this.UnderlyingTool.OnCustomizeModeBegin();
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}

		}

		#endregion // OnCustomizeModeBegin

		#region OnCustomizeModeEnd

		/// <summary>
		/// Invoked after the toolbar has shown UI for entering customize mode.
		/// </summary>
		protected internal override void OnCustomizeModeEnd()
		{
			if ( null != this.UnderlyingTool )
			{
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					this.UnderlyingTool.OnCustomizeModeEnd();
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // OnCustomizeModeEnd

		#region OnSubObjectPropChanged

		/// <summary>
		/// Notification that a subobject's property has changed
		/// </summary>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			this.NotifyPropChange( PropertyIds.Tool, propChange );
		}

		#endregion // OnSubObjectPropChanged

		#region OnVisibleChanged

		/// <summary>
		/// Invoked after the tool has been shown (when false is passed) or hidden (when true is passed) on a menu or toolbar either.
		/// </summary>
		protected internal override void OnVisibleChanged()
		{
			if ( null != this.UnderlyingTool )
			{
				ToolBase attachedTarget = null;

				try
				{
					attachedTarget = this.AttachToUnderlyingTool();

					this.UnderlyingTool.OnVisibleChanged();
				}
				finally
				{
					if ( null != attachedTarget )
						attachedTarget.AttachToUnderlyingTool();
				}
			}
		}

		#endregion // OnVisibleChanged

		#region ShouldDisplayToolTip

		/// <summary>
		/// Invoked to determine if the tool should display a tool tip.
		/// </summary>
		[Browsable( false ),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override bool ShouldDisplayToolTip
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.ShouldDisplayToolTip
					: base.ShouldDisplayToolTip;
			}
		}

		#endregion // ShouldDisplayToolTip

		#region ToolWithContainedControl

		/// <summary>
		/// If the tool supports embedding another tool, this returns that other instance.
		/// </summary>
		protected internal override ToolBase ToolWithContainedControl
		{
			get
			{
				return null != this.UnderlyingTool
					? this.UnderlyingTool.ToolWithContainedControl
					: null;
			}
		}

		#endregion // ToolWithContainedControl

		#endregion // Base Overrides...
	}
}
