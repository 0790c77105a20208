/*
 * A borderless child control that shows the calendar drop-down of an UltraCalendarCombo, holding
 * no drawing or cursor logic of its own. Painting, the cursor lookup and the main UI element are
 * all taken from the owning combo's CalendarDropDownUIElement. The combo is fixed at construction,
 * and painting is skipped while the combo reports it is updating.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;
using Infragistics.Win.UltraWinMaskedEdit;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// UltraCalendarDropDownControl
	/// </summary>
	[ToolboxItem( false )]
	public class UltraCalendarDropDownControl : Control, IUltraControlElement
	{
		#region Private
		private UltraCalendarCombo calendarComboControl = null;
		#endregion // Private

		#region Constructor
		internal UltraCalendarDropDownControl( UltraCalendarCombo owningControl )
		{
			// A null owner throws here, because every member below reaches through this reference.
			if ( owningControl == null )
				throw new ArgumentNullException( );

            this.BackColor = SystemColors.Window;
			this.calendarComboControl = owningControl;

			// initialize control styles:
			//
			this.SetStyle( ControlStyles.AllPaintingInWmPaint, true );
			this.SetStyle( ControlStyles.ResizeRedraw, true );
            // The control cannot take focus, so the drop-down does not draw focus away from the
            // combo's editor.
            this.SetStyle( ControlStyles.Selectable, false );
            this.SetStyle( ControlStyles.DoubleBuffer, false );
            this.SetStyle( ControlStyles.StandardClick, true );
            this.SetStyle( ControlStyles.StandardDoubleClick, false );
            this.SetStyle( ControlStyles.ContainerControl, false );
            this.SetStyle( ControlStyles.CacheText, false );

		}
		#endregion // Constructor

		#region Overrides

		#region OnPaint

		/// <summary>
		/// Draws the contents od the form
		/// </summary>
		/// <param name="pe"></param>
		protected override void OnPaint(PaintEventArgs pe)
		{
			// The early return on a null combo keeps painting from failing.
			if ( null == this.calendarComboControl )
				return;

			// Don't draw the control until after the pass has completed.
			//
			if ( this.calendarComboControl.IsUpdating )
				return;

			// The third argument is the inverse of the DoubleBuffer style, which the constructor
			// turns off, so it is true here.
			this.calendarComboControl.CalendarDropDownUIElement.Draw( pe.Graphics, pe.ClipRectangle,
                !this.GetStyle( ControlStyles.DoubleBuffer ), this.calendarComboControl.AlphaBlendMode, true );
		}
		#endregion // OnPaint

		#region OnPaintBackground

		// We don't need the handler.
		//
		/// <summary>
		/// OnPaintBackground
		/// </summary>
		/// <param name="pe">a PaintEventArgs that contains information about the control to paint.</param>
		protected override void OnPaintBackground( PaintEventArgs pe )
		{
		}
		#endregion // OnPaintBackground

		#region Cursor

		/// <summary>
		/// Provides the current mouse cursor.
		/// </summary>
		public override Cursor Cursor
		{
			get
			{
				if ( null != this.calendarComboControl )
				{
					// The element's current cursor takes priority, and the control's own cursor is
					// used only when the element reports none.
					Cursor cursor = this.calendarComboControl.CalendarDropDownUIElement.CurrentCursor;

					if ( null != cursor )
						return cursor;
				}

				return base.Cursor;
			}

			set
			{
				// The setter stores only the base value, so a set cursor shows only while the
				// element supplies none.
				base.Cursor = value;
			}
		}
		#endregion Cursor

		#region BaseCursor

		/// <summary>
		/// This property returns the default Cursor.
		/// </summary>
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		[Browsable(false)]
		public Cursor BaseCursor
		{
			get
			{
				// The stored cursor is returned without the element lookup that Cursor does.
				return base.Cursor;
			}
		}
		#endregion BaseCursor

		#region IUltraControlElement Members

		ControlUIElementBase IUltraControlElement.MainUIElement
		{
			get
			{
				// This is the same element that OnPaint draws and that Cursor queries.
				return this.calendarComboControl.CalendarDropDownUIElement;
			}
		}


		#endregion

		#endregion // Overrides


	}
}
