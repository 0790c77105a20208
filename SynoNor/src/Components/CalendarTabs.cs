using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SynoNor.Components
{
	/// <summary>
	/// Summary description for CalendarTabs.
	/// </summary>
	public class CalendarTabs : System.Windows.Forms.UserControl
	{
		// private members
		private int currentTab;
		private System.Windows.Forms.ImageList imageList;

		// public events
		public event EventHandler TabChanged;
	
		private System.ComponentModel.IContainer components = null;

		public CalendarTabs()
		{
			// defaults
			currentTab = 0;
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Text = "Switch between Local and Web Content";
			
			// set doublebuffering to avoid flickering
			base.SetStyle(ControlStyles.UserPaint, true);
			base.SetStyle(ControlStyles.DoubleBuffer, true);
			base.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && this.components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalendarTabs));			
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			// 
			// imageList
			// 
			this.imageList.ImageSize = new System.Drawing.Size(160, 24);
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// CalendarTabs
			// 
			this.Name = "CalendarTabs";
			this.Size = new System.Drawing.Size(160, 24);

		}

		/// <summary>
		/// Each call adds another subscription, so calling it twice makes OnTabChanged run twice
		/// per change.
		/// </summary>
		public void SetParent(MainForm parent)
		{
			// hook up to parents TabChanged event handler
			if (parent != null)
				TabChanged += new EventHandler(parent.OnTabChanged);
		}

		public int CurrentTab
		{
			set
			{
				// Only 0 and 1 are accepted because the value indexes the image list in OnPaint;
				// any other value, or the current one, returns with no event and no repaint.
				if (value >= 0 && value <= 1 && value != currentTab)
				{
					currentTab = value;
					// raise the tab changed event if there are any subscriptions
					if (TabChanged != null)
						TabChanged(this, new EventArgs());
				}
				else
					return;

				//register that the control is invalid: OnPaint will soon follow
				Invalidate();
			}
			get
			{
				return currentTab;
			}
		}

		// draw the imagelist icons & current highlighted tab
		protected override void OnPaint (PaintEventArgs e) 
		{
			base.OnPaint (e);

			Graphics g = e.Graphics;
			g.DrawImage(imageList.Images[currentTab], 0, 0, this.Width, this.Height);
		}

		// detect mouse click on appropriate side of tab...
		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown (e);
		
			// The split is a fixed pixel position and does not scale with Width: at the default
			// width of 160, x = 83 selects tab 0 and x = 84 selects tab 1.
			if (e.X < 84)
				CurrentTab = 0;
			else
				CurrentTab = 1;
		}
	}
}
