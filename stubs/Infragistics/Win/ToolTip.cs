// Stand-in for the component library's tool tip (Infragistics.Win.ToolTip): shows a text over a rectangle of
// its control after a delay, on a WinForms tool tip.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
	public enum ToolTipBorderStyle { Default, None, FixedSingle, Raised }

	public class ToolTip : IDisposable
	{
		readonly Control control;
		readonly System.Windows.Forms.ToolTip tip = new System.Windows.Forms.ToolTip();
		Timer delay;

		public ToolTip(Control control) { this.control = control; }

		public string ToolTipText { get; set; }
		public Color BackColor { get { return tip.BackColor; } set { tip.BackColor = value; } }
		public Color ForeColor { get { return tip.ForeColor; } set { tip.ForeColor = value; } }
		public int InitialDelay { get; set; }
		/// <summary>How long the tip stays, in milliseconds; 0 keeps it until hidden.</summary>
		public int AutoPopDelay { get; set; }
		public ToolTipBorderStyle BorderStyle { get; set; }
		public Form Owner { get; set; }
		public Font Font { get; set; }

		/// <summary>Shows the text below the top left of the rectangle (control coordinates) after InitialDelay.</summary>
		public void Show(Rectangle rect)
		{
			Hide();
			delay = new Timer();
			delay.Interval = Math.Max(1, InitialDelay);
			delay.Tick += delegate
			{
				Hide();
				if (control.IsDisposed || string.IsNullOrEmpty(ToolTipText)) return;
				Point at = new Point(rect.Left, rect.Bottom);
				if (AutoPopDelay > 0) tip.Show(ToolTipText, control, at, AutoPopDelay);
				else tip.Show(ToolTipText, control, at);
			};
			delay.Start();
		}

		public void Hide()
		{
			if (delay != null) { delay.Dispose(); delay = null; }
			if (!control.IsDisposed) tip.Hide(control);
		}

		public void Dispose()
		{
			Hide();
			tip.Dispose();
		}
	}
}
