// Stand-in for the outside base library: sub-objects that report property changes to their owners. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Infragistics.Shared
{
	/// <summary>
	/// Handles a property change reported by a sub-object.
	/// </summary>
	public delegate void SubObjectPropChangeEventHandler( PropChangeInfo propChange );

	/// <summary>
	/// Describes a property change: the object that changed, the property id and the change that caused it.
	/// </summary>
	public class PropChangeInfo
	{
		private object source;
		private object propId;
		private PropChangeInfo trigger;

		/// <summary>
		/// Creates the description of a change.
		/// </summary>
		public PropChangeInfo( object source, object propId, PropChangeInfo trigger )
		{
			this.source = source;
			this.propId = propId;
			this.trigger = trigger;
		}

		/// <summary>
		/// The object whose property changed.
		/// </summary>
		public object Source
		{
			get { return this.source; }
		}

		/// <summary>
		/// The id of the property that changed.
		/// </summary>
		public object PropId
		{
			get { return this.propId; }
		}

		/// <summary>
		/// The change of a sub-object that caused this one, or null.
		/// </summary>
		public PropChangeInfo Trigger
		{
			get { return this.trigger; }
		}

		/// <summary>
		/// Returns the first change in the chain (this, then its triggers) with the given property id, or null.
		/// </summary>
		public PropChangeInfo FindPropId( object propId )
		{
			for ( PropChangeInfo info = this; info != null; info = info.trigger )
			{
				if ( object.Equals( info.propId, propId ) )
					return info;
			}

			return null;
		}
	}

	/// <summary>
	/// Base for sub-objects: carries a Tag and raises SubObjectPropChanged when a property changes.
	/// </summary>
	[Serializable]
	public abstract class SubObjectBase : DisposableObject
	{
		/// <summary>
		/// Ids of notifications that are not property changes.
		/// </summary>
		public enum NotifyId
		{
			/// <summary>
			/// The object is being serialized.
			/// </summary>
			Serializing
		}

		private object tag;

		[NonSerialized]
		private SubObjectPropChangeEventHandler subObjectPropChangeHandler;

		/// <summary>
		/// Raised when a property of this object or of one of its sub-objects changes.
		/// </summary>
		[field: NonSerialized]
		public event SubObjectPropChangeEventHandler SubObjectPropChanged;

		/// <summary>
		/// Any object the application wants to keep with this one.
		/// </summary>
		[Browsable( false )]
		public object Tag
		{
			get { return this.tag; }
			set { this.tag = value; }
		}

		/// <summary>
		/// Returns true if the Tag should be persisted.
		/// </summary>
		protected bool ShouldSerializeTag()
		{
			return this.tag != null;
		}

		/// <summary>
		/// Clears the Tag.
		/// </summary>
		public void ResetTag()
		{
			this.tag = null;
		}

		/// <summary>
		/// Adds the Tag to the serialization info when it can be serialized.
		/// </summary>
		protected void SerializeTag( SerializationInfo info )
		{
			if ( this.tag != null && this.tag.GetType().IsSerializable )
				Infragistics.Shared.Serialization.Utils.SerializeObjectProperty( info, "Tag", this.tag );
		}

		/// <summary>
		/// Reads the Tag from a serialization entry.
		/// </summary>
		protected void DeserializeTag( SerializationEntry entry )
		{
			this.tag = Infragistics.Shared.Serialization.Utils.DeserializeObjectProperty( entry );
		}

		/// <summary>
		/// The handler an owner hooks to this object's sub-objects; it calls OnSubObjectPropChanged.
		/// </summary>
		protected SubObjectPropChangeEventHandler SubObjectPropChangeHandler
		{
			get
			{
				if ( this.subObjectPropChangeHandler == null )
					this.subObjectPropChangeHandler = new SubObjectPropChangeEventHandler( this.OnSubObjectPropChanged );

				return this.subObjectPropChangeHandler;
			}
		}

		/// <summary>
		/// Called when a hooked sub-object reports a property change.
		/// </summary>
		protected virtual void OnSubObjectPropChanged( PropChangeInfo propChange )
		{
		}

		/// <summary>
		/// Raises SubObjectPropChanged for the given property id.
		/// </summary>
		protected void NotifyPropChange( object propId )
		{
			this.NotifyPropChange( propId, null );
		}

		/// <summary>
		/// Raises SubObjectPropChanged for the given property id, caused by the given sub-object change.
		/// </summary>
		protected void NotifyPropChange( object propId, PropChangeInfo trigger )
		{
			SubObjectPropChangeEventHandler handler = this.SubObjectPropChanged;

			if ( handler != null )
				handler( new PropChangeInfo( this, propId, trigger ) );
		}
	}
}
