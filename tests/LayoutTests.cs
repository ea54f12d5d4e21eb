/*
 * Tests cover saving and loading toolbars layouts. A layout changed on one form is saved both as
 * binary and as SOAP XML, and each save is loaded into a second, empty manager; AssertSameLayout
 * compares what both loads must restore. Other tests cover bytes that are not a layout,
 * registering a custom tool type through an IToolProvider, docked rows surviving a reload, and a
 * BinaryFormatter round trip of a single tool. Source forms come from ToolTests.BuildForm and
 * targets from BuildEmptyForm. The target's NumericUpDown named "upDown" is the control that the
 * loaded control container tool finds by name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Infragistics.Win.UltraWinToolbars;
using Xunit;

namespace Toolbars.Tests
{
	public class LayoutTests
	{
		/// <summary>
		/// A tool type of an application.
		/// </summary>
		public class StampTool : ButtonTool
		{
			public StampTool( string key ) : base( key )
			{
			}

			/// <summary>
			/// Creates a StampTool with the same key and copies this tool's settings into it with
			/// InitializeFrom, so the clone has this type as well.
			/// </summary>
			protected override ToolBase Clone( bool cloneNewInstance )
			{
				StampTool clone = new StampTool( this.Key );
				clone.InitializeFrom( this, cloneNewInstance );
				return clone;
			}
		}

		private class StampToolProvider : IToolProvider
		{
			/// <summary>
			/// Returns a new StampTool with the given key.
			/// </summary>
			public ToolBase CreateToolInstance( Guid toolID, string key )
			{
				return new StampTool( key );
			}
		}

		// A form with dock areas, the control the saved control container tool names, and no tools or toolbars yet.
		private static Form BuildEmptyForm( out UltraToolbarsManager manager )
		{
			Form form = new Form();
			NumericUpDown upDown = new NumericUpDown();
			upDown.Name = "upDown";
			form.Controls.Add( upDown );
			// The manager is created into this container, and the container is disposed together
			// with the form, so the manager's lifetime ends with the form.
			Container components = new Container();
			form.Disposed += delegate { components.Dispose(); };
			manager = new UltraToolbarsManager( components );
			((ISupportInitialize)manager).BeginInit();
			manager.DockWithinContainer = form;
			UiHelper.AddDockAreas( form, manager );

			((ISupportInitialize)manager).EndInit();
			return form;
		}

		/// <summary>
		/// Compares position, visibility and tool count of the Format and Insert toolbars, the
		/// style, and the pixel rectangle of Format's Left tool. It then checks values on the
		/// loaded side only, against the fixed values the save test sets: Right is checked and in
		/// option set "Align", Size holds 12, and Number hosts the control named "upDown".
		/// </summary>
		private static void AssertSameLayout( UltraToolbarsManager expected, UltraToolbarsManager actual )
		{
			foreach ( string key in new string[] { "Format", "Insert" } )
			{
				Assert.Equal( expected.Toolbars[ key ].DockedPosition, actual.Toolbars[ key ].DockedPosition );
				Assert.Equal( expected.Toolbars[ key ].Visible, actual.Toolbars[ key ].Visible );
				Assert.Equal( expected.Toolbars[ key ].Tools.Count, actual.Toolbars[ key ].Tools.Count );
			}

			Assert.Equal( expected.Style, actual.Style );
			Assert.Equal( expected.Toolbars[ "Format" ].Tools[ "Left" ].UIElement.Rect, actual.Toolbars[ "Format" ].Tools[ "Left" ].UIElement.Rect );
			Assert.True( ( (StateButtonTool)actual.Tools[ "Right" ] ).Checked );
			Assert.Equal( "Align", ( (StateButtonTool)actual.Tools[ "Right" ] ).OptionSetKey );
			Assert.Equal( 12, ( (ComboBoxTool)actual.Tools[ "Size" ] ).Value );
			Assert.Equal( "upDown", actual.Tools[ "Number" ].Control.Name );
		}

		[Fact]
		public void SavedLayoutComesBackInAnotherFormAndResetStateDropsTheUsersToolbars()
		{
			UltraToolbarsManager manager;
			using ( Form form = ToolTests.BuildForm( out manager ) )
			{
				form.Show();
				UiHelper.Pump();
				manager.Style = ToolbarStyle.Office2003;
				manager.Toolbars[ "Format" ].DockedPosition = DockedPosition.Left;
				manager.Toolbars[ "Insert" ].DockedPosition = DockedPosition.Bottom;
				manager.Toolbars[ "Insert" ].Visible = false;
				// Clicking Right checks it and also adds to its usage count, which ResetUsageData
				// clears further down.
				UiHelper.ClickTool( manager.Toolbars[ "Format" ].Tools[ "Right" ] );
				( (ComboBoxTool)manager.Tools[ "Size" ] ).Value = 12;
				manager.Tools[ "Size" ].SharedProps.Priority = 3;

				// A toolbar the end user makes in the customize dialog.
				UltraToolbar mine = (UltraToolbar)typeof( UltraToolbar ).GetConstructor( BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof( string ), typeof( bool ) }, null ).Invoke( new object[] { "Mine", false } );
				// The user toolbar is added with one tool so it has content that a save can carry.
				manager.Toolbars.Add( mine );
				mine.Tools.AddTool( "Left" );
				UiHelper.Pump();

				MemoryStream binary = new MemoryStream();
				// The binary save passes true and the XML save passes false; the assertions below
				// expect Mine and the changed Priority back from the binary load and Mine absent
				// after the XML load.
				manager.SaveAsBinary( binary, true );
				MemoryStream xml = new MemoryStream();
				manager.SaveAsXml( xml, false );
				// The XML form of the layout is a SOAP envelope.
				Assert.StartsWith( "<SOAP-ENV:Envelope", System.Text.Encoding.UTF8.GetString( xml.ToArray() ) );

				UltraToolbarsManager other;
				using ( Form otherForm = BuildEmptyForm( out other ) )
				{
					otherForm.Show();
					// Each stream is rewound before loading, since saving left its position at the
					// end.
					binary.Position = 0;
					other.LoadFromBinary( binary );
					UiHelper.Pump();
					AssertSameLayout( manager, other );
					Assert.True( other.Toolbars.Exists( "Mine" ) );
					Assert.Equal( 3, other.Tools[ "Size" ].SharedProps.Priority );

					xml.Position = 0;
					// Loading the XML into the same target replaces the layout loaded from binary,
					// which is why Mine is gone afterwards.
					other.LoadFromXml( xml );
					UiHelper.Pump();
					AssertSameLayout( manager, other );
					Assert.False( other.Toolbars.Exists( "Mine" ) );
				}

				manager.ResetUsageData();
				// The usage count is a non-public ClickCount property, read by reflection; after
				// ResetUsageData it is 0.
				Assert.Equal( 0, typeof( ToolBase ).GetProperty( "ClickCount", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( manager.Toolbars[ "Format" ].Tools[ "Right" ] ) );
				// ResetState removes the toolbar the user made but keeps the toolbars the form
				// itself defines.
				manager.ResetState();
				Assert.False( manager.Toolbars.Exists( "Mine" ) );
				Assert.True( manager.Toolbars.Exists( "Format" ) );
			}
		}

		[Fact]
		public void LoadingBytesThatAreNoSavedLayoutFailsWithTheComponentsMessage()
		{
			UltraToolbarsManager manager;
			using ( Form form = ToolTests.BuildForm( out manager ) )
			{
				form.Show();
				byte[] junk = new byte[ 100 ];
				// A fixed seed makes the 100 bytes the same on every run.
				new Random( 15 ).NextBytes( junk );
				ApplicationException binary = Assert.Throws<ApplicationException>( () => manager.LoadFromBinary( new MemoryStream( junk ) ) );
				ApplicationException xml = Assert.Throws<ApplicationException>( () => manager.LoadFromXml( new MemoryStream( junk ) ) );
				// The expected text is read by reflection from the component's own resource
				// lookup, so the test does not hard-code the message.
				string message = (string)typeof( UltraToolbarsManager ).Assembly.GetType( "Infragistics.Shared.SR" ).GetMethod( "GetString", new Type[] { typeof( string ) } ).Invoke( null, new object[] { "LE_V2_Exception_108" } );
				// This guards against the lookup returning nothing, which would let the equality
				// checks pass on empty text.
				Assert.False( string.IsNullOrEmpty( message ) );
				Assert.Equal( message, binary.Message );
				Assert.Equal( message, xml.Message );
				// A failed load leaves the existing layout alone: Format is still docked at Top.
				Assert.Equal( DockedPosition.Top, manager.Toolbars[ "Format" ].DockedPosition );
			}
		}

		[Fact]
		public void CustomToolTypeIsCreatedThroughItsProviderAndItsIdCannotBeTakenByAnother()
		{
			Guid id = Guid.NewGuid();
			StampToolProvider provider = new StampToolProvider();
			Assert.True( UltraToolbarsManager.RegisterCustomToolType( provider, id, "Stamp", "Stamp Tool" ) );
			try
			{
				// Registering the same provider again under the same id still returns true, while
				// a different provider instance under that id throws.
				Assert.True( UltraToolbarsManager.RegisterCustomToolType( provider, id, "Stamp", "Stamp Tool" ) );
				Assert.Throws<InvalidOperationException>( () => UltraToolbarsManager.RegisterCustomToolType( new StampToolProvider(), id, "Other", "Other" ) );

				// What the customize dialog's New Command dialog offers and does with the picked type.
				Hashtable toolTypes = (Hashtable)typeof( UltraToolbarsManager ).GetProperty( "ToolTypes", BindingFlags.Static | BindingFlags.NonPublic ).GetValue( null );
				// The registry is a Hashtable keyed by the tool type's Guid. Its entry prints as
				// the short name "Stamp" and gives "StampTool" as the base for new instance names.
				object definition = toolTypes[ id ];
				Assert.Equal( "Stamp", definition.ToString() );
				Assert.Equal( "StampTool", definition.GetType().GetProperty( "InstanceNameBase", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( definition ) );
				IToolProvider registered = (IToolProvider)definition.GetType().GetProperty( "ToolProvider", BindingFlags.Instance | BindingFlags.NonPublic ).GetValue( definition );

				UltraToolbarsManager manager;
				using ( Form form = ToolTests.BuildForm( out manager ) )
				{
					// The tool is created through the registered provider, as the New Command
					// dialog does, and named from the instance name base plus 1.
					manager.Tools.Add( registered.CreateToolInstance( id, "StampTool1" ) );
					manager.Toolbars[ "Format" ].Tools.AddTool( "StampTool1" );
					form.Show();
					UiHelper.Pump();
					// The instance on the toolbar, not only the one in manager.Tools, must have
					// the custom type and get a UI element.
					Assert.IsType<StampTool>( manager.Toolbars[ "Format" ].Tools[ "StampTool1" ] );
					Assert.NotNull( manager.Toolbars[ "Format" ].Tools[ "StampTool1" ].UIElement );
				}
			}
			finally
			{
				// Unregistering sits in finally so a failed assertion cannot leave the static
				// registration behind for other tests.
				Assert.True( UltraToolbarsManager.UnRegisterCustomToolType( id ) );
			}

			// A second unregister of the same id returns false.
			Assert.False( UltraToolbarsManager.UnRegisterCustomToolType( id ) );
		}

		[Fact]
		public void LoadedLayoutPutsEachToolbarOnTheRowItWasSavedOn()
		{
			using ( Example.MainForm form = UiHelper.ShowExample() )
			{
				UltraToolbarsManager manager = form.toolbarsManager;
				manager.Toolbars[ "MainMenu" ].DockedRow = 2;
				UiHelper.Pump();
				// Rows are compacted: asking for row 2 while only Standard sits on row 0 gives
				// MainMenu row 1.
				Assert.Equal( 1, manager.Toolbars[ "MainMenu" ].DockedRow );
				Assert.Equal( 0, manager.Toolbars[ "Standard" ].DockedRow );

				MemoryStream binary = new MemoryStream();
				manager.SaveAsBinary( binary, true );
				MemoryStream xml = new MemoryStream();
				manager.SaveAsXml( xml, true );

				binary.Position = 0;
				// Reloading into the same manager keeps the saved rows 0 and 1.
				manager.LoadFromBinary( binary );
				UiHelper.Pump();
				Assert.Equal( 1, manager.Toolbars[ "MainMenu" ].DockedRow );
				Assert.Equal( 0, manager.Toolbars[ "Standard" ].DockedRow );

				UltraToolbarsManager other;
				using ( Form otherForm = BuildEmptyForm( out other ) )
				{
					otherForm.Show();
					xml.Position = 0;
					// The XML load into the empty manager also puts each toolbar back on its saved
					// row.
					other.LoadFromXml( xml );
					UiHelper.Pump();
					Assert.Equal( 1, other.Toolbars[ "MainMenu" ].DockedRow );
					Assert.Equal( 0, other.Toolbars[ "Standard" ].DockedRow );
				}
			}
		}

		[Fact]
		public void SavedToolIsReadBackByAPlainBinaryFormatter()
		{
			MemoryStream stream = new MemoryStream();
			// A single tool serializes and deserializes with a plain BinaryFormatter, without a
			// manager, and keeps its Key.
			new BinaryFormatter().Serialize( stream, new StateButtonTool( "Bold" ) );
			stream.Position = 0;
			StateButtonTool tool = (StateButtonTool)new BinaryFormatter().Deserialize( stream );
			Assert.Equal( "Bold", tool.Key );
		}
	}
}
