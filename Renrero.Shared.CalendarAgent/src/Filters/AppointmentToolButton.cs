/*
 * Draws one small image button on an appointment element of the schedule control, picking its
 * bitmaps by button kind and toolbar size. The static constructor loads every image once from
 * embedded resources into per-size arrays indexed by the Sizes value (Small 0, Medium 1, Large 2).
 * Setting Style selects the off, over and down bitmaps for the stored size, then resizes the
 * rectangle and pins it to the parent's right edge, so size must be set before Style. The toolbar
 * then calls ShiftLeft with the running width of buttons already placed, so each new button sits
 * to the left of the earlier ones. DrawButton paints the down, over or off image depending on the
 * mouse state.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Drawing.Drawing2D;
using Infragistics.Win.UltraWinSchedule;
using Infragistics.Win;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Summary description for AppointmentToolButton.
	/// </summary>
	public class AppointmentToolButton : ButtonUIElement
	{
		// owner appoint
		private Appointment appointment;

		// images static to this class
		static Bitmap[]	alarmoff = new Bitmap[3],
			alarmover = new Bitmap[3],
			alarmdown = new Bitmap[3],
			attachmentsoff = new Bitmap[3],
			attachmentsover = new Bitmap[3],
			attachmentsdown = new Bitmap[3],
			attendeesoff = new Bitmap[3],
			attendeesover = new Bitmap[3],
			attendeesdown = new Bitmap[3],
			conflictoff = new Bitmap[3],
			conflictover = new Bitmap[3],
			conflictdown = new Bitmap[3],
			spacer = new Bitmap[3],
			reoccuroff = new Bitmap[3],
			reoccurover = new Bitmap[3],
			reoccurdown = new Bitmap[3],
			menuoff = new Bitmap[3],
			menuover = new Bitmap[3],
			menudown = new Bitmap[3],
			menusmalloff = new Bitmap[3],
			menusmallover = new Bitmap[3],
			menusmalldown = new Bitmap[3];

		// bitmaps currently in use
		private Bitmap	off,
			over,
			down;

		// size of toolbar
		private AppointmentToolbar.Sizes size;

		// style
		private Styles style;

		/// <summary>
		/// tb button types
		/// </summary>
		public enum Styles
		{
			/// <summary>the menu style</summary>
			Menu,
			/// <summary>the alarm style</summary>
			Alarm,
			/// <summary>the attachments style</summary>
			Attachments,
			/// <summary>the attendees style</summary>
			Attendees,
			/// <summary>the conflict style</summary>
			Conflict,
			/// <summary>the recurrence style</summary>
			Reoccur,
			/// <summary>the spacer style</summary>
			Spacer,
		}

		/// <summary>
		/// Setting this reapplies images and bounds at once; it depends on size and Parent already
		/// being set, because SetStyle indexes the arrays by size and reads the parent rectangle.
		/// </summary>
		public Styles Style 
		{
			get { return style ; }
			set 
			{
				style = value;
				// Runs after the field is stored because SetStyle switches on the field, not on
				// the value passed in.
				SetStyle();
			}
		}

		static AppointmentToolButton ( )
		{
			// Runs before the first instance is created, so every instance finds the shared arrays
			// filled; an exception thrown here surfaces as a TypeInitializationException on first
			// use of the type.
			LoadImages( );
		}

		/// <summary>
		/// Rect starts as the whole parent rectangle and is narrowed by the Style setter, which is
		/// why size is assigned before Style.
		/// </summary>
		public AppointmentToolButton(UIElement parent, Appointment _appointment, Styles _style, AppointmentToolbar.Sizes _size) : base ( parent ) 
		{
			// set rect
			this.Rect = parent.Rect;
			// remember appointment
			this.appointment = _appointment;
			// remember size
			this.size = _size;
			// set style
			this.Style = _style;
		}

		/// <summary>
		/// Loads the button images for every toolbar size
		/// </summary>
		private static void LoadImages ( )
		{
			// The loop index doubles as the Sizes value, so i = 1 builds names such as
			// "...Toolbar.Medium.Alarm.Off.bmp" and fills slot 1, matching the (int)size casts in
			// SetStyle.
			for ( int i=0; i<3; i++)
			{
				// get rootstring
				string file = "Renrero.Shared.CalendarAgent.Filters.Images.Appointments.Toolbar.";
				// add size responsiveness
				switch(i)
				{
					case 0: file += "Small."; break;
					case 1: file += "Medium."; break;
					case 2: file += "Large."; break;
				}
				// load bitmaps
				alarmoff[i]				= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Alarm.Off.bmp"));
				alarmover[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Alarm.Over.bmp"));
				alarmdown[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Alarm.Down.bmp"));
				attachmentsoff[i]		= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Attachments.Off.bmp"));
				attachmentsover[i]		= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Attachments.Over.bmp"));
				attachmentsdown[i]		= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Attachments.Down.bmp"));
				attendeesoff[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Attendees.Off.bmp"));
				attendeesover[i]		= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Attendees.Over.bmp"));
				attendeesdown[i]		= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Attendees.Down.bmp"));
				conflictoff[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Conflict.Off.bmp"));
				conflictover[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Conflict.Over.bmp"));
				conflictdown[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Conflict.Down.bmp"));
				// The spacer has one image per size, taken from the Right resource, and no over or
				// down variant.
				spacer[i]				= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Right.bmp"));
				reoccuroff[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Reoccur.Off.bmp"));
				reoccurover[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Reoccur.Over.bmp"));
				reoccurdown[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Reoccur.Down.bmp"));
				// The small arrow set is loaded for every size because menu buttons in Small and
				// Large use it, and SetStyle reads its height for every style.
				menusmalloff[i]			= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "ArrowSmall.Off.bmp"));
				menusmallover[i]		= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "ArrowSmall.Over.bmp"));
				menusmalldown[i]		= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "ArrowSmall.Down.bmp"));
				// only medium has special arrows
				if ( i == (int)AppointmentToolbar.Sizes.Medium )
				{
					// load bitmaps
					menuoff[i]				= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Arrow.Off.bmp"));
					// Outside Medium the menuoff, menuover and menudown slots stay null, which is
					// why SetStyle sends Small and Large menus to the small arrows.
					menuover[i]				= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Arrow.Over.bmp"));
					menudown[i]				= new Bitmap(Assembly.GetAssembly(typeof(AppointmentToolButton)).GetManifestResourceStream(file + "Arrow.Down.bmp"));
				}
			}
		}

		/// <summary>
		/// Set the style of the element
		/// </summary>
		private void SetStyle ( )
		{
			// set the images
			switch ( style )
			{
				case Styles.Alarm:
				{
					off = alarmoff[(int)size];
					over = alarmover[(int)size];
					down = alarmdown[(int)size];
					break;
				}
				case Styles.Attachments:
				{
					off = attachmentsoff[(int)size];
					over = attachmentsover[(int)size];
					down = attachmentsdown[(int)size];
					break;
				}
				case Styles.Attendees:
				{
					off = attendeesoff[(int)size];
					over = attendeesover[(int)size];
					down = attendeesdown[(int)size];
					break;
				}
				case Styles.Conflict:
				{
					off = conflictoff[(int)size];
					over = conflictover[(int)size];
					down = conflictdown[(int)size];
					break;
				}
				// Only the Medium index holds the large arrow images, so the other two sizes must
				// take the small-arrow set.
				case Styles.Menu:
				{
					// use the small no matter what
					if ( size == AppointmentToolbar.Sizes.Large || size == AppointmentToolbar.Sizes.Small )
					{
						off = menusmalloff[(int)size];
						over = menusmallover[(int)size];
						down = menusmalldown[(int)size];
					}
					else
					{
						off = menuoff[(int)size];
						over = menuover[(int)size];
						down = menudown[(int)size];
					}
					break;
				}
				case Styles.Reoccur:
				{
					off = reoccuroff[(int)size];
					over = reoccurover[(int)size];
					down = reoccurdown[(int)size];
					break;
				}
				// With over and down null, DrawButton always falls through to the off image, so
				// the spacer never reacts to the mouse.
				case Styles.Spacer:
				{
					off = spacer[(int)size];
					over = null;
					down = null;
					break;
				}
			}
			// auto-size rect so images always drawn properly
			Rectangle rect = this.Rect;
			rect.Width = off.Width;
			// Height comes from the small-arrow image of this size rather than from the chosen
			// image, so every button in one toolbar gets the same height.
			rect.Height = menusmalloff[(int)size].Height;
			// X puts the right edge on the parent's right edge, e.g. parent right 200 and width 16
			// give X 184; ShiftLeft later moves it further left.
			Rectangle parentRect = this.Parent.Rect;
			// shift right
			rect.X = parentRect.Right - rect.Width;
			this.Rect = rect;
		}
		
		/// <summary>
		/// draw this element
		/// </summary>
		/// <param name="drawParams"></param>
		/// <returns></returns>
		public int DrawButton(ref UIElementDrawParams drawParams)
		{
			// calc size of bitmap
			Rectangle r = new Rectangle(
				this.Rect.Left,
				this.Rect.Top,
				this.Rect.Width,
				this.Rect.Height);

			// wrap for non-stretch
			ImageAttributes attr = new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			// Pressed wins over hover, which wins over the resting image; the null checks let a
			// button without state images still draw its off image.
			if ( IsMouseDown && down != null )
				drawParams.DrawImage( down, new Rectangle(r.Left, r.Top, r.Width, r.Height), true, attr );
			else if ( IsMouseOver && over != null )
				drawParams.DrawImage( over, new Rectangle(r.Left, r.Top, r.Width, r.Height), true, attr ); 
			else
				drawParams.DrawImage( off, new Rectangle(r.Left, r.Top, r.Width, r.Height), true, attr ); 

			// done
			return r.Left;
		}

		/// <summary>
		/// Shift left && return total width
		/// </summary>
		public int ShiftLeft(int value)
		{
			// value is the width already taken by buttons to the right. Example: the menu button
			// of width 16 gets ShiftLeft(0) and returns 16; a next button of width 14 moves 16
			// left and returns 30 for the one after it.
			Rectangle r = this.Rect;
			// shift
			r.X -= value;
			// Rectangle is a struct, so the shifted copy has to be written back to Rect.
			this.Rect = r;
			// return
			return value + this.Rect.Width;
		}
	}
}
