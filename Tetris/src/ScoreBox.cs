/*
 * Paints the current score and level, plus an optional red message that a one-shot timer clears
 * after a given number of milliseconds. Setting Score or Level schedules a repaint; message
 * changes repaint at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Tetris
{
	public class ScoreBox : Control
	{
		private int score;
		private int level;
		
		private Font scoreFont;
		private Brush scoreBrush;
		
		private Font msgFont;
		private Brush msgBrush;
		
		private string msg;
		
		private Timer timer;
		
		public ScoreBox()
		{
			SetStyle ( ControlStyles.AllPaintingInWmPaint |
			          ControlStyles.DoubleBuffer |
			          ControlStyles.UserPaint,
			          true );
			
			score = 0;
			level = 1;
			
			scoreFont = new Font ( "Arial", 14 );
			scoreBrush = Brushes.Black;
			
			msgFont = new Font ( "Arial", 10 );
			msgBrush = Brushes.Red;
			
			timer = new Timer();
			timer.Tick += new EventHandler ( timer_Tick );
			
			msg = string.Empty;
		}
		
		public int Level
		{
			get
			{
				return level;
			}
			
			set
			{
				level = value;
				Invalidate();
			}
		}
		
		public int Score
		{
			get
			{
				return score;
			}
			
			set
			{
				score = value;
				Invalidate();
			}
		}
		
		public void ShowMessage( string msg, int time )
		{
			// Stopping first restarts the countdown, so a new message replaces an old one and gets
			// its full time.
			timer.Stop();
			this.msg = msg;
			timer.Interval = time;
			timer.Start();
			Refresh();
		}
		
		protected override void OnPaint( PaintEventArgs e )
		{
			Graphics g = e.Graphics;
			float y = 5;
			
			ControlPaint.DrawBorder3D ( g,
			                           0, 0,
			                           Width - 1, Height - 1,
			                           Border3DStyle.Sunken,
			                           Border3DSide.All );
			
			// D7 pads with zeros, so 1234 shows as 0001234.
			String score = String.Format ( "Score: {0:D7}", this.score );
			g.DrawString ( score, scoreFont, scoreBrush, 5, y );
			
			// Each line moves down by the font height plus 3 pixels.
			y += scoreFont.Height + 3;
			
			String level = String.Format ( "Level: {0:D2}", this.level );
			g.DrawString ( level, scoreFont, scoreBrush, 5, y );
			
			y += scoreFont.Height + 3;
			
			if ( msg.Length > 0 )
			{
				g.DrawString ( msg, msgFont, msgBrush, 5, y );
			}
		}
		
		private void timer_Tick( object sender, EventArgs e )
		{
			// Clears the message and stops the timer so it fires only once per ShowMessage.
			msg = string.Empty;
			timer.Stop();
			Refresh();
		}
	}
}
