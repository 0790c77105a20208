using System.Drawing;
using System.Windows.Forms;
using Renrero.Shared.GroupsBar;

namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	/// <summary>
	/// Summary description for ScrollingLabel.
	/// </summary>
	public class SelectableLabel : System.Windows.Forms.Label
	{	
		// Attributes
		private Color selectedColour = Color.FromArgb(255, 246, 211);
		public Color SelectedColour
		{
			get {return this.selectedColour;}
			set {this.selectedColour = value;}
		}
		private Color unSelectedColour = Color.Transparent;
		public Color UnSelectedColour
		{
			get {return this.unSelectedColour;}
			set {this.unSelectedColour = value;}
		}
		
		// Whether we change colour or boldness
		private ISelectable selector = null;
		public ISelectable Selector
		{
			get {return this.selector;}
			set {this.selector = value;}
		}
		private bool changeColour = false;
		private bool changeBoldness = true;
		public bool ChangeColour
		{
			get {return this.changeColour;}
			set {this.changeColour = value;}
		}
		public bool ChangeBoldness
		{
			get {return this.changeBoldness;}
			set {this.changeBoldness = value;}
		}

		public SelectableLabel()
		{
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
		}
		/// <summary>
		/// Font and BackColor are set on every paint from the selector's state, so the look follows
		/// selection without any explicit refresh call.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			// If we get selected then change the colour, otherwise reset it
			if(this.selector!=null)
			{
				if(this.changeColour)
				{
					if(this.selector.Selected) this.BackColor = this.SelectedColour;
					else this.BackColor = this.UnSelectedColour;
				}
				// The font is set only when the boldness changes: setting it repaints the label.
				if(this.changeBoldness && this.Font.Bold != this.selector.Selected)
				{
					if(this.selector.Selected) this.Font = new Font(this.Font, FontStyle.Bold);
					else this.Font = new Font(this.Font, FontStyle.Regular);
				}
			}
			base.OnPaint (e);
		}
	}
}
