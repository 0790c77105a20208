// Stand-in for the component library's numeric editor (Infragistics.Win.UltraWinEditors.UltraNumericEditor):
// a WinForms NumericUpDown whose Value holds an int; mask, prompt and spin-button settings are accepted.
using System;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	public class UltraNumericEditor : NumericUpDown
	{
		public bool AlwaysInEditMode { get; set; }
		public string MaskInput { get; set; }
		public char PromptChar { get; set; }
		public Infragistics.Win.ButtonDisplayStyle SpinButtonDisplayStyle { get; set; }
		public Infragistics.Win.Appearance Appearance { get; set; }

		public new object MaxValue
		{
			get { return (int)Maximum; }
			set { Maximum = Convert.ToDecimal(value); }
		}

		public new object MinValue
		{
			get { return (int)Minimum; }
			set { Minimum = Convert.ToDecimal(value); }
		}

		public new object Value
		{
			get { return (int)base.Value; }
			set { base.Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToDecimal(value))); }
		}
	}
}
