// Stand-in for the outside base library: the owner that feeds an embeddable editor its value and settings. Written from src/'s calls only.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// Supplies an embeddable editor with the value and settings of each owner context (e.g. a tool) it edits or draws.
	/// </summary>
	public abstract class EmbeddableEditorOwnerBase
	{
		private EmbeddableEditorBase editorInEditMode;

		/// <summary>
		/// Whether the owner is in design mode; editors do not enter edit mode then.
		/// </summary>
		public virtual bool DesignMode
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the element is drawn as active.
		/// </summary>
		public virtual DefaultableBoolean DrawAsActive(object ownerContext)
		{
			return DefaultableBoolean.Default;
		}

		/// <summary>
		/// Whether typed text is completed from the value list.
		/// </summary>
		public virtual bool GetAutoEdit(object ownerContext)
		{
			return false;
		}

		/// <summary>
		/// Casing applied to typed text.
		/// </summary>
		public virtual CharacterCasing GetCharacterCasing(object ownerContext)
		{
			return CharacterCasing.Normal;
		}

		/// <summary>
		/// The control that hosts the context's element; null means the element's own control.
		/// </summary>
		public virtual Control GetControl(object ownerContext)
		{
			return null;
		}

		/// <summary>
		/// Type the edited text is converted to.
		/// </summary>
		public virtual Type GetDataType(object ownerContext)
		{
			return typeof(string);
		}

		/// <summary>
		/// Look of the element.
		/// </summary>
		public virtual EmbeddableElementDisplayStyle GetDisplayStyle(object ownerContext)
		{
			return EmbeddableElementDisplayStyle.Standard;
		}

		/// <summary>
		/// The editor used for the context.
		/// </summary>
		public abstract EmbeddableEditorBase GetEditor(object ownerContext);

		/// <summary>
		/// State the editor keeps per context between edit sessions.
		/// </summary>
		public virtual object GetEditorContext(object ownerContext)
		{
			return null;
		}

		/// <summary>
		/// Stores the editor's state for the context.
		/// </summary>
		public virtual void SetEditorContext(object ownerContext, object editorContext)
		{
		}

		/// <summary>
		/// Format string and provider used to show the value.
		/// </summary>
		public virtual void GetFormatInfo(object ownerContext, out string format, out IFormatProvider provider)
		{
			format = null;
			provider = null;
		}

		/// <summary>
		/// Image list of the context.
		/// </summary>
		public virtual ImageList GetImageList(object ownerContext)
		{
			return null;
		}

		/// <summary>
		/// Colour treated as transparent in images.
		/// </summary>
		public virtual Color GetImageTransparentColor(object ownerContext)
		{
			return Color.Transparent;
		}

		/// <summary>
		/// Maximum text length; returns false when there is none.
		/// </summary>
		public virtual bool GetMaxLength(object ownerContext, out int maxLength)
		{
			maxLength = 0;
			return false;
		}

		/// <summary>
		/// Password character; returns false when there is none.
		/// </summary>
		public virtual bool GetPasswordChar(object ownerContext, out char passwordChar)
		{
			passwordChar = '\0';
			return false;
		}

		/// <summary>
		/// Size of images; returns false when not specified.
		/// </summary>
		public virtual bool GetSizeOfImages(object ownerContext, out Size sizeOfImages)
		{
			sizeOfImages = Size.Empty;
			return false;
		}

		/// <summary>
		/// The value of the context.
		/// </summary>
		public abstract object GetValue(object ownerContext);

		/// <summary>
		/// The list a combo editor drops down.
		/// </summary>
		public virtual IValueList GetValueList(object ownerContext)
		{
			return null;
		}

		/// <summary>
		/// Whether the element can be edited.
		/// </summary>
		public virtual bool IsEnabled(object ownerContext)
		{
			return true;
		}

		/// <summary>
		/// Whether the element highlights under the mouse.
		/// </summary>
		public virtual bool IsHotTrackingEnabled(object ownerContext)
		{
			return true;
		}

		/// <summary>
		/// Whether an empty text means a null value.
		/// </summary>
		public virtual bool IsNullable(object ownerContext)
		{
			return true;
		}

		/// <summary>
		/// Whether the text is read-only.
		/// </summary>
		public virtual bool IsReadOnly(object ownerContext)
		{
			return false;
		}

		/// <summary>
		/// Whether the value must be one of the value list's items.
		/// </summary>
		public virtual bool MustSelectFromList(object ownerContext)
		{
			return false;
		}

		/// <summary>
		/// Fills the requested appearance properties; returns whether the owner resolved them.
		/// </summary>
		public virtual bool ResolveAppearance(object ownerContext, ref AppearanceData appearance, ref AppearancePropFlags requestedProps, EmbeddableEditorArea area, bool hotTracking, string customArea)
		{
			return false;
		}

		/// <summary>
		/// Whether a focus rectangle is drawn.
		/// </summary>
		public virtual bool ShouldDrawFocus(object ownerContext)
		{
			return true;
		}

		/// <summary>
		/// Called when the editor's edit control loses focus.
		/// </summary>
		public virtual void OnLeaveEditor(EmbeddableEditorBase editor)
		{
		}

		/// <summary>
		/// Sends a key down to the editor in edit mode for this owner.
		/// </summary>
		public void RaiseKeyDown(KeyEventArgs e)
		{
			if (this.editorInEditMode != null)
				this.editorInEditMode.OnOwnerKeyDown(e);
		}

		/// <summary>
		/// Sends a key press to the editor in edit mode for this owner.
		/// </summary>
		public void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (this.editorInEditMode != null)
				this.editorInEditMode.OnOwnerKeyPress(e);
		}

		/// <summary>
		/// Sends a key up to the editor in edit mode for this owner.
		/// </summary>
		public void RaiseKeyUp(KeyEventArgs e)
		{
			if (this.editorInEditMode != null)
				this.editorInEditMode.OnOwnerKeyUp(e);
		}

		internal EmbeddableEditorBase EditorInEditMode
		{
			get { return this.editorInEditMode; }
			set { this.editorInEditMode = value; }
		}
	}
}
