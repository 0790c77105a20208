using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	/// <summary>
	/// UIElement with grabber resize on all four sides 
	/// </summary>
	public class ResizableMultiDayActivityUIElement : AdjustableUIElement
	{
		// Private Members
		// 
		private bool isRightResize = false;
        private bool isLeftResize = false;

		#region Constructors

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="parent"></param>
		public ResizableMultiDayActivityUIElement( UIElement parent ) : base( parent, true, false )
		{
		}

		#endregion // Constructors

		#region Overriden Methods

		#region PointInAdjustableArea

		/// <summary>
		/// Returns if the specified point is in the adjustable area of this AdjustableUIElement.
		/// </summary>
		/// <param name="point"></param>
		public override bool PointInAdjustableArea( Point point )
		{
			// The left edge counts anywhere within 3 px horizontally, with no vertical bounds
			// check, unlike the right edge below.
			if ( point.X >= Rect.Left -3 && point.X <= Rect.Left + 3 )
				return true;

			// The right edge needs the point within 3 px of Rect.Right and vertically inside the
			// rect.
			if ( point.X < Rect.Right -3 || point.X > Rect.Right + 3 || point.Y < Rect.Top || point.Y > Rect.Bottom )
				return false;

			return true;
		}
	
		#endregion // PointInAdjustableArea

        #region PointInLeftAdjustableArea

        /// <summary>
        /// Returns if the specified point is in the left adjustable area of this AdjustableUIElement.
        /// </summary>
        /// <param name="point"></param>
        protected bool PointInLeftAdjustableArea( Point point )
        {
            if ( point.X >= Rect.Left -3 && point.X <= Rect.Left + 3 && point.Y >= Rect.Top && point.Y <= Rect.Bottom )
                return true;
            return false;
        }

        #endregion // PointInLeftAdjustableArea

        #region PointInRightAdjustableArea

        /// <summary>
        /// Returns if the specified point is in the right adjustable area of this AdjustableUIElement.
        /// </summary>
        /// <param name="point"></param>
        protected bool PointInRightAdjustableArea( Point point )
        {
            if ( point.X >= Rect.Right -3 && point.X <= Rect.Right + 3 && point.Y >= Rect.Top && point.Y <= Rect.Bottom )
                return true;
            return false;
        }

        #endregion // PointInRightAdjustableArea

		#region IsAdjustableResizable 

		/// <summary>
		/// Returns if this is adjustable ui element and it can be resized.
		/// </summary>
		public override bool Adjustable
		{
			get
			{
				return true;
			}
		}

		#endregion // IsAdjustableResizable 

		#region GetAdjustableCursor

		/// <summary>
		/// Returns the uelement's cursor.
		/// </summary>
		/// <param name="point"></param>
		public override Cursor GetAdjustableCursor( Point point )
		{
			// Resizing is only horizontal, since the edges move the start or end day, so the
			// east-west cursor is always shown.
			return Cursors.SizeWE;
		}

		#endregion // GetAdjustableCursor

		#endregion // Overriden Methods

		#region IsRightResize
		/// <summary>
		/// The activity post collection condains the element that is in the top row of the activity. The 
		/// resize element provide grab bar on both the top (isRightResize == false) and bottom (isRightResize == true)
		/// </summary>
		public bool IsRightResize
		{ 
			get
			{
				// This is set by the owner to tell which edge is being dragged; the element itself
				// never sets it.
				return this.isRightResize;
			}
			set
			{
				this.isRightResize = value;
			}
		}

		#endregion //IsRightResize 
        
        #region IsLeftResize
        /// <summary>
        /// The activity post collection condains the element that is in the top row of the activity. The 
        /// resize element provide grab bar on both the left (IsLeftResize == true) and bottom (isRightResize == false)
        /// </summary>
        public bool IsLeftResize
        { 
            get
            {
                return this.isLeftResize;
            }
            set
            {
                this.isLeftResize = value;
            }
        }
        #endregion // IsLeftResize 
    }
}
