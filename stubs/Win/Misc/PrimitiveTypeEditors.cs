// Stand-in for the outside base library: design-time editing of an object value of a primitive type. Written from src/'s calls only.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Infragistics.Win
{
	/// <summary>
	/// Converts an object value of a primitive type to and from text; text keeps the type of the current value.
	/// </summary>
	public class PrimitiveTypeConverter : TypeConverter
	{
		/// <summary>
		/// Strings can be converted.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Converts text to the type of the property's current value (a string when there is none).
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;

			if (text == null)
				return base.ConvertFrom(context, culture, value);

			object current = context != null && context.PropertyDescriptor != null && context.Instance != null
				? context.PropertyDescriptor.GetValue(context.Instance)
				: null;

			if (current == null || current is string)
				return text;

			if (text.Length == 0)
				return null;

			return TypeDescriptor.GetConverter(current.GetType()).ConvertFromString(context, culture, text);
		}

		/// <summary>
		/// Converts a value to its text.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				if (value == null)
					return string.Empty;

				return TypeDescriptor.GetConverter(value.GetType()).ConvertToString(context, culture, value);
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Edits an object value in a dialog that picks a primitive type and the text of the value.
	/// </summary>
	public class PrimitiveTypeUITypeEditor : UITypeEditor
	{
		private static readonly Type[] Types = new Type[]
		{
			typeof(string), typeof(int), typeof(long), typeof(short), typeof(byte), typeof(double), typeof(float),
			typeof(decimal), typeof(bool), typeof(char), typeof(DateTime), typeof(TimeSpan)
		};

		/// <summary>
		/// The value is edited in a modal dialog.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		/// <summary>
		/// Shows the dialog and returns the new value (or the old one when cancelled).
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (Form form = new Form())
			{
				ComboBox typeList = new ComboBox();
				TextBox valueBox = new TextBox();
				Button ok = new Button();
				Button cancel = new Button();

				form.Text = "Value";
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ShowInTaskbar = false;
				form.StartPosition = FormStartPosition.CenterParent;
				form.ClientSize = new Size(260, 100);

				typeList.DropDownStyle = ComboBoxStyle.DropDownList;
				typeList.SetBounds(10, 10, 240, 21);

				foreach (Type type in Types)
					typeList.Items.Add(type.Name);

				int index = value == null ? 0 : Array.IndexOf(Types, value.GetType());
				typeList.SelectedIndex = index < 0 ? 0 : index;

				valueBox.SetBounds(10, 40, 240, 21);
				valueBox.Text = value == null ? string.Empty : TypeDescriptor.GetConverter(value.GetType()).ConvertToString(value);

				ok.Text = "OK";
				ok.DialogResult = DialogResult.OK;
				ok.SetBounds(94, 70, 75, 23);
				cancel.Text = "Cancel";
				cancel.DialogResult = DialogResult.Cancel;
				cancel.SetBounds(175, 70, 75, 23);

				form.Controls.AddRange(new Control[] { typeList, valueBox, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;

				IWindowsFormsEditorService service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

				while ((service != null ? service.ShowDialog(form) : form.ShowDialog()) == DialogResult.OK)
				{
					try
					{
						return TypeDescriptor.GetConverter(Types[typeList.SelectedIndex]).ConvertFromString(valueBox.Text);
					}
					catch (Exception e)
					{
						MessageBox.Show(form, e.Message, form.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}

			return value;
		}
	}
}
