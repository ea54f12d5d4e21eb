// Stand-in for the outside base library: locator of the string customizer; no strings are customized. Written from src/'s calls only.
using System;

/// <summary>
/// Gives access to the customizer of resource strings.
/// </summary>
public static class ResourceCustomizerLocator
{
	private static readonly Infragistics.Shared.ResourceCustomizer customizer = new Infragistics.Shared.ResourceCustomizer();

	/// <summary>
	/// The customizer asked for a string before the resources are.
	/// </summary>
	public static Infragistics.Shared.ResourceCustomizer Customizer
	{
		get { return ResourceCustomizerLocator.customizer; }
	}
}

namespace Infragistics.Shared
{
	/// <summary>
	/// Customizer of resource strings; none is customized here.
	/// </summary>
	public sealed class ResourceCustomizer
	{
		/// <summary>
		/// Returns the customized string for the name, or null when there is none (always here).
		/// </summary>
		public string GetCustomizedString( string name )
		{
			return null;
		}
	}
}
