#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Text;
using System.Runtime.Serialization;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win;

#endregion Using directives

namespace Infragistics.Win.UltraWinToolbars
{
    /// <summary>
    /// Represents a collection of Ultra User Interface Toolbar objects.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ToolbarsCollection.ToolbarsCollectionConverter))]
    [Editor(typeof(ToolbarsCollection.ToolbarsCollectionUITypeEditor), typeof(UITypeEditor))]
    public class ToolbarsCollection : KeyedSubObjectsCollectionBase, ISerializable
    {
        #region Member Variables

        private int initialCapacity = 10;
        private UltraToolbarsManager toolbarsManager = null;

        internal static readonly string MDI_MAIN_MENU_RESERVED_KEY = "_mdi.mainmenu.reserved.key_";
        internal static readonly string MDI_CHILD_TOOLBAR_RESERVED_KEY = "_mdichild.toolbar.reserved.key_";

        #endregion // Member Variables

        #region Constructor

        /// <summary>
        /// Constructor for ToolbarsCollection.
        /// </summary>
        internal ToolbarsCollection( UltraToolbarsManager toolbarsManager )
        {
            this.toolbarsManager = toolbarsManager;
        }

        /// <summary>
        /// Constructor for deserialization
        /// </summary>
        protected ToolbarsCollection( SerializationInfo info, StreamingContext context )
        {
            SerializationInfoEnumerator e = info.GetEnumerator();

            while( e.MoveNext() )
            {
                SerializationEntry entry = e.Current;

                if ( entry.ObjectType == typeof(UltraToolbar) )
                {
                    UltraToolbar toolbar = (UltraToolbar)Infragistics.Shared.Serialization.Utils.DeserializeProperty(
                        entry, typeof(UltraToolbar), null );

                    if ( toolbar != null )
                        this.List.Add( toolbar );
                }
                else
                {
                    switch ( entry.Name )
                    {
                        case "Count":
                        {
                            this.initialCapacity = Math.Max(this.initialCapacity, (int)Infragistics.Shared.Serialization.Utils.DeserializeProperty(
                                entry, typeof(int), this.initialCapacity) );
                            break;
                        }
                        default:
                        {
                            if ( entry.Name == "Tag" )
                                this.DeserializeTag( entry );							
                            break;
                        }
                    }
                }
            }            
        }
        #endregion //Constructor  

        #region ISerializable Members

        void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
        {	
			 info.AssemblyName = "Infragistics.Win.UltraWinToolbars";				
            // Save the number of objects to serialize
            Infragistics.Shared.Serialization.Utils.SerializeProperty( info, "Count", this.Count );

            for ( int i = 0; i < this.Count; i++ )
            {
                //only serialize items that are stock toolbars unless we are serializing out to 
                //an external source in which case all objects need to be serialized
                bool serializingAll = (bool)context.Context;
                if ( serializingAll || this[i].IsStockToolbar )
                    Infragistics.Shared.Serialization.Utils.SerializeProperty( info, i.ToString(), this[i] );
            }

            this.SerializeTag( info );				
        }

        #endregion ISerializable Members

        #region Properties

        #region All

        /// <summary>
        /// Returns/sets an array of all items in the collection.
        /// </summary>
        public override object[] All
        {
            set { throw new NotSupportedException(); }
        }
        #endregion All

        #region AllowDuplicateKeys

        /// <summary>
        /// Determines if duplicate keys are permitted.
        /// </summary>
        public override bool AllowDuplicateKeys
        {
            get { return false; }
        }
        #endregion AllowDuplicateKeys

        #region AllowEmptyKeys

        /// <summary>
        /// Determines if empty keys are permitted
        /// </summary>
        public override bool AllowEmptyKeys
        {
            get { return false; }
        }
        #endregion AllowEmptyKeys

        #region this[int]

        /// <summary>
        /// Returns the UltraToolbar with the specified index.
        /// </summary>
        public UltraToolbar this[ int index ]
        {
            get { return (UltraToolbar)base.GetItem( index ); }
        }
        #endregion this[int]

        #region this[string]

        /// <summary>
        /// Returns the UltraToolbar with the specified key.
        /// </summary>
        public UltraToolbar this[ string key ]
        {
            get { return (UltraToolbar)base.GetItem( key ); }
        }
        #endregion this[string]

        #region InitialCapacity

        /// <summary>
        /// Returns the initial capacity of the elements array.
        /// </summary>
        protected override int InitialCapacity
        {
            get { return this.initialCapacity; }
        }
        #endregion InitialCapacity

        #region IsReadOnly

        /// <summary>
        /// Returns true if the collection is read-only.
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }
        #endregion IsReadOnly

        #region ToolbarsManager

        /// <summary>
        /// Returns the ultraToolbarsManager that the collection is associated with.
        /// </summary>
        public UltraToolbarsManager ToolbarsManager
        {
            get { return this.toolbarsManager; }
        }
        #endregion ToolbarsManager

        #endregion Properties

        #region Methods    

        #region Add        

        /// <summary>
        /// Adds a toolbar to the collection.
        /// </summary>
        /// <param name="toolbar">The toolbar to add</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int Add( UltraToolbar toolbar )
        {
            if ( toolbar == null )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_57") );

            int retValue = this.InternalAdd( toolbar, false );

            if ( this.ToolbarsManager != null && ToolbarsManager.Customizing == true )
            {           
                ToolbarModifiedEventArgs e = new ToolbarModifiedEventArgs( toolbar, ToolbarChangeType.Created );

                this.ToolbarsManager.FireEvent( ToolbarEventIds.ToolbarModified, e );
            }

            return retValue;            
        }
        #endregion //Add

        #region AddRange (UltraToolbar[])

        /// <summary>
        /// Adds an array of UltraToolbars to the collection
        /// </summary>
        /// <param name="toolbars">The array of UltraToolbars to add</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void AddRange( UltraToolbar[] toolbars )
        {            
            foreach( UltraToolbar toolbar in toolbars )
                this.Add( toolbar );
        }
        #endregion //AddRange (UltraToolbar[])

        #region AddToolbar

        /// <summary>
        /// Adds a new toolbar to the collection.
        /// </summary>
        /// <param name="key">The key to associate with the toolbar.</param>
        /// <returns>The new toolbar just created.</returns>
        public UltraToolbar AddToolbar( string key )
        {
            this.ValidateKeyDoesNotExist( key );

            UltraToolbar toolbar = new UltraToolbar( key );
                               
            this.InternalAdd( toolbar, false );            

            return toolbar;
        }
        #endregion //AddToolbar

        #region AddToolbarRange

        /// <summary>
        /// Adds an array of new toolbars to the collection.
        /// </summary>
        /// <param name="keys">An array of string containg the keys associated with each toolbar to add.</param>
        public void AddToolbarRange( string[] keys )
        {
            foreach( string key in keys )
                this.AddToolbar( key );
        }
        #endregion //AddToolbarRange

        #region Clear

        /// <summary>
        /// Removes all toolbars from the collection.
        /// </summary>
        public void Clear()
        {
            // clear the tools collections, and then clear the 
            // toolbars themselves
            foreach( UltraToolbar toolbar in this )
            {
                toolbar.Tools.Clear();
                this.ToolbarsManager.RemoveToolbarFromDockArea( toolbar );
                this.ToolbarsManager.DestroyFloatingWindowForToolbar( toolbar );
                toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
            }

            // will clear the key collection
            this.InternalClear();

            this.NotifyPropChange( PropertyIds.Toolbars );
        }		
        #endregion //Clear

        #region GetEnumerator

        /// <summary>
        /// Returns an enumerator that allows for type-safe iteration over the items in the collection.
        /// </summary>
        public ToolbarEnumerator GetEnumerator( ) 
        { 
            return new ToolbarEnumerator(this);
        }
        
        /// <summary>
        /// Typed enumerator for the toolbars in the ToolbarsCollection.
        /// </summary>
        public class ToolbarEnumerator : DisposableObjectEnumeratorBase
        {
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="toolbars">The toolbars in the collection.</param>
            public ToolbarEnumerator( ToolbarsCollection toolbars ) : base( toolbars )
            {
            }

            /// <summary>
            /// Retrieves the current element.
            /// </summary>
            public UltraToolbar Current
            {
                get { return (UltraToolbar)((IEnumerator)this).Current; }
            }
        }
        #endregion //GetEnumerator

        #region Remove

        /// <summary>
        /// Removes a toolbar from the collection.
        /// </summary>
        /// <param name="toolbar">The toolbar to remove.</param>
        public void Remove( UltraToolbar toolbar )
        {
            if ( toolbar == null )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_58") );

            // Clear the toolbar's tool collection so that useage counts are
            // updated - required for combos because we hold widths even 
            // after tools were destroyed due to toolbar destroy.
            //
            toolbar.Tools.ClearInternal();

            this.InternalRemove( toolbar );
            
            return;

		}		
        #endregion //Remove

        #region RemoveAt

        /// <summary>
        /// Removes the UltraToolbar located at the given index value.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt( int index )
        {
            if ( index >= Count || index < 0 )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_8") );

			UltraToolbar toolbar = this[ index ];
			if ( null != toolbar )
			{
			    // In order to update the tools 'useage counts', we need to clear the tools for the
			    // toolbar before removing it.
			    //
			    toolbar.Tools.ClearInternal( );

			    this.InternalRemove( toolbar );
			}
        }		
        #endregion //RemoveAt

        #region ToString

        /// <summary>
        /// Returns the string representation of the object.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
        #endregion //ToString

        #region Internal Methods

        internal void AddToolbarsToDockAreas()
        {
            // Added in dock position, row and column order, as EndInit adds them, so that a
            // toolbar added first does not take the row of one that comes later in the collection.
            ArrayList toolbars = new ArrayList( this );
            toolbars.Sort( new UltraToolbar.ToolbarDockPositionComparer() );
            foreach( UltraToolbar toolbar in toolbars )
            {
                if ( toolbar.VisibleResolved == true )
                    this.toolbarsManager.AddToolbarToDockArea( toolbar );      
            }
        }

        internal void Initialize( UltraToolbarsManager toolbarsManager )
        {
            this.toolbarsManager = toolbarsManager;
            foreach(UltraToolbar toolbar in this)
            {
                toolbar.Initialize( this );
                if ( toolbar.IsMdiMergeToolbar == true )
                    toolbar.IsHiddenByMdiMerge = true;

                toolbar.SubObjectPropChanged += this.SubObjectPropChangeHandler;
            }
        }

        internal int InternalAdd( UltraToolbar toolbar, bool allowMdiMainMenuReservedKeyName )
        {
            if ( toolbar.IsMainMenuBar && this.ToolbarsManager.MainMenuBar != null )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_59") );

            if ( !allowMdiMainMenuReservedKeyName && 
                object.ReferenceEquals(((IKeyedSubObjectEx)toolbar).KeyLowercaseInterned, MDI_MAIN_MENU_RESERVED_KEY) )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_60") );

            if ( !allowMdiMainMenuReservedKeyName && 
                object.ReferenceEquals(((IKeyedSubObjectEx)toolbar).KeyLowercaseInterned, MDI_CHILD_TOOLBAR_RESERVED_KEY) )
                throw new ArgumentException( SR.GetString("LE_V2_Exception_60") );

            toolbar.SubObjectPropChanged += this.SubObjectPropChangeHandler;

            int retValue = base.InternalAdd(toolbar);

            if ( this.ToolbarsManager != null )
            {
                if ( this.ToolbarsManager.Initialized == true )
                    toolbar.HookupTools();

                if ( toolbar.ToolbarType == ToolbarType.Normal )
                    this.ToolbarsManager.AddToolbarToDockArea( toolbar );
            }

            this.NotifyPropChange( PropertyIds.Toolbars );

            return retValue;
        }

        internal void InternalRemove( UltraToolbar toolbar )
        {
            if ( toolbar == null )
                return;

                UltraToolbarsManager tm = this.ToolbarsManager;

                this.ToolbarsManager.RemoveToolbarFromDockArea( toolbar );
                this.ToolbarsManager.DestroyFloatingWindowForToolbar( toolbar );

                base.InternalRemove( toolbar );
                toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

                TearawayToolBase tearawayToolBase = toolbar.TearawayToolOwner as TearawayToolBase;
                if (tearawayToolBase != null)
                    tearawayToolBase.ClearTearawayToolbar();

                // Send the ToolbarModified event when a toolbar is removed.
                //
                if ( tm != null && ! tm.Customizing )
                {
                    ToolbarModifiedEventArgs evt = new ToolbarModifiedEventArgs( toolbar, ToolbarChangeType.Destroyed );
                    tm.FireEvent( ToolbarEventIds.ToolbarModified, evt );
                }

            this.NotifyPropChange( PropertyIds.Toolbars );
        }
        #endregion // Internal Methods

        #region Protected Methods

        #region OnDispose

        /// <summary>
        /// Called when the object is being disposed.
        /// </summary>
		protected override void OnDispose( )
		{
			foreach( UltraToolbar toolbar in this )
			{
                toolbar.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				toolbar.Dispose();
			}

			this.InternalClear();
		}
		#endregion //OnDispose

        #region OnSubObjectPropChanged

        /// <summary>
        /// Called when a base sub object has been modified.
        /// </summary>
        /// <param name="propChange">The <see cref="PropChangeInfo"/> at the top.</param>
        protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
        {
            this.NotifyPropChange( PropertyIds.Toolbars, propChange );
        }
		#endregion //OnSubObjectPropChanged

        #endregion Protected Methods

        #endregion Methods

        #region ToolbarsCollectionUITypeEditor
        /// <summary>
        /// The UI Type editor class used to present the Toolbars Collection Editor
        /// </summary>
        public sealed class ToolbarsCollectionUITypeEditor : UITypeEditor
        {
            /// <summary>
            /// Gets the editing style of the UITypeEditor.
            /// </summary>
            /// <param name="context">An System.ComponentModel.ITypeDescriptorContext that can be used to gain additional context information.</param>
            /// <returns>An UITypeEditorEditStyle value that indicates the style of editor.</returns>
            public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
            {
				// The editor should only support the converter options, not any edit styles.
				return UITypeEditorEditStyle.None; 
            }
        }
        #endregion ToolbarsCollectionUITypeEditor

        #region ToolbarsCollectionConverter
        /// <summary>
        /// Converter for the Toolbars Collection.
        /// </summary>
        public class ToolbarsCollectionConverter : TypeConverter
        {
            /// <summary>
            /// Indicates whether this object supports properties. 
            /// </summary>
            /// <param name="context"></param>
            /// <returns>By default, the GetProperties method is supported.</returns>
            public override bool GetPropertiesSupported( ITypeDescriptorContext context )
            {
                return true;
            }

            /// <summary>
            /// Gets a collection of properties for the type of object specified by the value parameter, using the specified context and attributes.
            /// </summary>
            public override System.ComponentModel.PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, System.Attribute[] attributes)
            {
                PropertyDescriptorCollection retValue = null;

                ToolbarsCollection toolbars = value as ToolbarsCollection;

                if ( toolbars != null && toolbars.Count > 0 )
                {
                    PropertyDescriptor[] propDescriptors = new PropertyDescriptor[toolbars.Count];

                    int i = 0;
                    int numberLength = ( toolbars.Count - 1 ).ToString().Length;

                    foreach( UltraToolbar toolbar in toolbars )
                    {
                        StringBuilder name = new StringBuilder();

                        string id = i.ToString();

                        if ( id.Length < numberLength )
                            name.Append( new string( ' ', numberLength - id.Length ) );

                        name.Append( id );

                        string key = toolbar.Key;

                        if ( key != null && key.Length > 0 )
                        {
                            name.Append( " - " );
                            name.Append( key );
                        }

                        propDescriptors[i] = new ToolbarPropertyDescriptor( toolbar, name.ToString() );
                        i++;
                    }

                    retValue = new PropertyDescriptorCollection( propDescriptors );
                }
                return retValue;
            }
        }

        #region ToolbarPropertyDescriptor
        private class ToolbarPropertyDescriptor : PropertyDescriptor
        {
            UltraToolbar	toolbar = null;
            string			name = null;

            public ToolbarPropertyDescriptor( UltraToolbar toolbar, string name ) : base( name, null )
            {
                this.toolbar = toolbar;
                this.name = name;
            }

            public override string Category
            {
                get
                {
                    return typeof( UltraToolbar ).Name;
                }
            }

            public override Type ComponentType
            {
                get
                {
                    return typeof( UltraToolbar );
                }
            }

            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            public override Type PropertyType
            {
                get
                {
                    return typeof( UltraToolbar );
                }
            }

            public override bool CanResetValue( object component )
            {
                return true;
            }

            public override object GetValue( object component )
            {
                return this.toolbar;
            }

            public override void ResetValue( object component )
            {
                this.toolbar.Reset();
            }

            public override void SetValue( object component, object value )
            {
            }

            public override bool ShouldSerializeValue( object component )
            {
                return false;
            }
        }
        #endregion ToolbarPropertyDescriptor
        #endregion ToolbarsCollectionConverter
    }
}
