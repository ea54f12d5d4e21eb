// Stand-in for the outside base library: the text editor. Written from src/'s calls only.
using System.Windows.Forms;

namespace Infragistics.Win
{
	/// <summary>
	/// An editor that edits the value's text in a TextBox laid over the element.
	/// </summary>
	public class EditorWithText : EmbeddableEditorBase
	{
		/// <summary>
		/// Creates the editor.
		/// </summary>
		public EditorWithText()
		{
		}

		private TextBox TextBox
		{
			get { return (TextBox)this.EditControl; }
		}

		/// <summary>
		/// Start of the selected text.
		/// </summary>
		public override int SelectionStart
		{
			get { return this.IsInEditMode ? this.TextBox.SelectionStart : 0; }
			set
			{
				if (this.IsInEditMode)
					this.TextBox.SelectionStart = value;
			}
		}

		/// <summary>
		/// Length of the selected text.
		/// </summary>
		public override int SelectionLength
		{
			get { return this.IsInEditMode ? this.TextBox.SelectionLength : 0; }
			set
			{
				if (this.IsInEditMode)
					this.TextBox.SelectionLength = value;
			}
		}

		/// <summary>
		/// The selected text; setting it replaces the selection.
		/// </summary>
		public override string SelectedText
		{
			get { return this.IsInEditMode ? this.TextBox.SelectedText : string.Empty; }
			set
			{
				if (this.IsInEditMode)
					this.TextBox.SelectedText = value;
			}
		}

		/// <summary>
		/// Creates a borderless single-line TextBox.
		/// </summary>
		protected override Control CreateEditControl()
		{
			TextBox textBox = new TextBox();
			textBox.BorderStyle = BorderStyle.None;
			textBox.AutoSize = false;
			return textBox;
		}

		/// <summary>
		/// Applies the owner's max length, password char, casing and read-only setting.
		/// </summary>
		protected override void InitializeEditControl(EmbeddableEditorOwnerBase owner, object ownerContext, object value)
		{
			TextBox textBox = this.TextBox;
			int maxLength;
			char passwordChar;

			textBox.MaxLength = owner.GetMaxLength(ownerContext, out maxLength) && maxLength > 0 ? maxLength : 32767;
			textBox.PasswordChar = owner.GetPasswordChar(ownerContext, out passwordChar) ? passwordChar : '\0';
			textBox.CharacterCasing = owner.GetCharacterCasing(ownerContext);
			textBox.ReadOnly = owner.IsReadOnly(ownerContext);

			base.InitializeEditControl(owner, ownerContext, value);
		}
	}
}
