using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Globalization;
using System.Text;
using System.Resources;
using System.Collections.Generic;
namespace Infragistics.Win.UltraWinToolbars
{
    using System;
    using System.Runtime.Serialization;
    using System.ComponentModel;
    using System.Runtime.Serialization.Formatters;
    using System.Security;
    using System.Security.Permissions;
    using System.Windows.Forms;
    using Infragistics.Shared;
    using Infragistics.Shared.Serialization;
    /// <summary>
    /// Properties that are shared by all instances of a tool.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public sealed partial class SharedProps : ToolPropsBase, ISerializable, IToolsCollectionOwner
    {
        #region Member Variables
        private ToolBase                rootTool                    = null;
        private ToolsCollection             toolInstances               = null;
        private string                  category                    = string.Empty;
        private string                  customizerDescription       = string.Empty;
        private string                  customizerCaption           = string.Empty;
        private string                  toolTipText                 = string.Empty;
        private string                  shortcutString              = string.Empty;
        private int                     mergeOrder                  = 0;
        private int                 priority                    = 0;
        private bool                    allowMultipleInstances      = true;
        private bool                    allowMultipleInstancesInitialized = false;
        private bool                    enabled                     = true;
        private bool                    spring                      = false;
        private bool                    visible                     = true;
        private bool                    isShortcutCustomized        = false;
        private bool                    showInCustomizer            = true;
        private Shortcut                customizedShortcut          = Shortcut.None;
        private Shortcut                shortcut                    = Shortcut.None;
        private MenuMergeType           mergeType                   = MenuMergeType.Default;
        object[]                        extraSharedProps            = null;
        private EventHandlerList            events                      = null;
        #endregion //Member Variables
        #region Constructor

        internal SharedProps() : base()
        {
        }

		private SharedProps       ( SerializationInfo info, StreamingContext context ) : base(  info,  context  )

		{
            rootTool                    = null;
			toolInstances               = null;
			category                    = string.Empty;
			customizerDescription       = string.Empty;
			customizerCaption           = string.Empty;
			toolTipText                 = string.Empty;
			shortcutString              = string.Empty;
			mergeOrder                  = 0;
			priority                    = 0;
			allowMultipleInstances      = true;
			allowMultipleInstancesInitialized = false;
			enabled                     = true;
			spring                      = false;
			visible                     = true;
			isShortcutCustomized        = false;
			showInCustomizer            = true;
			customizedShortcut          = Shortcut.None;
			shortcut                    = Shortcut.None;
			mergeType                   = MenuMergeType.Default;
			extraSharedProps            = null;

			events                      = null;


			SerializationEntry Current;
			SerializationInfoEnumerator enumerator = info.GetEnumerator ();
			while (enumerator.MoveNext ())
			{

				Current = enumerator.Current;
				string CurrentName = Current.Name;
                    
				switch ( CurrentName )
				{

						case "AllowMultipleInstances":  
            				this.allowMultipleInstances = (bool)Utils.DeserializeProperty( Current, typeof(bool), this.allowMultipleInstances );
						continue;
						case "Category":  
							this.category = (string)Utils.DeserializeProperty( Current, typeof(string), this.category );
							continue; 
						case "CustomizedShortcut":  
							this.customizedShortcut = (Shortcut)Utils.DeserializeProperty( Current, typeof(Shortcut), this.customizedShortcut );
							continue; 
						case "CustomizerCaption":  
							this.customizerCaption = (string)Utils.DeserializeProperty( Current, typeof(string), this.customizerCaption );
							continue; 
						case "CustomizerDescription":  
							this.customizerDescription = (string)Utils.DeserializeProperty( Current, typeof(string), this.customizerDescription );
							continue; 
						case "Enabled":  
            				this.enabled = (bool)Utils.DeserializeProperty( Current, typeof(bool), this.enabled );
						continue;
						case "IsShortcutCustomized":  
            				this.isShortcutCustomized = (bool)Utils.DeserializeProperty( Current, typeof(bool), this.isShortcutCustomized );
						continue;
						case "MergeOrder":  
							this.mergeOrder = (int)Utils.DeserializeProperty( Current, typeof(int), this.mergeOrder );
							continue; 
						case "MergeType":  
							this.mergeType = (MenuMergeType)Utils.DeserializeProperty( Current, typeof(MenuMergeType), this.mergeType );
							continue; 
						case "Priority":  
							this.priority = (int)Utils.DeserializeProperty( Current, typeof(int), this.priority );
							continue; 
						case "Shortcut":  
							this.shortcut = (Shortcut)Utils.DeserializeProperty( Current, typeof(Shortcut), this.shortcut );
							continue; 
						case "ShowInCustomizer":  
            				this.showInCustomizer = (bool)Utils.DeserializeProperty( Current, typeof(bool), this.showInCustomizer );
						continue;
						case "Spring":  
            				this.spring = (bool)Utils.DeserializeProperty( Current, typeof(bool), this.spring );
						continue;
						case "ToolTipText":  
							this.toolTipText = (string)Utils.DeserializeProperty( Current, typeof(string), this.toolTipText );
							continue; 
						case "Visible":  
            				this.visible = (bool)Utils.DeserializeProperty( Current, typeof(bool), this.visible );
						continue;

				}
			}

		}


		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) 
		{
			base.GetObjectData (info, context);

			if (this.ShouldSerializeAllowMultipleInstances())
				Utils.SerializeProperty( info, "AllowMultipleInstances", this.allowMultipleInstances );

			if (this.ShouldSerializeCategory())
				Utils.SerializeProperty( info, "Category", this.category );

			if (this.ShouldSerializeCustomizerCaption())
				Utils.SerializeProperty( info, "CustomizerCaption", this.customizerCaption );

			if (this.ShouldSerializeCustomizerDescription())
				Utils.SerializeProperty( info, "CustomizerDescription", this.customizerDescription );

			if (this.ShouldSerializeEnabled())
				Utils.SerializeProperty( info, "Enabled", this.enabled );

			if (this.ShouldSerializeMergeOrder())
				Utils.SerializeProperty( info, "MergeOrder", this.mergeOrder );

			if (this.ShouldSerializeMergeType())
				Utils.SerializeProperty( info, "MergeType", this.mergeType );

			if (this.ShouldSerializePriority())
				Utils.SerializeProperty( info, "Priority", this.priority );

			if (this.ShouldSerializeShortcut())
				Utils.SerializeProperty( info, "Shortcut", this.shortcut );

			if (this.ShouldSerializeShowInCustomizer())
				Utils.SerializeProperty( info, "ShowInCustomizer", this.showInCustomizer );

			if (this.ShouldSerializeSpring())
				Utils.SerializeProperty( info, "Spring", this.spring );

			if (this.ShouldSerializeToolTipText())
				Utils.SerializeProperty( info, "ToolTipText", this.toolTipText );

			if (this.ShouldSerializeVisible())
				Utils.SerializeProperty( info, "Visible", this.visible );


			Utils.SerializeProperty (info, "CustomizedShortcut", this.customizedShortcut);
			Utils.SerializeProperty (info, "IsShortcutCustomized", this.isShortcutCustomized);
		}
        #endregion //Constructor

        #region Virtual Methods

            #region Protected

        protected internal override void Initialize( ToolBase tool )
        {
            this.rootTool = tool;
            base.Initialize( tool );
        }

        #endregion //Protected

        #endregion //Virtual Methods

        #region Public Properties

        #region AllowMultipleInstances

        /// <summary>
        /// Determines whether or not the tool can have multiple places that it exists.  In other words, if a tool has more than one 
        /// instance (i.e. there is a tool that is being used on a toolbar and is also being used on a popup menu), causing an operation 
        /// on one instance of the tool (in this case, the tool on the toolbar) to cause a corresponding operation on all other instances 
        /// (i.e. checking the tool (if it is a check tool) would cause the menu item on the popup menu to be checked as well).
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A read/write <see cref="bool"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Behavior") ]
        [LocalizedDescription("LD_SharedProps_P_AllowMultipleInstances")]
        public bool AllowMultipleInstances
        {
            get
            {
                return this.allowMultipleInstances;
            }

            set
            {
                if ( value != this.allowMultipleInstances )
                {
                    this.VerifyCanBeModified ();

                    this.allowMultipleInstances = value;
                    this.allowMultipleInstancesInitialized = true;

                    if ( false == this.allowMultipleInstances )
                        this.RemoveToolInstancesHelper( true );

                    this.NotifyPropChange( PropertyIds.AllowMultipleInstances );
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="AllowMultipleInstances"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeAllowMultipleInstances( )
        {
            return 
                null != this.rootTool &&
                this.allowMultipleInstances != this.rootTool.DefaultAllowMultipleInstances;
        }

        /// <summary>
        /// Resets the <see cref="AllowMultipleInstances"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetAllowMultipleInstances()
        {
            // Also reset it to the value specified when the containing tool was added.
            // 
            if ( null != this.rootTool )
				this.AllowMultipleInstances = this.rootTool.DefaultAllowMultipleInstances;
            else
                this.allowMultipleInstances = true;
        }
        #endregion //AllowMultipleInstances

        #region Category

        /// <summary>
        /// Used to group tools in the customizer dialog.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// When grouping tools in the customizer dialog, tools with the 
        /// same category will be displayed together.  In Microsoft 
        /// Office 2000, tools are grouped but the category name is not 
        /// shown.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="string"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Data") ]		
        [LocalizedDescription("LD_SharedProps_P_Category")]
        [LocalizableAttribute(true)]
        public string Category
        {
            get
            {
                return this.category;
            }

            set
            {
                if (this.category != value)
                {
                    this.VerifyCanBeModified ();

                    this.category = value;
                    this.NotifyPropChange( PropertyIds.Category );
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="Category"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeCategory( )
        {
            return ( this.category != string.Empty );
        }

        /// <summary>
        /// Resets the <see cref="Category"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetCategory() { this.Category = string.Empty; }

        #endregion //Category

        #region CustomizerDescription

        /// <summary>
        /// Optional text to be displayed below the tool caption in the customization dialog.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// Some tools, such as the <see cref="ButtonTool"/> share a common caption.  Setting this value and the <see cref="CustomizerCaption"/>
        /// enables the developer to better distinguish one instance of the tool from another on the user interface.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="string"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Data") ]		
        [LocalizedDescription("LD_SharedProps_P_CustomizerDescription")]
        [LocalizableAttribute(true)]
        public string CustomizerDescription
        {
            get
            {
                return this.customizerDescription;
            }

            set
            {
                if (this.customizerDescription != value)
                {
                    this.VerifyCanBeModified ();

                    this.customizerDescription = value;
                    this.NotifyPropChange( PropertyIds.CustomizerDescription );
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="CustomizerDescription"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeCustomizerDescription( )
        {
            return ( this.customizerDescription != string.Empty );
        }

        /// <summary>
        /// Resets the <see cref="CustomizerDescription"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetCustomizerDescription() { this.CustomizerDescription = string.Empty; }
        #endregion //CustomizerDescription

        #region CustomizerCaption

        /// <summary>
        /// Optional text to be displayed in the customization dialog in place of the tools actual caption.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// Some tools, such as the <see cref="ButtonTool"/> share a common caption.  Setting this value and the <see cref="CustomizerDescription"/> 
        /// enables the developer to better distinguish one instance of the tool from another on the user interface.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="string"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Data") ]		
        [LocalizedDescription("LD_SharedProps_P_CustomizerCaption")]
        [LocalizableAttribute(true)]
        public string CustomizerCaption
        {
            get
            {
                return this.customizerCaption;
            }

            set
            {
                if (this.customizerCaption != value)
                {
                    this.VerifyCanBeModified ();

                    this.customizerCaption = value;
                    this.NotifyPropChange( PropertyIds.CustomizerCaption );
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="CustomizerCaption"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeCustomizerCaption( )
        {
            return ( this.customizerCaption != string.Empty );
        }

        /// <summary>
        /// Resets the <see cref="CustomizerCaption"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetCustomizerCaption() { this.CustomizerCaption = string.Empty; }
        #endregion //CustomizerCaption

        #region Enabled

        /// <summary>
        /// Determines if the tool is enabled.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// Tools which are disabled cannot be used at run time.  Tools which are 
        /// the child of a disabled tool (such as a popup menuitem on a disabled toolbar) are automatically disabled but do not modify this 
        /// Enabled property.
        /// </p>
        /// <p class="body">
        /// If you modify the tool instance and vill like the modification to
        /// propagate to all instances of the tool, set the <see cref="AllowMultipleInstances"/>
        /// to true.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="bool"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Behavior") ]
        [LocalizedDescription("LD_SharedProps_P_Enabled")]
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }

            set
            {
                if ( value != this.enabled )
                {
                    this.VerifyCanBeModified ();

                    this.enabled = value;
                    this.NotifyPropChange( PropertyIds.Enabled );
                }
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="Enabled"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeEnabled( )
        {
            return ( true != this.enabled );
        }

        /// <summary>
        /// Resets the <see cref="Enabled"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetEnabled() { this.Enabled = true; }
        #endregion //Enabled

        #region MergeOrder

        /// <summary>
        /// Used to consolidate like tools when merging toolbars.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// If two toolbars are merged and some of the tools are the same (merge tools with the same key) in each toolbar, they can 
        /// optionally be merged into a single tool.  The MergeOrder property determines how the two tools will be merged.  If one of the tools has it's MergeOrder 
        /// greater than the other, the tool with the greater MergeOrder will override the other, therefore only one tool will be dispalyed at run time.  If both tools 
        /// have the same MergeOrder, the first tool will be preserved.
        /// </p>
        /// <p class="body">
        /// If you modify the tool instance and vill like the modification to
        /// propagate to all instances of the tool, set the <see cref="AllowMultipleInstances"/>
        /// to true.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="int"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Appearance") ]
        [LocalizedDescription("LD_SharedProps_P_MergeOrder")]
        public int MergeOrder
        {
            get
            {
                return this.mergeOrder;
            }

            set
            {
                if ( value != this.mergeOrder )
                {
                    this.VerifyCanBeModified ();

                    this.mergeOrder = value;
                    this.NotifyPropChange( PropertyIds.MergeOrder );
                }
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="MergeOrder"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeMergeOrder( )
        {
            return ( 0 != this.mergeOrder );
        }

        /// <summary>
        /// Resets the <see cref="MergeOrder"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetMergeOrder() { this.MergeOrder = 0; }
        #endregion //MergeOrder

        #region MergeType

        /// <summary>
        /// Determines how a <see cref="PopupMenuTool"/> will be merged
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The MergeType property determines whether a a menu will have its contents merged (<b>MergeItems</b>), 
        /// or whether the menu will be merged as a whole (<b>MergeMenu</b>), just within the popup namespace.  If <b>Default</b> 
        /// is specified, the value of <see cref="UltraToolbarsManager.ToolbarSettings.DefaultPopupMergeType"/> is used.
        /// </p>
        /// <p class="body">
        /// If both toolbars have a tool with the same merge key, and you want to merge the tool into a stacked or spring tool 
        /// (see the tool's <see cref="ToolBase.IsSpringOrStacked"/> property), set the <see cref="Spring"/>
        /// and/or <see cref="Visible"/> properties to <b>false</b> on the <b>ToolbarMergeShare&quot;</b> tool.  This will make 
        /// the merged tool a spring or stacked tool.  To display the merged tool as a non-spring, 
        /// visible tool, you should set the <see cref="Spring"/> and/or <see cref="Visible"/>
        /// properties to <b>false</b> on the <b>toolbarmergeShare</b>:<b>toolbarTarget</b> tool.
        /// </p>
        /// <p class="body">
        /// If you modify the tool instance and vill like the modification to
        /// propagate to all instances of the tool, set the <see cref="AllowMultipleInstances"/>
        /// to true.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="MenuMergeType"/>.
        /// Read only when the containing tool is locked.
        /// </p>
		/// <p class="body">
		/// <b>Note: </b> If the <see cref="MenuMergeType"/> is being modified immediately after the containing <see cref="PopupMenuTool"/> has been created (ie: the containing
		/// <see cref="PopupMenuTool"/> does not have a parent collection), then the changes will not be serialized.  The value of this property must be changed after the
		/// <see cref="PopupMenuTool"/> has been added to the <see cref="UltraToolbarsManager.Tools"/> collection for these changes to be serialized.
		/// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Appearance") ]
        [LocalizedDescription("LD_SharedProps_P_MergeType")]
        public MenuMergeType MergeType
        {
            get
            {
                return this.mergeType;
            }

            set
            {
                if (value != this.mergeType)
                {
                    this.VerifyCanBeModified();

                    // verify a valid MenuMergeType
                    //
                    if (!Enum.IsDefined(typeof(MenuMergeType), value))
                        throw new InvalidEnumArgumentException(SR.GetString("LE_V2_Exception_46"));

                    // Only popup menu tools may merge their items.
                    // 
                    if ( value == MenuMergeType.MergeItems &&
                        null != this.Tool && null != this.Tool.UnderlyingTool && 
                        !( this.Tool.UnderlyingTool is PopupMenuTool ) )
                        throw new InvalidEnumArgumentException( "Invalid value for MergeType!  Only PopupMenuTools can have a MergeType of 'MergeItems'." );

                    this.mergeType = value;
                    this.NotifyPropChange( PropertyIds.MergeType );
                }
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="MergeType"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeMergeType()
        {
            return MenuMergeType.Default != this.mergeType;
        }

        /// <summary>
		/// Resets the <see cref="MergeType"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetMergeType() { this.MergeType = MenuMergeType.Default; }
        #endregion //MergeType

        #region Priority

        /// <summary>
        /// Used to prioritize tools when displaying tools in customization dialog and the context menu associated with the customizable area.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// The Priority property is used by the customization dialog and the cusomizable area's context menu to determine which tools to display and in which order.  Tools 
        /// with lower Priority of are displayed before tools with a greater Priority.
        /// </p>
        /// <p class="body">
        /// If you modify the tool instance and vill like the modification to
        /// propagate to all instances of the tool, set the <see cref="AllowMultipleInstances"/>
        /// to true.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="int"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Behavior") ]
        [LocalizedDescription("LD_SharedProps_P_Priority")]
        public int Priority
        {
            get
            {
                return this.priority;
            }

            set
            {
                if ( value != this.priority )
                {
                    this.VerifyCanBeModified ();

                    this.priority = value;
                    this.NotifyPropChange( PropertyIds.Priority );
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="Priority"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializePriority( )
        {
            return ( this.priority > 0 );
        }

        /// <summary>
        /// Resets the <see cref="Priority"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetPriority() { this.Priority = 0; }
        #endregion //Priority

        #region RootTool

        /// <summary>
        /// Returns the first tool instance that was created from the collection.  The root tool is the only tool instance which can be serialized, all others are considered instances and can be cloned from the root.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// <b>Note:</b> the <c>AllowMultipleInstances</c> must be set to <b>true</b> for a tool to have more than one instance.
        /// </p>
		/// <p class="body">
		/// A read-only <see cref="ToolBase"/>.
		/// </p>
        /// </remarks>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolBase RootTool
        {
            get
            {
                return this.rootTool;
            }
        }

        #endregion //RootTool

        #region Shortcut

        /// <summary>
        /// The keyboard shortcut (if any) that is applicable to this tool.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// <b>Note:</b> a shortcut string (i.e. shift+ctrl+s) will always 
        /// be associated with a tool, but may not be visible to the user unless your application's
        /// toolbars manager KeyboardSupport setting has been set to "UseTooltips" or
        /// "UseTooltips&amp;Captions" and the <see cref="ToolTipText">tooltip text</see> combined
        /// with the shortcut is towards the beginning of the text.  The <see cref="ToolTipText"/> can 
        /// be set to display the keyboardshortcut, or the tool's ShortcutStringResolved can be added
        /// to the ToolTipText at run-time.
        /// </p>
        /// <p class="body">
        /// A read/write member.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Behavior") ]
        [LocalizedDescription("LD_SharedProps_P_Shortcut")]
        public Shortcut Shortcut
        {
            get
            {
                return this.shortcut;
            }

            set
            {
                // Reset customized shortcut.
                //
                this.ResetCustomizedShortcut( );

                if ( value != this.shortcut )
                {
                    this.VerifyCanBeModified ();

                    this.shortcut = value;
                    this.NotifyPropChange( PropertyIds.Shortcut );
                    this.shortcutString = string.Empty;
                }
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="Shortcut"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeShortcut( )
        {
            return ( Shortcut.None != this.shortcut );
        }

        /// <summary>
        /// Resets the <see cref="Shortcut"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetShortcut( ) { this.Shortcut = Shortcut.None; }

        #endregion //Shortcut

        #region ShowInCustomizer

        /// <summary>
        /// Determines if a tool is available in the <see cref="ToolbarCustomizationDialog"/>.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// If you set this property to False, the end user will not be able to customize the individual tool at run-time.
        /// </p>
        /// <p class="body">
        /// If you modify the tool instance and would like the modification to
        /// propagate to all instances of the tool, set the <see cref="AllowMultipleInstances"/>
        /// to true.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="bool"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Behavior") ]
        [LocalizedDescription("LD_SharedProps_P_ShowInCustomizer")]
        public bool ShowInCustomizer
        {
            get
            {
                return this.showInCustomizer;
            }

            set
            {
                if ( value != this.showInCustomizer )
                {
                    this.VerifyCanBeModified ();

                    this.showInCustomizer = value;
                    this.NotifyPropChange( PropertyIds.ShowInCustomizer );
                }
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="ShowInCustomizer"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeShowInCustomizer( )
        {
            return ( true != this.showInCustomizer );
        }

        /// <summary>
        /// Resets the <see cref="ShowInCustomizer"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetShowInCustomizer() { this.ShowInCustomizer = true; }
        #endregion //ShowInCustomizer

        #region Spring

        /// <summary>
        /// Determines whether the tool is a spring tool.
        /// </summary>
        /// <remarks>
        /// <p>
        /// If not appropriate for the tool (such as a separator tool), this will be ignored.  It will still be possible to set 
        /// the spring property.  However, the corresponding SpringResolved property will always be <b>False</b>.
        /// </p>
        /// <p>
        /// If you modify the tool instance and wish to modification to
        /// be reflected in all of the tool instances then set the 
        /// <see cref="AllowMultipleInstances"/>property to true.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="bool"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Behavior") ]
        [LocalizedDescription("LD_SharedProps_P_Spring")]
        public bool Spring
        {
            get
            {
                return this.spring;
            }

            set
            {
                if ( value != this.spring )
                {
                    this.VerifyCanBeModified ();

                    this.spring = value;
                    this.NotifyPropChange( PropertyIds.Spring );
                }
            }
        }

        /// <summary>
        /// Returns true if Spring is set.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeSpring()
        {
            return this.Spring;
        }

        /// <summary>
        /// Resets the <see cref="Spring"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetSpring() { this.Spring = false; }
        #endregion //Spring

        #region ToolInstances

		/// <summary>
		/// Contains all the instances of the tool.
		/// </summary>
		/// <remarks>
		/// <p class="body">
		/// Note: This collection is read-only.
		/// </p>
		/// </remarks>
        [ Browsable( false ) ]
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
        public ToolsCollection ToolInstances
        {
            get
            {
                if ( null == this.toolInstances )
                    this.toolInstances = new ToolsCollection( this );

                return this.toolInstances;
            }
        }

        #endregion //ToolInstances

        #region ToolTipText

        /// <summary>
        /// Determines the tooltip text that is displayed to the user.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// To display additional information for special button tools, see the ButtonTool.DefaultToolTipText 
        /// and ButtonTool.DisplayStyle property.  If you need to modify a tool's tooltip after the tool has 
        /// been unlocked there are two ways to proceed:
        /// </p>
        /// <p class="body">
        /// 1. <b>Recommended:</b> Subscribe to the 
        /// UltraToolbarsManager's ToolTipInitialize event 
        /// which will be fired before a particular ultratooltip 
        /// is displayed.  This event has a tool parameter 
        /// and the tool-specific logic for how the tooltip 
        /// should be displayed can be placed here.
        /// </p>
        /// <p class="body">
        /// 2. Disable UltraToolTips (set ToolbarManager.ToolbarSettings.ToolTipDisplayStyle), and use Ultratooltips on the main form.  
        /// Code can be incorporated to display the UltraToolTip based on the mouse button down o rmouse button up event of the toolbars manager.
        /// </p>
        /// <p class="body">
        /// If you modify the tool instance and would
        /// like the modification to propegate to all 
        /// instances of the tool set the 
        /// <see cref="AllowMultipleInstances">AllowMultipleInstances</see> to <b>true</b>.
        /// </p>
        /// <p class="body">
        /// A read/write <see cref="string"/>.
        /// Read only when the containing tool is locked.
        /// </p>
        /// </remarks>
        [ LocalizedCategory("LC_Data") ]
        [LocalizedDescription("LD_SharedProps_P_ToolTipText")]
        [LocalizableAttribute(true)]
        public string ToolTipText
        {
            get
            {
                return this.toolTipText;
            }

            set
            {
                if (this.toolTipText != value)
                {
                    this.VerifyCanBeModified ();

                    this.toolTipText = value;
                    this.NotifyPropChange( PropertyIds.ToolTipText );
                }
            }
        }

        /// <summary>
        /// Indicates whether the <see cref="ToolTipText"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeToolTipText( ) { return ( this.toolTipText != string.Empty ); }

        /// <summary>
        /// Resets the <see cref="ToolTipText"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetToolTipText() { this.ToolTipText = string.Empty; }
        #endregion //ToolTipText

        #region Visible

        /// <summary>
        /// Used to show or hide a tool. 
        /// </summary>
        /// <value>boolean</value>
        /// <remarks>
        /// <p class="body">
        /// Setting this property to false hides the tool while setting it to true 
        /// shows the tool.  
        /// If a change is made to one &quot;instance&quot; of a tool and AllowMultipleInstances is set to true at that time, the
		/// change will be made in all of the tool's <see cref="T:ToolsCollection">instances</see>.  
        /// </p>
		/// <p class="body">
		/// A read/write <see cref="bool"/>.
		/// Read only when the containing tool is locked.
		/// </p>
        /// </remarks>
		[LocalizedCategory("LC_Appearance") ]
        [LocalizedDescription("LD_SharedProps_P_Visible")]
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                if (value != this.visible)
                {
                    this.VerifyCanBeModified ();

                    this.visible = value;
                    this.NotifyPropChange( PropertyIds.Visible );
                }
            }
        }
        /// <summary>
        /// Indicates whether the <see cref="Visible"/> property should be persisted.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Never )]
        public bool ShouldSerializeVisible( )
        {
            return ( true != this.visible );
        }

        /// <summary>
        /// Resets the <see cref="Visible"/> to its default value.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
        public void ResetVisible() { this.Visible = true; }
        #endregion //Visible

        #endregion //Public Properties

        #region Internal Properties

        internal Shortcut CustomizedShortcut
        {
            get { return this.customizedShortcut; }
            set
            {
                // When customized shortcut is cleared, then we should store
                // that fact in our records as when tool is reset the shortcut will be restored to its
                // default value if customized shortcut was not cleared.
                // 
                if ( value != this.customizedShortcut || 0 == (int)value )
                {
                    this.customizedShortcut = value;
                    this.isShortcutCustomized = true;
                    this.shortcutString = string.Empty;
                }
            }
        }

		internal EventHandlerList Events
		{
			get 
			{
				if ( null == this.events )
					this.events = new EventHandlerList();
	
				return this.events; 
			}
		}

        /// <summary>
        /// Indicates whether the shortcut has been customized.
        /// </summary>
        internal bool IsShortcutCustomized { get { return this.isShortcutCustomized; } }

        internal string ShortcutString
        {
            get
            {
                if ( Shortcut.None == this.Tool.ShortcutResolved )
                    return string.Empty;

                if ( string.Empty != this.shortcutString )
                    return this.shortcutString;

                // The SecurityPermission stuff thows a security exception in a app hosted in IE.
                // This should not be a problem because we are not modifying any global state here.
                // 
                try
                {
                    SecurityPermission sec_perm = new SecurityPermission( System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode );
                    sec_perm.Assert ();
                    sec_perm.Demand();

                    this.shortcutString =
                        Utilities.GetLocalizedShortcutString( this.Tool.ShortcutResolved );
                }
                catch ( SecurityException )
                {
                    return string.Empty;
                }
   
                return this.shortcutString;
            }
        }

        #endregion // Internal Properties

        #region Protected Internal Properties

        protected internal override ToolBase Tool
        {
            get { return this.rootTool; }
        }

        protected internal override UltraToolbarsManager ToolbarsManager
        {
            get 
	        {
                if ( null != this.rootTool )
                    return this.rootTool.ToolbarsManager; 

                return null;
            }
        }

        #endregion //Protected Internal Properties

        #region Public Methods

            #region Reset

        /// <summary>
        /// Resets all properties to their default values.
        /// </summary>
        public override void Reset ()
        {
            base.Reset();

            this.ResetAllowMultipleInstances();
            this.ResetCategory();
            this.ResetCustomizerDescription();
            this.ResetCustomizerCaption();
            this.ResetEnabled();
            this.ResetMergeOrder();
            this.ResetMergeType();
            this.ResetPriority();
            this.ResetShortcut();
            this.ResetShowInCustomizer();
            this.ResetSpring();
            this.ResetToolTipText();
            this.ResetVisible();
        }

            #endregion //Reset

		#endregion  // Public Methods

		#region Internal Methods

        internal SharedProps Clone( ToolBase rootTool )
        {
            SharedProps ret = new SharedProps() ;

            ret.InternalSetRootTool( rootTool );
            ret.InitializeFrom( this );

            return ret;
        }

        internal object GetExtraSharedProps( int extraSharedPropsIndex,
            int totalExtraSharedProps )
        {
            if ( null == this.extraSharedProps )
                this.extraSharedProps = new object[ totalExtraSharedProps ];

            if ( extraSharedPropsIndex < 0 ||
                 extraSharedPropsIndex > this.extraSharedProps.Length - 1 )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_48") );

            return this.extraSharedProps[ extraSharedPropsIndex ];
        }

        internal void InternalSetRootTool( ToolBase rootTool )
        {
            this.rootTool = rootTool;

            // If allowMultipleInstances hasn't been initialized
            // yet, go ahead and initialize it for the first time.
            if (this.rootTool != null && !this.allowMultipleInstancesInitialized)
                this.allowMultipleInstances = this.rootTool.DefaultAllowMultipleInstances;
        }

        internal void InitializeFrom( SharedProps sourceProps )
        {
            base.InitializeFrom( sourceProps );

            this.category = sourceProps.category;
            this.customizerDescription = sourceProps.customizerDescription;
            this.customizerCaption = sourceProps.customizerCaption;
            this.toolTipText = sourceProps.toolTipText;
            this.shortcutString = sourceProps.shortcutString;
            this.mergeOrder = sourceProps.mergeOrder;
            this.priority = sourceProps.priority;
            this.allowMultipleInstances = sourceProps.allowMultipleInstances;
            this.enabled = sourceProps.enabled;
            this.spring = sourceProps.spring;
            this.visible = sourceProps.visible;
            this.isShortcutCustomized = sourceProps.isShortcutCustomized;
            this.showInCustomizer = sourceProps.showInCustomizer;
            this.customizedShortcut = sourceProps.customizedShortcut;
            this.shortcut = sourceProps.shortcut;
            this.mergeType = sourceProps.mergeType;
        }

        internal void InitializeShortcutString( string text )
        {
            this.shortcutString = text;
        }

        internal void RemoveToolInstancesHelper( bool leaveOneInstance )
        {
            if ( null == this.rootTool )
                return;
            if ( null == this.toolInstances )
                return;

            object[] instances = this.toolInstances.All;

            int secondaryInstancesCount = 0;

            foreach ( ToolBase tool in instances )
            {
                if ( tool.IsRootTool )
                    continue;
                if ( tool.OwnerIsNull )
                    continue;
                if ( null != tool.InstanceProps &&
                    tool.OwnerIsMenu && !tool.OwningMenu.IsRootTool )
                    continue;

                if ( secondaryInstancesCount > 0 || false == leaveOneInstance )
                {
                    if ( tool.OwnerIsMenu && tool.OwningMenu.IsRootTool )
                    {
                        tool.ParentCollection.Remove( tool );
                    }
                    else if ( tool.OwnerIsToolbar )
                    {
                        tool.ParentCollection.RemoveHelper( tool, false );
                    }
                }

                secondaryInstancesCount++;
            }
        }

        internal void ResetCustomizedShortcut( )
        {
            this.customizedShortcut = Shortcut.None;
            this.isShortcutCustomized = false;
        }

        internal void SetExtraSharedProps( object extraSharedProps,
            int extraSharedPropsIndex,
            int totalExtraSharedProps )
        {
            if ( null == this.extraSharedProps )
                this.extraSharedProps = new object[ totalExtraSharedProps ];

            if ( extraSharedPropsIndex < 0 ||
                extraSharedPropsIndex > this.extraSharedProps.Length - 1 )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_48") );

            this.extraSharedProps[ extraSharedPropsIndex ] = extraSharedProps;
        }

		#endregion // Internal Methods

		#region Protected/Internal Methods

		#region ShouldSerialize

		        /// <summary>
        /// Indicates whether the properties should be persisted.
        /// </summary>
        protected internal override bool ShouldSerialize()
        {
            return base.ShouldSerialize() ||
				this.ShouldSerializeAllowMultipleInstances() ||
				this.ShouldSerializeCategory() ||
				this.ShouldSerializeCustomizerDescription() ||
				this.ShouldSerializeCustomizerCaption() ||
				this.ShouldSerializeEnabled() ||
				this.ShouldSerializeMergeOrder() ||
				this.ShouldSerializeMergeType() ||
				this.ShouldSerializePriority() ||
				this.ShouldSerializeShortcut() ||
				this.ShouldSerializeShowInCustomizer() ||
				this.ShouldSerializeSpring() ||
				this.ShouldSerializeToolTipText() ||
				this.ShouldSerializeVisible();
        }            
        #endregion //ShouldSerialize



		#endregion 	 // Protected/Internal Methods

		#region IToolsCollectionOwner Members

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
			return false;
		}

		bool IToolsCollectionOwner.CollectionIsReadOnly( ToolsCollectionBase toolsCollection )
		{
			return true;
		}

		UltraToolbarsManager IToolsCollectionOwner.ToolbarsManager
		{ 
			get 
			{ 
				return null == this.rootTool ? null : this.rootTool.ToolbarsManager; 
			}
		}

		object IToolsCollectionOwner.Object 
		{ 
			get { return this; }
		}

		void IToolsCollectionOwner.OnToolAddedToCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
		}

		void IToolsCollectionOwner.OnToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection )
		{
		}

		bool IToolsCollectionOwner.CanAddType( Type type, ToolsCollectionBase toolsCollection )
		{
			return type.IsSubclassOf( typeof( ToolBase ) );
		}

		#endregion
    }
}
namespace Infragistics.Shared 
{	
	using System;	
	using System.Reflection;
	
	#region SR
    internal sealed class SR
    {
        private System.Resources.ResourceManager resources = null;

        private static SR loader = null;

        private SR()
        {
            string resourceFile = "Infragistics.Win.UltraWinToolbars.strings";
            this.resources = new System.Resources.ResourceManager(resourceFile, Assembly.GetExecutingAssembly());
        }

        private static SR GetLoader()
        {
            if (SR.loader == null)
            {
                lock (typeof(SR))
                {
                    if (SR.loader == null)
                        SR.loader = new SR();
                }
            }

            return SR.loader;
        }

        /// <summary>
        /// Returns a localized string for the specified string name.
        /// </summary>

        public static string GetString(string name)
        {
            return SR.GetString(null, name);
        }

        /// <summary>
        /// Returns a localized string for the specified string name, formatting it with
        /// the specified parameters.
        /// </summary>
        public static string GetString(string name, params object[] args)
        {
            return SR.GetString(null, name, args);
        }

        /// <summary>
        /// Returns a localized string for the specified string name.
        /// </summary>

        public static string GetString(System.Globalization.CultureInfo culture, string name)
        {
            return SR.GetString(culture, name, (object[])null);
        }

        /// <summary>
        /// Returns a localized string for the specified string name, formatting it with
        /// the specified parameters.
        /// </summary>

        public static string GetString(System.Globalization.CultureInfo culture, string name, params object[] args)
        {
            return GetStringHelper( true, culture, name, args );
        }

        // When customized strings are not allowed, the string is taken
        // directly from the assembly's resources.
        // 
        private static string GetStringHelper( bool allowCustomizedStrings, System.Globalization.CultureInfo culture, string name, params object[] args )
        {
            // Strings may be customized via string customizers.
            // 
            string result = null;
            if ( allowCustomizedStrings )
                result = global::ResourceCustomizerLocator.Customizer.GetCustomizedString( name );
            
            // If we didn't get the customized string, get it from the resources in the assembly.
            // 
            if ( null == result )
            {
                SR sys = SR.GetLoader();
                if (sys == null)
                    return null;
                result = sys.resources.GetString(name, culture);
            }

            if (args != null && args.Length > 0)
                result = String.Format(null, result, args);

            return result;
        }

        public static string GetUncustomizedString( string name )
        {
            return GetUncustomizedString( null, name );
        }
        public static string GetUncustomizedString( string name, params object[] args )
        {
            return GetUncustomizedString( (CultureInfo)null, name, args );
        }
        public static string GetUncustomizedString( CultureInfo culture, string name )
        {
            return GetUncustomizedString( culture, name, (object[])null );
        }
        public static string GetUncustomizedString( System.Globalization.CultureInfo culture, string name, params object[] args )
        {
            return GetStringHelper(false, culture, name, args);
        }

        public static object GetObject(string name)
        {
            return SR.GetObject(null, name);
        }

        public static object GetObject(System.Globalization.CultureInfo culture, string name)
        {
            SR sys = SR.GetLoader();
            if (sys == null)
                return null;
            return sys.resources.GetObject(name, culture);
        }
    }

    #endregion //SR
}
