using System;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// The ordered menu items of a menu agent.
	/// </summary>
	internal class MenuItemsCollection : KeyedSubObjectsCollectionBase
	{
		private MenuAgentBase menuAgent;

		internal MenuItemsCollection( MenuAgentBase menuAgent )
		{
			this.menuAgent = menuAgent;
		}

		/// <summary>
		/// Menu items may share keys (they usually have none).
		/// </summary>
		public override bool AllowDuplicateKeys
		{
			get { return true; }
		}

		internal MenuAgentBase MenuAgent
		{
			get { return this.menuAgent; }
		}

		internal MenuItemBase this[ int index ]
		{
			get { return (MenuItemBase)this.GetItem( index ); }
		}

		internal int Add( MenuItemBase menuItem )
		{
			return this.InternalAdd( menuItem );
		}

		internal void Clear()
		{
			this.InternalClear();
		}

		internal int IndexOf( MenuItemBase menuItem )
		{
			return base.IndexOf( menuItem );
		}

		// Returns the visible item after (or before, when previous is true) the start item; null as start means from the edge.
		internal MenuItemBase GetNextMenuItem( MenuItemBase startItem, bool activatableOnly, bool hideNonRecentlyUsed, bool previous )
		{
			int count = this.Count;
			int index = startItem == null ? ( previous ? count : -1 ) : this.IndexOf( startItem );

			for ( int i = 0; i < count; i++ )
			{
				index = previous ? index - 1 : index + 1;

				if ( index < 0 || index >= count )
					return null;

				MenuItemBase item = this[ index ];

				if ( !this.menuAgent.IsMenuItemVisible( item, hideNonRecentlyUsed ) )
					continue;

				if ( activatableOnly && !item.CanActivate )
					continue;

				return item;
			}

			return null;
		}
	}
}
