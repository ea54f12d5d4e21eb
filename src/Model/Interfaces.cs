using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// An object that owns a tools collection and decides its rules.
	/// </summary>
	public interface IToolsCollectionOwner
	{
		/// <summary>
		/// Whether the collection may hold two tools with the same key.
		/// </summary>
		bool AllowDuplicateKeysInCollection( ToolsCollectionBase toolsCollection );

		/// <summary>
		/// Whether the collection may hold tools with an empty key.
		/// </summary>
		bool AllowEmptyKeysInCollection( ToolsCollectionBase toolsCollection );

		/// <summary>
		/// Whether a tool of the type may be added to the collection.
		/// </summary>
		bool CanAddType( Type type, ToolsCollectionBase toolsCollection );

		/// <summary>
		/// Whether the collection adds instances of the tools added to it rather than the tools themselves.
		/// </summary>
		bool CloneToolsWhenAddedToCollection( ToolsCollectionBase toolsCollection );

		/// <summary>
		/// Whether the collection refuses changes.
		/// </summary>
		bool CollectionIsReadOnly( ToolsCollectionBase toolsCollection );

		/// <summary>
		/// The toolbars manager of the owner.
		/// </summary>
		UltraToolbarsManager ToolbarsManager { get; }

		/// <summary>
		/// The owner itself.
		/// </summary>
		object Object { get; }

		/// <summary>
		/// Called after a tool was added to the collection.
		/// </summary>
		void OnToolAddedToCollection( ToolBase tool, ToolsCollectionBase toolsCollection );

		/// <summary>
		/// Called after a tool was removed from the collection.
		/// </summary>
		void OnToolRemovedFromCollection( ToolBase tool, ToolsCollectionBase toolsCollection );
	}

	/// <summary>
	/// An object that provides an image list.
	/// </summary>
	public interface IImageListProvider
	{
		/// <summary>
		/// The image list.
		/// </summary>
		ImageList ImageList { get; }
	}

	/// <summary>
	/// Creates tools of the tool types it registered.
	/// </summary>
	public interface IToolProvider
	{
		/// <summary>
		/// Creates a tool of the registered type with the key, or returns null.
		/// </summary>
		ToolBase CreateToolInstance( Guid toolID, string key );
	}
}
