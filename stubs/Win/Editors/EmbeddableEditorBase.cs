// Stand-in for the outside base library: the editor that draws an owner's value in elements and edits it in place. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// An editor shared by many elements: it draws their values and edits one of them at a time with a control laid over the element.
	/// </summary>
	public abstract class EmbeddableEditorBase : IDisposable
	{
		private EmbeddableUIElementBase elementBeingEdited;
		private bool isInEditMode;
		private Control editControl;
		private object originalValue;
		private bool initializing;
		private bool leaving;
		private bool escapeDown;
		private Font editFont;
		private string lastText;

		/// <summary>
		/// Raised before edit mode starts; ElementBeingEdited is already set. Cancel to stay out of edit mode.
		/// </summary>
		public event CancelEventHandler BeforeEnterEditMode;

		/// <summary>
		/// Raised after edit mode started.
		/// </summary>
		public event EventHandler AfterEnterEditMode;

		/// <summary>
		/// Raised after edit mode ended.
		/// </summary>
		public event EventHandler AfterExitEditMode;

		/// <summary>
		/// Raised when a key goes down in the editor.
		/// </summary>
		public event KeyEventHandler KeyDown;

		/// <summary>
		/// Raised when a character is typed in the editor.
		/// </summary>
		public event KeyPressEventHandler KeyPress;

		/// <summary>
		/// Raised when a key goes up in the editor.
		/// </summary>
		public event KeyEventHandler KeyUp;

		/// <summary>
		/// Raised when the edited value changes.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>
		/// Raised before the list drops down. Cancel to keep it closed.
		/// </summary>
		public event CancelEventHandler BeforeDropDown;

		/// <summary>
		/// Raised after the list dropped down.
		/// </summary>
		public event EventHandler AfterDropDown;

		/// <summary>
		/// Raised after the list closed.
		/// </summary>
		public event EventHandler AfterCloseUp;

		/// <summary>
		/// Raised when the selected list item changes.
		/// </summary>
		public event EventHandler SelectionChanged;

		#region Properties

		/// <summary>
		/// Whether the editor is editing an element.
		/// </summary>
		public bool IsInEditMode
		{
			get { return this.isInEditMode; }
		}

		/// <summary>
		/// The element being edited (set from BeforeEnterEditMode until after AfterExitEditMode).
		/// </summary>
		public EmbeddableUIElementBase ElementBeingEdited
		{
			get { return this.elementBeingEdited; }
		}

		/// <summary>
		/// Whether the edit control can take the focus.
		/// </summary>
		public bool CanFocus
		{
			get { return this.isInEditMode && this.editControl.CanFocus; }
		}

		/// <summary>
		/// Whether the edit control has the focus.
		/// </summary>
		public bool Focused
		{
			get { return this.isInEditMode && this.editControl.ContainsFocus; }
		}

		/// <summary>
		/// Whether the editor has a drop-down list.
		/// </summary>
		public virtual bool SupportsDropDown
		{
			get { return false; }
		}

		/// <summary>
		/// Whether the list is dropped down.
		/// </summary>
		public virtual bool IsDroppedDown
		{
			get { return false; }
		}

		/// <summary>
		/// The text being edited.
		/// </summary>
		public string CurrentEditText
		{
			get { return this.isInEditMode ? this.editControl.Text : string.Empty; }
		}

		/// <summary>
		/// The edited text converted to the owner's data type (null when not in edit mode).
		/// </summary>
		public object Value
		{
			get
			{
				if (!this.isInEditMode)
					return null;

				object value;
				return this.TryConvertText(this.editControl.Text, out value) ? value : this.originalValue;
			}
		}

		/// <summary>
		/// Start of the selected text.
		/// </summary>
		public abstract int SelectionStart { get; set; }

		/// <summary>
		/// Length of the selected text.
		/// </summary>
		public abstract int SelectionLength { get; set; }

		/// <summary>
		/// The selected text; setting it replaces the selection.
		/// </summary>
		public abstract string SelectedText { get; set; }

		/// <summary>
		/// The control laid over the element in edit mode (null before the first edit).
		/// </summary>
		protected Control EditControl
		{
			get { return this.editControl; }
		}

		/// <summary>
		/// The owner of the element being edited.
		/// </summary>
		protected EmbeddableEditorOwnerBase EditOwner
		{
			get { return this.elementBeingEdited == null ? null : this.elementBeingEdited.Owner; }
		}

		/// <summary>
		/// The owner context of the element being edited.
		/// </summary>
		protected object EditOwnerContext
		{
			get { return this.elementBeingEdited == null ? null : this.elementBeingEdited.OwnerContext; }
		}

		/// <summary>
		/// True while the editor itself changes the edit control (no ValueChanged/SelectionChanged then).
		/// </summary>
		protected bool Initializing
		{
			get { return this.initializing; }
			set { this.initializing = value; }
		}

		#endregion Properties

		#region Public methods

		/// <summary>
		/// Returns the element that shows an owner context's value with this editor: the previous one when it fits, else a new one.
		/// </summary>
		public virtual EmbeddableUIElementBase GetEmbeddableElement(UIElement parent, EmbeddableEditorOwnerBase owner, object ownerContext, EmbeddableUIElementBase previousElement)
		{
			EmbeddableUIElementBase element = previousElement;

			if (element == null || element.Editor != this || element.Parent != parent)
				element = new EmbeddableUIElementBase(parent, owner, this, ownerContext);
			else
				element.Initialize(owner, ownerContext);

			return element;
		}

		/// <summary>
		/// Whether the editor handles the key itself rather than letting the owner use it.
		/// </summary>
		public virtual bool IsInputKey(Keys keyData)
		{
			if (!this.isInEditMode)
				return false;

			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
					return this.SelectionStart > 0 || this.SelectionLength > 0;
				case Keys.Right:
					return this.SelectionStart + this.SelectionLength < this.editControl.Text.Length || this.SelectionLength > 0;
				case Keys.Home:
				case Keys.End:
				case Keys.Delete:
				case Keys.Back:
					return true;
			}

			return false;
		}

		/// <summary>
		/// Starts editing the element: lays the edit control over it and focuses it.
		/// </summary>
		public void EnterEditMode(EmbeddableUIElementBase element)
		{
			if (element == null || element.Owner == null || element.Disposed)
				return;

			if (this.isInEditMode)
			{
				if (element == this.elementBeingEdited)
					return;

				this.ExitEditMode(false, true);

				if (this.isInEditMode)
					return;
			}

			EmbeddableEditorOwnerBase owner = element.Owner;
			object ownerContext = element.OwnerContext;
			Control host = owner.GetControl(ownerContext);

			if (host == null)
				host = element.Control;

			if (host == null || owner.DesignMode || !owner.IsEnabled(ownerContext))
				return;

			this.elementBeingEdited = element;

			CancelEventArgs args = new CancelEventArgs();

			if (this.BeforeEnterEditMode != null)
				this.BeforeEnterEditMode(this, args);

			if (args.Cancel || element.Disposed)
			{
				this.elementBeingEdited = null;
				return;
			}

			if (this.editControl == null || this.editControl.IsDisposed)
			{
				this.editControl = this.CreateEditControl();
				this.editControl.Visible = false;
				this.editControl.KeyDown += new KeyEventHandler(this.OnEditControlKeyDown);
				this.editControl.KeyPress += new KeyPressEventHandler(this.OnEditControlKeyPress);
				this.editControl.KeyUp += new KeyEventHandler(this.OnEditControlKeyUp);
				this.editControl.TextChanged += new EventHandler(this.OnEditControlTextChanged);
				this.editControl.Leave += new EventHandler(this.OnEditControlLeave);
			}

			this.originalValue = owner.GetValue(ownerContext);

			this.initializing = true;
			try
			{
				AppearanceData appearance = this.ResolveAppearance(owner, ownerContext);
				Font font = appearance.CreateFont(host.Font);

				if (this.editFont != null)
					this.editFont.Dispose();

				this.editFont = font;
				this.editControl.ForeColor = appearance.ForeColor.IsEmpty ? SystemColors.WindowText : appearance.ForeColor;
				this.editControl.BackColor = appearance.BackColor.IsEmpty || appearance.BackColor.A < 255 ? SystemColors.Window : appearance.BackColor;
				this.editControl.Font = font != null ? font : host.Font;
				this.InitializeEditControl(owner, ownerContext, this.originalValue);
			}
			finally
			{
				this.initializing = false;
			}

			this.isInEditMode = true;
			this.lastText = this.editControl.Text;
			owner.EditorInEditMode = this;

			this.editControl.Parent = host;
			this.PositionEditControl();
			this.editControl.Visible = true;
			this.editControl.BringToFront();
			this.editControl.Focus();
			this.SelectionStart = 0;
			this.SelectionLength = this.editControl.Text.Length;
			element.Invalidate();

			if (this.AfterEnterEditMode != null)
				this.AfterEnterEditMode(this, EventArgs.Empty);
		}

		/// <summary>
		/// Ends editing; when applying without forceExit, a text that does not convert to the owner's data type keeps the editor in edit mode. A cancel (not applying, unforced or on Escape) first puts back the value edit mode started with or Enter last accepted.
		/// </summary>
		public void ExitEditMode(bool forceExit, bool applyChanges)
		{
			if (!this.isInEditMode)
				return;

			object value;
			bool alive = !this.editControl.IsDisposed;

			if (alive && applyChanges && !forceExit && !this.TryConvertText(this.editControl.Text, out value))
				return;

			if (alive)
			{
				if (!applyChanges && (!forceExit || this.escapeDown))
					this.SetEditText(this.originalValue);

				if (this.IsDroppedDown)
					this.CloseUp();

				this.OnExitingEditMode(applyChanges);
			}

			EmbeddableUIElementBase element = this.elementBeingEdited;
			EmbeddableEditorOwnerBase owner = element.Owner;

			this.isInEditMode = false;

			if (owner != null && owner.EditorInEditMode == this)
				owner.EditorInEditMode = null;

			if (alive)
			{
				Control host = this.editControl.Parent;
				bool hadFocus = this.editControl.ContainsFocus;

				this.editControl.Visible = false;
				this.editControl.Parent = null;

				if (hadFocus && !this.leaving && host != null && !host.IsDisposed)
					host.Focus();
			}

			if (!element.Disposed)
				element.Invalidate();

			if (this.AfterExitEditMode != null)
				this.AfterExitEditMode(this, EventArgs.Empty);

			if (!this.isInEditMode)
				this.elementBeingEdited = null;
		}

		/// <summary>
		/// Drops the list down (editors with a list).
		/// </summary>
		public virtual void DropDown()
		{
		}

		/// <summary>
		/// Closes the list (editors with a list).
		/// </summary>
		public virtual void CloseUp()
		{
		}

		/// <summary>
		/// Ends edit mode and frees the edit control.
		/// </summary>
		public void Dispose()
		{
			this.ExitEditMode(true, false);

			if (this.editControl != null)
			{
				this.editControl.Dispose();
				this.editControl = null;
			}

			if (this.editFont != null)
			{
				this.editFont.Dispose();
				this.editFont = null;
			}

			this.OnDispose();
		}

		#endregion Public methods

		#region Protected and internal methods

		/// <summary>
		/// Frees what a derived editor holds.
		/// </summary>
		protected virtual void OnDispose()
		{
		}

		/// <summary>
		/// Called while still in edit mode, just before edit mode ends.
		/// </summary>
		protected virtual void OnExitingEditMode(bool applyChanges)
		{
		}

		/// <summary>
		/// Creates the control that edits the text.
		/// </summary>
		protected abstract Control CreateEditControl();

		/// <summary>
		/// Sets up the edit control for the owner context and shows the value.
		/// </summary>
		protected virtual void InitializeEditControl(EmbeddableEditorOwnerBase owner, object ownerContext, object value)
		{
			this.SetEditText(value);
		}

		/// <summary>
		/// Puts the text of a value in the edit control.
		/// </summary>
		protected virtual void SetEditText(object value)
		{
			this.editControl.Text = this.GetDisplayText(this.EditOwner, this.EditOwnerContext, value);
		}

		/// <summary>
		/// Bounds of the edit control in its host, for the element.
		/// </summary>
		protected virtual Rectangle GetEditControlBounds(EmbeddableUIElementBase element)
		{
			Rectangle rect = element.TextRect;
			int height = this.editControl.PreferredSize.Height;

			if (height < rect.Height)
				rect = new Rectangle(rect.X, rect.Y + (rect.Height - height) / 2, rect.Width, height);

			return rect;
		}

		internal void PositionEditControl()
		{
			if (this.isInEditMode)
				this.editControl.Bounds = this.GetEditControlBounds(this.elementBeingEdited);
		}

		/// <summary>
		/// Text shown for a value of an owner context.
		/// </summary>
		protected internal virtual string GetDisplayText(EmbeddableEditorOwnerBase owner, object ownerContext, object value)
		{
			if (value == null || value is DBNull)
				return string.Empty;

			string format = null;
			IFormatProvider provider = null;

			if (owner != null)
				owner.GetFormatInfo(ownerContext, out format, out provider);

			IFormattable formattable = value as IFormattable;

			if (formattable != null && !string.IsNullOrEmpty(format))
				return formattable.ToString(format, provider);

			return Convert.ToString(value, provider != null ? provider : CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Converts text to the owner's data type; returns false when it cannot.
		/// </summary>
		protected virtual bool TryConvertText(string text, out object value)
		{
			EmbeddableEditorOwnerBase owner = this.EditOwner;
			object ownerContext = this.EditOwnerContext;
			Type dataType = owner == null ? null : owner.GetDataType(ownerContext);

			value = text;

			if (dataType == null || dataType == typeof(string) || dataType == typeof(object))
				return true;

			if (text.Length == 0)
			{
				value = null;
				return owner.IsNullable(ownerContext);
			}

			try
			{
				value = TypeDescriptor.GetConverter(dataType).ConvertFromString(null, CultureInfo.CurrentCulture, text);
				return true;
			}
			catch (Exception)
			{
				value = null;
				return false;
			}
		}

		/// <summary>
		/// Resolves the owner's appearance of the value area.
		/// </summary>
		protected internal AppearanceData ResolveAppearance(EmbeddableEditorOwnerBase owner, object ownerContext)
		{
			AppearanceData appearance = new AppearanceData();
			AppearancePropFlags flags = AppearancePropFlags.ForeColor | AppearancePropFlags.BackColor | AppearancePropFlags.FontData;
			owner.ResolveAppearance(ownerContext, ref appearance, ref flags, EmbeddableEditorArea.Value, false, null);
			return appearance;
		}

		/// <summary>
		/// Handles a key the editor's own key handlers did not; returns whether it was used.
		/// </summary>
		protected virtual bool ProcessKey(Keys keyData)
		{
			return false;
		}

		internal void OnOwnerKeyDown(KeyEventArgs e)
		{
			if (!this.isInEditMode)
				return;

			this.OnEditControlKeyDown(this.editControl, e);

			if (!e.Handled && this.isInEditMode)
				this.ProcessForwardedKey(e.KeyData);
		}

		/// <summary>
		/// Does what the edit control would do for a key the owner forwarded while the control had no focus.
		/// </summary>
		protected virtual void ProcessForwardedKey(Keys keyData)
		{
			int start = this.SelectionStart;
			int length = this.SelectionLength;
			int textLength = this.editControl.Text.Length;

			switch (keyData & Keys.KeyCode)
			{
				case Keys.Left:
					this.SetSelection(Math.Max(0, length > 0 ? start : start - 1), 0);
					break;
				case Keys.Right:
					this.SetSelection(Math.Min(textLength, length > 0 ? start + length : start + 1), 0);
					break;
				case Keys.Home:
					this.SetSelection(0, 0);
					break;
				case Keys.End:
					this.SetSelection(textLength, 0);
					break;
				case Keys.Delete:
					if (length == 0 && start < textLength)
						this.SetSelection(start, 1);
					this.SelectedText = string.Empty;
					break;
				case Keys.Back:
					if (length == 0 && start > 0)
						this.SetSelection(start - 1, 1);
					this.SelectedText = string.Empty;
					break;
			}
		}

		internal void OnOwnerKeyPress(KeyPressEventArgs e)
		{
			if (!this.isInEditMode)
				return;

			this.OnEditControlKeyPress(this.editControl, e);

			if (!e.Handled && this.isInEditMode && !char.IsControl(e.KeyChar))
				this.SelectedText = e.KeyChar.ToString();
		}

		internal void OnOwnerKeyUp(KeyEventArgs e)
		{
			if (this.isInEditMode)
				this.OnEditControlKeyUp(this.editControl, e);
		}

		/// <summary>
		/// Raises KeyDown.
		/// </summary>
		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			if (this.KeyDown != null)
				this.KeyDown(this, e);
		}

		/// <summary>
		/// Raises ValueChanged.
		/// </summary>
		protected virtual void OnValueChanged()
		{
			if (this.ValueChanged != null)
				this.ValueChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises BeforeDropDown; returns false when a handler cancelled.
		/// </summary>
		protected bool OnBeforeDropDown()
		{
			CancelEventArgs args = new CancelEventArgs();

			if (this.BeforeDropDown != null)
				this.BeforeDropDown(this, args);

			return !args.Cancel;
		}

		/// <summary>
		/// Raises AfterDropDown.
		/// </summary>
		protected void OnAfterDropDown()
		{
			if (this.AfterDropDown != null)
				this.AfterDropDown(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises AfterCloseUp.
		/// </summary>
		protected void OnAfterCloseUp()
		{
			if (this.AfterCloseUp != null)
				this.AfterCloseUp(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises SelectionChanged.
		/// </summary>
		protected void OnSelectionChanged()
		{
			if (this.SelectionChanged != null)
				this.SelectionChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Sets the edit control's text without raising ValueChanged.
		/// </summary>
		protected void SetTextSilently(string text)
		{
			this.initializing = true;
			try
			{
				this.editControl.Text = text;
			}
			finally
			{
				this.initializing = false;
			}
		}

		private void SetSelection(int start, int length)
		{
			this.SelectionStart = start;
			this.SelectionLength = length;
		}

		private void OnEditControlKeyDown(object sender, KeyEventArgs e)
		{
			this.escapeDown = e.KeyCode == Keys.Escape;
			try
			{
				this.OnKeyDown(e);
			}
			finally
			{
				this.escapeDown = false;
			}

			if (e.KeyCode == Keys.Enter && this.isInEditMode)
				this.originalValue = this.Value;

			if (!e.Handled && this.isInEditMode && this.ProcessKey(e.KeyData))
				e.Handled = true;

			if (e.Handled)
				e.SuppressKeyPress = true;
		}

		private void OnEditControlKeyPress(object sender, KeyPressEventArgs e)
		{
			if (this.KeyPress != null)
				this.KeyPress(this, e);
		}

		private void OnEditControlKeyUp(object sender, KeyEventArgs e)
		{
			if (this.KeyUp != null)
				this.KeyUp(this, e);
		}

		private void OnEditControlTextChanged(object sender, EventArgs e)
		{
			this.CheckTextChanged();
		}

		/// <summary>
		/// Raises ValueChanged when the edit text differs from the text last reported.
		/// </summary>
		protected void CheckTextChanged()
		{
			if (!this.isInEditMode || this.initializing || this.editControl.Text == this.lastText)
				return;

			this.lastText = this.editControl.Text;
			this.OnValueChanged();
		}

		private void OnEditControlLeave(object sender, EventArgs e)
		{
			EmbeddableEditorOwnerBase owner = this.EditOwner;

			if (this.isInEditMode && owner != null)
			{
				this.leaving = true;
				try
				{
					owner.OnLeaveEditor(this);
				}
				finally
				{
					this.leaving = false;
				}
			}
		}

		#endregion Protected and internal methods
	}
}
