// Stand-in for the outside base library: sub-objects with a case-insensitive key, kept in keyed collections. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Shared
{
	/// <summary>
	/// An object with a key that can be kept in a KeyedSubObjectsCollectionBase.
	/// </summary>
	public interface IKeyedSubObject
	{
		/// <summary>
		/// The key of the object.
		/// </summary>
		string Key { get; set; }

		/// <summary>
		/// Called by a collection after it has added the object.
		/// </summary>
		void OnAddedToCollection( KeyedSubObjectsCollectionBase collection );

		/// <summary>
		/// Called by a collection after it has removed the object.
		/// </summary>
		void OnRemovedFromCollection( KeyedSubObjectsCollectionBase collection );
	}

	/// <summary>
	/// A keyed object that also gives its key lower-cased and interned, so keys compare by reference.
	/// </summary>
	public interface IKeyedSubObjectEx : IKeyedSubObject
	{
		/// <summary>
		/// The key lower-cased with the current culture and interned.
		/// </summary>
		string KeyLowercaseInterned { get; }
	}

	/// <summary>
	/// Base for sub-objects with a case-insensitive key.
	/// </summary>
	[Serializable]
	public abstract class KeyedSubObjectBase : SubObjectBase, IKeyedSubObjectEx
	{
		private string key;
		private string keyLowercaseInterned;

		[NonSerialized]
		private KeyedSubObjectsCollectionBase primaryCollection;

		/// <summary>
		/// Creates an object without a key.
		/// </summary>
		protected KeyedSubObjectBase()
		{
		}

		/// <summary>
		/// Creates an object with the given key.
		/// </summary>
		protected KeyedSubObjectBase( string key )
		{
			this.key = key;
		}

		/// <summary>
		/// The key; unique (ignoring case) within the primary collection unless it allows duplicates.
		/// </summary>
		public virtual string Key
		{
			get { return this.key == null ? string.Empty : this.key; }
			set
			{
				string newValue = value == null ? string.Empty : value;

				if ( this.primaryCollection != null )
					this.primaryCollection.CheckKeyChange( this, newValue );

				this.key = newValue;
				this.keyLowercaseInterned = null;
			}
		}

		/// <summary>
		/// Returns true if the key should be persisted.
		/// </summary>
		public virtual bool ShouldSerializeKey()
		{
			return this.Key.Length > 0;
		}

		/// <summary>
		/// Clears the key.
		/// </summary>
		public virtual void ResetKey()
		{
			this.Key = string.Empty;
		}

		/// <summary>
		/// The collection that owns the object (the first one it was added to).
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		protected KeyedSubObjectsCollectionBase PrimaryCollection
		{
			get { return this.primaryCollection; }
			set { this.primaryCollection = value; }
		}

		/// <summary>
		/// Called after a collection has added the object; the first collection becomes the primary one.
		/// </summary>
		protected virtual void OnAddedToCollection( KeyedSubObjectsCollectionBase collection )
		{
			if ( this.primaryCollection == null )
				this.primaryCollection = collection;
		}

		/// <summary>
		/// Called after a collection has removed the object; clears the primary collection if it was that one.
		/// </summary>
		protected virtual void OnRemovedFromCollection( KeyedSubObjectsCollectionBase collection )
		{
			if ( this.primaryCollection == collection )
				this.primaryCollection = null;
		}

		string IKeyedSubObjectEx.KeyLowercaseInterned
		{
			get
			{
				if ( this.keyLowercaseInterned == null )
					this.keyLowercaseInterned = string.Intern( this.Key.ToLower( CultureInfo.CurrentCulture ) );

				return this.keyLowercaseInterned;
			}
		}

		void IKeyedSubObject.OnAddedToCollection( KeyedSubObjectsCollectionBase collection )
		{
			this.OnAddedToCollection( collection );
		}

		void IKeyedSubObject.OnRemovedFromCollection( KeyedSubObjectsCollectionBase collection )
		{
			this.OnRemovedFromCollection( collection );
		}
	}
}
