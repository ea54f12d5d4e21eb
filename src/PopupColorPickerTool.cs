#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

#endregion // Using directives

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Color Picker Tool class. An object whose instances are used to display a popup color picker. 
	/// </summary>
    [ TypeConverter( typeof( PopupColorPickerTool.PopupColorPickerToolConverter ) ) ]
    [Serializable()]
	public class PopupColorPickerTool : PopupControlContainerToolBase, ISerializable
	{
        #region Private Members
        private CustomColorBox colorControl = null;
		private PopupColorPickerToolExtraSharedProps serializedProps = null;
        #endregion // Private Members

        #region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="PopupColorPickerTool"/> class
		/// </summary>
		/// <param name="key">The unique tool key. The key cannot be Empty or null (or Nothing in VB.Net).</param>
		public PopupColorPickerTool( string key ) : base( key )
		{
		}

		#endregion // Constructor

		#region Deserialization Constructor

		/// <summary>
		/// Initializes a new instance of the PopupColorPickerTool class with serialization data taken from the specified streaming context.
		/// </summary>
		/// <param name="info">An object that holds information required to serialize or deserialize an object.</param>
		/// <param name="context">An object that defines the source and destination of a serialized stream.</param>
		///	<remarks>
		///	<p class="body">This constructor is called when the object is being deserialized.</p>
		///	</remarks>
		protected PopupColorPickerTool(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			foreach (SerializationEntry serializationEntry in info)
			{
				switch (serializationEntry.Name)
				{
					case "ReplaceableColor":
						this.SerializedProps.replaceableColor = (System.Drawing.Color)Utils.DeserializeProperty(serializationEntry, typeof(System.Drawing.Color), this.SerializedProps.replaceableColor);
						break;
					
					case "SelectedColor":
						this.SerializedProps.selectedColor = (System.Drawing.Color)Utils.DeserializeProperty(serializationEntry, typeof(System.Drawing.Color), this.SerializedProps.selectedColor);
						break;
				}
			}
		}

		#endregion Deserialization Constructor

		#region ISerializable Members

		void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			GetObjectData(info, context);
		}
		#endregion ISerializable Members

		#region Properties

       #region Public Properties

		#region ReplaceableColor

		/// <summary>
		/// Returns or sets the color that will be replace with the SelectedColor in the image.
		/// The default is Magenta.
		/// </summary>
		[LocalizedCategory("LC_Appearance")]
		[LocalizedDescription("LD_PopupColorPickerTool_P_ReplaceableColor")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ReplaceableColor
		{
			get
			{
				return this.ExtraSharedProps.ReplaceableColor;
			}
            set
            {
                this.ExtraSharedProps.ReplaceableColor = value;
            }
        }

        /// <summary>
        /// Returns false if the color is the default
        /// otherwise it returns true.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        protected bool ShouldSerializeReplaceableColor( )
        {
            if ( this.IsRootTool && this.ReplaceableColor != Color.Magenta )
                return true;
            else 
                return false;
        }

		/// <summary>
		/// Resets the ReplaceableColor
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetReplaceableColor()
		{
			this.ReplaceableColor = Color.Magenta;
		}

		#endregion // ReplaceableColor

		#region SelectedColor

		/// <summary>
		/// Returns or sets the color that should be used in replacement of the ReplaceableColor.
		/// </summary>
		[LocalizedDescription("LD_PopupColorPickerTool_P_SelectedColor")]
		[LocalizedCategory("LC_Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color SelectedColor
		{
			get
			{
				return this.ExtraSharedProps.SelectedColor;
			}
            set
            {
                if ( this.ExtraSharedProps.SelectedColor != value )
                {
                    this.ExtraSharedProps.SelectedColor = value;

                    if ( this.ToolbarsManager != null && this.ToolbarsManager.Initialized )
                    {
                        foreach ( PopupColorPickerTool instance in this.SharedProps.ToolInstances )
                        {
                            if ( instance.IsRootTool == false )
                                instance.SynchronizeColorChange( );
                        }

                        this.ToolbarsManager.FireEvent( ToolbarEventIds.ToolValueChanged, 
                            new ToolEventArgs( this ) );
                    }
                }
            }
        }

		/// <summary>
		/// Returns false if the color is the default (Color.Empty)
		/// otherwise it returns true.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeSelectedColor()
		{
            if ( this.IsRootTool && this.SelectedColor != Color.Empty )
                return true;
            else 
                return false;
		}

		/// <summary>
		/// Resets the SelectedColor
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetSelectedColor()
		{
			this.SelectedColor = Color.Empty;
		}

		#endregion // SelectedColor

		#endregion // Public Properties

		#region Private Properties

		#region SerializedProps

		private PopupColorPickerToolExtraSharedProps SerializedProps
		{
			get
			{
				if ( this.serializedProps == null )
					this.serializedProps = new PopupColorPickerToolExtraSharedProps( this );

				return this.serializedProps;
			}
		}

		#endregion

		#endregion // Private Properties

        #endregion // Properties

        #region Methods

        #region Public Methods

        #region Reset

        /// <summary>
        /// Resets the tool properties.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            this.ResetReplaceableColor();
            this.ResetSelectedColor();
        }

        #endregion // Reset

        #endregion // Public Methods

        #region Private Methods

		#region SynchronizeColorChange

		internal void SynchronizeColorChange( )
		{
			if ( this.colorControl != null )
			{
				this.colorControl.Color = this.SelectedColor;

				if ( this.ToolbarsManager.IsXpOr2003Style )
					this.colorControl.DisplayStyle = CustomColorBoxDisplayStyle.Underlined;
				else
					this.colorControl.DisplayStyle = CustomColorBoxDisplayStyle.Normal;
			}
		}

		#endregion // SynchronizeColorChange

		#region OnBeforeShowMoreColorsDialog

		private void OnBeforeShowMoreColorsDialog( object sender, CancelEventArgs e )
		{
			if ( this.colorControl != null )
				this.colorControl.ColorChanged += new EventHandler( this.OnMoreColorsDialogColorChanged );

			// dismiss the popups
			this.ToolbarsManager.PopupManager.CloseAllPopups( );
		}

		#endregion // OnBeforeShowMoreColorsDialog

		#region OnMoreColorsDialogColorChanged

		private void OnMoreColorsDialogColorChanged( object sender, System.EventArgs e )
		{
			CustomColorBox colorControl = sender as CustomColorBox;

			if ( colorControl != null )
			{
				this.SelectedColor = colorControl.Color;

				// unhook from the event of the color control
				colorControl.ColorChanged -= new EventHandler( this.OnMoreColorsDialogColorChanged );
			}
		}

		#endregion // OnMoreColorsDialogColorChanged

		#region OnColorChange

		private void OnColorChange( object sender, System.EventArgs e )
		{						
			this.SelectedColor = this.colorControl.Color;

			// dismiss the popups
			this.ToolbarsManager.PopupManager.CloseAllPopups( );
		}

		#endregion // OnColorChange

		#region OnControlDisposed

		private void OnControlDisposed( object sender, System.EventArgs e )
		{
			if ( this.colorControl != null )
			{
				this.colorControl.Disposed	-= new EventHandler( this.OnControlDisposed );
				this.colorControl.ColorChanged	-= new EventHandler( this.OnColorChange );
				this.colorControl.BeforeShowMoreColorsDialog -= new CancelEventHandler( this.OnBeforeShowMoreColorsDialog );

				this.colorControl = null;
			}
		}

		#endregion // OnControlDisposed

		#endregion // Private Methods

        #endregion // Methods

        #region Base Class Overrides
				
		#region Clone

		/// <summary>
		/// Creates a clone of this instance of the tool
		/// </summary>
		/// <param name="cloneNewInstance">True if the clone should create a new instance of the tool as opposed to sharing the current instance of the tool (but with different resolution properties).</param>
		/// <returns>The cloned tool.</returns>
		protected internal override ToolBase Clone( bool cloneNewInstance )
		{
			PopupColorPickerTool cloned = new PopupColorPickerTool( this.Key );

			cloned.InitializeFrom( this, cloneNewInstance );

			return cloned;
		}

		#endregion // Clone

        #region Control

        /// <summary>
        /// Returns or sets the popup control that this tool displays.
        /// </summary>
		[ Browsable( false ) 
		, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)			
		, EditorBrowsable( EditorBrowsableState.Never ) ]		
		public override System.Windows.Forms.Control Control
        {
            get
            {
				if ( this.colorControl == null )
				{
					if ( this.ToolbarsManager != null )
					{
						this.colorControl = new CustomColorBox();

						// hook into the events
						this.colorControl.ColorChanged	+= new EventHandler(this.OnColorChange);
						this.colorControl.Disposed		+= new EventHandler(this.OnControlDisposed);
						this.colorControl.BeforeShowMoreColorsDialog += new CancelEventHandler( this.OnBeforeShowMoreColorsDialog );

                        this.SynchronizeColorChange( );
					}
				}

                return this.colorControl;
            }
            set
            {
                throw new NotSupportedException(SR.GetString("LE_V2_Exception_35"));
            }
        }

        #endregion // Control

		#region DefaultImage

		/// <summary>
		/// Returns the image to use when the tool's image is not set and the tool resides in a toolbar.
		/// </summary>
		protected internal override Image DefaultImage
		{
			get 
			{ 
				return this.ToolbarsManager == null ? null : this.ToolbarsManager.GetDefaultPopupColorPickerBitmap( );
			}
		}

		#endregion // DefaultImage											

		#region GetColorRemapTable

		/// <summary>
		/// Called to return the color remap table to use when the ToolbarsManager, or its toolbar, is in its Office2003 style or the corresponding image is translucent.
		/// </summary>
		/// <param name="image">The image being displayed.</param>
		/// <param name="isOnToolbar">Indicates whether the fade effect is being used for a toolbar.</param>
		/// <returns>The array of ColorMap objects used when displaying the image.</returns>
		protected internal override ColorMap[] GetColorRemapTable(object image, bool isOnToolbar)
		{
            ColorMap[] sourceTable;
            ColorMap transparentColorMap = this.ToolbarsManager.GetTransparentColorMap(image, isOnToolbar);
            int colorMapIdx = 0;

            if (transparentColorMap != null)
            {
                sourceTable = new ColorMap[2];
                sourceTable[0] = transparentColorMap;
                colorMapIdx = 1;
            }
            else
            {
                sourceTable = new ColorMap[1];
                colorMapIdx = 0;
            }

			sourceTable[colorMapIdx] = new ColorMap( );
			sourceTable[colorMapIdx].NewColor = this.SelectedColor;
			sourceTable[colorMapIdx].OldColor = this.ReplaceableColor;

			return sourceTable;
		}
		#endregion // GetColorRemapTable

		#region GetObjectData

		/// <summary>
		/// Adds the data needed to serialize the object.
		/// </summary>
		/// <param name="info">SerializationInfo for this object.</param>
		/// <param name="context">StreamingContext for this object.</param>
		protected override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			if ( this.ShouldSerializeReplaceableColor() ) 
				Utils.SerializeProperty( info, "ReplaceableColor", this.ReplaceableColor );

			if (this.ShouldSerializeSelectedColor() )
				Utils.SerializeProperty( info, "SelectedColor", this.SelectedColor );
		}

		#endregion // GetObjectData

		#region Initialize
	
		/// <summary>
		/// Initializes a tool after it is constructed or deserialized. For internal use only.
		/// </summary>
		/// <param name="parentCollection">The collection which 'owns' this tool.</param>
		/// <remarks>
		/// <p class="body">When overriding this method on a derivative object, always make first make sure to call
		/// the base class' Initialize method.
		/// </p>
		/// </remarks>
		protected internal override void Initialize( ToolsCollectionBase parentCollection )
		{
			base.Initialize( parentCollection );

			if ( this.serializedProps != null )
			{
				this.ExtraSharedProps.replaceableColor = this.serializedProps.replaceableColor;
				this.ExtraSharedProps.selectedColor = this.serializedProps.selectedColor;
				
				// release the reference
				this.serializedProps = null;
			}
		}

		#endregion Initialize

		#region InitializeFrom

		/// <summary>
		/// Copies the various properties of the specifed tool into the shared or instance properties hosted by this object.
		/// </summary>
		/// <param name="sourceTool">The source tool from which the properties are to be copied.</param>
		/// <param name="cloneNewInstance">True if the intention is to clone a tool as opposed to preparing a shared properties object.</param>
		protected internal override void InitializeFrom( ToolBase sourceTool, bool cloneNewInstance )
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			// if the intention is to clone into a new instance then don't bring over the shared properties
			//
			if ( false == cloneNewInstance )
			{
				this.ExtraSharedProps.selectedColor = ((PopupColorPickerTool)sourceTool).ExtraSharedProps.SelectedColor;
				this.ExtraSharedProps.replaceableColor = ((PopupColorPickerTool)sourceTool).ExtraSharedProps.ReplaceableColor;
            }
        }

		#endregion // InitializeFrom

        #region ToolWithContainedControl

        /// <summary>
        /// Returns the tool instance (searching eihter this tool and/or its instances) that contains the specified control.
        /// </summary>
        protected internal override ToolBase ToolWithContainedControl
        {
            get
            {
                try
                {
                    if (null != this.Control.Parent)
                        return this;
                }
                catch
                {
                }

                return null;
            }
        }
        #endregion // ToolWithContainedControl

		#region OnDispose

		/// <summary>
		/// Called when this object is dispoed.
		/// </summary>
		protected override void OnDispose()
		{
			if ( null != this.colorControl )
			{
				this.colorControl.Disposed		-= new EventHandler( this.OnControlDisposed );
				this.colorControl.ColorChanged	-= new EventHandler( this.OnColorChange );

				this.colorControl.Dispose( );
				this.colorControl = null;
			}

			if ( this.IsRootTool )
				this.ExtraSharedProps.Dispose( );

			base.OnDispose();
		}

		#endregion // OnDispose
		
		#region ExtraSharedPropsCount

		/// <summary>
		/// Returns the count of the number of extra shared properties provided by the tool
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected override int ExtraSharedPropsCount
		{
			get
			{
				return base.ExtraSharedPropsCount + 1;
			}
		}

		#endregion ExtraSharedPropsCount

        #endregion // Base Class Overrides

		#region ExtraSharedProps

		private PopupColorPickerToolExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
				{
					var sharedProps = new PopupColorPickerToolExtraSharedProps( this );

					this.SetExtraSharedProps( sharedProps, base.ExtraSharedPropsCount );
				}

				return (PopupColorPickerToolExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}

		#endregion ExtraSharedProps

        #region PopupColorPickerToolConverter class

        /// <summary>
        /// Summary description for PopupColorPickerToolConverter.
        /// </summary>
		public class PopupColorPickerToolConverter : ExpandableObjectConverter
		{
			public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
			{
				if ( destinationType == typeof(InstanceDescriptor) )
				{
					return true;	
				}
				return base.CanConvertTo (context, destinationType);
			}

			public override object ConvertTo ( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
			{
				if ( destinationType == typeof(InstanceDescriptor) )
				{
					ConstructorInfo ci = typeof(PopupColorPickerTool).GetConstructor( new Type [] { typeof(string) } );
					PopupColorPickerTool bvTool = (PopupColorPickerTool)value;

					return new InstanceDescriptor( ci, new object[] { bvTool.Key }, false );
				}
				return base.ConvertTo (context, culture, value, destinationType);
			}
        }

        #endregion PopupColorPickerToolConverter class


		#region PopupColorPickerToolExtraSharedProps nested class

		private class PopupColorPickerToolExtraSharedProps : SubObjectBase
		{
			#region Private Members

			private PopupColorPickerTool owningTool = null;

			#endregion // Private Members

			#region Constructor

			internal PopupColorPickerToolExtraSharedProps( PopupColorPickerTool owningTool )
			{
				this.owningTool = owningTool;
			}

			#endregion // Constructor

			#region Internal Members

			#region ReplaceableColor

			internal Color replaceableColor = Color.Magenta;

			internal Color ReplaceableColor
			{
				get 
				{
					return this.replaceableColor;
				}
				set
				{
					if ( this.replaceableColor != value )
					{
						this.owningTool.VerifyCanBeModified( );
						this.replaceableColor = value;

						this.owningTool.CallNotifyPropChange( PropertyIds.ReplaceableColor );
					}
				}
			}

			#endregion // ReplaceableColor

			#region SelectedColor

			internal Color selectedColor = Color.Empty;

			internal Color SelectedColor
			{
				get 
				{
					return this.selectedColor;
				}
				set
				{
                    if ( this.selectedColor != value )
                    {
                        this.owningTool.VerifyCanBeModified( );
                        this.selectedColor = value;

                        this.owningTool.CallNotifyPropChange( PropertyIds.SelectedColor );
                    }
				}
			}

			#endregion // SelectedColor

			#endregion // Internal Members
		}

		#endregion // PopupColorPickerToolExtraSharedProps nested class
	}
}
