using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinToolbars
{
	#region ToolsCollectionBase

	/// <summary>
	/// Base for the collections of tools; the owner decides the rules (keys, cloning, read-only).
	/// </summary>
	[Serializable]
	public abstract class ToolsCollectionBase : KeyedSubObjectsCollectionBase, ISerializable
	{
		#region MergeToolData

		/// <summary>
		/// Kept in the Tag of a tool that stands in a parent's collection for a merged MDI child tool.
		/// </summary>
		public class MergeToolData
		{
			private ToolBase parentTool;
			private ToolBase childTool;

			/// <summary>
			/// Creates the data; parentTool is the parent's tool replaced by the child tool, or null if the child tool was added.
			/// </summary>
			public MergeToolData( ToolBase parentTool, ToolBase childTool )
			{
				this.parentTool = parentTool;
				this.childTool = childTool;
			}

			/// <summary>
			/// The parent's tool the child tool replaces, or null.
			/// </summary>
			public ToolBase ParentTool
			{
				get { return this.parentTool; }
			}

			/// <summary>
			/// The MDI child's tool.
			/// </summary>
			public ToolBase ChildTool
			{
				get { return this.childTool; }
			}
		}

		#endregion MergeToolData

		private IToolsCollectionOwner owner;
		private int version;
		private ArrayList deserializedTools;

		/// <summary>
		/// Creates a collection for the owner.
		/// </summary>
		protected ToolsCollectionBase( IToolsCollectionOwner owner )
		{
			this.owner = owner;
		}

		/// <summary>
		/// Creates a collection from serialized data; the tools are added when the collection is initialized.
		/// </summary>
		protected ToolsCollectionBase( SerializationInfo info, StreamingContext context )
		{
			foreach ( SerializationEntry entry in info )
			{
				if ( entry.Value is ToolBase )
					this.DeserializedTools.Add( entry.Value );
				else if ( entry.Name == "Tag" )
					this.DeserializeTag( entry );
			}
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			Utils.SerializeProperty( info, "Count", this.Count );

			for ( int i = 0; i < this.Count; i++ )
				Utils.SerializeProperty( info, i.ToString(), this[i] );

			this.SerializeTag( info );
		}

		private ArrayList DeserializedTools
		{
			get
			{
				if ( this.deserializedTools == null )
					this.deserializedTools = new ArrayList();

				return this.deserializedTools;
			}
		}

		#region Properties

		/// <summary>
		/// Returns the first tool with the key; throws if there is none.
		/// </summary>
		public ToolBase this[ string key ]
		{
			get
			{
				int index = this.IndexOf( key );
				if ( index < 0 )
					throw new ArgumentException( SR.GetString( "LER_Exception_11", key ) );

				return this[ index ];
			}
		}

		/// <summary>
		/// Returns the tool at the index.
		/// </summary>
		public ToolBase this[ int index ]
		{
			get
			{
				if ( index < 0 || index >= this.Count )
					throw new ArgumentException( SR.GetString( "LE_V2_Exception_8" ) );

				return (ToolBase)this.GetItem( index );
			}
		}

		/// <summary>
		/// The object that owns the collection (toolbars manager, toolbar, popup menu, shared props).
		/// </summary>
		[Browsable( false )]
		public object Owner
		{
			get { return this.owner == null ? null : this.owner.Object; }
		}

		/// <summary>
		/// True if a popup menu tool owns the collection.
		/// </summary>
		[Browsable( false )]
		public bool OwnerIsPopupMenu
		{
			get { return this.Owner is PopupMenuTool; }
		}

		/// <summary>
		/// True if a toolbar owns the collection.
		/// </summary>
		[Browsable( false )]
		public bool OwnerIsToolbar
		{
			get { return this.Owner is UltraToolbar; }
		}

		/// <summary>
		/// True if a toolbars manager owns the collection.
		/// </summary>
		[Browsable( false )]
		public bool OwnerIsToolbarsManager
		{
			get { return this.Owner is UltraToolbarsManager; }
		}

		/// <summary>
		/// The toolbars manager of the owner.
		/// </summary>
		[Browsable( false )]
		public UltraToolbarsManager ToolbarsManager
		{
			get { return this.owner == null ? null : this.owner.ToolbarsManager; }
		}

		/// <summary>
		/// True if two tools may have the same key (as the owner decides).
		/// </summary>
		public override bool AllowDuplicateKeys
		{
			get { return this.owner != null && this.owner.AllowDuplicateKeysInCollection( this ); }
		}

		/// <summary>
		/// True if tools may have an empty key (as the owner decides).
		/// </summary>
		public override bool AllowEmptyKeys
		{
			get { return this.owner != null && this.owner.AllowEmptyKeysInCollection( this ); }
		}

		/// <summary>
		/// True if the collection refuses changes (as the owner decides).
		/// </summary>
		public override bool IsReadOnly
		{
			get { return this.owner != null && this.owner.CollectionIsReadOnly( this ); }
		}

		/// <summary>
		/// A number that changes whenever the tools change.
		/// </summary>
		[Browsable( false )]
		public int Version
		{
			get { return this.version; }
		}

		internal IToolsCollectionOwner CollectionOwner
		{
			get { return this.owner; }
		}

		// True if the tools added become children of the owner (a manager, toolbar or menu).
		private bool OwnerIsParent
		{
			get { return this.OwnerIsToolbarsManager || this.OwnerIsToolbar || this.OwnerIsPopupMenu; }
		}

		#endregion Properties

		#region Methods

		internal void BumpVersion()
		{
			this.version++;
		}

		/// <summary>
		/// Returns true if the tool is in the collection.
		/// </summary>
		public bool Contains( ToolBase tool )
		{
			return this.IndexOf( tool ) >= 0;
		}

		/// <summary>
		/// Returns the index of the tool, or -1.
		/// </summary>
		public int IndexOf( ToolBase tool )
		{
			return base.IndexOf( tool );
		}

		/// <summary>
		/// Removes the tool.
		/// </summary>
		public void Remove( ToolBase tool )
		{
			if ( tool == null )
				throw new ArgumentNullException( "tool", SR.GetString( "LE_V2_Exception_13" ) );

			this.RemoveHelper( tool, false );
		}

		/// <summary>
		/// Removes the tool at the index.
		/// </summary>
		public void RemoveAt( int index )
		{
			this.RemoveHelper( this[ index ], false );
		}

		/// <summary>
		/// Removes all tools.
		/// </summary>
		public void Clear()
		{
			this.ClearHelper( false );
		}

		internal void ClearInternal()
		{
			this.ClearHelper( true );
		}

		private void ClearHelper( bool ignoreReadOnly )
		{
			for ( int i = this.Count - 1; i >= 0; i-- )
				this.RemoveHelper( this[i], ignoreReadOnly );
		}

		// Returns the 1-based occurrence of the tool among the tools with its key.
		internal int GetOccurrenceNumber( ToolBase tool )
		{
			string key = ( (IKeyedSubObjectEx)tool ).KeyLowercaseInterned;
			int occurrence = 0;

			for ( int i = 0; i < this.Count; i++ )
			{
				ToolBase t = this[i];
				if ( (object)( (IKeyedSubObjectEx)t ).KeyLowercaseInterned == (object)key )
				{
					occurrence++;
					if ( t == tool )
						return occurrence;
				}
			}

			return 0;
		}

		internal ToolBase GetToolThatContainsControl( Control control )
		{
			for ( int i = 0; i < this.Count; i++ )
			{
				ToolBase tool = this[i];
				if ( tool.IsControlContainer && tool.Control == control )
					return tool;
			}

			return null;
		}

		internal ToolBase GetToolWithShortcut( int keyCode, Keys modifierKeys )
		{
			for ( int i = 0; i < this.Count; i++ )
			{
				ToolBase tool = this[i];
				if ( tool.IsShortcutKey( keyCode, modifierKeys ) )
					return tool;
			}

			return null;
		}

		/// <summary>
		/// Returns an enumerator over a snapshot of the tools.
		/// </summary>
		public ToolEnumerator GetEnumerator()
		{
			return new ToolEnumerator( this );
		}

		internal ArrayList CloneIntoArrayList()
		{
			return new ArrayList( this.List );
		}

		// Binds the collection to its owner and adds the tools read during deserialization.
		internal void Initialize( IToolsCollectionOwner owner )
		{
			this.owner = owner;

			if ( this.deserializedTools == null )
				return;

			ArrayList tools = this.deserializedTools;
			this.deserializedTools = null;

			foreach ( ToolBase tool in tools )
			{
				if ( tool.Key == null || tool.Key.Length == 0 )
					continue;

				this.InsertRaw( tool, this.Count );
			}

			this.LinkPopupInstances();
		}

		// Gives popup menu instances the tools of their root popup menu.
		internal void LinkPopupInstances()
		{
			UltraToolbarsManager manager = this.ToolbarsManager;
			if ( manager == null || this.OwnerIsToolbarsManager )
				return;

			for ( int i = 0; i < this.Count; i++ )
			{
				PopupMenuTool popup = this[i] as PopupMenuTool;
				if ( popup == null || popup.IsMdiMergeTool )
					continue;

				PopupMenuTool root = manager.GetRootTool( popup ) as PopupMenuTool;
				if ( root != null && root != popup )
					popup.InternalSetTools( root.Tools );
			}
		}

		/// <summary>
		/// Adds the tool (an instance of it where the owner wants instances) at the index; -1 adds at the end. Returns the index.
		/// </summary>
		internal int AddHelper( ToolBase tool, bool applyOwnerRules, int index )
		{
			if ( tool == null )
				throw new ArgumentNullException( "tool", SR.GetString( "LE_V2_Exception_12" ) );

			if ( index < 0 || index > this.Count )
				index = this.Count;

			if ( !applyOwnerRules )
			{
				this.InsertRaw( tool, index );
				return index;
			}

			if ( this.IsReadOnly )
				throw new NotSupportedException();

			if ( this.owner != null && !this.owner.CanAddType( tool.GetType(), this ) )
				throw new ArgumentException( SR.GetString( "LE_V2_Exception_66" ) );

			ToolBase toAdd = tool;

			if ( this.owner != null && this.owner.CloneToolsWhenAddedToCollection( this ) )
			{
				UltraToolbarsManager manager = this.ToolbarsManager;
				ToolBase root = null;

				if ( manager != null )
				{
					root = manager.GetRootTool( tool );

					if ( root == null && tool.ParentCollection == null && !tool.IsMdiMergeTool )
					{
						manager.Tools.Add( tool );
						root = tool;
					}

					if ( root != null && !root.SharedProps.AllowMultipleInstances && this.ContainsInstanceOf( root ) )
						throw new ArgumentException( SR.GetString( "CustomizeToolKeyExistsError", tool.Key ) );
				}

				if ( root != null && ( tool == root || tool.ParentCollection == null ) )
					toAdd = root.Clone( true );
				else
					toAdd = tool.Clone( true );
			}

			this.InsertRaw( toAdd, index );

			return index;
		}

		private bool ContainsInstanceOf( ToolBase root )
		{
			for ( int i = 0; i < this.Count; i++ )
			{
				if ( this[i].SharedProps == root.SharedProps )
					return true;
			}

			return false;
		}

		// Inserts the tool as it is and binds it to the collection.
		private void InsertRaw( ToolBase tool, int index )
		{
			this.InternalInsert( index, tool );

			if ( this.OwnerIsParent )
			{
				tool.Initialize( this );

				PopupMenuTool popup = tool as PopupMenuTool;
				if ( popup != null && this.ToolbarsManager != null && !this.OwnerIsToolbarsManager && !popup.IsMdiMergeTool )
				{
					PopupMenuTool rootPopup = this.ToolbarsManager.GetRootTool( popup ) as PopupMenuTool;
					if ( rootPopup != null && rootPopup != popup )
						popup.InternalSetTools( rootPopup.Tools );
				}

				if ( this.OwnerIsToolbarsManager && tool.SharedProps.RootTool == null )
					tool.SharedProps.InternalSetRootTool( tool );

				tool.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}

			if ( this.owner != null )
				this.owner.OnToolAddedToCollection( tool, this );

			this.BumpVersion();

			if ( this.OwnerIsParent )
				this.NotifyPropChange( PropertyIds.Tools );
		}

		/// <summary>
		/// Inserts the tool (an instance of it where the owner wants instances) at the index and returns the index used.
		/// </summary>
		internal int InternalInsertAt( ToolBase tool, int index, bool raw )
		{
			return this.AddHelper( tool, !raw, index );
		}

		/// <summary>
		/// Moves the tool to the index.
		/// </summary>
		internal void ChangeIndexOf( ToolBase tool, int newIndex )
		{
			int oldIndex = this.IndexOf( tool );
			if ( oldIndex < 0 )
				return;

			newIndex = Math.Max( 0, Math.Min( newIndex, this.Count - 1 ) );
			if ( oldIndex == newIndex )
				return;

			this.List.RemoveAt( oldIndex );
			this.List.Insert( newIndex, tool );

			this.BumpVersion();
			this.NotifyPropChange( PropertyIds.Tools );
		}

		internal void RemoveHelper( ToolBase tool, bool ignoreReadOnly )
		{
			if ( tool == null )
				throw new ArgumentNullException( "tool", SR.GetString( "LE_V2_Exception_13" ) );

			if ( !ignoreReadOnly && this.IsReadOnly )
				throw new NotSupportedException();

			if ( this.IndexOf( tool ) < 0 )
				return;

			bool isParent = this.OwnerIsParent;

			if ( isParent )
				tool.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.InternalRemove( tool );

			if ( isParent )
			{
				if ( this.OwnerIsToolbarsManager )
				{
					if ( tool.SharedProps.RootTool == tool )
						tool.SharedProps.RemoveToolInstancesHelper( false );
				}
				else if ( tool.SharedProps.ToolInstances.IndexOf( tool ) >= 0 )
					tool.SharedProps.ToolInstances.RemoveHelper( tool, true );
			}

			if ( this.owner != null )
				this.owner.OnToolRemovedFromCollection( tool, this );

			this.BumpVersion();

			if ( isParent )
				this.NotifyPropChange( PropertyIds.Tools );
		}

		#endregion Methods

		#region Base Class Overrides

		/// <summary>
		/// Reports a change of one of the tools as a change of the Tools.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( PropertyIds.Tools, propChange );
		}

		#endregion Base Class Overrides
	}

	#endregion ToolsCollectionBase

	#region ToolsCollection

	/// <summary>
	/// The tools of a toolbar, a popup menu, an option set, or the instances sharing one SharedProps.
	/// </summary>
	[Serializable]
	public class ToolsCollection : ToolsCollectionBase
	{
		private ArrayList unmergedTools;

		/// <summary>
		/// Creates the collection for the owner.
		/// </summary>
		public ToolsCollection( IToolsCollectionOwner owner ) : base( owner )
		{
		}

		/// <summary>
		/// Creates the collection from serialized data.
		/// </summary>
		protected ToolsCollection( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		/// <summary>
		/// Returns the first tool with the key; throws if there is none.
		/// </summary>
		public ToolBase this[ string key ]
		{
			get
			{
				int index = this.IndexOf( key );
				if ( index < 0 )
					throw new ArgumentException( SR.GetString( "LER_Exception_11", key ) );

				return this[ index ];
			}
		}

		/// <summary>
		/// Adds the tool (as an instance, for toolbars and menus); returns its index.
		/// </summary>
		public int Add( ToolBase tool )
		{
			return this.AddHelper( tool, true, -1 );
		}

		/// <summary>
		/// Adds an instance of the manager's tool with the key; returns the new instance.
		/// </summary>
		public ToolBase AddTool( string key )
		{
			UltraToolbarsManager manager = this.ToolbarsManager;
			if ( manager == null || !manager.Tools.Exists( key ) )
				throw new ArgumentException( SR.GetString( "LER_Exception_11", key ) );

			int index = this.Add( manager.Tools[ key ] );
			return this[ index ];
		}

		/// <summary>
		/// Adds instances of the manager's tools with the keys.
		/// </summary>
		public void AddToolRange( string[] keys )
		{
			foreach ( string key in keys )
				this.AddTool( key );
		}

		/// <summary>
		/// Adds the tools (as instances, for toolbars and menus).
		/// </summary>
		public void AddRange( ToolBase[] tools )
		{
			foreach ( ToolBase tool in tools )
				this.Add( tool );
		}

		/// <summary>
		/// Inserts the tool (as an instance, for toolbars and menus) at the index.
		/// </summary>
		public void Insert( int index, ToolBase tool )
		{
			this.AddHelper( tool, true, index );
		}

		/// <summary>
		/// All tools as an array.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override object[] All
		{
			get { return base.All; }
			set
			{
				this.Clear();
				if ( value != null )
				{
					foreach ( ToolBase tool in value )
						this.Add( tool );
				}
			}
		}

		internal ToolBase GetOccurrenceOfTool( string keyLowercaseInterned, int occurrence )
		{
			int count = 0;

			for ( int i = 0; i < this.Count; i++ )
			{
				ToolBase tool = this[i];
				if ( string.Equals( ( (IKeyedSubObjectEx)tool ).KeyLowercaseInterned, keyLowercaseInterned ) && ++count == occurrence )
					return tool;
			}

			return null;
		}

		// Returns the tool after (or, for GetPreviousTool, before) the tool; null starts at the end.
		internal ToolBase GetNextTool( ToolBase tool, bool visibleOnly, bool enabledOnly, bool activatableOnly, bool wrap )
		{
			return this.GetAdjacentTool( tool, 1, visibleOnly, enabledOnly, activatableOnly, wrap );
		}

		internal ToolBase GetPreviousTool( ToolBase tool, bool visibleOnly, bool enabledOnly, bool activatableOnly, bool wrap )
		{
			return this.GetAdjacentTool( tool, -1, visibleOnly, enabledOnly, activatableOnly, wrap );
		}

		private ToolBase GetAdjacentTool( ToolBase tool, int step, bool visibleOnly, bool enabledOnly, bool activatableOnly, bool wrap )
		{
			int count = this.Count;
			if ( count == 0 )
				return null;

			int start = tool == null ? -1 : this.IndexOf( tool );
			if ( start < 0 )
				start = step > 0 ? -1 : count;

			int index = start;
			for ( int n = 0; n < count; n++ )
			{
				index += step;

				if ( index < 0 || index >= count )
				{
					if ( !wrap || tool == null )
						return null;

					index = index < 0 ? count - 1 : 0;
				}

				ToolBase candidate = this[ index ];
				if ( candidate == tool )
					return null;

				if ( visibleOnly && !candidate.VisibleResolved )
					continue;
				if ( enabledOnly && !candidate.EnabledResolved )
					continue;
				if ( activatableOnly && !candidate.CanActivate )
					continue;

				return candidate;
			}

			return null;
		}

		internal ArrayList GetToolsInPriorityOrder()
		{
			ArrayList tools = new ArrayList( this.List );
			tools.Sort();
			return tools;
		}

		internal void ResetCustomizations()
		{
			for ( int i = 0; i < this.Count; i++ )
				this[i].ResetState();

			this.BumpVersion();
		}

		// Shows the MDI child's tools merged into these tools; null restores the own tools.
		internal void MergeMdiChildTools( ToolsCollection childTools )
		{
			if ( this.unmergedTools != null )
			{
				foreach ( ToolBase tool in this.List.ToArray() )
				{
					if ( !this.unmergedTools.Contains( tool ) )
					{
						tool.InternalSetUnderlyingTool( null );
						tool.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
						this.InternalRemove( tool );
						tool.SharedProps.ToolInstances.RemoveHelper( tool, true );
					}
				}

				this.List.Clear();
				this.List.AddRange( this.unmergedTools );

				foreach ( ToolBase tool in this.unmergedTools )
					tool.IsHiddenByMdiMerge = false;

				this.unmergedTools = null;
			}

			if ( childTools != null )
			{
				this.unmergedTools = new ArrayList( this.List );

				for ( int c = 0; c < childTools.Count; c++ )
				{
					ToolBase childTool = childTools[c];
					ToolBase parentTool = null;

					for ( int p = 0; p < this.unmergedTools.Count; p++ )
					{
						ToolBase candidate = (ToolBase)this.unmergedTools[p];
						if ( string.Compare( candidate.Key, childTool.Key, true ) == 0 && candidate.GetType() == childTool.GetType() )
						{
							parentTool = candidate;
							break;
						}
					}

					MenuMergeType mergeType = parentTool != null
						? UltraToolbarsManager.ResolveMergeType( parentTool, childTool )
						: ( childTool.SharedProps.MergeType == MenuMergeType.Remove ? MenuMergeType.Remove : MenuMergeType.Add );

					switch ( mergeType )
					{
						case MenuMergeType.Remove:
							if ( parentTool != null )
								parentTool.IsHiddenByMdiMerge = true;
							break;

						case MenuMergeType.MergeItems:
							break;

						case MenuMergeType.Replace:
							if ( this.InsertMergedTool( this.List.IndexOf( parentTool ) + 1, childTool ) )
								parentTool.IsHiddenByMdiMerge = true;
							break;

						default:
							if ( parentTool != null && parentTool.IsHiddenByMdiMerge )
								break;

							int index = this.Count;
							for ( int i = 0; i < this.Count; i++ )
							{
								if ( this[i].MergeOrderResolved > childTool.MergeOrderResolved )
								{
									index = i;
									break;
								}
							}

							this.InsertMergedTool( index, childTool );
							break;
					}
				}
			}

			this.BumpVersion();
			this.NotifyPropChange( PropertyIds.Tools );
		}

		// Inserts an instance of the manager's merged stand-in for the child tool, bound to the child tool; false if there is no stand-in.
		private bool InsertMergedTool( int index, ToolBase childTool )
		{
			ToolBase root = this.ToolbarsManager.MergedTools[ ( (IKeyedSubObjectEx)childTool ).KeyLowercaseInterned, ToolTypeID.GetToolTypeIDFromType( childTool.GetType() ) ];
			if ( root == null )
				return false;

			ToolBase proxy = root.Clone( true );
			this.List.Insert( index, proxy );
			( (IKeyedSubObject)proxy ).OnAddedToCollection( this );
			proxy.Initialize( this );
			proxy.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			proxy.InternalSetUnderlyingTool( childTool );

			if ( proxy is PopupMenuTool )
				( (PopupMenuTool)proxy ).InternalSetTools( ( (PopupMenuTool)root ).Tools );

			return true;
		}
	}

	#endregion ToolsCollection

	#region RootToolsCollection

	/// <summary>
	/// The tools of a toolbars manager: one root tool per key.
	/// </summary>
	[Serializable]
	public class RootToolsCollection : ToolsCollectionBase
	{
		/// <summary>
		/// Creates the collection of the manager.
		/// </summary>
		public RootToolsCollection( UltraToolbarsManager manager ) : base( manager )
		{
		}

		/// <summary>
		/// Creates the collection from serialized data.
		/// </summary>
		protected RootToolsCollection( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		/// <summary>
		/// Adds the tool as a root tool; returns its index.
		/// </summary>
		public int Add( ToolBase tool )
		{
			if ( tool != null && this.Exists( tool.Key ) )
				throw new ArgumentException( SR.GetString( "CustomizeToolKeyExistsError", tool.Key ) );

			return this.AddHelper( tool, true, -1 );
		}

		/// <summary>
		/// Adds the tools as root tools.
		/// </summary>
		public void AddRange( ToolBase[] tools )
		{
			foreach ( ToolBase tool in tools )
				this.Add( tool );
		}

		/// <summary>
		/// All tools as an array.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public override object[] All
		{
			get { return base.All; }
			set
			{
				this.Clear();
				if ( value != null )
				{
					foreach ( ToolBase tool in value )
						this.Add( tool );
				}
			}
		}

		// Throws if another root tool already has the new key.
		internal void ValidateKeyChange( ToolBase tool, string newKey )
		{
			int index = this.IndexOf( newKey );
			if ( index >= 0 && this[ index ] != tool )
				throw new ArgumentException( SR.GetString( "CustomizeToolKeyExistsError", newKey ) );
		}
	}

	#endregion RootToolsCollection

	#region MergedToolsCollection

	/// <summary>
	/// The stand-in tools a toolbars manager keeps for the tools of a merged MDI child.
	/// </summary>
	[Serializable]
	public class MergedToolsCollection : ToolsCollectionBase
	{
		/// <summary>
		/// Creates the collection of the owner.
		/// </summary>
		public MergedToolsCollection( IToolsCollectionOwner owner ) : base( owner )
		{
		}

		/// <summary>
		/// Creates the collection from serialized data.
		/// </summary>
		protected MergedToolsCollection( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		/// <summary>
		/// Returns the tool with the (lower-cased) key and tool type, or null.
		/// </summary>
		public ToolBase this[ string keyLowercase, ToolTypeID toolTypeID ]
		{
			get
			{
				for ( int i = 0; i < this.Count; i++ )
				{
					ToolBase tool = this[i];
					if ( string.Equals( ( (IKeyedSubObjectEx)tool ).KeyLowercaseInterned, keyLowercase ) && tool.UnderlyingToolTypeID == toolTypeID )
						return tool;
				}

				return null;
			}
		}

		internal void InternalAdd( ToolBase tool )
		{
			this.AddHelper( tool, false, -1 );
		}
	}

	#endregion MergedToolsCollection

	#region ToolEnumerator

	/// <summary>
	/// Enumerates a snapshot of a tools collection.
	/// </summary>
	public class ToolEnumerator : DisposableObjectEnumeratorBase
	{
		/// <summary>
		/// Creates the enumerator over the tools.
		/// </summary>
		public ToolEnumerator( ToolsCollectionBase tools ) : base( tools )
		{
		}

		/// <summary>
		/// The current tool.
		/// </summary>
		public ToolBase Current
		{
			get { return (ToolBase)( (IEnumerator)this ).Current; }
		}
	}

	#endregion ToolEnumerator
}
