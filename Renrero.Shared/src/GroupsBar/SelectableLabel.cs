/*
 * A Windows Forms label that restyles itself on each paint from the Selected flag of an attached
 * ISelectable. It can switch its background between two colours, and by default it switches its
 * font between bold and regular. It reads the flag only while painting, so a change in selection
 * shows only after the label is repainted.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Renrero.Shared.GroupsBar
{
	/// <summary>
	/// A simple label that keeps a flag to say whether it is selected or not, and acts accordingly
	/// </summary>
    public class SelectableLabel : Label
    {
        private Color selectedColour;
        private Color unSelectedColour;
        /// <summary>
        /// Source of the selected state; while it is null, painting leaves the colour and font as
        /// they are.
        /// </summary>
        private ISelectable selector;
        private bool changeColour;
        private bool changeBoldness;

        public Color SelectedColour
        {
            get { return selectedColour; }
            set { selectedColour = value; }
        }

        public Color UnSelectedColour
        {
            get { return unSelectedColour; }
            set { unSelectedColour = value; }
        }

        public ISelectable Selector
        {
            get { return selector; }
            set { selector = value; }
        }

        public bool ChangeColour
        {
            get { return changeColour; }
            set { changeColour = value; }
        }

        public bool ChangeBoldness
        {
            get { return changeBoldness; }
            set { changeBoldness = value; }
        }

        public SelectableLabel()
            : base()
        {
            selectedColour = Color.FromArgb(255, 246, 211);
            unSelectedColour = Color.Transparent;

            // By default the font follows selection and the background does not, unless
            // ChangeColour is turned on.
            changeColour = false;
            changeBoldness = true;

            // Together these three styles turn on custom painting with double buffering, which
            // cuts flicker when the label restyles itself.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (selector != null)
            {
                if (changeColour)
                {
                    if (selector.Selected)
                    {
                        BackColor = SelectedColour;
                    }
                    else
                    {
                        BackColor = UnSelectedColour;
                    }
                }
                // The font is set only when the boldness changes: setting it repaints the label.
                if (changeBoldness && Font.Bold != selector.Selected)
                {
                    if (selector.Selected)
                    {
                        // new Font(Font, style) keeps the family and size but replaces the whole
                        // style, so italic or underline is dropped.
                        Font = new Font(Font, FontStyle.Bold);
                    }
                    else
                    {
                        Font = new Font(Font, FontStyle.Regular);
                    }
                }
            }
            // The base paint draws the text with whatever colour and font were set above.
            base.OnPaint(e);
        }
    }
}
