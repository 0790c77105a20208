using System.Windows.Forms;
using System.Drawing;

namespace Infragistics.Win.UltraWinSchedule.DayView
{
    /// <summary>
	/// Selected appointment UIElement.
	/// </summary>
	public class AppointmentSelectedUIElement : UIElement
	{
		private Appointment appointment = null;

		#region Constructor
	
		/// <summary>
		/// Initializes a new <see cref="AppointmentSelectedUIElement"/>.
		/// </summary>
		/// <param name="parent">Parent element.</param>
		/// <param name="appointment">The selected appointment.</param>
		public AppointmentSelectedUIElement( UIElement parent, Appointment appointment ) : base( parent )
		{
			this.appointment = appointment;
		}
		
		#endregion Constructor

		#region DrawImageBackground

		/// <summary>
		/// Draws background of the element.
		/// </summary>
		/// <param name="drawParams">Provides parameters for drawing.</param>
		protected override void DrawImageBackground( ref UIElementDrawParams drawParams )
		{
			// Dotn draw the background. Do nothing.
            // Otherwise the appointment's fore color wont get drawn since we are drawing
            // with opaque brush making it hidden behind this element. Since this element is
            // after the appointment element, it gets drawn last making any drawn pixels on
            // top of the appointment element, hence hiding the foreground text that
            // appointment element draws. Actually the text does get drawn by appointment
            // element, but its drawn behind this element.
            // 
		}

		#endregion // DrawImageBackground

		#region BorderStyle
		
		/// <summary>
		/// Border style of this element.
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
                return UIElementBorderStyle.Solid;
			}
		}

		#endregion // BorderStyle

		#region BorderSides

		/// <summary>
		/// Border sides of this element.
		/// </summary>
		public override Border3DSide BorderSides
		{
			get
			{
				return Border3DSide.All;
			}
		}

		#endregion // BorderSides

		#region InitAppearance

		/// <summary>
		/// Initializes the appearance.
		/// </summary>
		/// <param name="appearance">The appearance to initialize.</param>
		/// <param name="requestedProps">Appearance properties are to be resolved</param>
		/// <remarks>
		/// <p>Derived classes override this method to initialize the AppearanceData structure that is
		/// used to set the appearance for this element that is passed in. No needs to
		/// call the base implementation.</p>
		/// 
		/// <p>Use requestedProps flags to find which properties are needed for drawing and the
		/// set flags to indicate which properties of the appearance are initialized.</p>
		/// </remarks>
        protected override void InitAppearance(ref AppearanceData appearance,
            ref AppearancePropFlags requestedProps)
		{
            // The bar color is the base back color, and clearing the flag keeps the resolve below
            // from replacing it.
            appearance.BackColor = this.appointment.BarColor;
            requestedProps &= ~AppearancePropFlags.BackColor;

			this.DayView.ResolveAppointmentAppearance(this.appointment, ref appearance, ref requestedProps);
 
			// WindowFrame is used only when border color was requested and the resolve left it
			// unset.
			if ( 0 != ( requestedProps & AppearancePropFlags.BorderColor )
				&& ! appearance.HasPropertyBeenSet( AppearancePropFlags.BorderColor ) )
			{
                appearance.BorderColor = SystemColors.WindowFrame;
				requestedProps &= ~AppearancePropFlags.BorderColor;
			}

			base.InitAppearance(ref appearance, ref requestedProps);
		}

		#endregion // InitAppearance


		#region DayView

		internal UltraDayView DayView
		{
			get
			{
				return (UltraDayView)this.Control;
			}
		}

		#endregion // DayView

		#region Appointment
		
		internal Appointment Appointment
		{
			get
			{
				return this.appointment;
			}
			set
			{
				this.appointment = value;
			}
		}
		
		#endregion // Appointment

	}
}
