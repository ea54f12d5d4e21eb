#region Using directives

using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text;

#endregion // Using directives

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A collection of OptionSet objects.
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// This collection is assigned to the <see cref="UltraToolbarsManager.OptionSets"/> to define 
	/// the <see cref="OptionSet"/> exclusivity groups that contain a set of <see cref="StateButtonTool"/>
	/// objects. Working in conjunction with <see cref="StateButtonTool"/> objects, OptionSets can be used to
	/// provide exclusivity among similar tools. You can think of an OptionSet as similar to the <see cref="GroupBox"/>
	/// -ControlContainerTool combination in its purpose but with more flexibility.
	/// </para>
	/// </remarks>
	/// <seealso cref="OptionSet"/>
	/// <seealso cref="UltraToolbarsManager.OptionSets"/>
	[Serializable]
	public class OptionSetsCollection : KeyedSubObjectsCollectionBase, ISerializable
	{
		private int					  initialCapacity				 = 5;
		private UltraToolbarsManager  toolbarsManager				 = null;	
		private System.Collections.ArrayList deserializedOptionSets  = null;

		internal OptionSetsCollection(UltraToolbarsManager toolbarsManager)
		{
			this.toolbarsManager = toolbarsManager;	
		}
		
		/// <summary>
		/// Constructor used during deserialization
		/// </summary>
		/// <param name="info">Serialization information</param>
		/// <param name="context">The source and destination for the serialization</param>
		protected OptionSetsCollection(SerializationInfo info, StreamingContext context)
		{
			foreach (SerializationEntry entry in info)
			{
				if (entry.ObjectType == typeof(OptionSet))
				{
					OptionSet optionSet = (OptionSet)Utils.DeserializeProperty(entry, typeof(OptionSet), null );
					Debug.Assert(optionSet != null);
					if (optionSet != null)
					{
						this.DeserializedOptionSets.Add(optionSet);
					}
				}
				else
				{
					switch (entry.Name)
					{
						case "Count":
							this.initialCapacity = Math.Max(this.initialCapacity, (int)Utils.DeserializeProperty(entry, typeof(int), this.initialCapacity) );
							break;
						case "Tag":
							this.DeserializeTag(entry);
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Called to populate serialization info for an instance of the collection
		/// </summary>
		/// <param name="info">The serialization info</param>
		/// <param name="context">The source and destination for the serialization</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AssemblyName = "Infragistics.Win.UltraWinToolbars";

			Utils.SerializeProperty(info, "Count", this.Count);

			for (int i = 0; i < this.Count; i++)
			{
				Utils.SerializeProperty(info, i.ToString(), this[i] );
			}

			this.SerializeTag(info);
		}

		#region Base Class Overrides

		#region All

		/// <summary>
		/// Hidden. Not Supported. Returns/Sets an array of all items.
		/// </summary>
		/// <exception cref="NotSupportedException">
		/// Always.
		/// </exception>
		public override object[] All
		{
			set
			{
				throw new System.NotSupportedException();
			}
		}
		#endregion // All		
	
		#region AllowDuplicateKeys

		/// <summary>
		/// Returns true if duplicate keys are allowed in the collection. (readonly)
		/// </summary>
		public override bool AllowDuplicateKeys
		{
			get 
			{ 
				return false; 
			}
		}

		#endregion // AllowDuplicateKeys
		
		#region AllowEmptyKeys

		/// <summary>
		/// Indicates if a blank key is permitted to be defined for items. (readonly)
		/// </summary>
		public override bool AllowEmptyKeys
		{
			get { return false; }
		}

		#endregion // AllowEmptyKeys
		
		#region this[int]

		/// <summary>
		/// Returns an OptionSet object by index.
		/// </summary>
		public OptionSet this[int index]
		{
			get
			{
				return (OptionSet)this.GetItem(index);
			}
		}

		#endregion // this[int]

		#region this[string]

		/// <summary>
		/// Returns an OptionSet object by key.
		/// </summary>
		public OptionSet this[string key]
		{
			get
			{
				return (OptionSet)this.GetItem(key);
			}
		}

		#endregion // this[string]	
	
		#region InitialCapacity

		/// <summary>
		/// Returns the initial capacity for the collection.
		/// </summary>
		protected override int InitialCapacity
		{
			get { return this.initialCapacity; }
		}

		#endregion // InitialCapacity

		#region IsReadOnly

		/// <summary>
		/// Returns a flag indicating whether this collection is read-only. (readonly)
		/// </summary>
		public override bool IsReadOnly
		{
			get { return false; }
		}

		#endregion // IsReadOnly
		
		#region ToolbarsManager

		/// <summary>
		/// Returns the associated UltraToolbarsManager control. (readonly)
		/// </summary>
		public UltraToolbarsManager ToolbarsManager
		{
			get { return this.toolbarsManager; }
		}

		#endregion // ToolbarsManager
	
		#endregion // Base Class Overrides
		
		#region Private Properties

		#region DeserializedOptionSets

		private System.Collections.ArrayList DeserializedOptionSets
		{
			get 
			{ 
				if (this.deserializedOptionSets == null)
				{
					this.deserializedOptionSets = new System.Collections.ArrayList();
				}

				return this.deserializedOptionSets;
			}
		}

		#endregion // DeserializedOptionSets
		
		#endregion // Private Properties
		
		#region Methods

		#region Add(object)

		/// <summary>
		/// Hidden. Adds a new item to the collection.
		/// </summary>
		/// <param name="obj">An OptionSet object or object which derives from <see cref="OptionSet"/></param>
		/// <returns>Index of added object.</returns>
		/// <exception cref="ArgumentException">
		/// <paramref name="obj"/> is null, or not an OptionSet object.
		/// </exception>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int Add(object obj)
		{
			if (obj == null)
			{
				throw new ArgumentException( SR.GetString("LE_V2_Exception_33") ); 
			}
			else if (!(obj is OptionSet))
			{
				throw new ArgumentException( SR.GetString("LER_Exception_6", obj.GetType().Name) ); 
			}

			return this.InternalAdd( (OptionSet)obj );
		}

		#endregion // Add(object)	
	
		#region Add(bool, string)

		/// <summary>
		/// Adds a new OptionSet object to the collection.
		/// </summary>
		/// <param name="allowAllUp">If true, more than one tool in the option set may have the Value set to false.</param>
		/// <param name="key">The unique identifier for the new option set.</param>
		/// <returns>The index of the added item.</returns>
		/// <exception cref="InvalidOperationException"><paramref name="key"/> is not a valid key</exception>
		/// <exception cref="InvalidOperationException">An object with the key <paramref name="key"/> already exists in the collection.</exception>
		/// <seealso cref="IsKeyValid"/>
		/// <seealso cref="KeyBase.IsKeyValid(string)"/>
		/// <seealso cref="OptionSet.Key"/>
		public int Add(bool allowAllUp, string key)
		{
			OptionSet newOptionSet = new OptionSet(allowAllUp, key);			
			return this.InternalAdd(newOptionSet);
		}
		#endregion

		#region Clear

		/// <summary>
		/// Clears all items in the collection.
		/// </summary>
		public void Clear()
		{
			for (int i = this.Count - 1; i >= 0; i--)
			{
				this.InternalRemove(this[i], false);
			}

			this.NotifyPropChange(PropertyIds.OptionSets);
		}

		#endregion // Clear

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator that can iterate through the OptionSet objects in the collection.
		/// </summary>
		public OptionSetsCollection.OptionSetEnumerator GetEnumerator()
		{
			return new OptionSetsCollection.OptionSetEnumerator(this);
		}
		#endregion // GetEnumerator

		#region Remove

		/// <summary>
		/// Removes the specified option set
		/// </summary>
		/// <param name="optionSet">The option set to remove</param>
		/// <exception cref="ArgumentException">
		/// <paramref name="optionSet"/> is null
		/// </exception>
		public void Remove(OptionSet optionSet)
		{
			if (optionSet == null)
			{
				throw new ArgumentException( SR.GetString("LE_V2_Exception_34") );
			}

			this.InternalRemove(optionSet, true);
		}

		#endregion // Remove
	
		#region RemoveAt

		/// <summary>
		/// Removes an item from the collection by index.
		/// </summary>
		/// <param name="index">The index of the item to remove.</param>
		/// <exception cref="ArgumentException">
		/// Thrown if <paramref name="index"/> is not less than the number of items in the collection,
		/// or less than zero.
		/// </exception>
		public void RemoveAt(int index)
		{	
			if (index >= this.Count || index < 0)
			{
				throw new ArgumentException( SR.GetString("LE_V2_Exception_8") ); 
			}

			OptionSet optionSet = this[index];
			
			if (optionSet != null)
			{
				this.InternalRemove( optionSet, true );
			}
		}

		#endregion // RemoveAt

		#region Initialize

		internal void Initialize( UltraToolbarsManager toolbarsManager )
		{
			this.toolbarsManager = toolbarsManager;

			foreach (OptionSet optionSet in this.DeserializedOptionSets)
			{
				// Check the key to see if it is valid. Previous versions allowed the designer
				// to add empty keys. Those have to be ignored on deserialization
				//
				if (optionSet.Key != null && 
					optionSet.Key.Length >= 1 )
				{
					base.InternalAdd( optionSet ) ;

					optionSet.Initialize( this );
					
					optionSet.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				}
			}

			this.deserializedOptionSets = null;
		}
		#endregion // Initialize

		#region InternalAdd

		internal int InternalAdd(OptionSet optionSet)
		{
			optionSet.SubObjectPropChanged += new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

			int result = base.InternalAdd(optionSet);

			this.NotifyPropChange(PropertyIds.OptionSets);

			return result;
		}

		#endregion // InternalAdd

		#region InternalRemove

		internal void InternalRemove(OptionSet optionSet, bool notifyListeners)
		{
			if (optionSet == null)
				return;

			base.InternalRemove(optionSet);
			foreach (ToolBase tool in optionSet.Tools)
			{
				StateButtonTool stateButtonTool = tool as StateButtonTool;
				if( stateButtonTool != null )
					stateButtonTool.OptionSetKey = string.Empty;
			}
			optionSet.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);

			if (notifyListeners)
			{
				this.NotifyPropChange(PropertyIds.OptionSets);
			}
		}

		#endregion // InternalRemove
	
		#region OnDispose
		
		/// <summary>
		/// Called when this object is being disposed
		/// </summary>
		protected override void OnDispose()
		{
			foreach (OptionSet optionSet in this)
			{
				optionSet.SubObjectPropChanged -= new SubObjectPropChangeEventHandler(this.SubObjectPropChangeHandler);
				optionSet.Dispose();
			}
	
			this.InternalClear();
		}

		#endregion // OnDispose
		
		#region OnSubObjectPropChanged
		
		/// <summary>
		/// Called when properties of a sub object have changed
		/// </summary>
		/// <param name="propChange">Property change information</param>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			this.NotifyPropChange(PropertyIds.OptionSets, propChange);
		}

		#endregion // OnSubObjectPropChanged
	
		#region ToString

		/// <summary>
		/// Returns a string representation of the collection.
		/// </summary>
		/// <returns>A string representation of the collection.</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("Count: ");
			sb.Append(this.Count);

			return sb.ToString();
		}

		#endregion // ToString

		#endregion // Methods
	
		#region OptionSetEnumerator

		/// <summary>
		/// Strongly typed Enumerator for the OptionSetsCollection.
		/// Added to support the OptionSetsCollectionTypeEditor.
		/// </summary>
		public class OptionSetEnumerator : DisposableObjectEnumeratorBase
		{
			/// <summary>
			/// Constructor
			/// </summary>
			/// <param name="optionSets">Collection of OptionSets to enumerate</param>
			public OptionSetEnumerator(OptionSetsCollection optionSets) : base(optionSets)
			{
			}

			/// <summary>
			/// Returns the current OptionSet object.
			/// </summary>
			public OptionSet Current
			{
				get { return (OptionSet)((System.Collections.IEnumerator)this).Current; }
			}            
		}

		#endregion // OptionSetEnumerator
	} 
}// end namespace
