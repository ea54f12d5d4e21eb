// Stand-in for the outside base library: the keyed appearance collection and the holder that refers to an appearance. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Infragistics.Shared;

namespace Infragistics.Win
{
	/// <summary>
	/// Keyed appearances shared by a component's objects.
	/// </summary>
	[Serializable]
	public class AppearancesCollection : KeyedSubObjectsCollectionBase
	{
		[NonSerialized]
		private IComponent owner;

		/// <summary>
		/// Creates the collection of the component.
		/// </summary>
		public AppearancesCollection( IComponent owner )
		{
			this.owner = owner;
		}

		/// <summary>
		/// The appearance at the index.
		/// </summary>
		public AppearanceBase this[int index]
		{
			get { return (AppearanceBase)this.GetItem( index ); }
		}

		/// <summary>
		/// The appearance with the key.
		/// </summary>
		public AppearanceBase this[string key]
		{
			get { return (AppearanceBase)this.GetItem( key ); }
		}

		/// <summary>
		/// Creates, adds and returns an appearance with the key.
		/// </summary>
		public Appearance Add( string key )
		{
			Appearance appearance = new Appearance( key );
			this.Add( appearance );
			return appearance;
		}

		/// <summary>
		/// Adds the appearance; returns its index.
		/// </summary>
		public int Add( AppearanceBase appearance )
		{
			int index = this.InternalAdd( appearance );
			appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			this.NotifyPropChange( AppearancePropFlags.AllRenderingProps );
			return index;
		}

		/// <summary>
		/// Removes the appearance.
		/// </summary>
		public void Remove( AppearanceBase appearance )
		{
			appearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			this.InternalRemove( appearance );
			this.NotifyPropChange( AppearancePropFlags.AllRenderingProps );
		}

		/// <summary>
		/// Removes every appearance.
		/// </summary>
		public void Clear()
		{
			foreach ( AppearanceBase appearance in this.All )
				appearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			this.InternalClear();
			this.NotifyPropChange( AppearancePropFlags.AllRenderingProps );
		}

		/// <summary>
		/// Re-attaches the appearances to the collection (e.g. after deserialization) for the component that provides their image lists.
		/// </summary>
		public void Initialize( object imageListProvider )
		{
			foreach ( AppearanceBase appearance in this.All )
			{
				appearance.SetPrimaryCollection( this );
				appearance.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Passes a change of an appearance on as a change of the collection.
		/// </summary>
		protected override void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
			this.NotifyPropChange( propChange.PropId, propChange );
		}
	}

	/// <summary>
	/// Refers to an appearance: one of an AppearancesCollection (kept by key when serialized) or one of its own, created on first use.
	/// </summary>
	[Serializable]
	public class AppearanceHolder : ISerializable
	{
		private AppearanceBase appearance;
		private string appearanceKey;
		[NonSerialized]
		private AppearancesCollection collection;
		[NonSerialized]
		private SubObjectPropChangeEventHandler appearanceChangedHandler;

		/// <summary>
		/// Raised when a property of the held appearance changes (with the appearance as the source).
		/// </summary>
		[field: NonSerialized]
		public event SubObjectPropChangeEventHandler SubObjectPropChanged;

		/// <summary>
		/// Creates an empty holder.
		/// </summary>
		public AppearanceHolder()
		{
		}

		/// <summary>
		/// Reads the holder: the key of a collection appearance or an appearance of its own.
		/// </summary>
		protected AppearanceHolder( SerializationInfo info, StreamingContext context )
		{
			foreach ( SerializationEntry entry in info )
			{
				if ( entry.Name == "Key" )
					this.appearanceKey = (string)entry.Value;
				else if ( entry.Name == "Appearance" )
					this.SetAppearance( entry.Value as AppearanceBase );
			}
		}

		/// <summary>
		/// Writes the key of a collection appearance, or the appearance of its own.
		/// </summary>
		public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			if ( this.appearance != null && this.appearance.IsInCollection )
				info.AddValue( "Key", this.appearance.Key );
			else if ( this.appearance != null )
				info.AddValue( "Appearance", this.appearance, this.appearance.GetType() );
			else if ( this.appearanceKey != null )
				info.AddValue( "Key", this.appearanceKey );
		}

		/// <summary>
		/// The collection that keyed appearances are looked up in.
		/// </summary>
		public AppearancesCollection Collection
		{
			get { return this.collection; }
			set
			{
				this.collection = value;
				this.ResolveKey();
			}
		}

		/// <summary>
		/// The held appearance; an appearance of its own is created when there is none.
		/// </summary>
		public AppearanceBase Appearance
		{
			get
			{
				this.ResolveKey();
				if ( this.appearance == null )
					this.SetAppearance( new Appearance() );
				return this.appearance;
			}
			set
			{
				this.appearanceKey = null;
				if ( value != this.appearance )
					this.SetAppearance( value );
			}
		}

		/// <summary>
		/// True if the holder holds (or refers by key to) an appearance.
		/// </summary>
		public bool HasAppearance
		{
			get { return this.appearance != null || this.appearanceKey != null; }
		}

		/// <summary>
		/// The held appearance (the source of its change notifications), or null.
		/// </summary>
		public object RootAppearance
		{
			get
			{
				this.ResolveKey();
				return this.appearance;
			}
		}

		/// <summary>
		/// Returns true if the holder refers to a collection appearance or holds one with set properties.
		/// </summary>
		public bool ShouldSerialize()
		{
			if ( this.appearanceKey != null || ( this.appearance != null && this.appearance.IsInCollection ) )
				return true;
			Appearance own = this.appearance as Appearance;
			return own != null ? own.ShouldSerialize() : this.appearance != null;
		}

		/// <summary>
		/// Drops the held appearance.
		/// </summary>
		public void Reset()
		{
			this.appearanceKey = null;
			this.SetAppearance( null );
		}

		/// <summary>
		/// Returns a holder with the same collection appearance, or a copy of the appearance of its own.
		/// </summary>
		public AppearanceHolder Clone()
		{
			AppearanceHolder clone = new AppearanceHolder();
			clone.collection = this.collection;
			clone.appearanceKey = this.appearanceKey;
			Appearance own = this.appearance as Appearance;
			if ( own != null && !own.IsInCollection )
				clone.SetAppearance( own.Clone() );
			else
				clone.SetAppearance( this.appearance );
			return clone;
		}

		private void ResolveKey()
		{
			if ( this.appearanceKey == null || this.collection == null )
				return;
			if ( this.collection.Exists( this.appearanceKey ) )
				this.SetAppearance( this.collection[this.appearanceKey] );
			this.appearanceKey = null;
		}

		private void SetAppearance( AppearanceBase value )
		{
			if ( this.appearanceChangedHandler == null )
				this.appearanceChangedHandler = new SubObjectPropChangeEventHandler( this.OnAppearancePropChanged );
			if ( this.appearance != null )
				this.appearance.SubObjectPropChanged -= this.appearanceChangedHandler;
			this.appearance = value;
			if ( this.appearance != null )
				this.appearance.SubObjectPropChanged += this.appearanceChangedHandler;
		}

		private void OnAppearancePropChanged( PropChangeInfo propChange )
		{
			SubObjectPropChangeEventHandler handler = this.SubObjectPropChanged;
			if ( handler != null )
				handler( propChange );
		}
	}
}
