/*
 * A borderless form with no taskbar entry that paints a list of Color values as an 8-column grid
 * of 17-pixel cells and sizes itself to hold them. Drop places it at a point and shows it, and
 * losing focus hides it again. ColourIndex turns a mouse point into a list index. Clicks use that
 * index to raise ItemSelected, and mouse moves use it to update the tooltip.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Renrero.Shared.CalendarAgent.ColourPicker
{
	/// <summary>
	/// Drop-down grid of colours to pick from.
	/// </summary>
	public class ColourPickerDropDown : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolTip toolTip;
		private System.ComponentModel.IContainer components;

		public ColourPickerDropDown()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// These three styles make OnPaint do all drawing into a buffer, so redrawing the whole
			// grid does not flicker.
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);

			// With the list still empty, this gives one row, so the form starts 136 by 17 pixels.
			ResetDropDown();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);

			this.BackColor = System.Drawing.Color.FromArgb(232, 232, 232);

			this.ClientSize = new System.Drawing.Size(176, 176);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ColourPickerDropDown";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ColourPickerDropDown";

			// Create a simple tooltip.
			this.toolTip.SetToolTip(this, "A Tool Tip!");
		}

		//
		// Colour Picker functionality
		//
		private const int numCols = 8;
		private const int cellHeight = 17;
		private const int cellWidth = 17;
		private int numRows;

		private ArrayList colours = new ArrayList();

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			base.OnPaint (e);
			int idx = 0;
			bool end = false;
			Graphics g = e.Graphics;

			Color lineColour = Color.FromArgb(100,100,100);

			// fill the cells
			for (int i = 0; i < numRows && !end; i++)
			{
				for (int j = 0; j < numCols; j++)
				{
					// move onto next item
					if (idx == colours.Count)
					{
						// Ending here leaves the rest of a partly filled last row in the form's
						// background colour.
						end = true;
						break;
					}
					Brush scanLineBrush = new SolidBrush((Color) colours[idx]);
					g.FillRectangle(scanLineBrush, j * cellWidth, i * cellHeight, cellWidth, cellHeight);
					idx++;
				}
			}

			// draw the trellis
			Pen linePen = new Pen(lineColour);
			// draw border
			g.DrawRectangle(linePen, 0, 0, this.Width - 1, this.Height - 1);

			// draw vertical lines
			for(int i = 1; i < numCols; i++)
				g.DrawLine(linePen, i * cellWidth, 0, i * cellWidth, this.Height);

			// draw horizontal lines
			for(int i = 1; i < numRows; i++)
				g.DrawLine(linePen, 0, i * cellHeight, this.Width, i * cellHeight);
		}

		public void Drop(Point location)
		{
			// move form to location
			this.Location = location;
			// show itself
			this.Visible = true;
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave (e);
			Visible = false;
		}


		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate (e);
			this.Visible = false;
		}


		public delegate void OnItemSelected(Object sender, ColourSelectedEventArgs e);

		public event OnItemSelected ItemSelected;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// The form hides on every click, even one on an empty cell.
			this.Visible =false;

			Color colour;
			int idx = ColourIndex(e.X, e.Y);

			if (idx >= colours.Count)
				return;
            
			colour = (Color) colours[idx];

			if (ItemSelected != null)
				ItemSelected(this,  new ColourSelectedEventArgs(colour));
		}

		private int ColourIndex(int x, int y)
		{
			int hIdx = x / cellWidth;
			int vIdx = y / cellHeight;

			// For example, x=40 and y=20 give column 2 and row 1, so the index is 2 + 1*8 = 10.
			int idx = hIdx + (vIdx * numCols);

			return idx;

		}


		public System.Collections.ArrayList Colours
		{
			get { return colours; }
			set 
			{
				colours = value;
				// Only assigning a new list resizes the form. Adding items to the list this getter
				// returns changes nothing until the next set or OnLoad.
				ResetDropDown();
			}
		}

		private void ResetDropDown()
		{
			// For example, 19 colours give 19/8 = 2 full rows plus one more, so 3 rows and a
			// height of 51 pixels.
			if(colours.Count % numCols == 0) // multiple of 8 item - no extra row reqd
				numRows = colours.Count / numCols;
			else numRows = colours.Count / numCols + 1;

			// This forces at least one row when the list is empty.
			if(colours.Count <= numCols)
				numRows  = 1;

			Height = numRows * cellHeight;
			Width =  numCols * cellWidth;
		
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			ResetDropDown();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			Color colour;
			int idx = ColourIndex(e.X, e.Y);

			if (idx >= colours.Count)
			{
				// Cells past the end of the list show "none".
				toolTip.SetToolTip(this, "none");
				return;
			}
            
			colour = (Color) colours[idx];
			toolTip.SetToolTip(this, 
				"RGB:" + colour.R + "," + colour.G + "," + colour.B);
		}
	}
}
