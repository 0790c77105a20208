using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;

namespace Renrero.Shared
{
    [
    Description("Glass Button Control"),
    Designer(typeof(GlassButtonDesigner))
    ]
    public partial class GlassButton : Button
	{
		
		#region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="GlassButton"/> class.
        /// </summary>
		public GlassButton() 
        {
            Font = new Font("Verdana", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            ForeColor = Color.FromArgb(0,51,153);

			InitializeComponent();
		}
		#endregion		

		#region Protected Members
        /// <summary>
        /// The mouse position
        /// </summary>
        protected Point ptMousePosition;
        /// <summary>
        /// is the mouse pressed
        /// </summary>
        protected bool mousePressed;
        /// <summary>
        /// the left end of the button
        /// </summary>
        protected Rectangle rcLeft;
        /// <summary>
        /// the right end of the button
        /// </summary>
        protected Rectangle rcRight;
        /// <summary>
        /// if the control is disabled
        /// </summary>
        protected ImageAttributes iaDisabled;
        /// <summary>
        /// the normal attributes
        /// </summary>
        protected ImageAttributes iaNormal;
        /// <summary>
        /// the disabled colormatrix
        /// </summary>
        protected ColorMatrix cmDisabled;
        /// <summary>
        /// the normal colormatrix
        /// </summary>
        protected ColorMatrix cmNormal;

        /// <summary>
        /// the default button width
        /// </summary>
        protected static int ButtonDefaultWidth = 80;
        /// <summary>
        /// the default height
        /// </summary>
        protected static int ButtonHeight = 24;
        /// <summary>
        /// the default shadow offset
        /// </summary>
        protected static int ButtonShadowOffset = 0;
		#endregion

		#region Designer generated ImageLists
		private ImageList ilEnds;
		private ImageList ilCenter;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Required designer method. Inits the ImageLists
		/// </summary>
		private void InitializeComponent() 
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GlassButton));
            this.components = new System.ComponentModel.Container();
            this.ilEnds = new System.Windows.Forms.ImageList(this.components);
            this.ilCenter = new System.Windows.Forms.ImageList(this.components);
            // 
            // ilEnds
            // 
            this.ilEnds.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilEnds.ImageSize = new System.Drawing.Size(12, 24);
            this.ilEnds.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilEnds.ImageStream")));
            this.ilEnds.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ilCenter
            // 
            this.ilCenter.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.ilCenter.ImageSize = new System.Drawing.Size(1, 24);
            this.ilCenter.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCenter.ImageStream")));
            this.ilCenter.TransparentColor = System.Drawing.Color.Transparent;

		}
		#endregion

		#region Overrides
        /// <summary>
        /// Gets the default size of the control.
        /// </summary>
        /// <value>The default size.</value>
		protected override Size DefaultSize 
        {
			get { return new Size(ButtonDefaultWidth, ButtonHeight); }
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.CreateControl"></see> event.
        /// </summary>
		protected override void OnCreateControl() 
        {			
			// Height is forced to match the 24-pixel image strips, since the caps and center slice
			// are drawn at that fixed height.
			Height = ButtonHeight;			
			InitializeGraphics();
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.TextChanged"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"></see> that contains the event data.</param>
		protected override void OnTextChanged(EventArgs e) 
        {
			Invalidate();
			// Update paints at once instead of waiting for the next paint message, so the new text
			// shows immediately.
			Update();

			base.OnTextChanged (e);
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.Paint"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.PaintEventArgs"></see> that contains the event data.</param>
		protected override void OnPaint(PaintEventArgs e) 
        {
			Graphics g = e.Graphics;

			// The area is cleared to the parent's back color so the rounded caps' transparent
			// corners show the surface behind the button.
			g.Clear(Parent.BackColor);		

			Draw(g);
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.GotFocus"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"></see> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e) 
        {
			base.OnGotFocus (e);
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.LostFocus"></see> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"></see> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e) 
        {
			base.OnLostFocus (e);
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseDown"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"></see> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e) 
        {
			base.OnMouseDown (e);
	
			if (e.Button == MouseButtons.Left) 
            {
				mousePressed = true;

				ptMousePosition.X = e.X;
				ptMousePosition.Y = e.Y;
			}			
		}
        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseMove"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"></see> that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e) 
        {			
			base.OnMouseMove (e);

			// The position is only tracked while the left button is held after a press that began
			// on this control.
			if (mousePressed && (e.Button & MouseButtons.Left) != 0) 
            {
				ptMousePosition.X = e.X;
				ptMousePosition.Y = e.Y;
			}
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.MouseUp"></see> event.
        /// </summary>
        /// <param name="e"></param>
		protected override void OnMouseUp(MouseEventArgs e) 
        {
			base.OnMouseUp (e);

			if (mousePressed) 
            {
				mousePressed = false;
				// The redraw on release swaps the pressed look back to the normal one.
				Invalidate();
				Update();
			}
		}

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.KeyPress"></see> event.
        /// </summary>
        /// <param name="e">A <see cref="System.Windows.Forms.KeyPressEventArgs"></see> that contains the event data.</param>
		protected override void OnKeyPress(KeyPressEventArgs e) 
        {
			base.OnKeyPress (e);

			// Escape cancels a held press so the button redraws unpressed; the press state only
			// clears here or on mouse up.
			if (mousePressed && e.KeyChar == (char)Keys.Escape) 
            {
				mousePressed = false;
				Invalidate();
				Update();
			}
		}

        /// <summary>
        /// Draws the button and its text.
        /// </summary>
        /// <param name="g">The Graphics object.</param>
		protected virtual void Draw(Graphics g) 
        {
			DrawButton(g);			
			DrawText(g);
		}

        /// <summary>
        /// Draws the button.
        /// </summary>
        /// <param name="g">The Graphics object.</param>
		protected virtual void DrawButton(Graphics g) 
        {	
			// The right cap is repositioned on every paint so it follows the current width after a
			// resize.
			rcRight.X = Width - ilEnds.ImageSize.Width;

			if (!Enabled) 
            {				
				DrawButtonState(g, iaDisabled, 0);
				return;
			}

			// Both branches draw state 0 while the mouse is held, so the pressed look shows
			// whether or not the pointer is still over the button.
			if (mousePressed) 
            {
				if (ClientRectangle.Contains(ptMousePosition.X, ptMousePosition.Y)) 
                {
					DrawButtonState(g, iaNormal, 0);
					return;
				} 
                else 
                {
					DrawButtonState(g, iaNormal, 0);
					return;
				}
			}

			// State 1 is the normal, unpressed look; state 0 is shared by pressed and disabled,
			// with the disabled image attributes telling them apart.
			DrawButtonState(g, iaNormal, 1);
		}

        /// <summary>
        /// Draws the button state.
        /// </summary>
        /// <param name="g">The Graphics object.</param>
        /// <param name="ia">image attributes, i.e. enabled or disabled</param>
        /// <param name="i">The state of the button</param>
		protected virtual void DrawButtonState(Graphics g, ImageAttributes ia, short i) 
        {
			// Any state outside 0 or 1 falls back to 1, which keeps the image indexes inside the
			// two pairs the strips provide.
			if (i < 0 || i > 1) i = 1;

			// The end strip holds pairs per state: index i*2 is the left cap and i*2+1 the right
			// cap, so state 0 uses images 0 and 1 and state 1 uses images 2 and 3.
			g.DrawImage(ilEnds.Images[i * 2], rcLeft, 0, 0, ilEnds.ImageSize.Width, ilEnds.ImageSize.Height, GraphicsUnit.Pixel, ia);
			g.DrawImage(ilEnds.Images[i * 2 + 1], rcRight, 0, 0, ilEnds.ImageSize.Width, ilEnds.ImageSize.Height, GraphicsUnit.Pixel, ia);
			
			// The brush is created per paint and disposed right after filling, so no GDI handle is
			// kept between paints.
			TextureBrush tbCenter = new TextureBrush(ilCenter.Images[i], new Rectangle(0, 0, ilCenter.ImageSize.Width, ilCenter.ImageSize.Height), ia);
			tbCenter.WrapMode = WrapMode.Tile;			
			// The 1-pixel-wide center slice is tiled across the gap between the caps; for an
			// 80-pixel button with 12-pixel caps it covers x 12 to 68, 56 pixels wide.
			g.FillRectangle(tbCenter, ilEnds.ImageSize.Width, 0, Width - ilEnds.ImageSize.Width * 2, ilCenter.ImageSize.Height);
			tbCenter.Dispose();			
		}

        /// <summary>
        /// Draws the text.
        /// </summary>
        /// <param name="g">The Graphics object to use to draw</param>
		protected virtual void DrawText(Graphics g) 
        {
			RectangleF rcText = new RectangleF(0, 0, Width, Height - ButtonShadowOffset); 
			
			int nOffset = 1;
			
			StringFormat sfStyle = new StringFormat();
			sfStyle.Alignment = StringAlignment.Center;			
			sfStyle.LineAlignment = StringAlignment.Center;
			
			// Text is drawn twice: first in gray one pixel lower as a shadow, then in the fore
			// color at the original position on top of it.
			rcText.Offset(0, nOffset);
			SolidBrush brSolid = new SolidBrush(Color.Gray);
			g.DrawString(Text, Font, brSolid, rcText, sfStyle);
			brSolid.Dispose();
			
			rcText.Offset(0, -nOffset);
			brSolid = new SolidBrush(ForeColor);
			g.DrawString(Text, Font, brSolid, rcText, sfStyle);
			brSolid.Dispose();
		}

        /// <summary>
        /// Detects whether the control is hosted in a designer.
        /// </summary>
        /// <returns></returns>
		protected virtual bool DesignModeDetected() 
        {
			IDesignerHost host = (IDesignerHost)GetService(typeof(IDesignerHost));
			if (host == null) return false;
			return true;
		}
		#endregion
    }

    /// <summary>
    /// Glass Button Designer
    /// </summary>
    public class GlassButtonDesigner : System.Windows.Forms.Design.ControlDesigner
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GlassButtonDesigner"/> class.
        /// </summary>
        public GlassButtonDesigner()
        {

        }
        #endregion


        #region Protected Methods

        /// <summary>
        /// Post Filter Properties for GlassButton
        /// </summary>
        /// <param name="Properties">The properties of the GlassButton to filter</param>
        protected override void PostFilterProperties(System.Collections.IDictionary Properties)
        {
            // These properties are hidden because painting ignores them: the background comes from
            // the parent and the look from the image strips, with text always centered.
            Properties.Remove("AllowDrop");
            Properties.Remove("BackColor");
            Properties.Remove("BackgroundImage");
            Properties.Remove("ContextMenu");
            Properties.Remove("FlatStyle");
            Properties.Remove("Image");
            Properties.Remove("ImageAlign");
            Properties.Remove("ImageIndex");
            Properties.Remove("ImageList");
            Properties.Remove("TextAlign");
        }
        #endregion
    }
}
