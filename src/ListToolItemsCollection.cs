using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using Infragistics.Win; 


namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// Collection for the <see cref="Infragistics.Win.UltraWinToolbars.ListToolItem"/>s in a <see cref="ListTool"/>
	/// </summary>
	[Serializable()]
	[ListBindable( false )]
	[ Editor( typeof( Infragistics.Win.UltraWinToolbars.ListToolItemsCollection.ListToolItemsCollectionUITypeEditor  ), typeof( System.Drawing.Design.UITypeEditor ) ) ]
	public class ListToolItemsCollection : Infragistics.Shared.KeyedSubObjectsCollectionBase, ISerializable, IList
	{
		private int initialCapacity = 5;
		private ListTool	listTool = null;

		// Deserialized Tools. When Initialize is called, we'll loop over these
		// and add them to the control. This is done to ensure that the IsDesignMode
		// property is correctly set
		//
		private ArrayList deserializedTools = null;

		internal ListToolItemsCollection( ListTool listTool ) : base()
		{
			this.listTool = listTool;
		}

		#region Serialization/Deserialization

		// Deserialization constructor.
		//
		protected ListToolItemsCollection( SerializationInfo info, StreamingContext context ) : base()
		{
			// Enumerate through the properties 
			//
			foreach ( SerializationEntry entry in info )
			{
				if ( entry.ObjectType == typeof (ListToolItem ))
				{
					ListToolItem listToolItem = ( ListToolItem ) Utils.DeserializeProperty( entry, typeof( ListToolItem ), null );
				
					if ( null != listToolItem )
					{
						this.DeserializedTools.Add( listToolItem );
					}
				}
				else
				{
					switch ( entry.Name )
					{

						case "Count":
						{
							// Note: We can't call add here. We need to wait until the
							// object has been completely deserialized and Initialize()
							// has been called.  Because of this, we'll have to create
							// a new ArrayList to hold the list tool items temporarily
							//
							int count = ( int )Utils.DeserializeProperty( entry, typeof( int ), this.initialCapacity );

							this.initialCapacity = Math.Max( this.InitialCapacity, count );

							// setup the deserializedtools array
							//
							if ( count > 0 )
								this.deserializedTools = new ArrayList( count );

							break;
						}

						case "Tag":
							// Call our base to deserialized Tag
							this.DeserializeTag(entry);
							break;

						default:
							// Ignore
							break;
					}
				}
			}

		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// Set the Assembly name, so when the architect tries to 
			// deserialize the correct assembly is loaded.
			//
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			// Add the count
			//
			Utils.SerializeProperty( info, "Count", this.Count );

			// Add our ListToolItem objects here
			//
			for ( int i = 0; i < this.Count; i++ )
			{
				Utils.SerializeProperty( info, i.ToString(), this[i]);
			}

			// Serialize our base class
			//
			this.SerializeTag(info);	
		}
		#endregion Serialization/Deserialization

		#region Base Class Overrides

            #region All

		/// <summary>
		/// Not supported
		/// </summary>
		public override object[] All
		{
			set { throw new System.NotSupportedException(); }
		}

            #endregion //All

            #region AllowDuplicateKeys
		
		/// <summary>
		/// AllowDuplicateKeys
		/// </summary>
		public override bool AllowDuplicateKeys
		{
			get
			{
				return false; 
			}
		}

            #endregion //AllowDuplicateKeys	
    
            #region AllowEmptyKeys
		
		/// <summary>
		/// AllowEmptyKeys
		/// </summary>
		public override bool AllowEmptyKeys
		{
			get
			{
				return true;
			}
		}
    
            #endregion //AllowEmptyKeys

            #region this[int]

		/// <summary>
		/// Gets the toolbar tool located at the specified index
		/// </summary>
		public ListToolItem this[int index]
		{
			get
			{ 
				return ( ListToolItem )this.GetItem( index );
			}

		}

            #endregion //this[int]
    
            #region this[string]

		/// <summary>
		/// Gets the toolbar tool whose key is specified.
		/// </summary>
		public ListToolItem this[string key]
		{
			get{ return ( ListToolItem )this.GetItem( key ); }
		}

            #endregion //this[string]

            #region InitialCapacity
     
		/// <summary>
		/// The initial capacity of the collection.
		/// </summary>
		protected override int InitialCapacity
		{
			get { return this.initialCapacity; }
		}    

            #endregion //InitialCapacity

            #region IsReadOnly

		/// <summary>
		/// Returns true if the toolbar collection is read-only, false otherwise
		/// </summary>
		public override bool IsReadOnly
		{
			// Return the value of the tool's IsListItemsCollectionReadOnly property.
			//
			get { return this.ListTool.IsListItemsCollectionReadOnly; }
		}    

            #endregion //IsReadOnly
  
             #region ListTool
		/// <summary>
		/// The <see cref="ListTool"/> these items belong to
		/// </summary>
		/// <seealso cref="ToolbarsManager"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ListTool ListTool
		{
			get
			{
				return this.listTool;
			}
		}
            #endregion //ListTool
    
            #region ToolbarsManager
		
		/// <summary>
		/// The <see cref="UltraToolbarsManager"/> these tools belong to
		/// </summary>
		/// <seealso cref="ListTool"/>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public UltraToolbarsManager ToolbarsManager
		{
			get
			{
				if ( null != this.listTool )
					return this.listTool.ToolbarsManager;
				else
					return null;
			}
		}
            #endregion //ToolbarsManager

		#endregion Base Class Overrides

		#region New Methods and Properties

            #region DeserializedTools
    
		private ArrayList DeserializedTools
		{
			get
			{
				if ( null == this.deserializedTools )
					this.deserializedTools = new ArrayList(this.InitialCapacity);

				return this.deserializedTools;
			}
		}

		#endregion DeserializedTools

		#region Add
		/// <summary>
		/// Adds a ListToolItem to the collection
		/// </summary>
		/// <param name="obj">ListToolItem to add</param>
		/// <returns>The index in the collection where the item was added</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Add( object obj )
		{
			if ( null == obj )
				throw new System.ArgumentException( SR.GetString("LE_V2_Exception_12") );
			
			ListToolItem toAdd = obj as ListToolItem;

			if ( null == toAdd )
				throw new System.ArgumentException( SR.GetString("LER_Exception_4", obj.GetType().Name ) );

			return this.InternalAdd( toAdd );
		}
    
            #region Add(string key)
    
		/// <summary>
		/// Adds a ListToolItem to the collection
		/// </summary>
		/// <param name="key">The key string that is associated with the new ListToolItem being created</param>
		/// <returns>Indication of successful or unsuccessful outcome (null when the outcome is unsuccessful)</returns>
		public ListToolItem Add( string key )
		{
			// First create the new tool
			ListToolItem newItem = new ListToolItem( key );

			try
			{
				this.InternalAdd( newItem );
			}
			catch 
			{
				return null;
			}

			return newItem;
		}

            #endregion //Add(string key)
    
            #region Add(string key, string text)
		
		/// <summary>
		/// Adds a ListToolItem to the collection
		/// </summary>
		/// <param name="key">The key string that is associated with the new ListToolItem being created</param>
		/// <param name="text">The text that should be associated with the new ListToolItem being created</param>
		/// <returns>Indication of successful or unsuccessful outcome (null when the outcome is unsuccessful)</returns>
		public ListToolItem Add( string key, string text )
		{
			// First create the new tool
			ListToolItem newItem = new ListToolItem( key, text, false );

			try
			{
				this.InternalAdd( newItem );
			}
			catch 
			{
				return null;
			}	

			return newItem;
		}

            #endregion //Add(string key, string text)
    
            #region Add(string key, string text, bool isChecked)
		/// <summary>
		/// Adds a ListToolItem to the collection
		/// </summary>
		/// <param name="key">The key string that is associated with the new ListToolItem being created</param>
		/// <param name="text">The text that should be associated with the new ListToolItem being created</param>
		/// <param name="isChecked">Specifies whether the new ListToolItem being created should be checked or not.</param>
		/// <returns>Indication of successful or unsuccessful outcome (null when the outcome is unsuccessful)</returns>
		public ListToolItem Add( string key, string text, bool isChecked )
		{
			// First create the new tool
			ListToolItem newItem = new ListToolItem( key, text, isChecked );

			// Attempt to insert the tool into the collection
			int index = -1;

			try
			{
				index = this.InternalAdd( newItem );
			}
			catch 
			{
				return null;
			}

			// if index is valid, and we are checked, then reset the selected index
			if ( isChecked && index > -1 )
				this.ListTool.SelectedItemIndex = index;					

			return newItem;
		}
		#endregion //Add(string key, string text, bool isChecked)
    
		#endregion Add

		#region Clear

		/// <summary>
		/// Clears the collection of ListToolItems. Equivalent to calling Remove for all ListToolItems in this collection
		/// </summary>
		public void Clear()
		{
			this.ClearHelper(true);
		}
    


		#endregion Clear

		#region GetEnumerator
		
		/// <summary>
		/// Returns an enumerator that can iterate through the collection
		/// </summary>
		/// <returns>An ListToolItemEnumerator that allows iteration over the collection</returns>
		public ListToolItemEnumerator GetEnumerator()
		{
			return new ListToolItemEnumerator( this );
		}

		#endregion GetEnumerator

		#region Insert
		/// <summary>
		/// Inserts a ListToolItem in the collection at the specified index
		/// </summary>
		/// <param name="index">The index in the collection where the ListToolItem should be inserted</param>
		/// <param name="key">The key string that is associated with the new ListToolItem being created</param>
		/// <returns>Indication of successful or unsuccessful outcome (null when the outcome is unsuccessful)</returns>
		public ListToolItem Insert( int index, string key )
		{
			if ( index < 0 || index > this.Count )
				throw new System.ArgumentException( "Index out of range!" );

			ListToolItem newItem = new ListToolItem( key );

			try
			{
				this.InternalInsert( index, newItem );
			}
			catch
			{
				return null;
			}

			return newItem;		
		}
    
            #region Insert(int index, string key, string text)
		
		/// <summary>
		/// Inserts a ListToolItem in the collection at the specified index
		/// </summary>
		/// <param name="index">The index in the collection where the ListToolItem should be inserted</param>
		/// <param name="key">The key string that is associated with the new ListToolItem being created</param>
		/// <param name="text">The text string that should be associated with the new ListToolItem being created</param>
		/// <returns>Indication of successful or unsuccessful outcome (null when the outcome is unsuccessful)</returns>
		public ListToolItem Insert( int index, string key, string text )
		{
			if ( index < 0 || index > this.Count )
				throw new System.ArgumentException( "Index out of range!" );

			ListToolItem newItem = new ListToolItem( key, text, false );

			try
			{
				this.InternalInsert( index, newItem );
			}
			catch
			{
				return null;
			}

			return newItem;			
		}

            #endregion //Insert(int index, string key, string text)
    
            #region Insert(int index, string key, string text, bool isChecked)		

		/// <summary>
		/// Inserts a ListToolItem in the collection at the specified index
		/// </summary>
		/// <param name="index">The index in the collection where the ListToolItem should be inserted</param>
		/// <param name="key">The key string that is associated with the new ListToolItem being created</param>
		/// <param name="text">The text string that should be associated with the new ListToolItem being created</param>
		/// <param name="isChecked">Specifies whether the new ListToolItem being created should be checked or not.</param>
		/// <returns>Indication of successful or unsuccessful outcome (null when the outcome is unsuccessful)</returns>
		public ListToolItem Insert( int index, string key, string text, bool isChecked )
		{
			if ( index < 0 || index > this.Count )
				throw new System.ArgumentException( "Index out of range!" );

			ListToolItem newItem = new ListToolItem( key, text, isChecked );

			try
			{
				this.InternalInsert( index, newItem );
			}
			catch
			{
				return null;
			}

			// if we are checked, and the index is valid, then set the selected index of the tool
			if (isChecked && index > -1)
					this.ListTool.SelectedItemIndex = index;

			return newItem;
		}

            #endregion //Insert(int index, string key, string text, bool isChecked)
		
		#endregion Insert

		#region Remove

		/// <summary>
		/// Removes the ListToolItem from the collection
		/// </summary>
		/// <param name="listToolItem">The ListToolItem to remove</param>
		public void Remove( ListToolItem listToolItem )
		{			
			if ( null == listToolItem )
				throw new System.ArgumentException( SR.GetString("LE_V2_Exception_13") );

			this.InternalRemove( listToolItem );
		}
    
            #region RemoveAt
	
		/// <summary>
		/// Removes the ListToolItem at the specified index
		/// </summary>
		/// <param name="index">The index in the collection where the ListToolItem to remove resides</param>
		public void RemoveAt( int index )
		{
			if ( index >= this.Count || index < 0 ) 
				throw new System.ArgumentException( SR.GetString("LE_V2_Exception_8") );

			ListToolItem listToolItem = this[index];

			if ( null != listToolItem )			
				this.InternalRemove( listToolItem );
		}

            #endregion //RemoveAt

		#endregion Remove

		#endregion New Methods and Properties

		#region Internal

		#region ClearHelper
		
		internal void ClearHelper(bool notifyListeners)
		{
			// Remove event handlers for each item in the collection.
			//
			foreach (ListToolItem listToolItem in this )
				listToolItem.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
    
			this.InternalClear();
 
			if ( notifyListeners )
			{    
				this.NotifyPropChange( PropertyIds.ListToolItems ); 
			}        
    
		}

		#endregion ClearHelper

		#region Initialize
		internal void Initialize( ListTool listTool )
		{
			this.listTool = listTool;

			foreach (ListToolItem listToolItem in this.DeserializedTools)
			{
				this.InternalAdd( listToolItem );

				// Hookup our sub objects that were deserialized.
				//
				listToolItem.Initialize( this );
			}
		}
        
		#endregion Initialize

		#region InternalAdd
		
		internal int InternalAdd( ListToolItem listToolItem )
		{
			listToolItem.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			int index = base.InternalAdd( listToolItem );
			this.NotifyPropChange( PropertyIds.ListToolItems ); 
			return index;
		}
		#endregion InternalAdd

		#region InternalInsert
		
		internal void InternalInsert( int index, ListToolItem listToolItem )
		{
			base.InternalInsert( index, listToolItem );
			listToolItem.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			this.NotifyPropChange( PropertyIds.ListToolItems );
		}
		#endregion InternalInsert

		#region InternalRemove
		
		internal void InternalRemove(ListToolItem listToolItem)
		{
			if ( null == listToolItem )
				return;

			// call our base to remove the item
			base.InternalRemove( listToolItem );

			// unhook the property change notifications
			listToolItem.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
     
			this.NotifyPropChange( PropertyIds.ListToolItems ); 
		}

		#endregion InternalRemove

		#endregion Internal

		#region Overrides

		/// <summary>
		/// Called when this object is disposed.
		/// </summary>
		protected override void OnDispose()
		{
			foreach( ListToolItem tool in this )
			{
				tool.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				tool.Dispose();
			}

			this.InternalClear();
		}

		/// <summary>
		/// Overriden. Called when a sub object property changes.
		/// </summary>
		/// <param name="propChange">Property instance</param>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// Notify listeners of the change in our properties property.
			//
			this.NotifyPropChange( PropertyIds.ListToolItem, propChange );
		}

		#endregion Overrides

		#region IList Members

		int IList.Add( object value )
		{
			if ( null == value )
				throw new System.ArgumentException( SR.GetString("LE_V2_Exception_14") );

			ListToolItem listToolItem = value as ListToolItem;

			if ( null == listToolItem )
				throw new System.ArgumentException( SR.GetString("LER_Exception_4", value.GetType().Name ) );

			return this.Add( listToolItem );
		}

		void IList.Insert( int index, object value )
		{
			if ( null == value )
				throw new System.ArgumentException( SR.GetString("LE_V2_Exception_16") );

			ListToolItem listToolItem = value as ListToolItem;

			if ( null == listToolItem )
				throw new System.ArgumentException( SR.GetString("LER_Exception_4", value.GetType().Name ) );

			this.InternalInsert( index, listToolItem );
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		void IList.Remove( object value )
		{
			if ( null == value )
				throw new System.ArgumentException( SR.GetString("LE_V2_Exception_18") );

			ListToolItem listToolItem = value as ListToolItem;

			if ( null == listToolItem )
				throw new System.ArgumentException( SR.GetString("LER_Exception_5", value.GetType().Name ) );

			this.Remove( listToolItem );
		}

		object IList.this[int index]
		{
			get { return base.GetItem( index ); }
			set { throw new System.NotSupportedException( SR.GetString("LE_V2_Exception_20") ); }
		}

		bool IList.Contains( object value )
		{
			return base.Contains( value );
		}

		#endregion IList Members

        #region ListToolItemEnumerator
        
        /// <summary>
        /// Enumerator used for iteration through an ListToolItemsCollection.
		/// </summary>
		public class ListToolItemEnumerator : Infragistics.Shared.DisposableObjectEnumeratorBase
		{
		
			/// <summary>
			/// Initializes an enumerator to be used for iteration through an ListToolItemsCollection.
			/// </summary>
			/// <param name="listToolItems">The ListToolItemsCollection to enumerate.</param>
			public ListToolItemEnumerator( ListToolItemsCollection listToolItems ) : base( listToolItems ) {}

			/// <summary>
			/// Gets the current item in the ListToolItemsCollection.
			/// </summary>
			public ListToolItem Current { get { return (ListToolItem)((System.Collections.IEnumerator)this).Current; } }
		}

        #endregion ListToolItemEnumerator

        #region ListToolItemsCollectionUITypeEditor
    
		/// <summary>
		/// Designer to be used for the ListToolItems property.
		/// </summary>
		public sealed class ListToolItemsCollectionUITypeEditor : System.ComponentModel.Design.CollectionEditor
		{
			/// <summary>
			/// Initializes the Designer.
			/// </summary>
			/// <param name="type">Element type</param>
			public ListToolItemsCollectionUITypeEditor( Type type ) : base( type )
			{
			}  
     
             #region GetEditStyle
    
			/// <summary>
			/// Returns the UITypeEditorEditStyle for the ListToolItems collection.  Returns UITypeEditorEditStyle.None for an MdiWindowListTool or for a tool whose InheritedResolved is true
			/// </summary>
			/// <param name="context">Provides context information for the UITypeEditor.GetEditStyle method</param>
			/// <returns>UITypeEditorEditStyle Enum</returns>
			public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
			{                
				if (context.Instance is MdiWindowListTool)
				{
					return System.Drawing.Design.UITypeEditorEditStyle.None;
				}

				ToolBase tool = context.Instance as ToolBase;
				if ( null == tool )
				{
					CustomizeToolSurrogate surrogate = context.Instance as CustomizeToolSurrogate;
					if ( null != surrogate )
						tool = surrogate.Tool;
				}

				if ( null != tool && tool.InheritedResolved )
					return UITypeEditorEditStyle.None;
		
				return base.GetEditStyle( context );		
			}

             #endregion //GetEditStyle	
		
		}

		#endregion ListToolItemsCollectionUITypeEditor
	}
}
