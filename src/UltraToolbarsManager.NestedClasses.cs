/*
 * Holds the manager's nested helpers and its explicit interface members. Localized menu captions
 * come from a resource lookup, a comparer orders tools by key, and EditorOwner answers an embedded
 * editor's queries for each tool by reading the tool or its TextBoxTool or ComboBoxTool.
 * MouseHookManager installs a thread-local mouse hook and passes every hooked message, as a
 * MouseHookEventArgs, through the static RaiseMouseHookEvent, where a handler can ask for the
 * message to be swallowed. Two NativeWindow subclassers intercept MDI client and MDI parent
 * messages while active. BeginInit and EndInit wire up dock areas, designer services and form
 * events in a fixed order, and PreFilterMessage turns key presses into tool shortcuts, menu
 * activation and navigation.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;
using System.Runtime.InteropServices;

using Infragistics.Shared;
using Infragistics.Win;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class UltraToolbarsManager : UltraComponentControlManagerBase,
										IUltraLicensedComponent,
										System.ComponentModel.ISupportInitialize,
										IToolsCollectionOwner,
										IExtenderProvider,
										IMessageFilter,
										IImageListProvider
	{
		#region Literals

		/// <summary>
		/// Each literal looks up its resource string again on every access; nothing is cached.
		/// </summary>
		internal string AddRemoveButtonsLiteral
		{
			get { return Infragistics.Shared.SR.GetString("AddRemoveButtons"); }
		}

		internal string ResetToolbarLiteral
		{
			get { return Infragistics.Shared.SR.GetString("ResetToolbar"); }
		}

		internal string CustomizeLiteral
		{
			get { return Infragistics.Shared.SR.GetString("Customize"); }
		}

		internal string LockToolbarsLiteral
		{
			get { return Infragistics.Shared.SR.GetString("LockToolbars"); }
		}

		#endregion Literals

		#region ToolComparer class

		/// <summary>
		/// Sorts tools by their lowercased key and, for equal keys, by the underlying tool type's
		/// Index. For example, two tools both keyed "save" with type indexes 2 and 5 compare as -1;
		/// a null type id sorts before a non-null one.
		/// </summary>
		private class ToolListComparer : IComparer
		{
			#region IComparer Members

			int IComparer.Compare(object x, object y)
			{
				ToolBase tool1 = x as ToolBase;
				ToolBase tool2 = y as ToolBase;

				// AS 11/16/05
				// The IKeyedSubObjectEx interface provides for a faster comparison.
				//
				if (object.ReferenceEquals(((IKeyedSubObjectEx)tool1).KeyLowercaseInterned, ((IKeyedSubObjectEx)tool2).KeyLowercaseInterned))
				{
					// if the keys are the same then we need to sort by the PredefinedToolID
					ToolTypeID id1 = tool1.UnderlyingToolTypeID;
					// Equal keys are detected by reference, so this branch is only taken when both
					// tools return the same string instance.
					ToolTypeID id2 = tool2.UnderlyingToolTypeID;

					if (id1 == id2)
						return 0;
					
					if (id1 == null)
						return id2 == null ? 0 : -1;
					if (id2 == null)
						return 1;

					if (id1.Index < id2.Index)
						return -1;

					if (id1.Index > id2.Index)
						return 1;

					return 0;
				}

				// For different keys the comparison is case-sensitive (ignoreCase is false) and
				// uses the current culture, so the order can change with the thread's culture.
				return string.Compare(
					((IKeyedSubObjectEx)tool1).KeyLowercaseInterned, 
					((IKeyedSubObjectEx)tool2).KeyLowercaseInterned, 
					false, 
					System.Globalization.CultureInfo.CurrentCulture);
			}

			#endregion
		}

		#endregion ToolComparer class

		#region ContextMenuUltraData Class

		/// <summary>
		/// Pairs a lookup key with a ContextMenu; the key may be reassigned later, but the menu is
		/// fixed at construction.
		/// </summary>
		private class ContextMenuUltraData
		{
			#region Private Vars

			private string key;
			private ContextMenu menu;

			#endregion Private Vars

			#region Constructor

			internal ContextMenuUltraData( string key, ContextMenu menu )
			{
				this.key = key;
				this.menu = menu;
			}

			#endregion Constructor

			#region Properties

			internal string Key
			{
				get{ return this.key; }
				set{ this.key = value;}
			}
			
			internal ContextMenu Menu
			{
				get{ return this.menu; }
			}

			#endregion Properties
		}
		#endregion ContextMenuUltraData Class

		#region EditorOwner class

		/// <summary>
		/// Bridges embeddable editors to tools: every override expects ownerContext to be a
		/// ToolBase and, when it is not, returns null, a fixed value or the base implementation's
		/// answer.
		/// </summary>
		private class EditorOwner : EmbeddableEditorOwnerBase
		{
			/// <summary>
			/// Set once by the constructor; most overrides dereference it without a null check.
			/// </summary>
			private UltraToolbarsManager toolbarsManager = null;

			internal EditorOwner(UltraToolbarsManager toolbarsManager)
			{
				this.toolbarsManager = toolbarsManager;
			}

			public override bool DesignMode
			{
				get{ return toolbarsManager.DesignMode; }
			}

			/// <summary>
			/// A tool draws as active only while it is the manager's ActiveTool; every other tool
			/// gets False rather than the default.
			/// </summary>
			public override DefaultableBoolean DrawAsActive(object ownerContext)
			{
				ToolBase toolBase = ownerContext as ToolBase;

				if (null != toolBase)
				{
					return toolBase == this.toolbarsManager.ActiveTool
						? DefaultableBoolean.True
						: DefaultableBoolean.False;
				}
				else
					return base.DrawAsActive( ownerContext );
			}

			public override bool GetAutoEdit(object ownerContext)
			{
				// We should not be autoediting when we're customizing.
				//
				if (this.toolbarsManager.Customizing)
					return false;

				// Customizing has already been ruled out above, so a ComboBoxTool's AutoComplete
				// only matters outside customize mode.
				ToolBase tool = ownerContext as ToolBase;

				// We should support the ComboBoxTool's typeahead property.
				//
				if (tool != null)
				{
					if (tool.UnderlyingTool is ComboBoxTool)
						return ((ComboBoxTool)tool.UnderlyingTool).AutoComplete;
				}

				return base.GetAutoEdit(ownerContext);
			}

			/// <summary>
			/// Casing comes only from a TextBoxTool behind the tool; any other context uses the
			/// base value.
			/// </summary>
			public override CharacterCasing GetCharacterCasing(object ownerContext)
			{
				TextBoxTool tool = null;

				if ( ownerContext is ToolBase )
					tool = ((ToolBase)ownerContext).UnderlyingTool as TextBoxTool;

				if ( tool != null )
					return tool.CharacterCasing;

				return base.GetCharacterCasing( ownerContext );
			}


			/// <summary>
			/// A toolbar tool is located through its owning toolbar's ToolbarUIElement, a menu tool
			/// through its own PopupMenuItemUIElement; a tool with neither owner, or whose element
			/// isn't found, yields no control.
			/// </summary>
			public override Control GetControl(object ownerContext)
			{
				ToolBase tool = ownerContext as ToolBase;

				if (null != tool)
				{
					UIElement element = null;

					if (tool.OwnerIsToolbar)
						element = this.toolbarsManager.GetUIElement(typeof(ToolbarUIElement), tool.OwningToolbar);
					else if ( tool.OwnerIsMenu )
					{
						element = this.toolbarsManager.GetUIElement(typeof(PopupMenuItemUIElement), tool);
					}
					else
						return null;

					if (null != element)
						return element.Control;
				}

				return null;
			}

			public override Type GetDataType(object ownerContext)
			{
				ToolBase tool = ownerContext as ToolBase;

				if (null != tool)
					return tool.EditType;

				return base.GetDataType(ownerContext);
			}

			/// <summary>
			/// The style depends only on the manager's Style and ignores ownerContext: Office2000
			/// maps to Office2000, Office2003 to OfficeXP, anything else to Standard.
			/// </summary>
			public override EmbeddableElementDisplayStyle GetDisplayStyle(object ownerContext)
			{
				switch (this.toolbarsManager.Style)
				{
					case ToolbarStyle.Office2000:
						return EmbeddableElementDisplayStyle.Office2000;

					case ToolbarStyle.Office2003:
						return EmbeddableElementDisplayStyle.OfficeXP;

					default:
						return EmbeddableElementDisplayStyle.Standard;
				}
			}

			/// <summary>
			/// Non-tool contexts get null here rather than a base editor.
			/// </summary>
			public override EmbeddableEditorBase GetEditor(object ownerContext)
			{
				ToolBase tool = ownerContext as ToolBase;

				if (null != tool)
					return tool.Editor;

				return null;
			}

			/// <summary>
			/// Editor state is kept on the TextBoxTool and written back by SetEditorContext, so it
			/// persists with that tool between edits; other tools have none.
			/// </summary>
			public override object GetEditorContext(object ownerContext)
			{
				TextBoxTool tool = null;

				if ( ownerContext is ToolBase )
					tool = ((ToolBase)ownerContext).UnderlyingTool as TextBoxTool;

				if ( tool != null )
					return tool.EditorContext;

				return null;
			}

			/// <summary>
			/// The values assigned first are overwritten by the base call, so the result is
			/// whatever the base implementation supplies.
			/// </summary>
			public override void GetFormatInfo(object ownerContext, out string format, out IFormatProvider provider)
			{
				format = string.Empty;
				provider = null;
				base.GetFormatInfo (ownerContext, out format, out provider);
			}

			public override ImageList GetImageList(object ownerContext)
			{
				// AS 4/20/06 AppStyling
				// We need to differentiate between designtime images and runtime images.
				ToolBase tool = ownerContext as ToolBase;

				// A tool that has an underlying tool takes its image list from that underlying
				// tool's manager, which is not necessarily this one.
				if (tool == null || tool.UnderlyingTool == null)
					return this.toolbarsManager.ImageListToolbarResolved;

				return tool.UnderlyingTool.ToolbarsManager.ImageListToolbarResolved;
			}

			public override Color GetImageTransparentColor(object ownerContext)
			{
				if (this.toolbarsManager != null)
					return this.toolbarsManager.ImageTransparentColor;

				return base.GetImageTransparentColor (ownerContext);
			}

			/// <summary>
			/// Reports a limit only when the TextBoxTool's MaxLength is positive: MaxLength 0 sets
			/// maxLength to 0 and returns false. Non-text-box contexts defer to the base.
			/// </summary>
			public override bool GetMaxLength(object ownerContext, out int maxLength)
			{
				TextBoxTool tool = null;

				if ( ownerContext is ToolBase )
					tool = ((ToolBase)ownerContext).UnderlyingTool as TextBoxTool;

				if ( tool != null )
				{
					maxLength = tool.MaxLength;
					return maxLength > 0;
				}
				return base.GetMaxLength (ownerContext, out maxLength );
			}

			/// <summary>
			/// Only the first character of the PasswordChar string is used, so "*#" masks with '*';
			/// a null or empty string, or a tool that is not a text box, falls through to the base.
			/// </summary>
			public override bool GetPasswordChar(object ownerContext, out char passwordChar)
			{
				TextBoxTool tool = null;

				if ( ownerContext is ToolBase )
					tool = ((ToolBase)ownerContext).UnderlyingTool as TextBoxTool;

				if ( tool != null )
				{
					string passwordStr = tool.PasswordChar;

					if ( passwordStr != null && passwordStr.Length > 0 )
					{
						passwordChar = passwordStr[0];
						return true;
					}
				}

				return base.GetPasswordChar (ownerContext, out passwordChar );
			}

			/// <summary>
			/// Always returns true: toolbar tools get the toolbar image size, any other tool gets
			/// the menu image size, and non-tool contexts get Size.Empty.
			/// </summary>
			public override bool GetSizeOfImages(object ownerContext, out Size sizeOfImages)
			{
				ToolBase tool = ownerContext as ToolBase;

				if (tool != null)
				{
					// Each category is cached in a separate list. Otherwise, the editor
					// may render at the wrong size.
					//
					if (tool.OwnerIsToolbar)
						sizeOfImages = this.toolbarsManager.ImageSizeToolbarResolved;
					else
						sizeOfImages = this.toolbarsManager.ImageSizeMenuResolved;
				}
				else
					sizeOfImages = System.Drawing.Size.Empty;

				return true;
			}

			public override object GetValue(object ownerContext)
			{
				ToolBase tool = ownerContext as ToolBase;

				if ( tool == null)
					return null;

				// When a combo has no edit value, its Text is handed to the editor instead of
				// null.
				object editValue = tool.EditValue;

				// for comboboxes with a null edit value we want to 
				// get the text
				if (null == editValue && null != tool.UnderlyingTool && (tool.UnderlyingTool) is ComboBoxTool )
				{
					ComboBoxTool cb = (ComboBoxTool)tool.UnderlyingTool;

					editValue = cb.Text;
				}

				return editValue;
			}

			public override IValueList GetValueList(object ownerContext)
			{
				ToolBase tool = ownerContext as ToolBase;

				if ( tool != null &&
					( tool.UnderlyingTool) is ComboBoxTool )
					return ((ComboBoxTool)tool.UnderlyingTool).ValueList;

				return base.GetValueList (ownerContext);
			}

			/// <summary>
			/// Customizing disables every editor; otherwise a tool needs both the manager's Enabled
			/// and its own EnabledResolved, and a non-tool context depends only on the manager.
			/// </summary>
			public override bool IsEnabled(object ownerContext)
			{
				if (this.toolbarsManager.Customizing) 
					return false;

				ToolBase tool = ownerContext as ToolBase;

				if (tool != null)
					return this.toolbarsManager.Enabled && tool.EnabledResolved;

				return this.toolbarsManager.Enabled;
			}

			/// <summary>
			/// Hot tracking is off while customizing, limited to that toolbar's tools while a
			/// toolbar has capture, and limited to the edited tool while one is being edited. A
			/// non-tool context passes only when neither capture nor editing is active, because
			/// ReferenceEquals(null, tool) is false.
			/// </summary>
			public override bool IsHotTrackingEnabled(object ownerContext)
			{
				if (this.toolbarsManager.Customizing) 
					return false;

				ToolBase tool = ownerContext as ToolBase;

				// We should not be hottracking an item that is not in the toolbar
				// that has capture.
				//
				if (null != this.toolbarsManager.ToolbarWithCapture)
				{
					if (null == tool || !tool.OwnerIsToolbar || 
						tool.OwningToolbar != this.toolbarsManager.ToolbarWithCapture)
						return false;
				}

				// Extended to support editors which back tools.
				//
				if (null != this.toolbarsManager.ToolBeingEdited &&
					false == ReferenceEquals(tool, this.toolbarsManager.ToolBeingEdited))
					return false;

				return true;
			}

			public override bool IsNullable(object ownerContext)
			{
				ToolBase tool = ownerContext as ToolBase;

				if ( tool != null )
					return tool.IsEditValueNullable;

				return base.IsNullable (ownerContext);
			}

			public override bool IsReadOnly(object ownerContext)
			{
				TextBoxTool tool = null;

				if ( ownerContext is ToolBase )
					tool = ((ToolBase)ownerContext).UnderlyingTool as TextBoxTool;

				// A locked TextBoxTool is reported as read-only; other tools defer to the base.
				if ( tool != null )
					return tool.Locked;

				return base.IsReadOnly (ownerContext);
			}

			/// <summary>
			/// Returns true only for a ComboBoxTool whose DropDownStyle is DropDownList; every
			/// other case defers to the base.
			/// </summary>
			public override bool MustSelectFromList(object ownerContext)
			{
				ToolBase tool = ownerContext as ToolBase;

				if ( tool != null &&
					( tool.UnderlyingTool) is ComboBoxTool )
				{
					ComboBoxTool comboBoxTool = 
						(tool.UnderlyingTool) as ComboBoxTool;;

					if (comboBoxTool != null  && 
						comboBoxTool.DropDownStyle == DropDownStyle.DropDownList)
						return true;
				}

				return base.MustSelectFromList (ownerContext);
			}

			#region ResolveAppearance

			public override bool ResolveAppearance(object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, EmbeddableEditorArea area, bool hotTracking, string customArea)
			{
				ToolBase tool = ownerContext as ToolBase;

				// Only the Text and Value areas of a tool are resolved by the tool itself, with
				// true passed for Value and false for Text; the tool's IsActiveTool and a fixed
				// false go along instead of the hotTracking argument.
				switch ( area )
				{
					case EmbeddableEditorArea.Text:
					case EmbeddableEditorArea.Value:
						if ( tool != null )
						{
							tool.ResolveAppearance( area == EmbeddableEditorArea.Value,
								ref appearance, ref requestedProps,
								tool.IsActiveTool, false );
							return true;
						}
						break;
				}

				return base.ResolveAppearance (ownerContext, ref appearance, ref requestedProps, area, hotTracking, customArea);


			}
			#endregion ResolveAppearance

			/// <summary>
			/// Context set for anything other than a TextBoxTool is discarded, so GetEditorContext
			/// will return null for it.
			/// </summary>
			public override void SetEditorContext(object ownerContext, object editorContext)
			{
				TextBoxTool tool = null;

				if ( ownerContext is ToolBase )
					tool = ((ToolBase)ownerContext).UnderlyingTool as TextBoxTool;

				if ( tool != null )
					tool.EditorContext = editorContext;
			}

			// JM - 4/6/05 - Added ShouldDrawFocus
			public override bool ShouldDrawFocus(object ownerContext)
			{
				// Focus rectangles are never drawn for editors hosted in tools.
				return false;
			}

			public override void OnLeaveEditor(EmbeddableEditorBase editor)
			{
				// Leaving an editor always takes the manager out of edit mode.
				this.toolbarsManager.ForceExitEditMode();
			}
		}
		#endregion EditorOwner class

		#region UltraToolbarsManager-MouseHook classes

		#region MouseHookEventArgs Class

		/// <summary>
		/// Carries one hooked mouse message to the handlers; EatMessage is the only writable member
		/// and asks HookProc to swallow the message.
		/// </summary>
		internal sealed class MouseHookEventArgs : EventArgs
		{
			private int hookCode;
			private int messageId;
			private Point point;
			private IntPtr hwnd;
			private int hitTestCode;
			private bool eatMessage = false;

			public MouseHookEventArgs(int hookCode, int messageId, Point point, IntPtr hwnd, int hitTestCode)
			{
				this.hookCode = hookCode;
				this.messageId = messageId;
				this.point = point;
				this.hwnd = hwnd;
				this.hitTestCode = hitTestCode;
			}

			public int HookCode
			{
				get { return this.hookCode; }
			}

			public int MessageId
			{
				get { return this.messageId; }
			}

			public IntPtr Hwnd
			{
				get { return this.hwnd; }
			}

			public Point Point
			{
				get { return this.point; }
			}

			public int HitTestCode
			{
				get { return this.hitTestCode; }
			}

			public bool EatMessage
			{
				get { return this.eatMessage; }
				set { this.eatMessage = value; }
			}
		}

		#endregion MouseHookEventArgs Class

		#region MouseHookManager Class

		/// <summary>
		/// Owns a mouse hook on the current thread. The delegate is stored in a field so it stays
		/// reachable for as long as native code holds the callback.
		/// </summary>
		private class MouseHookManager
		{
			private NativeWindowMethods.HookProc hookProc;
			private bool hookfailed = false;
			private IntPtr hookHandle = IntPtr.Zero;

			internal MouseHookManager()
			{
				this.hookProc = new NativeWindowMethods.HookProc(HookProc);
			}

			internal void SetHook()
			{
				// Installing is a no-op when a hook is already set, and after one failure it never
				// retries because hookfailed is never cleared.
				if (hookfailed || hookHandle != IntPtr.Zero) return;

				try
				{
					SecurityPermission perm = new SecurityPermission(
						SecurityPermissionFlag.UnmanagedCode);
					perm.Assert();
					// Module handle 0 together with the current thread id scopes the hook to this
					// thread only.
					hookHandle = NativeWindowMethods.SetWindowsHookExApi(NativeWindowMethods.WH_MOUSE,
						hookProc, 0, AppDomain.GetCurrentThreadId());
					CodeAccessPermission.RevertAssert();
				}
				catch
				{
					hookfailed = true;
				}
			}
			
			internal void ReleaseHook()
			{
				// Does nothing if the hook was never installed or failed; clearing the handle lets
				// SetHook install it again later.
				if (hookfailed || hookHandle == IntPtr.Zero) return;

				try
				{
					SecurityPermission perm = new SecurityPermission(
						SecurityPermissionFlag.UnmanagedCode);
					perm.Assert();
					NativeWindowMethods.UnhookWindowsHookExApi(hookHandle);
					hookHandle = IntPtr.Zero;
					CodeAccessPermission.RevertAssert();
				}
				catch {}
			}
			
			/// <summary>
			/// Reads the MOUSEHOOKSTRUCT from lparam and the message id from wparam, then raises
			/// the event. A message is swallowed (returns 1) only when a handler sets EatMessage
			/// and ncode is non-negative; negative codes always go on to CallNextHookEx.
			/// </summary>
			private int HookProc(int ncode, IntPtr wparam, IntPtr lparam)
			{
				NativeWindowMethods.MOUSEHOOKSTRUCT mh = (NativeWindowMethods.MOUSEHOOKSTRUCT) Marshal.PtrToStructure(lparam, typeof(NativeWindowMethods.MOUSEHOOKSTRUCT));
				UltraToolbarsManager.MouseHookEventArgs e = new UltraToolbarsManager.MouseHookEventArgs(ncode, wparam.ToInt32(), mh.pt.Point, mh.hwnd, mh.hitTestCode);

				UltraToolbarsManager.RaiseMouseHookEvent(e);

				if (e.EatMessage && ncode >= 0) return 1;

				return NativeWindowMethods.CallNextHookExApi(hookHandle, ncode, wparam, lparam);
			}
		}

		#endregion MouseHookManager Class

		#endregion UltraToolbarsManager-MouseHook classes

		#region SubClassing classes

		#region MdiClientSubClasser Class

		/// <summary>
		/// Attached to the MDI client window; while active it intervenes in the MDI destroy,
		/// activate and set-menu messages marked below. Deactivate stops the interception, but the
		/// handle stays assigned and messages still reach the default procedure.
		/// </summary>
		[SuppressUnmanagedCodeSecurity()]
		[ComVisible(false)]
		private class MdiClientSubClasser : NativeWindow
		{
			// RDW_INVALIDATE | RDW_INTERNALPAINT | RDW_ERASE | RDW_ALLCHILDREN | RDW_ERASENOW | RDW_FRAME
			private const uint RedrawFlags = 0x0687;

			private UltraToolbarsManager toolbarsManager;
			private bool active;

			internal MdiClientSubClasser(UltraToolbarsManager toolbarsManager, IntPtr handle)
			{
				this.toolbarsManager = toolbarsManager;
				AssignHandle(handle);
				this.active = true;
			}

			internal void Deactivate()
			{
				this.active = false;
			}
			
			protected override void WndProc(ref Message m)
			{
				if (this.active) 
				{ 
					switch (m.Msg) 
					{
						case 0x0221: // WM_MDIDESTROY
						case 0x0222: // WM_MDIACTIVATE
							// ProcessingSysCommand keeps a nested MDI message from re-entering
							// this block, and the work runs only when both the system menu and the
							// dock container exist.
							if (!toolbarsManager.ProcessingSysCommand &&
								null != this.toolbarsManager.systemMenu &&
								null != this.toolbarsManager.dockWithinContainer)
							{
								try
								{
									SecurityPermission perm = new SecurityPermission(
										SecurityPermissionFlag.UnmanagedCode);
									perm.Assert();
									IntPtr parent = NativeWindowMethods.GetParentApi(m.HWnd);

									// Re-activating the child that is already active does nothing
									// special: the assert is reverted and the message falls
									// through to the default handling at the end.
									if (m.Msg == 0x0222  //WM_MDIACTIVATE
										&& null != this.toolbarsManager.ActiveMdiChildForm 
										&& this.toolbarsManager.ActiveMdiChildForm.Handle == m.WParam)
									{
										CodeAccessPermission.RevertAssert();
									}
									else
									{
										// Set before RestoreMenus so reentrant MDI messages skip
										// this block; the finally clause resets it on every path.
										this.toolbarsManager.ProcessingSysCommand = true;

										// Suppress drawing on the parent window
										NativeWindowMethods.SendMessageApi(parent,NativeWindowMethods.WM_SETREDRAW, NativeWindowMethods.FALSE, IntPtr.Zero);
					
										// Menus are restored while the parent's drawing is
										// suppressed, and before the message gets its default
										// handling.
										this.toolbarsManager.RestoreMenus();
										CodeAccessPermission.RevertAssert();

										// Default handling happens here, and the return below
										// skips the call at the end of the method so the message
										// isn't processed twice.
										base.WndProc(ref m);

										//Activate drawing on the parent window
										perm.Assert();
										NativeWindowMethods.SendMessageApi(parent, NativeWindowMethods.WM_SETREDRAW, NativeWindowMethods.TRUE, IntPtr.Zero);
										// Once redrawing is re-enabled, the parent is repainted
										// with RedrawFlags so that everything changed while
										// drawing was off appears at once.
										NativeWindowMethods.RedrawWindowApi(parent, IntPtr.Zero, IntPtr.Zero, RedrawFlags);
										return;
									}
								}
								catch {}
								finally
								{
									this.toolbarsManager.ProcessingSysCommand = false;
								}
							}
							break;

						case 0x0230: // WM_MDISETMENU
							// When the manager supplies its own main menu bar inside a dock
							// container, the menu handle passed in WParam is destroyed before the
							// default handling runs.
							if (m.WParam != IntPtr.Zero &&
								null != this.toolbarsManager.MainMenuBar &&
								null != this.toolbarsManager.dockWithinContainer)
								NativeWindowMethods.DestroyMenuApi(m.WParam);
							break;
					}
				}

				base.WndProc(ref m);
			}
		}

		#endregion MdiClientSubClasser Class

		// AS 3/22/05 Custom Scrollbars
		#region MdiParentSubClasser Class

		[SuppressUnmanagedCodeSecurity()]
		[ComVisible(false)]
		private class MdiParentSubClasser : NativeWindow
		{
			/// <summary>
			/// Attached to the MDI parent window; while setRedrawPending is set on the manager it
			/// answers non-client paint, paint and erase-background messages with a zero result and
			/// skips default painting.
			/// </summary>
			private UltraToolbarsManager toolbarsManager;
			private bool active;

			internal MdiParentSubClasser(UltraToolbarsManager toolbarsManager, IntPtr handle)
			{
				this.toolbarsManager = toolbarsManager;
				AssignHandle(handle);
				this.active = true;
			}

			internal void Deactivate()
			{
				this.active = false;
			}

			protected override void WndProc(ref Message m)
			{
				if (this.active) 
				{ 
					switch (m.Msg) 
					{
						case NativeWindowMethods.WM_NCPAINT:
						case NativeWindowMethods.WM_PAINT:
						case 0x0014: // WM_ERASEBKGND
							if (this.toolbarsManager.setRedrawPending)
							{
								m.Result = IntPtr.Zero;
								return;
							}
							break;
					}
				}

				base.WndProc(ref m);
			}
		}

		#endregion MdiParentSubClasser Class

		#endregion SubClassing classes

		#region NotifyIconOwnerForm class

		/// <summary>
		/// A form tied to a popup tool: it closes the tool's popup when it loses activation and
		/// closes itself once the tool raises AfterToolCloseup.
		/// </summary>
		private class NotifyIconOwnerForm : Form
		{
			private PopupToolBase tool;

			internal NotifyIconOwnerForm(PopupToolBase tool)
			{
				this.tool = tool;
				this.tool.AfterToolCloseup += new ToolDropdownEventHandler(this.OnToolCloseUp);
			}

			private void OnToolCloseUp(object sender, ToolDropdownEventArgs e)
			{
				// Unsubscribing before Close means the tool no longer references this form;
				// removal by a new delegate instance works because delegates compare by target and
				// method.
				this.tool.AfterToolCloseup -= new ToolDropdownEventHandler(this.OnToolCloseUp);
				this.Close();
			}

			protected override void OnDeactivate(EventArgs e)
			{
				this.tool.ClosePopup( );
			}
		}
		#endregion NotifyIconOwnerForm class

		#region IToolsCollectionOwner

		/// <summary>
		/// Any type derived from ToolBase is accepted whichever collection asks; ToolBase itself is
		/// not a subclass of itself and is refused.
		/// </summary>
		bool IToolsCollectionOwner.CanAddType(Type type, ToolsCollectionBase toolsCollection)
		{
			// per the description of this method, we should always allow the 
			// collection to add one of our tool types
			return type.IsSubclassOf( typeof( ToolBase ) );
		}

		#endregion //IToolsCollectionOwner

		#region ISupportInitialize Members

		/// <summary>
		/// Always sets initializing and calls OnBeginInit. In design mode, on the first call only,
		/// the toolbars, tools and option sets already present are marked Inherited, the matching
		/// hasInherited flags are set, and floating toolbars are taken out of their dock area.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
			this.initializing = true;

			if (this.DesignMode && !this.designModeBeginInitCalled)
			{
				this.designModeBeginInitCalled = true;

				// We may not have the toolbar that has been pulled off the 
				// dock area toolbar yet since we defer loading the toolbars.
				if (null != this.toolbars && this.toolbars.Count > 0)
				{
					this.hasInheritedToolbars = true;

					foreach (UltraToolbar toolbar in this.toolbars)
					{
						toolbar.Inherited = true;

						if (toolbar.DockedPosition == DockedPosition.Floating)
							this.RemoveToolbarFromDockArea(toolbar);
					}
				}

				if (null != this.tools && this.tools.Count > 0)
				{
					this.hasInheritedTools = true;

					foreach (ToolBase tool in this.tools)
					{
						tool.Inherited = true;
					}
				}

				if (null != this.optionSets && this.optionSets.Count > 0)
				{
					this.hasInheritedOptionSets = true;

					foreach (OptionSet os in this.optionSets)
					{
						os.Inherited = true;
					}
				}

				// When the DockWithinContainer is set at design-time before this control
				// is added to the container, then we need to remember that in a flag so
				// we can call OnParentChanged in EndInit.
				// 
				if ( null != this.dockWithinContainer )
					this.containerSetOnAncestorForm = true;
			}

			this.OnBeginInit();
		}

		/// <summary>
		/// EndInit runs in order: cached dock areas are moved into place, design-time hooks are
		/// made, initializing is cleared before the sub-objects are hooked up, form or container
		/// events are attached, the designer transaction hook is added once, and visible and
		/// enabled states are synced before OnEndInit.
		/// </summary>
		void ISupportInitialize.EndInit()
		{
			// NullReferenceException at design-time
			// We are hooking everything up after the dock areas are created.
			// We are adding child controls to the dockwithincontainer in the 
			// onparentchanged so we cannot do it in the UltraDockAreaToolbars
			// constructor before the onparentchanged occurs.
			//
			if (null != cachedDockAreas)
			{
				foreach (UltraToolbarsDockArea toolbarsDockArea in this.cachedDockAreas)
				{
					if (toolbarsDockArea.DockedPosition != DockedPosition.Floating)
						this.dockAreas[(int)toolbarsDockArea.DockedPosition] = toolbarsDockArea;
				}

				this.cachedDockAreas = null;
			}

			if (this.DesignMode)
			{
				if (null != this.dockWithinContainer)
				{
					this.HookComponentChangeService();

					RegisterDockWithinContainer();
				}
			}

			// Moved from below since we want to know whether we
			// are in designmode within the desktoptoolbarsvisible
			// property called by the dockareatoolbars.
			this.initializing = false;

			// now call an internal method to hook up listeners 
			// on the manager's sub-objects
			this.HookupAllSubObjects();

			Form form = this.FindForm();

			if (this.DesignMode)
			{
				this.InitializeDockAreaToolbars();

				if (null != this.DesignerHost)
				{
					this.DesignerHost.Activated += new EventHandler(this.OnDesignerHost_Activated);
					this.DesignerHost.Deactivated += new EventHandler(this.OnDesignerHost_Deactivated);
				}
			}
			else
			{
				// AS 3/6/06
				// Adding support to attach ourselves to a UserControl. As a result, we dont
				// necessarily have a form so this code should not assume the presence of one.
				//
				if (this.dockWithinContainer is Form)
				{
					// cache the current parent form
					this.onParentChangedForm = this.dockWithinContainer as Form;

					// AS 12/19/05
					// We hook the form's Load event below
					// and we want the parentchanged to be handled first.
					this.dockWithinContainer.ParentChanged +=new EventHandler(this.OnFormParentChanged);
				}

				// At run time with a form, Load and MdiChildActivate are hooked; if that form is
				// itself an MDI child, the parent's MdiChildActivate, Activated and Deactivate all
				// go to one handler.
				if (null != form)
				{
					//There is no need to this code at designtime
					form.Load += new EventHandler(this.OnFormLoad);
					form.MdiChildActivate += new EventHandler(this.OnFormMdiChildActivated);
            
					if (null != form.MdiParent)
					{
						form.MdiParent.MdiChildActivate += new EventHandler(this.OnMdiParentFormActivationChanged);
						form.MdiParent.Activated += new EventHandler(this.OnMdiParentFormActivationChanged);
						form.MdiParent.Deactivate += new EventHandler(this.OnMdiParentFormActivationChanged);
					}
				}
				else
				{
					// AS 3/6/06
					// Since we can now be attached to a UserControl as well, we want to
					// initialize the manager if we did not have a form.
					//
					Control container = this.FindContainer();

					// Without a form, a UserControl container defers setup to its Load event
					// through OnFormLoad, and any other container initializes the dock area
					// toolbars right away.
					UserControl uc = container as UserControl;
				
					if (null != uc)
					{
						uc.Load += new EventHandler(this.OnFormLoad);
					}
					else
					this.InitializeDockAreaToolbars();
				}
			}

			// The flag makes the TransactionClosed subscription happen once across repeated
			// EndInit calls, and only once a DesignerHost exists.
			if ( ! this.designerHostTransactionCloseHooked )
			{
				IDesignerHost designerHost = this.DesignerHost;
				if ( null != designerHost )
				{
					designerHost.TransactionClosed += new DesignerTransactionCloseEventHandler( this.OnDesignerHostTransactionClose );
					this.designerHostTransactionCloseHooked = true;
				}
			}

			SyncAssociatedObjectsVisibleState();
			SyncAssociatedObjectsEnabledState();

			// Raise OnEndInit so if any tools do any initialization after DesignerHost is
			// set.
			// 
			this.OnEndInit( );
		}
		#endregion

		#region IMessageFilter Members

		/// <summary>
		/// Returning true here stops the message from being dispatched. While customizing nothing
		/// is filtered, and mouse-down messages are passed to ProcessPreMouseDown but never
		/// swallowed here.
		/// </summary>
		bool IMessageFilter.PreFilterMessage(ref Message msg)
		{
			if ( this.Customizing )
				return false;

			switch (msg.Msg)
			{
				case NativeWindowMethods.WM_LBUTTONDOWN:
				case NativeWindowMethods.WM_RBUTTONDOWN:
				case NativeWindowMethods.WM_MBUTTONDOWN:
					ProcessPreMouseDown(ref msg);
					break;
				case NativeWindowMethods.WM_KEYDOWN:
				case NativeWindowMethods.WM_SYSKEYDOWN:
				{
					// Every key-down clears altKeyPending, so an Alt press counts only if its own
					// key-up comes next; previousAltKeyPending lets later cases know an Alt press
					// came just before.
					bool previousAltKeyPending = this.altKeyPending;
					this.altKeyPending = false;

					switch ((int)msg.WParam) 
					{
						case 16:		// Keys.ShiftKey
							return false;

						// Pressing Control while dragging a docked toolbar re-runs the drag move
						// without swallowing the key; the floating case is handled on key-up.
						case 17:		// Keys.ControlKey
							if (null != this.toolbarBeingDragged && this.toolbarBeingDragged.DockedPosition != DockedPosition.Floating)
								this.OnDragToolbarMove();
							break;

							// Keys.Escape
						case 27:
							return this.ProcessEscapeKey();

						case 18:		// Keys.Alt || Keys.Menu
						{
							// On an active form, Alt without Shift or Control closes any open
							// popups; if no popup is open it arms altKeyPending so the key-up can
							// toggle the first menu item.
							if ( ! this.IsFormActive )
								break;

							//  Ignore this if a shortcut modifier is pressed.
							//
							Keys shiftKeyState = Control.ModifierKeys;
							if ((shiftKeyState & ( Keys.Shift | Keys.Control )) != 0)
								break;

							PopupControlBase activePopupControl = this.CurrentPopupControl;
							if (null != activePopupControl)
							{
								this.PopupManager.CloseAllPopups();
							}
							else
							{
								this.altKeyPending = true;
							}
							break;
						}

							//Keys.Tab
						case 9:
							// Keys.Enter
						case 13:
							//Keys.Left
						case 37:
							//Keys.Up
						case 38:
							//Keys.Right
						case 39:
							//Keys.Down
						case 40:
							// Tab, Enter and the arrow keys go to ProcessNavigationKey, whose
							// result decides whether the key is swallowed.
							return this.ProcessNavigationKey((Keys)(int)msg.WParam);

							//Keys.Back
						case 8:
							// Keys.D0 - Keys.D9
						case 48: case 49: case 50: case 51: case 52:
						case 53: case 54: case 55: case 56: case 57:
							// Keys.F1 - Keys.F12
						case 112: case 113: case 114: case 115: case 116: case 117:
						case 118: case 119: case 120: case 121: case 122: case 123:
						{
							if (this.IsFormActive)
							{
								Keys modifierKeys = Control.ModifierKeys;

								// Shortcuts for Back, digits and F1-F12 are looked up in the
								// manager's tools, then the merged tools, then the system menu;
								// Ctrl+F5, for example, searches for key 116 with Control.
								ToolBase tool = this.Tools.GetToolWithShortcut((int)msg.WParam, modifierKeys);

								if (null == tool && null != this.mergedTools)
									tool = this.mergedTools.GetToolWithShortcut((int)msg.WParam, modifierKeys);

								if (null == tool)
								{
									SystemMenuTool systemMenu = this.SystemMenu;
									if (null != systemMenu)
										tool = systemMenu.Tools.GetToolWithShortcut((int)msg.WParam, modifierKeys);
								}

								if (null != tool)
								{
									tool.OnShortcutKeyPressed();
									return true;
								}

								// Keep track of whether this is a shift-f10
								// keypress for context menu handling.
								if (modifierKeys == Keys.Shift && (int)msg.WParam == (int)Keys.F10)
									this.contextMenuShiftF10KeyPending = true;

								// Pressing the F10 key alone toggles the active status of
								// the first top level menu item.
								if (!previousAltKeyPending && 
									modifierKeys == Keys.None && 
									(int)msg.WParam == (int)Keys.F10)
									return this.ToggleFirstMenuItemFocus();
							}
							return false;
						}
                        
						default:
						{
							if (this.IsFormActive)
							{
								// Mnemonics are tried only while a toolbar has capture; after a
								// pending Alt press the key is passed on without any shortcut
								// lookup.
								if ( this.ToolbarWithCapture != null && 
									this.ProcessMnemonic((char)(int)msg.WParam) )
								{
									return true;
								}

								if (previousAltKeyPending)
									return false;

								Keys shiftKeyState = Control.ModifierKeys;

								ToolBase tool = null;

								// Here the system menu is searched first, then the manager's
								// tools, then the merged tools, which is the reverse of the order
								// used for the F-key group above.
								SystemMenuTool systemMenu = this.SystemMenu;
								if (null != systemMenu)
									tool = systemMenu.Tools.GetToolWithShortcut((int)msg.WParam, shiftKeyState);

								if (null == tool)
									tool = this.Tools.GetToolWithShortcut((int)msg.WParam, shiftKeyState);

								if (null == tool && this.mergedTools != null)
									tool = mergedTools.GetToolWithShortcut((int)msg.WParam, shiftKeyState);

								if (null != tool)
								{
									tool.OnShortcutKeyPressed();
									return true;
								}

								// Keep track of whether this is a shift-f10
								// keypress for context menu handling.
								if (shiftKeyState == Keys.Shift && (int)msg.WParam == (int)Keys.F10)
									this.contextMenuShiftF10KeyPending = true;
							}
							break;
						}
					}

					break;
				}

				case NativeWindowMethods.WM_KEYUP:
				case NativeWindowMethods.WM_SYSKEYUP:
				{
					// The key-up of a Shift+F10 recorded on key-down is swallowed once and the
					// flag is cleared.
					if (this.contextMenuShiftF10KeyPending && (int)msg.WParam == (int)Keys.F10 )
					{
						contextMenuShiftF10KeyPending = false;
						return true;
					}

					if (this.altKeyPending)
					{
						this.altKeyPending = false;

						// Alt released with no other key in between toggles the first menu item;
						// any key-up clears the pending Alt state.
						if ((int)msg.WParam == (int)Keys.Menu)
							return this.ToggleFirstMenuItemFocus();
					}

					// if we are dragging a floating toolbar then we need to 
					// dirty the positions which the control key will toggle
					if ((int)msg.WParam == (int)Keys.ControlKey &&
						null != this.toolbarBeingDragged && 
						this.toolbarBeingDragged.DockedPosition == DockedPosition.Floating)
						this.OnDragToolbarMove();
				}
					break;
			}			


			// Any message not handled above is passed on for normal dispatch.
			return false;
		}
		#endregion
    }
}
