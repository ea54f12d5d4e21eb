// Stand-in for the outside base library: enums of the embeddable editors. Written from src/'s calls only.
namespace Infragistics.Win
{
	/// <summary>
	/// Area of an editor whose appearance is resolved.
	/// </summary>
	public enum EmbeddableEditorArea
	{
		/// <summary>
		/// The text portion.
		/// </summary>
		Text,
		/// <summary>
		/// The value portion.
		/// </summary>
		Value
	}

	/// <summary>
	/// Look of an embeddable element.
	/// </summary>
	public enum EmbeddableElementDisplayStyle
	{
		/// <summary>
		/// Sunken 3D look.
		/// </summary>
		Standard,
		/// <summary>
		/// Flat look with a raised frame when active.
		/// </summary>
		Office2000,
		/// <summary>
		/// Flat look with a single line frame when active.
		/// </summary>
		OfficeXP
	}

	/// <summary>
	/// Whether the text of a combo editor can be typed or must come from the list.
	/// </summary>
	public enum DropDownStyle
	{
		/// <summary>
		/// Text can be typed or picked from the list.
		/// </summary>
		DropDown,
		/// <summary>
		/// The value must be picked from the list.
		/// </summary>
		DropDownList
	}
}
