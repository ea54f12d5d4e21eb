/*
 * Checks state buttons, option sets, label, combo, font list and control container tools on a form
 * that BuildForm assembles in code. The tests log ToolClick and ToolValueChanged as strings and
 * drive tools with UiHelper clicks and DropDownAndPick. They then check checked states, values,
 * events and where the hosted control sits. The Align option set ties Left and Right, and state
 * buttons added later with that key, so checking one unchecks the others.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class ToolTests
	{
		/// <summary>
		/// A form set up as an application does: state buttons of one option set, a label and a combo on "Format"; a font list and a NumericUpDown in a control container on "Insert".
		/// </summary>
		internal static Form BuildForm( out UltraToolbarsManager manager )
		{
			// The caller owns the returned form. It is not shown yet, so tests can attach handlers
			// first.
			Form form = new Form();
			form.ClientSize = new Size( 600, 300 );
			Container components = new Container();
			// Disposing the form also disposes the Container, and with it the manager.
			form.Disposed += delegate { components.Dispose(); };
			manager = new UltraToolbarsManager( components );
			((ISupportInitialize)manager).BeginInit();
			manager.DockWithinContainer = form;
			UiHelper.AddDockAreas( form, manager );

			// The option set exists before any tool names it through OptionSetKey.
			manager.OptionSets.Add( false, "Align" );
			StateButtonTool left = new StateButtonTool( "Left" );
			left.SharedProps.Caption = "Left";
			left.OptionSetKey = "Align";
			StateButtonTool right = new StateButtonTool( "Right" );
			right.SharedProps.Caption = "Right";
			right.OptionSetKey = "Align";
			LabelTool label = new LabelTool( "SizeLabel" );
			label.SharedProps.Caption = "Size:";
			ComboBoxTool combo = new ComboBoxTool( "Size" );
			combo.ValueList.ValueListItems.Add( 8, "8" );
			combo.ValueList.ValueListItems.Add( 10, "10" );
			combo.ValueList.ValueListItems.Add( 12, "12" );
			FontListTool font = new FontListTool( "Font" );
			NumericUpDown upDown = new NumericUpDown();
			upDown.Name = "upDown";
			upDown.Size = new Size( 60, 20 );
			// The up-down control starts on the form. A test later finds it reparented to the dock
			// area that shows its tool.
			form.Controls.Add( upDown );
			ControlContainerTool container = new ControlContainerTool( "Number" );
			container.Control = upDown;
			manager.Tools.AddRange( new ToolBase[] { left, right, label, combo, font, container } );

			UltraToolbar format = new UltraToolbar( "Format" );
			// Rows 0 and 1 keep Format and Insert on separate docked rows.
			format.DockedRow = 0;
			UltraToolbar insert = new UltraToolbar( "Insert" );
			insert.DockedRow = 1;
			manager.Toolbars.AddRange( new UltraToolbar[] { format, insert } );
			// Toolbars receive instances by key, so every key must already be in manager.Tools.
			format.Tools.AddToolRange( new string[] { "Left", "Right", "SizeLabel", "Size" } );
			insert.Tools.AddToolRange( new string[] { "Font", "Number" } );
			((ISupportInitialize)manager).EndInit();
			return form;
		}

		// Drops the list of a combo tool down as a click on its arrow does and picks an item of it.
		private static ComboBox DropDownAndPick( ToolBase tool, int index )
		{
			// Clicks 6 pixels left of the right edge at half the height, then takes the first
			// visible ComboBox among the dock area's child controls as the dropped list. It
			// returns null when no such list is found, and an index outside the items throws.
			Rectangle rect = tool.UIElement.Rect;
			UiHelper.Click( tool.UIElement.Control, new Point( rect.Right - 6, rect.Y + rect.Height / 2 ) );
			foreach ( Control control in tool.UIElement.Control.Controls )
			{
				ComboBox list = control as ComboBox;
				if ( list != null && list.Visible )
				{
					Assert.True( list.DroppedDown );
					list.SelectedIndex = index;
					UiHelper.Pump();
					return list;
				}
			}

			return null;
		}

		[Fact]
		public void StateButtonsComboFontListLabelAndControlContainerWorkOnToolbars()
		{
			UltraToolbarsManager manager;
			using ( Form form = BuildForm( out manager ) )
			{
				List<string> events = new List<string>();
				manager.ToolClick += delegate( object sender, ToolClickEventArgs e ) { events.Add( "click " + e.Tool.Key ); };
				manager.ToolValueChanged += delegate( object sender, ToolEventArgs e ) { events.Add( "value " + e.Tool.Key ); };
				form.Show();
				UiHelper.Pump();

				UltraToolbar format = manager.Toolbars[ "Format" ];
				StateButtonTool left = (StateButtonTool)manager.Tools[ "Left" ];
				StateButtonTool right = (StateButtonTool)manager.Tools[ "Right" ];
				UiHelper.ClickTool( format.Tools[ "Left" ] );
				Assert.True( left.Checked );
				UiHelper.ClickTool( format.Tools[ "Right" ] );
				Assert.True( right.Checked );
				Assert.False( left.Checked );
				Assert.Contains( "click Right", events );

				// A label tool must not raise ToolClick.
				UiHelper.ClickTool( format.Tools[ "SizeLabel" ] );
				Assert.DoesNotContain( "click SizeLabel", events );

				// Clearing the log leaves exactly one value event, and no click, for the combo
				// pick.
				events.Clear();
				DropDownAndPick( format.Tools[ "Size" ], 1 );
				ComboBoxTool combo = (ComboBoxTool)manager.Tools[ "Size" ];
				// Index 1 is the second item added, with data value 10 and text "10".
				Assert.Equal( 10, combo.Value );
				Assert.Equal( 1, combo.SelectedIndex );
				Assert.Equal( new string[] { "value Size" }, events.ToArray() );

				ComboBox fonts = DropDownAndPick( manager.Toolbars[ "Insert" ].Tools[ "Font" ], 0 );
				// Distinct counts a repeated family name once, so the list must hold one entry per
				// installed name.
				string[] installed = FontFamily.Families.Select( family => family.Name ).Distinct().ToArray();
				Assert.Equal( installed.Length, fonts.Items.Count );
				Assert.Equal( fonts.Items[ 0 ].ToString(), ( (FontListTool)manager.Tools[ "Font" ] ).Value );
				Assert.Contains( fonts.Items[ 0 ].ToString(), installed );

				ToolBase number = manager.Toolbars[ "Insert" ].Tools[ "Number" ];
				Control upDown = number.Control;
				// The hosted control is parented to the dock area showing the tool and placed at
				// the element's top-left corner.
				Assert.Same( number.UIElement.Control, upDown.Parent );
				Assert.Equal( number.UIElement.Rect.Location, upDown.Location );
				// Moving Insert to the bottom must carry the control to the Bottom dock area,
				// still aligned and visible.
				manager.Toolbars[ "Insert" ].DockedPosition = DockedPosition.Bottom;
				UiHelper.Pump();
				Assert.Equal( DockStyle.Bottom, upDown.Parent.Dock );
				Assert.Equal( number.UIElement.Rect.Location, upDown.Location );
				Assert.True( upDown.Visible );
			}
		}

		[Fact]
		public void OptionSetKeepsOneToolCheckedUnlessItAllowsAllUp()
		{
			UltraToolbarsManager manager;
			using ( Form form = BuildForm( out manager ) )
			{
				form.Show();
				UiHelper.Pump();
				StateButtonTool left = (StateButtonTool)manager.Tools[ "Left" ];
				StateButtonTool right = (StateButtonTool)manager.Tools[ "Right" ];
				// Checking Right directly unchecks Left, because the set keeps a single tool
				// checked.
				left.Checked = true;
				right.Checked = true;
				Assert.False( left.Checked );

				UiHelper.ClickTool( manager.Toolbars[ "Format" ].Tools[ "Right" ] );
				Assert.True( right.Checked );

				// With AllowAllUp on, clicking the checked Right unchecks it, leaving no tool in
				// the set checked.
				manager.OptionSets[ "Align" ].AllowAllUp = true;
				UiHelper.ClickTool( manager.Toolbars[ "Format" ].Tools[ "Right" ] );
				Assert.False( right.Checked );
				Assert.False( left.Checked );
			}
		}

		[Fact]
		public void StateButtonsAddedAfterInitJoinTheOptionSetOfTheirKey()
		{
			UltraToolbarsManager manager;
			using ( Form form = BuildForm( out manager ) )
			{
				StateButtonTool bold = new StateButtonTool( "Bold" );
				bold.OptionSetKey = "Align";
				StateButtonTool italic = new StateButtonTool( "Italic" );
				italic.OptionSetKey = "Align";
				// Tools are added after EndInit. The set must still list them after Left and
				// Right, and keep only one checked.
				manager.Tools.AddRange( new ToolBase[] { bold, italic } );

				Assert.Equal( new[] { "Left", "Right", "Bold", "Italic" }, manager.OptionSets[ "Align" ].Tools.Cast<ToolBase>().Select( t => t.Key ).ToArray() );
				bold.Checked = true;
				italic.Checked = true;
				Assert.False( bold.Checked );
			}
		}
	}
}
