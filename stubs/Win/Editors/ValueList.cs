// Stand-in for the outside base library: lists of values shown by a combo editor. Written from src/'s calls only.
using System.Collections;

namespace Infragistics.Win
{
	/// <summary>
	/// A list of items (a data value and its display text) that a combo editor drops down.
	/// </summary>
	public interface IValueList
	{
		/// <summary>
		/// Number of items.
		/// </summary>
		int ItemCount { get; }

		/// <summary>
		/// Display text of the item at an index.
		/// </summary>
		string GetText(int index);

		/// <summary>
		/// Data value of the item at an index.
		/// </summary>
		object GetValue(int index);
	}

	/// <summary>
	/// An item of a ValueList.
	/// </summary>
	public class ValueListItem
	{
		private object dataValue;
		private string displayText;

		/// <summary>
		/// Creates an item.
		/// </summary>
		public ValueListItem(object dataValue, string displayText)
		{
			this.dataValue = dataValue;
			this.displayText = displayText;
		}

		/// <summary>
		/// The data value.
		/// </summary>
		public object DataValue
		{
			get { return this.dataValue; }
			set { this.dataValue = value; }
		}

		/// <summary>
		/// The text shown; the data value's text when not set.
		/// </summary>
		public string DisplayText
		{
			get { return this.displayText != null ? this.displayText : (this.dataValue == null ? string.Empty : this.dataValue.ToString()); }
			set { this.displayText = value; }
		}

		/// <summary>
		/// Returns the display text.
		/// </summary>
		public override string ToString()
		{
			return this.DisplayText;
		}
	}

	/// <summary>
	/// The items of a ValueList.
	/// </summary>
	public class ValueListItemsCollection : IEnumerable
	{
		private ArrayList items = new ArrayList();

		/// <summary>
		/// Number of items.
		/// </summary>
		public int Count
		{
			get { return this.items.Count; }
		}

		/// <summary>
		/// The item at an index.
		/// </summary>
		public ValueListItem this[int index]
		{
			get { return (ValueListItem)this.items[index]; }
		}

		/// <summary>
		/// Adds an item and returns it.
		/// </summary>
		public ValueListItem Add(object dataValue, string displayText)
		{
			ValueListItem item = new ValueListItem(dataValue, displayText);
			this.items.Add(item);
			return item;
		}

		/// <summary>
		/// Adds an item whose text is its value's text and returns it.
		/// </summary>
		public ValueListItem Add(object dataValue)
		{
			return this.Add(dataValue, null);
		}

		/// <summary>
		/// Removes an item.
		/// </summary>
		public void Remove(ValueListItem item)
		{
			this.items.Remove(item);
		}

		/// <summary>
		/// Removes all items.
		/// </summary>
		public void Clear()
		{
			this.items.Clear();
		}

		/// <summary>
		/// Enumerates the items.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
	}

	/// <summary>
	/// A list of value/text items, the IValueList that combo tools hand to their editor.
	/// </summary>
	public class ValueList : IValueList
	{
		private ValueListItemsCollection valueListItems = new ValueListItemsCollection();

		/// <summary>
		/// The items.
		/// </summary>
		public ValueListItemsCollection ValueListItems
		{
			get { return this.valueListItems; }
		}

		int IValueList.ItemCount
		{
			get { return this.valueListItems.Count; }
		}

		string IValueList.GetText(int index)
		{
			return this.valueListItems[index].DisplayText;
		}

		object IValueList.GetValue(int index)
		{
			return this.valueListItems[index].DataValue;
		}
	}
}
