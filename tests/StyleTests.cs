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
				UiHelper.Pump();

				Assert.Equal( Color.Red.ToArgb(), DrawnColor( open ) );
				Assert.Equal( Color.Red, ResolveBackColor( open ) );
				Assert.Equal( Color.Blue, ResolveToolbar( manager, standard ).BackColor );

				open.InstanceProps.AppearancesSmall.Appearance.BackColor = Color.Empty;
				UiHelper.Pump();
				Assert.Equal( Color.Blue.ToArgb(), DrawnColor( open ) );

				standard.Settings.Appearance.BackColor = Color.Empty;
				Assert.Equal( Color.Green, ResolveToolbar( manager, standard ).BackColor );

				manager.Appearance.BackColor = Color.Empty;
				manager.Style = ToolbarStyle.Office2000;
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
		public void ToolInstancesResolveAndDrawTheSharedImage()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				object image = manager.Tools["New"].SharedProps.AppearancesSmall.Appearance.Image;
				ToolBase onToolbar = manager.Toolbars["Standard"].Tools["New"];
				ToolBase onMenu = ( (PopupMenuTool)manager.Tools["File"] ).Tools["New"];

				foreach ( ToolBase tool in new ToolBase[] { onToolbar, onMenu } )
				{
					AppearanceData data = new AppearanceData();
					AppearancePropFlags flags = AppearancePropFlags.Image;
					tool.ResolveAppearance( ref data, ref flags, true, false );
					Assert.Same( image, data.Image );
				}

				Rectangle rect = onToolbar.UIElement.Rect;
				Assert.Equal( Color.SteelBlue.ToArgb(), PixelAt( onToolbar.UIElement.Control, new Point( rect.X + rect.Width / 2, rect.Y + rect.Height / 2 ) ) );
			}
		}

		[Fact]
		public void MenusSlideOrUnfoldToTheirSize()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				PopupMenuTool file = (PopupMenuTool)manager.Tools["File"];

				foreach ( MenuAnimationStyle style in new MenuAnimationStyle[] { MenuAnimationStyle.None, MenuAnimationStyle.Slide, MenuAnimationStyle.Unfold } )
				{
					manager.MenuAnimationStyle = style;
					file.ShowPopup( form.PointToScreen( new Point( 20, 60 ) ) );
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

		private static Color ResolveBackColor( ToolBase tool )
		{
			AppearanceData data = new AppearanceData();
			tool.ResolveAppearance( ref data );
			return data.BackColor;
		}

		private static AppearanceData ResolveToolbar( UltraToolbarsManager manager, UltraToolbar toolbar )
		{
			AppearanceData data = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.BackColor | AppearancePropFlags.BackColor2;
			manager.ResolveToolbarAppearance( toolbar, ref data, ref flags );
			return data;
		}

		private static int DrawnColor( ToolBase tool )
		{
			Rectangle rect = tool.UIElement.Rect;
			return PixelAt( tool.UIElement.Control, new Point( rect.X + 2, rect.Y + 2 ) );
		}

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
