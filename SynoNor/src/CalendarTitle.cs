/*
 * A title strip with previous and next buttons and a label showing the current date or date range.
 * The Date and View setters and DateRange store the state and call SetDate, which formats the
 * label for the current view. The buttons only re-raise their clicks as ClickPrevious and
 * ClickNext, leaving navigation to the listener.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using Renrero.Shared;
using Infragistics.Win;

namespace SynoNor
{
	public class CalendarTitle : System.Windows.Forms.UserControl
	{
		private System.DateTime startDate;
		private System.DateTime endDate;
		private Views view;
		private System.Windows.Forms.Label lblDate;
		private Renrero.Shared.BitmapButton btnPrev;
		private Renrero.Shared.BitmapButton btnNext;

		public DateTime Date
		{
			set
			{
				startDate = value;
				endDate = value;
				SetDate();
			}
		}
		public void DateRange( DateTime start, DateTime end )
		{
			startDate = start;
			endDate = end;
			SetDate();
		}
		public Views View
		{
			set
			{
				view = value;
				SetDate();
			}
		}
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// SetDate is not called here, so the label stays empty until Date, DateRange or View is
		/// set.
		/// </summary>
		public CalendarTitle()
		{
			view = Views.Month;
			startDate = DateTime.Now;
			endDate = DateTime.Now;
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalendarTitle));
            this.lblDate = new System.Windows.Forms.Label();
            this.btnPrev = new Renrero.Shared.BitmapButton();
            this.btnNext = new Renrero.Shared.BitmapButton();
            this.SuspendLayout();
            // 
            // lblDate
            // 
            this.lblDate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDate.BackColor = System.Drawing.Color.Transparent;
            this.lblDate.Location = new System.Drawing.Point(56, 0);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(608, 19);
            this.lblDate.TabIndex = 2;
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPrev.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnPrev.Down")));
            this.btnPrev.Location = new System.Drawing.Point(15, 0);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnPrev.Off")));
            this.btnPrev.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnPrev.Over")));
            this.btnPrev.Size = new System.Drawing.Size(19, 19);
            this.btnPrev.TabIndex = 0;
            this.btnPrev.TabStop = false;
            this.btnPrev.Text = "Previous Month";
            this.btnPrev.Click += new System.EventHandler(this.OnPrevious);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNext.Down = ((System.Drawing.Bitmap)(resources.GetObject("btnNext.Down")));
            this.btnNext.Location = new System.Drawing.Point(34, 0);
            this.btnNext.Name = "btnNext";
            this.btnNext.Off = ((System.Drawing.Bitmap)(resources.GetObject("btnNext.Off")));
            this.btnNext.Over = ((System.Drawing.Bitmap)(resources.GetObject("btnNext.Over")));
            this.btnNext.Size = new System.Drawing.Size(19, 19);
            this.btnNext.TabIndex = 1;
            this.btnNext.TabStop = false;
            this.btnNext.Text = "Next Month";
            this.btnNext.Click += new System.EventHandler(this.OnNext);
            // 
            // CalendarTitle
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(230)), ((System.Byte)(235)), ((System.Byte)(239)));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.lblDate);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "CalendarTitle";
            this.Size = new System.Drawing.Size(672, 19);
            this.ResumeLayout(false);

        }
		#endregion
		public event System.EventHandler ClickPrevious;
		public event System.EventHandler ClickNext;

		private void OnPrevious( object sender, System.EventArgs e )
		{
			// The event is raised with this control as the sender, not the button that was
			// clicked.
			if ( ClickPrevious != null )
				ClickPrevious( this, e );
		}
		private void OnNext( object sender, System.EventArgs e )
		{
			if ( ClickNext != null )
				ClickNext( this, e );
		}
		private void SetDate()
		{
			switch ( view )
			{
				case Views.Day:
					lblDate.Text = startDate.ToString( "dddd, MM/dd/yy" );
					break;
				// WorkWeek and Week share one format, showing both ends of the range with weekday
				// names.
				case Views.WorkWeek:
					lblDate.Text = string.Format( "{0} - {1}", startDate.ToString( "dddd, MM/dd/yy" ), endDate.ToString( "dddd, MM/dd/yy" ) );
					break;
				case Views.Week:
					lblDate.Text = string.Format( "{0} - {1}", startDate.ToString( "dddd, MM/dd/yy" ), endDate.ToString( "dddd, MM/dd/yy" ) );
					break;
				// Month and any other view show only the month and year of startDate, ignoring
				// endDate.
				case Views.Month:
				default:
					lblDate.Text = startDate.ToString( "MMMM yyyy" );
					break;
			}
		}
	}
}
