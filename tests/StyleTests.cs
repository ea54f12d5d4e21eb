/*
 * Checks how appearances resolve and paint. A tool's back colour wins over its toolbar's, which
 * wins over the manager's, and when all are empty the manager's Style supplies the default. The
 * helpers either resolve an appearance through the manager's resolve methods, or render a control
 * with DrawToBitmap and read its pixels. Tests therefore cover both the resolved value and what is
 * painted. Further tests check the shared image on toolbar and menu instances, menu animation
 * sizes and captions on a vertical toolbar.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class StyleTests
	{
		[Fact]
		public void ToolOverToolbarOverManagerThenStyleDefaults()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				UltraToolbar standard = manager.Toolbars["Standard"];
				ToolBase open = standard.Tools["Open"];
				manager.Appearance.BackColor = Color.Green;
				standard.Settings.Appearance.BackColor = Color.Blue;
				open.InstanceProps.AppearancesSmall.Appearance.BackColor = Color.Red;
				// Pumping lets the dock area repaint before its pixels are read.
				UiHelper.Pump();

				Assert.Equal( Color.Red.ToArgb(), DrawnColor( open ) );
				Assert.Equal( Color.Red, ResolveBackColor( open ) );
				Assert.Equal( Color.Blue, ResolveToolbar( manager, standard ).BackColor );

				// Color.Empty clears the tool's own setting, so the colour falls through to the
				// toolbar's blue.
				open.InstanceProps.AppearancesSmall.Appearance.BackColor = Color.Empty;
				UiHelper.Pump();
				Assert.Equal( Color.Blue.ToArgb(), DrawnColor( open ) );

				standard.Settings.Appearance.BackColor = Color.Empty;
				Assert.Equal( Color.Green, ResolveToolbar( manager, standard ).BackColor );

				manager.Appearance.BackColor = Color.Empty;
				manager.Style = ToolbarStyle.Office2000;
				// With Office2000 and no colours set, the toolbar takes the form's back colour.
				// Office2003 instead resolves a light-to-dark gradient.
				Assert.Equal( form.BackColor, ResolveToolbar( manager, standard ).BackColor );
				manager.Style = ToolbarStyle.Office2003;
				AppearanceData office2003 = ResolveToolbar( manager, standard );
				Assert.Equal( Office2003Colors.ToolbarGradientLight, office2003.BackColor );
				Assert.Equal( Office2003Colors.ToolbarGradientDark, office2003.BackColor2 );

				// The default OfficeXP style is the XP look: a checked state button gets the XP pressed colour.
				manager.Style = ToolbarStyle.OfficeXP;
				( (StateButtonTool)manager.Tools["AlignLeft"] ).Checked = true;
				Assert.Equal( XPItemColor.HighlightStateToolPressed, ResolveBackColor( standard.Tools["AlignLeft"] ) );
			}
		}

		[Fact]
		public void ToolInstancesDrawTheSharedImageOnToolbarsAndMenusAlsoHotTracked()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				ToolBase onToolbar = manager.Toolbars["Standard"].Tools["New"];
				Assert.True( ShowsColor( onToolbar.UIElement, Color.SteelBlue ) );

				Rectangle rect = onToolbar.UIElement.Rect;
				// Moving 3 pixels inside the tool hot-tracks it, making it the ActiveTool, and the
				// image must still be drawn in that state.
				UiHelper.Raise( onToolbar.UIElement.Control, "OnMouseMove", new MouseEventArgs( MouseButtons.None, 0, rect.X + 3, rect.Y + 3, 0 ) );
				UiHelper.Pump();
				Assert.Same( onToolbar, manager.ActiveTool );
				Assert.True( ShowsColor( onToolbar.UIElement, Color.SteelBlue ) );

				UiHelper.OpenMenu( manager, "File" );
				Assert.True( ShowsColor( ( (PopupMenuTool)manager.Tools["File"] ).Tools["New"].UIElement, Color.SteelBlue ) );
			}
		}

		[Fact]
		public void MenusSlideOrUnfoldToTheirSize()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				PopupMenuTool file = (PopupMenuTool)manager.Tools["File"];

				// The host size is read right after ShowPopup and again after pumping. Width may
				// grow only for Unfold, and height stays fixed only for None. For example, Slide
				// expects equal widths and different heights.
				foreach ( MenuAnimationStyle style in new MenuAnimationStyle[] { MenuAnimationStyle.None, MenuAnimationStyle.Slide, MenuAnimationStyle.Unfold } )
				{
					manager.MenuAnimationStyle = style;
					file.ShowPopup( form.PointToScreen( new Point( 20, 60 ) ) );
					// The popup host is found by type name, as the last visible open form with
					// that name.
					Form host = Application.OpenForms.Cast<Form>().Last( f => f.Visible && f.GetType().Name == "PopupHostForm" );
					Size first = host.Size;
					UiHelper.Pump();

					Assert.Equal( style != MenuAnimationStyle.Unfold, first.Width == host.Width );
					Assert.Equal( style == MenuAnimationStyle.None, first.Height == host.Height );
					file.ClosePopup();
					UiHelper.Pump();
				}
			}
		}

		[Fact]
		public void CaptionIsDrawnOnAVerticalToolbar()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbar standard = form.toolbarsManager.Toolbars["Standard"];
				standard.DockedPosition = DockedPosition.Left;
				UiHelper.Pump();

				// After docking Left, some pixel in ControlText must appear within each element,
				// showing the captions are still drawn.
				Assert.True( ShowsColor( standard.Tools["AlignLeft"].UIElement, SystemColors.ControlText ) );
				Assert.True( ShowsColor( standard.Tools["Color"].UIElement.ChildElements.OfType<ToolImageAndTextUIElement>().Single(), SystemColors.ControlText ) );
			}
		}

		/// <summary>
		/// Starts from an empty AppearanceData and lets the tool fill in values from its layered
		/// settings.
		/// </summary>
		private static Color ResolveBackColor( ToolBase tool )
		{
			AppearanceData data = new AppearanceData();
			tool.ResolveAppearance( ref data );
			return data.BackColor;
		}

		private static AppearanceData ResolveToolbar( UltraToolbarsManager manager, UltraToolbar toolbar )
		{
			AppearanceData data = new AppearanceData();
			// Only BackColor and BackColor2 are requested from the toolbar's resolution.
			AppearancePropFlags flags = AppearancePropFlags.BackColor | AppearancePropFlags.BackColor2;
			manager.ResolveToolbarAppearance( toolbar, ref data, ref flags );
			return data;
		}

		/// <summary>
		/// Samples the pixel 2 pixels inside the tool's top-left corner, in the coordinates of the
		/// hosting control, as ARGB so it compares with Color.ToArgb.
		/// </summary>
		private static int DrawnColor( ToolBase tool )
		{
			Rectangle rect = tool.UIElement.Rect;
			return PixelAt( tool.UIElement.Control, new Point( rect.X + 2, rect.Y + 2 ) );
		}

		/// <summary>
		/// Renders the whole control but scans only the element's rectangle, returning at the first
		/// exact ARGB match. An empty rectangle yields false.
		/// </summary>
		private static bool ShowsColor( UIElement element, Color color )
		{
			using ( Bitmap bitmap = new Bitmap( element.Control.Width, element.Control.Height ) )
			{
				element.Control.DrawToBitmap( bitmap, new Rectangle( Point.Empty, element.Control.Size ) );
				for ( int x = element.Rect.Left; x < element.Rect.Right; x++ )
					for ( int y = element.Rect.Top; y < element.Rect.Bottom; y++ )
						if ( bitmap.GetPixel( x, y ).ToArgb() == color.ToArgb() )
							return true;
			}

			return false;
		}

		/// <summary>
		/// GetPixel throws if the point lies outside the control's bitmap.
		/// </summary>
		private static int PixelAt( Control control, Point point )
		{
			using ( Bitmap bitmap = new Bitmap( control.Width, control.Height ) )
			{
				control.DrawToBitmap( bitmap, new Rectangle( Point.Empty, control.Size ) );
				return bitmap.GetPixel( point.X, point.Y ).ToArgb();
			}
		}
	}
}
