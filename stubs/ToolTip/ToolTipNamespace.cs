// Stand-in for the outside tooltip library: src only imports this namespace. Written from src/'s calls only.
namespace Infragistics.Win.UltraWinToolTip
{
	internal enum ToolTipNamespaceMarker
	{
		None
	}
}
