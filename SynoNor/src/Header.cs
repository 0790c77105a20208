using System;
using System.Drawing;
using System.Windows.Forms;

namespace SynoNor
{
	/// <summary>
	/// The title strip at the top of a properties panel: what the panel shows (a calendar or an event), with
	/// an optional image before its text.
	/// </summary>
	public class Header : Label
	{
		public enum Types { Calendar, Appointment, SecureAppointment }

		private Types type;

		public Types Type
		{
			get { return type; }
			set
			{
				type = value;
				Text = value == Types.Calendar ? "Calendar" : "Event";
			}
		}

		public string HeaderText
		{
			get { return Text; }
			set { Text = value; }
		}

		public Image HeaderImage
		{
			get { return Image; }
			set
			{
				Image = value;
				ImageAlign = ContentAlignment.MiddleLeft;
				Padding = new Padding(value == null ? 0 : value.Width + 4, 0, 0, 0);
			}
		}

		public Header()
		{
			Size = new Size(172, 48);
			Font = new Font("Verdana", 10F, FontStyle.Bold);
			ForeColor = Color.FromArgb(64, 64, 96);
			TextAlign = ContentAlignment.MiddleLeft;
			Type = Types.Calendar;
		}
	}
}
