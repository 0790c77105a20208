/*
 * Draws a small button that mirrors the resizer state of a SmartSplitter and lets the user toggle
 * that splitter open or closed. Once Splitter is set, the buddy subscribes to the splitter's
 * ResizerStateChanged event, which also makes the splitter's HasBuddy true, and repaints whenever
 * that state changes. Mouse handlers write State, which pushes the value into the splitter through
 * ForceState and repaints locally, so both controls share the splitter's one state field. A
 * release inside the buddy calls ToggleOpen on the splitter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Renrero.Shared.Controls
{
	/// <summary>
	/// Represents the buddy button for a splitter, which is necessary when the
	/// splitter is in the vertical orientation.
	/// </summary>
	public class SmartSplitterBuddy : System.Windows.Forms.UserControl
	{

		#region Static - ResourceImageHelper
		
		/// <summary>
		/// Indexed by the ResizerState value cast to int, so the slots hold the Off, Over and Down
		/// images in enum order.
		/// </summary>
		private static Bitmap[] images = new Bitmap[3];

		static SmartSplitterBuddy() 
		{
			images[(int)SmartSplitter.ResizerState.Down] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.SmartSplitterBuddy.left_down.bmp"));
			images[(int)SmartSplitter.ResizerState.Off] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.SmartSplitterBuddy.left_off.bmp"));
			images[(int)SmartSplitter.ResizerState.Over] = new Bitmap(System.Reflection.Assembly.GetAssembly(typeof(SmartSplitter)).GetManifestResourceStream("Renrero.Shared.Images.SmartSplitter.SmartSplitterBuddy.left_over.bmp"));


		}
		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Assigned once through Splitter; while it is null, State reads as Off and writes to State
		/// are ignored.
		/// </summary>
		private SmartSplitter splitter;
		/// <summary>
		/// True between a press and its release, so re-entering the control during a press shows
		/// Down instead of Over.
		/// </summary>
		private bool clicking = false;

		public SmartSplitterBuddy()
		{

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Override default control painting (double buffer)
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
		}

	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// SmartSplitterBuddy
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(232)), ((System.Byte)(232)), ((System.Byte)(232)));
			this.Name = "SmartSplitterBuddy";
			this.Size = new System.Drawing.Size(12, 38);
		}
		#endregion



		public SmartSplitter Splitter
		{
			get { return splitter; }
			set
			{

				// one way
				if (splitter == null && value != null)
				{
					// Only the first non-null assignment is kept; later values, including null,
					// are ignored, so the handler is never attached twice.
					splitter = value;
					splitter.ResizerStateChanged += new SmartSplitter.OnResizerStateChanged(splitter_ResizerStateChanged);
				}
			}
		}

		public SmartSplitter.ResizerState State
		{
			get 
			{
				if (splitter != null) 
				{
					return splitter.State;
				} 
				else 
				{
					return SmartSplitter.ResizerState.Off;
				}
			}
			set
			{
				if (splitter != null) 
				{
					// ForceState stores the state without raising ResizerStateChanged, so this
					// control invalidates itself here instead of relying on the event handler.
					splitter.ForceState(value);
					Invalidate();
				}
			}
		}

		private void splitter_ResizerStateChanged(object sender, ResizerStateChangedEventArgs e)
		{
			// Repaints when the splitter changes state on its own, such as when the mouse moves
			// over its resizer.
			Invalidate();
		}

		#region Events

		/// <summary>
		/// Standard paint event.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// draws the image - pretty simple
			e.Graphics.DrawImage(images[(int)State], ClientRectangle);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			clicking = true;
			State = SmartSplitter.ResizerState.Down;
			base.OnMouseDown (e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			if (clicking) 
			{
				State = SmartSplitter.ResizerState.Down;
			} 
			else 
			{
				State = SmartSplitter.ResizerState.Over;
			}
			base.OnMouseEnter (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			State = SmartSplitter.ResizerState.Off;
			base.OnMouseLeave (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (ClientRectangle.Contains(e.X, e.Y)) 
			{
				// The control keeps receiving the release after a press even when the pointer has
				// left it, so only a release inside the client area toggles the splitter.
				splitter.ToggleOpen();
				State = SmartSplitter.ResizerState.Over;
			}
			else
			{
				State = SmartSplitter.ResizerState.Off;
			}
			base.OnMouseUp (e);

			clicking = false;
		}

		#endregion
	}
}
