/*
 * Type converter for UltraCalendarLook that reports no sub-properties, so property browsers show
 * it as a single unexpandable value.
 */
using System;
using System.ComponentModel;

using System.ComponentModel.Design.Serialization;
namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>
	/// Type converter for the UltraCalendarLook object.
	/// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class CalendarLookConverter : ComponentConverter
	{
		/// <summary>
		/// Passes UltraCalendarLook to the base so that the converter's reference conversions
		/// target that type.
		/// </summary>
		public CalendarLookConverter() : base( typeof(UltraCalendarLook) )
		{
		}

		public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// Returns false for any context, including null, so the property grid shows no expand
			// button and lists no child properties.
			return false;
		}
	}
}
