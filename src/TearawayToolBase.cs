using System;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.Design;
using Infragistics.Win.UltraWinToolbars.Design;
using Infragistics.Shared.Serialization;

using System.Runtime.Serialization; // for SerializationInfo, StreamingContext etc
using System.Resources; // for ResourceManager 
using System.Globalization; // for RightToLeft
using Microsoft.Win32;
using System.Collections; // for IList and Arraylist 
using System.Drawing; // for Graphics
using System.ComponentModel; // for NotifyPropChange and PropChange event args and TypeConverters
using System.Drawing.Design;// for UITypeEditors
using System.Diagnostics; // for Debug.Assert
using System.Windows.Forms; // for various
using System.Reflection; // For Reflection.Missing.Value
using System.Threading; // for the Thread Object
using System.Security.Permissions;  // for SecurityPermission attributes
using Infragistics.Win.UltraWinToolbars.Serialization; // for serialization



namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// This object forms the base class for tools that are immediate children of the ToolbarsManager or children of ToolsCollections other than MenuToolsCollection. Not to be serialized. This object forms the base class for DropDownMenuTool, DropDownGalleryTool, DropDownComboTool and DropDownEditorWithComboTool. 
	/// </summary>
	public abstract class TearawayToolBase : PopupToolBase
	{
		#region Private Variables

        
		private UltraToolbar tearawayToolbar = null;
		// Use this member to flag that we need to destroy the tearaway toolbar when it's closed.
		// 
		private bool destroyTearawayToolbarOnClose = false;

        // Holds the deserialized AllowTearaway value until the tool is initialized.
        //
        private DefaultableBoolean serializedAllowTearaway = DefaultableBoolean.Default;

		#endregion // Private Variables

		#region Constructor
		/// <summary>
		/// Constructor. Initializes a new instance of the tool with the specified key.
		/// </summary>
		/// <param name="key">The member of the Tools collection that uniquely identifies this tool</param>
		protected TearawayToolBase( string key ) : base(key) 
		{ 
						
		}
		#endregion // Constructor

		#region Constructor 2
		/// <summary>
		/// Constructor for use in the serialization/deserialization of a Toolbars Manager.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected TearawayToolBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
            // Intialize serialization variables
            //
			this.tearawayToolbar = null;
			this.destroyTearawayToolbarOnClose = false;
            this.serializedAllowTearaway = DefaultableBoolean.Default;

			foreach (SerializationEntry entry in info)
			{
				switch (entry.Name)
				{
					case "AllowTearaway":
						bool valueIsRetrievable;
						bool allowTearaway = (bool)Utils.DeserializeProperty( entry, typeof( bool ), false, out valueIsRetrievable );	
                        
                        if ( ! valueIsRetrievable )
                            break;

                        if ( allowTearaway )
                            this.serializedAllowTearaway = DefaultableBoolean.True;
                        else
                            this.serializedAllowTearaway = DefaultableBoolean.False;
						break;
				}
			}
		}
		#endregion


		#region GetObjectData
		/// <summary>
		/// Used in the serialization of a Floating ToolbarsManager.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

			if (this.ShouldSerializeAllowTearaway())
				info.AddValue("AllowTearaway", this.AllowTearaway);
		}
		#endregion

		#region Initialize
		/// <summary>
		/// Initializes the object from a parent collection (e.g. ToolsCollection) 
		/// </summary>
        /// <param name="parentCollection"></param>
		protected internal override void Initialize(ToolsCollectionBase parentCollection)
		{			
			base.Initialize(parentCollection);

            // Uninitialize the serialization fields
            //
			if (this.serializedAllowTearaway == DefaultableBoolean.True)
				this.ExtraSharedProps.allowTearaway = true;
			else if (this.serializedAllowTearaway == DefaultableBoolean.False)
				this.ExtraSharedProps.allowTearaway = false;
			this.serializedAllowTearaway = DefaultableBoolean.Default;

		}
		#endregion Initialize
		
		#region InitializeFrom
		/// <summary>
		/// Called to initialize the properties of the ToolBase instance from another ToolBase instance
		/// </summary>
		/// <param name="sourceTool">The source ToolBase instance to initialize the properties from</param>
		/// <param name="cloneNewInstance">If this method is being called by Clone, the new ToolBase instance being initialized indicates whether or not to initialize shared properties or simply leave the new instance's shared properties at their defaults.</param>
		protected internal override void InitializeFrom (ToolBase sourceTool, bool cloneNewInstance)
		{
			base.InitializeFrom( sourceTool, cloneNewInstance );

			TearawayToolBase tool = sourceTool as TearawayToolBase;
			if (tool != null)
			{
				// instance properties
				//
				this.AllowTearaway = tool.AllowTearaway;
						
			}
			// If we are cloning then we don't want to use the shared properties of the source 
			// tool
			//
			if (!cloneNewInstance)
			{
                // Initialize all shared props
				this.ExtraSharedProps.allowTearaway = ((TearawayToolBase)sourceTool).ExtraSharedProps.AllowTearaway;
			}
		}
		#endregion //InitializeFrom
		
		#region Public Properties

		#region AllowTearaway

		/// <summary>
		/// Indicates if the user can tearaway the tool instance within the ToolbarsToolbar from the other tool instances and float it.
		/// </summary>
		/// <remarks>
		/// <p class="body">If this property is set to true, the user can drag the tool while it is docked within a ToolsToolbar to detach it and float it independent of the original tool instances.  The UltraToolbarsManager will create an entirely seperate and independent toolbar for the tool instance and enable the tool instance within this new toolbar.</p>
		/// </remarks>
		[ LocalizedCategory("LC_Behavior"),  LocalizedDescription("LD_TearawayToolBase_P_AllowTearaway") ]
		public bool AllowTearaway
		{
			get
			{
				// For menu merge mdi merge tools return the setting of the underlying tool.
				// 
				// ------------------------------------------------------------------------
				if ( this is PopupMenuTool && this.IsMdiMergeTool && null != this.UnderlyingTool && this != this.UnderlyingTool )
					return ((TearawayToolBase)this.UnderlyingTool).AllowTearaway;
				// ------------------------------------------------------------------------
				
				return this.ExtraSharedProps.AllowTearaway; 
			}
			set{ this.ExtraSharedProps.AllowTearaway = value; }
		}
		#endregion // AllowTearaway

		#region ShouldSerializeAllowTearaway

		/// <summary>
		/// Used for serializing TearawayToolBase.AllowTearaway
		/// </summary>
		protected bool ShouldSerializeAllowTearaway()
		{
			return this.AllowTearaway && this.IsRootTool;
		}
		#endregion ShouldSerializeAllowTearaway

		#region ResetAllowTearaway
		/// <summary>
		/// Resets the AllowTearaway property to its default value.
		/// </summary>
		[ EditorBrowsable( EditorBrowsableState.Advanced ) ]
		public void ResetAllowTearaway()
		{
			this.AllowTearaway = false;
		}
		#endregion // ResetAllowTearaway


		#endregion //Public Properties

		#region Private/Interam Properties
		#region TearawayToolbar
		internal UltraToolbar TearawayToolbar
		{
			get
			{
				if ( this.tearawayToolbar == null || this.tearawayToolbar.Disposed || null == this.tearawayToolbar.ToolbarsManager)
				{
					if ( this.ToolbarsManagerInControl == null )
						throw new InvalidOperationException(Shared.SR.GetString("LE_V2_Exception_37"));
				
					String tearawayToolbarKey = "tearaway_" + this.Key + "_";
					int instance = 1;

					while ( this.ToolbarsManagerInControl.Toolbars.Exists(tearawayToolbarKey + instance.ToString()))
						instance ++;
							
					tearawayToolbarKey = tearawayToolbarKey + instance.ToString();

					this.tearawayToolbar = new UltraToolbar( tearawayToolbarKey, null != this.AttachedParentTool ? this.AttachedParentTool : this, ToolbarType.Tearaway );
					this.tearawayToolbar.Text = this.CaptionResolved;
					
					this.ToolbarsManagerInControl.Toolbars.Add( this.tearawayToolbar );

					this.OnTearawayToolbarCreated( );

					// Fire the corresponding event
					TearawayToolbarCreatedEventArgs args = new TearawayToolbarCreatedEventArgs( this.tearawayToolbar, false );
					
					this.ToolbarsManagerInControl.FireEvent( ToolbarEventIds.TearawayToolbarCreated, args );

					// Remember whether the tearaway toolbar is to be destroyed when it's closed.
					// 
					this.destroyTearawayToolbarOnClose = args.DestroyOnClose;
				}
				
				return this.tearawayToolbar;
			}
		}
		#endregion // TearawayToolbar

		#endregion // Private/Interam Properties

		#region Overridden Methods

		#region Reset

		/// <summary>
		/// Resets the properties of this instance to their default values during form initialization. Also, clears any storage that been set.
		/// </summary>
		public override void Reset()
		{
			base.Reset();

			this.ResetAllowTearaway();
		}

		#endregion // Reset

		#endregion // Overridden Methods

		#region Non-Public Methods

		#region ClearTearawayToolbar

		internal void ClearTearawayToolbar( )
		{
			this.tearawayToolbar = null;
		}
		#endregion // ClearTearawayToolbar

		#region OnTearawayToolbarClosed

		internal void OnTearawayToolbarClosed( )
		{
			// Remove the tearaway toolbar from the toolbars manager if it is to be
			// destroyed when it's closed.
			// 
			if ( this.destroyTearawayToolbarOnClose && null != this.tearawayToolbar )
			{
				if ( null != this.ToolbarsManager && null != this.ToolbarsManager.Toolbars && this.ToolbarsManager.Toolbars.Contains( this.tearawayToolbar ) )
					this.ToolbarsManager.Toolbars.Remove( this.tearawayToolbar );

				this.tearawayToolbar = null;
			}
		}

		#endregion // OnTearawayToolbarClosed

		#region ReattachTearawayToolbarOnMerge

		internal void ReattachTearawayToolbarOnMerge( UltraToolbar toolbar )
		{
			this.tearawayToolbar = toolbar;
		}

		#endregion // ReattachTearawayToolbarOnMerge

		#endregion // Non-Public Methods

		#region Non-Public Virtual Methods

		#region OnTearawayToolbarCreated

		/// <summary>
		/// Called when the tearaway toolbar for this tool is created.
		/// </summary>
		protected virtual void OnTearawayToolbarCreated( )
		{
		}

		#endregion // OnTearawayToolbarCreated

		#endregion // Non-Public Virtual Methods

		#region Overridden Properties

		#region ExtraSharedPropsCount
		/// <summary>
		/// Returns the number of storages that need to be created for the extra shared properties on this tool. This returns one more than the base class, for the storage used by this class.
		/// </summary>
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false ) ]
		protected override int ExtraSharedPropsCount
		{
			get { return base.ExtraSharedPropsCount + 1; }
		}
		#endregion ExtraSharedPropsCount

		#region ExtraSharedProps

		private TearawayToolBaseExtraSharedProps ExtraSharedProps
		{
			get
			{
				if ( this.GetExtraSharedProps( base.ExtraSharedPropsCount ) == null )
				{
					TearawayToolBaseExtraSharedProps newProps = new TearawayToolBaseExtraSharedProps( this );
					this.SetExtraSharedProps( newProps, base.ExtraSharedPropsCount );
				}

				return (TearawayToolBaseExtraSharedProps)this.GetExtraSharedProps( base.ExtraSharedPropsCount );
			}
		}
		#endregion // ExtraSharedProps

		#endregion //Overridden Properties
		
		#region TearawayToolBaseExtraSharedProps

		private class TearawayToolBaseExtraSharedProps : SubObjectBase
		{	
			private TearawayToolBase owningTool = null;
			internal bool allowTearaway = false;
	
			internal TearawayToolBaseExtraSharedProps( TearawayToolBase owningTool) 
			{
				this.owningTool = owningTool;
			}

			#region AllowTearaway
			internal bool AllowTearaway
			{
				get{ return this.allowTearaway; }
				set
				{
					if ( this.allowTearaway != value )
					{
						owningTool.VerifyCanBeModified( );
						
						this.allowTearaway = value;

						owningTool.CallNotifyPropChange( PropertyIds.AllowTearaway );
					}
				}
			}
			#endregion // AllowTearaway
		}
		#endregion // TearawayToolBaseExtraSharedProps
	}
}
