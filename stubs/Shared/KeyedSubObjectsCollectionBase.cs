// Stand-in for the outside base library: ordered collection of keyed sub-objects with case-insensitive key lookup. Written from src/'s calls only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Shared
{
	/// <summary>
	/// Base for ordered collections of keyed sub-objects; keys are compared ignoring case.
	/// </summary>
	[Serializable]
	public abstract class KeyedSubObjectsCollectionBase : SubObjectBase, ICollection
	{
		private ArrayList list;

		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		protected KeyedSubObjectsCollectionBase()
		{
		}

		/// <summary>
		/// The capacity the item list starts with.
		/// </summary>
		protected virtual int InitialCapacity
		{
			get { return 10; }
		}

		/// <summary>
		/// True if two items may have the same (non-empty) key.
		/// </summary>
		public virtual bool AllowDuplicateKeys
		{
			get { return false; }
		}

		/// <summary>
		/// True if items may have an empty key.
		/// </summary>
		public virtual bool AllowEmptyKeys
		{
			get { return true; }
		}

		/// <summary>
		/// True if the collection is read-only.
		/// </summary>
		public virtual bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// All items as an array; setting it replaces the items.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public virtual object[] All
		{
			get { return this.List.ToArray(); }
			set
			{
				this.InternalClear();

				if ( value != null )
				{
					foreach ( object item in value )
						this.InternalAdd( (IKeyedSubObject)item );
				}
			}
		}

		/// <summary>
		/// The list that holds the items.
		/// </summary>
		protected ArrayList List
		{
			get
			{
				if ( this.list == null )
					this.list = new ArrayList( Math.Max( 0, this.InitialCapacity ) );

				return this.list;
			}
		}

		/// <summary>
		/// The number of items.
		/// </summary>
		[Browsable( false )]
		public int Count
		{
			get { return this.list == null ? 0 : this.list.Count; }
		}

		/// <summary>
		/// Returns the item at the index.
		/// </summary>
		public object GetItem( int index )
		{
			return this.List[ index ];
		}

		/// <summary>
		/// Returns the item with the key (ignoring case); throws KeyNotFoundException if there is none.
		/// </summary>
		public object GetItem( string key )
		{
			int index = this.IndexOf( key );

			if ( index < 0 )
				throw new KeyNotFoundException( "No item with key '" + key + "' in the collection." );

			return this.List[ index ];
		}

		/// <summary>
		/// Returns true if an item has the key (ignoring case).
		/// </summary>
		public bool Exists( string key )
		{
			return this.IndexOf( key ) >= 0;
		}

		/// <summary>
		/// Returns the index of the first item with the key (ignoring case), or -1.
		/// </summary>
		public int IndexOf( string key )
		{
			if ( key == null || key.Length == 0 || this.list == null )
				return -1;

			for ( int i = 0; i < this.list.Count; i++ )
			{
				IKeyedSubObject item = this.list[i] as IKeyedSubObject;

				if ( item != null && KeyedSubObjectsCollectionBase.KeysMatch( item.Key, key ) )
					return i;
			}

			return -1;
		}

		/// <summary>
		/// Returns the index of the item, or -1.
		/// </summary>
		public int IndexOf( object item )
		{
			return this.list == null ? -1 : this.list.IndexOf( item );
		}

		/// <summary>
		/// Returns true if the item is in the collection.
		/// </summary>
		public bool Contains( object item )
		{
			return this.IndexOf( item ) >= 0;
		}

		/// <summary>
		/// Throws an ArgumentException if an item already has the key.
		/// </summary>
		protected void ValidateKeyDoesNotExist( string key )
		{
			if ( this.Exists( key ) )
				throw new ArgumentException( "An item with key '" + key + "' already exists in the collection.", "key" );
		}

		/// <summary>
		/// Adds the item at the end; returns its index.
		/// </summary>
		protected int InternalAdd( IKeyedSubObject item )
		{
			this.InternalInsert( this.Count, item );
			return this.Count - 1;
		}

		/// <summary>
		/// Inserts the item at the index.
		/// </summary>
		protected void InternalInsert( int index, IKeyedSubObject item )
		{
			if ( item == null )
				throw new ArgumentNullException( "item" );

			this.CheckKey( item, item.Key );
			this.List.Insert( index, item );
			item.OnAddedToCollection( this );
		}

		/// <summary>
		/// Removes the item if it is in the collection.
		/// </summary>
		protected void InternalRemove( IKeyedSubObject item )
		{
			int index = this.IndexOf( (object)item );

			if ( index < 0 )
				return;

			this.list.RemoveAt( index );
			item.OnRemovedFromCollection( this );
		}

		/// <summary>
		/// Removes all items.
		/// </summary>
		protected void InternalClear()
		{
			if ( this.list == null )
				return;

			object[] items = this.list.ToArray();
			this.list.Clear();

			foreach ( object item in items )
			{
				IKeyedSubObject keyed = item as IKeyedSubObject;

				if ( keyed != null )
					keyed.OnRemovedFromCollection( this );
			}
		}

		internal void CheckKeyChange( IKeyedSubObject item, string newKey )
		{
			this.CheckKey( item, newKey );
		}

		private void CheckKey( IKeyedSubObject item, string key )
		{
			if ( key == null || key.Length == 0 )
			{
				if ( !this.AllowEmptyKeys )
					throw new ArgumentException( "An empty key is not allowed in this collection.", "key" );

				return;
			}

			if ( this.AllowDuplicateKeys || this.list == null )
				return;

			for ( int i = 0; i < this.list.Count; i++ )
			{
				IKeyedSubObject other = this.list[i] as IKeyedSubObject;

				if ( other != null && other != item && KeyedSubObjectsCollectionBase.KeysMatch( other.Key, key ) )
					throw new ArgumentException( "An item with key '" + key + "' already exists in the collection.", "key" );
			}
		}

		private static bool KeysMatch( string a, string b )
		{
			return string.Compare( a, b, true, CultureInfo.CurrentCulture ) == 0;
		}

		/// <summary>
		/// Copies the items to the array, starting at the index.
		/// </summary>
		public void CopyTo( Array array, int index )
		{
			this.List.CopyTo( array, index );
		}

		/// <summary>
		/// The object to lock on to synchronize access.
		/// </summary>
		[Browsable( false )]
		public object SyncRoot
		{
			get { return this.List.SyncRoot; }
		}

		/// <summary>
		/// Returns false: access is not synchronized.
		/// </summary>
		[Browsable( false )]
		public bool IsSynchronized
		{
			get { return false; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.List.ToArray().GetEnumerator();
		}
	}
}
