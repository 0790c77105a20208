namespace Renrero.Shared
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    /// <summary>
    /// A combo box that draws its own flat border over the native 3D frame after each paint and
    /// changes its background color with focus.
    /// </summary>
    public class ComboBox : System.Windows.Forms.ComboBox
    {
        #region Events, Menues, and Messages
        private const int WM_PAINT = 0xf;
        #endregion
        #region Declarations
        private System.ComponentModel.IContainer components = null;

        //our colors and pens for framing
        Color unhighlighted;
        Color highlighted;

        Pen border, backcover;
        #endregion
        #region constructors and destructors

        public ComboBox()
        {

            InitializeComponent();

            //draw in the framing
            border = new Pen(Brushes.Gray, 1);
            backcover = new Pen(Brushes.White, 1);

            //set the default colors for the textbox		
            unhighlighted = Color.White;
            highlighted = Color.FromArgb(255, 246, 211); //a kind of dark yellowish color

            //force a repaint of the 3D borders
            BorderColor = Color.FromArgb(200, 200, 200);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != components)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BackColor = System.Drawing.Color.White;
        }
        #endregion
        #region Properties
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "200,200,200")]
        [Browsable(true), Description("The border color of the combo box")]
        public Color BorderColor
        {
            get { return border.Color; }
            set { border.Color = value; Invalidate(); }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "255,246,211")]
        [Browsable(true), Description("The background color of the text box when it has focus")]
        public Color FocusedColor
        {
            get
            {
                return highlighted;
            }
            set
            {
                highlighted = value;
                Invalidate();
            }
        }

        [Category("Appearance")]
        [DefaultValue(typeof(Color), "255,255,255")]
        [Browsable(true), Description("The background color of the text box when it doesn't have focus")]
        public Color UnfocusedColor
        {
            get
            {
                return unhighlighted;
            }
            set
            {
                unhighlighted = value;
                Invalidate();
            }
        }
       
        #endregion
        #region Focus events

        protected override void OnGotFocus(EventArgs e)
        {
            // BackColor changes before base.OnGotFocus, so GotFocus handlers already see the
            // focused color.
            this.BackColor = FocusedColor;
            base.OnGotFocus(e);
        }

        protected override void OnLostFocus(EventArgs e)
        {
            this.BackColor = UnfocusedColor;
            base.OnLostFocus(e);
        }
        #endregion    
        #region dras mouse messages

        protected override void WndProc(ref Message m)
        {
            // The native paint runs first and the border is drawn on top. In the other order the
            // native frame would cover these lines.
            base.WndProc(ref m);

            if (WM_PAINT == m.Msg)
            {
                // WM_PAINT gives no PaintEventArgs, so a Graphics is taken from the window handle
                // and disposed at the end.
                Graphics g = Graphics.FromHwnd(base.Handle);

                //frames draw asymetrically and are not easy to handle as transparent images withouut another form of transparency
                //so we draw them manually just to be safe
                int width = base.Width - 1, height = base.Height - 1;

                //left gray line
                g.DrawLine(border, 0, 0, 0, height);

                //top gray line
                g.DrawLine(border, 0, 0, width, 0);

                //bottom gray bar
                g.DrawLine(border, 0, height, width, height);

                //right
                g.DrawLine(border, width, 0, width, height);


                //now draw a white line (the one included in the 3d bevel)
                width--; height--;
                g.DrawLine(backcover, 1, 1, 1, height);

                //top white line
                g.DrawLine(backcover, 1, 1, width, 1);

                //bottom white bar
                g.DrawLine(backcover, 1, height, width, height);

                //right
                g.DrawLine(backcover, width, 1, width, height);

                //free the graphics
                g.Dispose();
            }
        }
        #endregion
    }
}
