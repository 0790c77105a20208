using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Win.UltraWinSchedule
{
	/// <summary>Shows a time of day (a DateTime whose date is not used) as the culture's short time in the
	/// Properties window, and reads it back.</summary>
	public class TimeTypeConverter : DateTimeConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is DateTime)
				return ((DateTime)value).ToString("t", culture ?? CultureInfo.CurrentCulture);
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
				return UltraCalendarInfo.RemoveDate(DateTime.Parse((string)value, culture ?? CultureInfo.CurrentCulture));
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>The designer's editor of a time of day: the time is typed in the Properties window, through
	/// TimeTypeConverter.</summary>
	public class TimeUIEditorDropdown : System.Drawing.Design.UITypeEditor
	{
	}
}
