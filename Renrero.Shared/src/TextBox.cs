/*
 * A WinForms text box that swaps its background color on focus and paints its own one-pixel border
 * in a chosen color. Each time the native control finishes a paint message, the overridden WndProc
 * draws four lines around the control's outer edge with the border pen. The pen's color is the
 * BorderColor property, so no separate color field exists. The property setters invalidate the
 * control so that the next paint picks up the new colors. The border style is pinned to
 * FixedSingle, which reserves the one-pixel edge that the custom border is drawn over.
 */
using System;
using System.ComponentModel;
using System.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Renrero.Shared
{
    public class TextBox : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Win32 paint message, checked in WndProc after the base control has handled it.
        /// </summary>
        const int WM_PAINT				= 0x000f;

        public TextBox()
        {
            // The designer method assigns BorderStyle through the hiding property below, which
            // forces FixedSingle whatever value is passed.
            this.InitializeComponent();

            this.border = new Pen(Brushes.Black, 1.0f);
            this.unhighlighted = Color.White;
            this.highlighted = Color.FromArgb(255, 246, 211);
            // This must follow the pen creation above, because the BorderColor setter writes into
            // the pen's Color and would hit a null pen otherwise.
            BorderColor = Color.FromArgb(200, 200, 200);
        }

        #region Private

        private Color unhighlighted;
        private Color highlighted;
        /// <summary>
        /// Holds the border color as its Color and is reused for every paint rather than rebuilt.
        /// </summary>
        private Pen border;

        #endregion Private

        #region Designer Properties

        /// <summary>
        /// Border Color
        /// </summary>
        [Category( "Appearance" )]
        [DefaultValue( typeof( System.Drawing.Color ), "200,200,200" )]
        [Description( "The border color of the text box" )]
        [Browsable( true )]
        public Color BorderColor
        {
            get
            {
                return this.border.Color;
            }
            set
            {
                this.border.Color = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// BackColor when focused
        /// </summary>
        [Category( "Appearance" )]
        [DefaultValue( typeof( System.Drawing.Color ), "255,246,211" )]
        [Description( "The background color of the text box when it has focus" )]
        [Browsable( true )]
        public Color FocusedColor
        {
            get
            {
                return this.highlighted;
            }
            set
            {
                this.highlighted = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// BackColor when not focused
        /// </summary>
        [Category( "Appearance" )]
        [DefaultValue( typeof( System.Drawing.Color ), "255,255,255" )]
        [Description( "The background color of the text box when it doesn't have focus" )]
        [Browsable( true )]
        public Color UnfocusedColor
        {
            get
            {
                return this.unhighlighted;
            }
            set
            {
                this.unhighlighted = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Border Style (Hidden, replaced by BorderColor)
        /// </summary>
        [Category( "Appearance" )]
        [DefaultValue( BorderStyle.FixedSingle )]
        [Description( "This cannot be changed" )]
        [Browsable( false )]
        public new BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                // The incoming value is ignored, so every assignment, including
                // designer-serialized ones, leaves the native style at FixedSingle.
                base.BorderStyle = BorderStyle.FixedSingle;
            }
        }

        #endregion

        #region IComponent Stuff

        /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        #endregion // IComponent Stuff

        #region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			this.BackColor = System.Drawing.Color.White;
			this.BorderStyle = BorderStyle.FixedSingle;
		}
		#endregion // Component Designer generated code

		#endregion

        #region Overridden Methods

        protected override void OnGotFocus( EventArgs e )
        {
            // Swaps the background to the focus color. The base call follows so that GotFocus
            // handlers see the new color.
            this.BackColor = this.highlighted;
            base.OnGotFocus( e );
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.BackColor = this.unhighlighted;
            base.OnLostFocus(e);
        }

        #region Windows.Forms Wierdness

        /// <summary>
        /// The border is drawn after base.WndProc so that it lands on top of whatever the native
        /// control just painted. Drawing it before would let the native paint overwrite it.
        /// </summary>
        protected override void WndProc( ref Message m )
        {
            base.WndProc( ref m );

            if( m.Msg == TextBox.WM_PAINT )
            {
                // Create a graphics object so that we can call some handy methods
                Graphics g = Graphics.FromHwnd( this.Handle );

                // Calculate the locations of the edges
                int rightEdge = this.Width - 1;
                // Pixel coordinates run from 0 to size minus one, so a Width of 100 puts the right
                // edge line at x = 99, the last visible column.
                int bottomEdge = this.Height - 1;
                
                // Draw the border
                g.DrawLine( this.border, 0,         0,          0,          bottomEdge );
                // The four lines trace the left, top, bottom and right edges in turn. Together
                // they cover the full outer rectangle.
                g.DrawLine( this.border, 0,         0,          rightEdge,  0          );
                g.DrawLine( this.border, 0,         bottomEdge, rightEdge,  bottomEdge );
                g.DrawLine( this.border, rightEdge, 0,          rightEdge,  bottomEdge );

                // Dispose of the Graphics object
                g.Dispose();
            }
        }

        #endregion // Windows.Forms Wierdness

        #endregion // Overridden Methods
    }
}
