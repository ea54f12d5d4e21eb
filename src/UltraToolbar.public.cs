/*
 * Lets the designer's code serializer describe a toolbar as a call to the public
 * UltraToolbar(string key) constructor.
 */
using System;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;

using Infragistics.Win.Layout;
using Infragistics.Win.UltraWinToolbars;

namespace Infragistics.Win.UltraWinToolbars
{
	public partial class UltraToolbar
	{
	#region ToolbarConverter class

		public class ToolbarConverter : System.ComponentModel.ExpandableObjectConverter 
		{
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Type destinationType) 
			{
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
				{
					return true;
				}
				return base.CanConvertTo(context, destinationType);
			}

			public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, 
				System.Globalization.CultureInfo culture, 
				object value, 
				System.Type destinationType) 
			{
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor)) 
				{
					System.Reflection.ConstructorInfo ctor = typeof(UltraToolbar).GetConstructor(new System.Type[] {
																													   typeof(string)
																												   }
						);

					UltraToolbar ultraToolbar = (UltraToolbar)value;
					// isComplete is false, so the serializer still writes the other properties
					// after construction. Other conversions fall through to
					// ExpandableObjectConverter.
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(ctor, new object[] {ultraToolbar.Key}, false);

				}
				
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	
		#endregion // ToolbarConverter class
	}
}
