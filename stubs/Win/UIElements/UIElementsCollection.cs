// Stand-in for the outside base library: the ordered child elements of an element. Written from src/'s calls only.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win
{
	/// <summary>
	/// The child elements of an element, in drawing order (the last one is on top).
	/// </summary>
	public class UIElementsCollection : IEnumerable
	{
		private UIElement owner;
		private List<UIElement> list = new List<UIElement>();

		internal UIElementsCollection( UIElement owner )
		{
			this.owner = owner;
		}

		/// <summary>
		/// The element at the index.
		/// </summary>
		public UIElement this[int index]
		{
			get { return this.list[index]; }
		}

		/// <summary>
		/// The number of child elements.
		/// </summary>
		public int Count
		{
			get { return this.list.Count; }
		}

		/// <summary>
		/// Appends the element and makes the owner its parent (an element dropped earlier is live again).
		/// </summary>
		public void Add( UIElement element )
		{
			element.SetParent( this.owner );
			if ( element.Disposed && !this.owner.Disposed )
				element.SetDisposed( false );
			this.list.Add( element );
		}

		/// <summary>
		/// Removes every element.
		/// </summary>
		public void Clear()
		{
			this.list.Clear();
		}

		/// <summary>
		/// The index of the element, or -1.
		/// </summary>
		public int IndexOf( UIElement element )
		{
			return this.list.IndexOf( element );
		}

		/// <summary>
		/// Whether the element is in the collection.
		/// </summary>
		public bool Contains( UIElement element )
		{
			return this.list.Contains( element );
		}

		/// <summary>
		/// Enumerates the elements.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.list.GetEnumerator();
		}

		internal UIElement[] ToArray()
		{
			return this.list.ToArray();
		}
	}
}
