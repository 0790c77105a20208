/*
 * Paints appointments for the schedule views with GDI+. Each appointment is built from small
 * bitmap pieces: corners are drawn at their own size, while edge and centre pieces are tiled
 * across the rest of the rectangle. The pieces are recoloured to the appointment's bar colour
 * through a colour remap table. Most Draw methods take the element's draw parameters by reference,
 * read the Appointment from the element context, draw the frame, and then place the start time and
 * subject text. Several of them first call DrawAppointmentTools to paint tool buttons and learn
 * how far right the text may run. Bitmaps, fonts, pens and string formats are static; the static
 * constructor creates them once and every method shares them.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Renrero.Shared.CalendarBeans;

using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule;

namespace Renrero.Shared.CalendarAgent.Filters
{
	/// <summary>
	/// Owner-draw routines for appointments in the schedule views.
	/// </summary>
	public class AppointmentFilter
	{
		public const int MultiDayContinuationHeight = 5;

		/// <summary>
		/// Inset of the text area inside a bubble. The large day view uses it to offset the start
		/// time from the rectangle's top-left corner.
		/// </summary>
		public const int BubblePadX		= 2;
		public const int BubblePadY		= 1;
		public const int BubbleMarginX	= 10;

		/// <summary>
		/// Half of this value is added to the bullet image width to give the x offset where text
		/// starts after the bullet.
		/// </summary>
		public const int BulletSize		= 4;

		/// <summary>
		/// Frame pieces loaded by LoadImages. The one-letter and two-letter names are used as they
		/// stand; the draw methods place them around the edges and corners of an appointment
		/// rectangle, and mid fills the centre.
		/// </summary>
		private static Bitmap tl;
		private static Bitmap t;
		private static Bitmap l;
		private static Bitmap r;
		private static Bitmap bl;
		private static Bitmap b;
		private static Bitmap br;
		private static Bitmap mid;
		private static Bitmap tr;

		/// <summary>
		/// Three-part pieces drawn by DrawSmallTime: left cap, tiled middle, right cap.
		/// </summary>
		private static Bitmap timeleft;
		private static Bitmap timemiddle;
		private static Bitmap timeright;

		/// <summary>
		/// Pieces of the header band drawn along the top of a large day-view appointment, above the
		/// recoloured body.
		/// </summary>
		private static Bitmap barleft;
		private static Bitmap barmiddle;
		private static Bitmap barright;

		private static Bitmap bullet;

		/// <summary>
		/// Shared by the bubble and week styles so their single-line text is laid out the same way
		/// in every view.
		/// </summary>
		protected static StringFormat formatCenter;
		protected static StringFormat formatLeft;

		/// <summary>
		/// Used to outline or fill selected appointments; created once and never changed.
		/// </summary>
		protected static Pen	selectedPen;
		protected static Brush	selectedBrush;

		private static Font		appointmentFont;
				
		/// <summary>
		/// Runs once, before the first use of any static member. LoadImages comes first because
		/// every draw method reads the bitmaps. If a resource name is not found,
		/// GetManifestResourceStream returns null, the Bitmap constructor throws, and the type
		/// cannot be initialised.
		/// </summary>
		static AppointmentFilter()
		{
			LoadImages();

			// create the standard font for appointments
			appointmentFont = new Font("Tahoma", 7);

			// create resources to draw selections with
			selectedPen		= new Pen(Color.Black, 2);
			// Fill used behind selected single-day items in the bubble and week styles, drawn
			// before the bullet and text.
			selectedBrush	= new SolidBrush(Color.FromArgb(248,200,24));

			// create a string formating element for centered text
			formatCenter				= new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.LineLimit);
			// NoWrap together with LineLimit keeps the text on one line. Character trimming cuts
			// it at a character boundary when it is wider than the layout rectangle.
			formatCenter.LineAlignment	= StringAlignment.Center;
			formatCenter.Alignment		= StringAlignment.Center;
			formatCenter.Trimming		= StringTrimming.Character;

			// create a string formating element for left aligned text
			formatLeft				= new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.LineLimit);
			// Same one-line, vertically centred layout as formatCenter, but aligned to the near
			// (left) edge for text placed after the bullet.
			formatLeft.LineAlignment= StringAlignment.Center;
			formatLeft.Alignment	= StringAlignment.Near;
			formatLeft.Trimming		= StringTrimming.Character;
		}

		/// <summary>
		/// The class only holds static drawing routines, so no instances can be created.
		/// </summary>
		private AppointmentFilter()
		{ }

		/// <summary>
		/// The text colour is the complement of the bar colour, as computed by ColourPickerEngine,
		/// so the subject stays readable on any bar colour. A new brush is created on every call.
		/// </summary>
		private static Brush AppointmentTextBrush(Appointment appt)
		{
			return new SolidBrush(ColourPickerEngine.Instance.ColorComplement(appt.BarColor));                                                                
		}

		/// <summary>
		/// Drawing method for a tool button in a selected appts toolbar
		/// </summary>
		/// <param name="drawParams"></param>
		public static void DrawSmallTime(ref UIElementDrawParams drawParams)
		{
			// Draws a horizontal three-part image that fills the element rectangle.
			Rectangle rct	= drawParams.Element.Rect;

			// Tile wrap mode makes stretched destination rectangles repeat the source bitmap
			// instead of smearing its edge pixels.
			ImageAttributes attr = new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			drawParams.Element.GetContext(typeof(Appointment));

			// The middle is drawn first, between the two caps; the caps are then drawn at their
			// own widths over the ends. For example, with a 60-pixel rect and 4-pixel caps, the
			// middle is 52 pixels wide, starting 4 pixels in.
			drawParams.DrawImage(timemiddle,new Rectangle(rct.Left+timeleft.Width,rct.Top,rct.Width-timeleft.Width-timeright.Width,rct.Height),true,attr);
			drawParams.DrawImage(timeleft,new Rectangle(rct.Left,rct.Top,timeleft.Width,rct.Height),true,attr);
			drawParams.DrawImage(timeright,new Rectangle(rct.Right-timeright.Width,rct.Top,timeright.Width,rct.Height),true,attr);
		}

		public static void DrawLargeDayViewAppointment(ref UIElementDrawParams drawParams) 
		{
			// Draws a day-view appointment as a fixed-colour header band on top and a bar-coloured
			// body below it. The start time goes in the band, and the subject goes in the body.
			Rectangle rct	= drawParams.Element.Rect;

			ImageAttributes attr = new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			// The cast yields null if the element has no Appointment context; every later line
			// assumes it is present.
			Appointment data = drawParams.Element.GetContext(typeof(Appointment)) as Appointment;

			// draw outer corners (not changable by color)
			drawParams.DrawImage(barleft, new Rectangle(rct.Left,rct.Top,barleft.Width,barleft.Height),true,attr);
			// The bar pieces are drawn at their own height along the top edge. barmiddle spans the
			// width left between the two end pieces.
			drawParams.DrawImage(barright, new Rectangle(rct.Right-barright.Width,rct.Top,barright.Width,barright.Height),true,attr);
			// These three draws happen before SetRemapTable is called. Moving the remap earlier
			// would recolour the header band as well.
			drawParams.DrawImage(barmiddle, new Rectangle(rct.Left+barleft.Width,rct.Top, rct.Width-barleft.Width-barright.Width,barmiddle.Height),true,attr);
		
			// draw inner corners (changable by color)
			attr.SetRemapTable(new ColorMaps(data.BarColor).Array);
			
			// The body starts one band height below the top and stops above the bottom piece. For
			// example, a 60-pixel rect with a 16-pixel band and a 3-pixel bottom piece gives a
			// 41-pixel body.
			drawParams.DrawImage(mid, new Rectangle(rct.Left+l.Width, rct.Top+barmiddle.Height, rct.Width-l.Width-r.Width,rct.Height-barmiddle.Height-b.Height),true, attr);

			// The side pieces run from below the band end pieces down to the bottom corners.
			drawParams.DrawImage(l, new Rectangle(rct.Left,rct.Top+barleft.Height,l.Width,rct.Height-bl.Height-barleft.Height),true,attr);
			drawParams.DrawImage(r, new Rectangle(rct.Right-r.Width, rct.Top+barright.Height,r.Width,rct.Height-br.Height-barright.Height),true,attr);
			drawParams.DrawImage(bl, new Rectangle(rct.Left,rct.Bottom-bl.Height,bl.Width,bl.Height),true,attr);
			drawParams.DrawImage(b, new Rectangle(rct.Left+bl.Width,rct.Bottom-b.Height, rct.Width-bl.Width-br.Width,b.Height),true,attr);
			drawParams.DrawImage(br, new Rectangle(rct.Right-br.Width,rct.Bottom-br.Height,br.Width,br.Height),true,attr);
			
			// int.MaxValue means no tool button was drawn, so the text may run to the right edge.
			int toolsLeft = DrawAppointmentTools(ref drawParams);
			if ( toolsLeft == int.MaxValue )
			{
				toolsLeft = rct.Right;
			}

			// draw the string for the day view appointment
			Rectangle textRect = new Rectangle(rct.Left+BubblePadX,rct.Top+BubblePadY,toolsLeft-rct.Left-BubblePadX,barmiddle.Height-BubblePadY);
			// A bold copy of the element's font is used for the time. A new Font is created on
			// each paint.
			Font boldFont = new Font(drawParams.Font,FontStyle.Bold);
			// The format "t" is the current culture's short time pattern.
			string startTime = data.StartDateTime.ToString("t");
			// The width is measured with the whole rect width as the wrap limit, then truncated to
			// int.
			int timeWidth = (int) drawParams.Graphics.MeasureString(startTime, boldFont, rct.Width).Width;
			
			// The time is drawn only if it fits in the band before the tools. Otherwise it is left
			// out entirely rather than clipped.
			if ( timeWidth <= textRect.Width ) 
			{
				
				RectangleF timeRect = new RectangleF(textRect.Left, textRect.Top, timeWidth+1, textRect.Height);
				drawParams.Graphics.DrawString(startTime, boldFont, Brushes.Black, timeRect);

			}

			// The subject rectangle starts one band height below the band's text top, so the
			// subject sits in the body. Its width, rct.Width - 4, does not depend on the tools,
			// because the tools lie in the band.
			RectangleF	rctTxt = new RectangleF(textRect.Left,textRect.Y+barmiddle.Height,rct.Width-4, rct.Height-(barmiddle.Height+BubblePadY));
			
			// Draw the bottom part of the string with the subject
			drawParams.Graphics.DrawString(data.Subject, drawParams.Font, AppointmentTextBrush(data), rctTxt); 
			
			// The outline is drawn last so it sits on top of the frame and text.
			if ( data.Selected )
				drawParams.Graphics.DrawRectangle(selectedPen, rct.X, rct.Y, rct.Width, rct.Height);
		}	

		/// <summary>
		/// Method for drawing a single appointment on a grid and inbox list
		/// </summary>
		/// <param name="drawParams"></param>
		public static void DrawSingleAppointment(ref UIElementDrawParams drawParams)
		{
			// Draws a one-day appointment for the grid and inbox list. All-day events get centred
			// subject text; other appointments get a bold start time followed by the subject.
			Rectangle rct	= drawParams.Element.Rect;

			// create cordinates and image properties
			Rectangle coord = new Rectangle(rct.Left, rct.Top, rct.Width,rct.Height);
			// The remap table set below applies to every piece drawn here, including the corners.
			ImageAttributes attr = new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			// get the data context for this appointment
			Appointment data = drawParams.Element.GetContext(typeof(Appointment)) as Appointment;

			// sets the colour map for the image used to draw the corners
			attr.SetRemapTable(new ColorMaps(data.BarColor).Array);
			
			// draw the backround of the appointment
			drawParams.DrawImage(mid, new Rectangle(coord.Left+l.Width, coord.Top+t.Height,coord.Width-l.Width-r.Width,coord.Height-t.Height-b.Height),true,attr);
					
			// draw the corners of the appointment
			drawParams.DrawImage(tl, new Rectangle(coord.Left,coord.Top,tl.Width,tl.Height),true,attr);
			// The top strip runs from the top-left corner all the way to the right edge. The right
			// piece, drawn after it from the top, covers its right end.
			drawParams.DrawImage(t, new Rectangle(coord.Left+tl.Width,coord.Top,coord.Width-tl.Width,t.Height),true,attr);
			drawParams.DrawImage(l, new Rectangle(coord.Left,coord.Top+tl.Height,l.Width,coord.Height-bl.Height-tl.Height),true,attr);
			// The right piece starts at the top and stops above the bottom-right corner, so it
			// forms the right side and the top-right corner together.
			drawParams.DrawImage(r, new Rectangle(coord.Right-r.Width,coord.Top,r.Width,coord.Height-br.Height),true,attr);
			drawParams.DrawImage(bl, new Rectangle(coord.Left,coord.Bottom-bl.Height,bl.Width,bl.Height),true,attr);
			drawParams.DrawImage(b, new Rectangle(coord.Left+bl.Width,coord.Bottom-b.Height,coord.Width-bl.Width-br.Width,b.Height),true,attr);
			drawParams.DrawImage(br, new Rectangle(coord.Right-br.Width,coord.Bottom-br.Height,br.Width,br.Height),true,attr);

			// draw the tools that go in the top of the appointment
			int toolsLeft = DrawAppointmentTools(ref drawParams);
			// As in the other methods, no tool button means the text area ends at the right edge.
			if ( toolsLeft == int.MaxValue )
			{
				toolsLeft = rct.Right;
			}

			// calcuate outlining rectangles
			Rectangle insideAreaRct;
				
			// draw the string
			SizeF sizeRect	= drawParams.Graphics.MeasureString(data.Subject,drawParams.Font);

			// The subject width is measured without a width limit, then truncated to int for the
			// centring arithmetic.
			int sizeWS = (int) sizeRect.Width;

			// Both branches limit the text area to the space left of the tools.
			if ( data.AllDayEvent )
			{
				// align all day event appointments to the center

				insideAreaRct	= new Rectangle(coord.Left, coord.Top, toolsLeft-coord.Left, coord.Height);
				
				// Centres the subject in the text area. For example, with left 10, width 100 and a
				// 40-pixel subject, start = 10 + 50 - 20 = 40.
				int start	= insideAreaRct.Left + insideAreaRct.Width/2 - sizeWS/2;

				// A subject wider than the area gives a start left of the area. For example, a
				// 120-pixel subject gives 10 + 50 - 60 = 0, which is clamped back to 10 so the
				// text begins at the left edge.
				if ( start < insideAreaRct.Left )
				{
					start = insideAreaRct.Left;
				}
				
				RectangleF	rctTxt = new RectangleF(start, insideAreaRct.Y+1, insideAreaRct.Width, sizeRect.Height);

				drawParams.Graphics.DrawString(data.Subject, drawParams.Font, AppointmentTextBrush(data), rctTxt);
			}
			else
			{

				// align all other appointment types to the left
				insideAreaRct	= new Rectangle(coord.Left, coord.Top, toolsLeft-coord.Left, coord.Height);
					
				Font boldFont		= new Font(drawParams.Font, FontStyle.Bold);
				// The two trailing spaces are included in the measured width, so they leave a gap
				// before the subject.
				string startTime	= data.StartDateTime.ToString("t")+"  ";

				SizeF timewidth = drawParams.Graphics.MeasureString(startTime,boldFont);
				int wstimewidth = (int) timewidth.Width;
				int startPoint	= insideAreaRct.Left + 2;
				
				// The time is drawn only when its width plus 20 pixels is less than the area
				// width, which leaves some room for the subject. For example, with a 100-pixel
				// area, a 50-pixel time passes (70 < 100), but an 85-pixel time does not (105).
				if ( (wstimewidth+20)	< insideAreaRct.Width )
				{
					RectangleF rctTxt2			= new RectangleF(startPoint, insideAreaRct.Y+1, wstimewidth+1, timewidth.Height);
					
					drawParams.Graphics.DrawString(startTime, boldFont, AppointmentTextBrush(data),rctTxt2);

					// The subject then begins one pixel past the time's measured width. When the
					// time is skipped, the subject starts 2 pixels in from the left.
					startPoint += wstimewidth+1;
				}

				// Draw the subject after the start time
				RectangleF	rctTxt = new RectangleF(startPoint, insideAreaRct.Y+1, insideAreaRct.Right-startPoint, insideAreaRct.Height-2);

				// The subject rect ends at the area's right edge and is 2 pixels shorter than the
				// area's height.
				drawParams.Graphics.DrawString(data.Subject, drawParams.Font, AppointmentTextBrush(data), rctTxt); 
			}


			// draw a selection outline
			if ( data.Selected )
				drawParams.Graphics.DrawRectangle(selectedPen, coord.X, coord.Y, coord.Width, coord.Height);

		}

		/// <summary>
		/// Method called by appointment draw methods to draw the tools of their appointment.
		/// </summary>
		/// <param name="drawParams">The draw parameters for the parent element</param>
		/// <returns>Returns the x value of where the leftmost tool can be drawn.</returns>
		private static int DrawAppointmentTools(ref UIElementDrawParams drawParams)
		{
			// limit = the left most point any tool can draw
			int limit = int.MaxValue;
			
			// rct = the relationship between draw params and child elements
			Rectangle rct	= drawParams.Element.Rect;

			// check through child elements to see if there is a tool to draw
			foreach (UIElement ui in drawParams.Element.ChildElements )
			{	
				// Only AppointmentToolButton children are painted here; any other child elements
				// are ignored.
				if ( ui is AppointmentToolButton)
				{
 					Rectangle rctBtn	= ui.Rect;

					// only draw buttons that lie to the right of the appointment's left edge
					if ( rctBtn.Left > rct.Left )
					{
						// draw the appt tool and return its left limit
						int temp = ((AppointmentToolButton) ui).DrawButton(ref drawParams);

						// Keeps the smallest x returned by the buttons. For example, buttons
						// returning 180 and 160 give a limit of 160.
						if ( temp < limit )
						{
							limit = temp;
						}
					}
				}
			}
			// Returns int.MaxValue when no qualifying button exists. Every caller replaces that
			// value with the rect's right edge.
			return limit;
		}
		
		/// <summary>
		/// Bubble style: an all-day event gets the full recoloured frame with its subject centred.
		/// Any other appointment becomes a bullet followed by left-aligned black subject text on a
		/// plain background.
		/// </summary>
		public static void DrawSingleAppointmentBubbleStyle(ref UIElementDrawParams drawParams)
		{
			Rectangle rct = drawParams.Element.Rect;
			
			//create coordinates and image attributes
			Rectangle coord			= new Rectangle(rct.Left,rct.Top,rct.Width,rct.Height);
			Rectangle insideCoord	= new Rectangle(coord.Left+BubblePadX, coord.Top + BubblePadY, coord.Width-(BubblePadX*2),coord.Height-(BubblePadY*2));

			ImageAttributes attr	= new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			// get the data context for this appointment
			Appointment data = drawParams.Element.GetContext(typeof(Appointment)) as Appointment;

			// sets the colour map for the image used to draw the corners
			attr.SetRemapTable(new ColorMaps(data.BarColor).Array);
			
			// Only all-day events get the recoloured frame. The timed branch draws just the bullet
			// image through the same remap table.
			if ( data.AllDayEvent )
			{	
				// draw the backround of the appointment
				drawParams.DrawImage(mid, new Rectangle(coord.Left+l.Width, coord.Top+t.Height,coord.Width-l.Width-r.Width,coord.Height-t.Height-b.Height),true,attr);
					
				// draw the corners of the appointment
				drawParams.DrawImage(tl, new Rectangle(coord.Left,coord.Top,tl.Width,tl.Height),true,attr);
				drawParams.DrawImage(t, new Rectangle(coord.Left+tl.Width,coord.Top,coord.Width-tl.Width,t.Height),true,attr);
				drawParams.DrawImage(l, new Rectangle(coord.Left,coord.Top+tl.Height,l.Width,coord.Height-bl.Height-tl.Height),true,attr);
				drawParams.DrawImage(r, new Rectangle(coord.Right-r.Width,coord.Top,r.Width,coord.Height-br.Height),true,attr);
				drawParams.DrawImage(bl, new Rectangle(coord.Left,coord.Bottom-bl.Height,bl.Width,bl.Height),true,attr);
				drawParams.DrawImage(b, new Rectangle(coord.Left+bl.Width,coord.Bottom-b.Height,coord.Width-bl.Width-br.Width,b.Height),true,attr);
				drawParams.DrawImage(br, new Rectangle(coord.Right-br.Width,coord.Bottom-br.Height,br.Width,br.Height),true,attr);

				//calcuate outlining rectangles
				Rectangle insideAreaRct = new Rectangle(coord.Left,coord.Top,coord.Left,coord.Height);

				// draw the string
				SizeF sizeRect				= drawParams.Graphics.MeasureString(data.Subject,appointmentFont); 
				int sizeWS					= (int) sizeRect.Width;
				int start					= insideAreaRct.Left + insideAreaRct.Width/2 - sizeWS/2;

				if ( start < insideAreaRct.Left )
				{
					start = insideAreaRct.Left;
				}

				// draw the string stuff
				drawParams.Graphics.DrawString(data.Subject, appointmentFont, AppointmentTextBrush(data), coord, formatCenter);	

			}
			else 
			{

				// The selection fill must come before the bullet and text, or it would paint over
				// them.
				if ( data.Selected )
				{
					drawParams.Graphics.FillRectangle(selectedBrush, coord);
				}


				// draw the bullet of the appointment
				drawParams.DrawImage(bullet, new Rectangle(coord.Left,coord.Top,bullet.Width,bullet.Height),true,attr);
			
				// calcuate outlining rectangles
				RectangleF	appttimerct	= new RectangleF(coord.Left+BulletSize/2+bullet.Width,coord.Top,coord.Width-BulletSize/2-bullet.Width,coord.Height);
			
				// draw the string
				drawParams.Graphics.DrawString(data.Subject, appointmentFont, Brushes.Black, appttimerct, formatLeft); 

			}

			// This outline is drawn in both branches, on top of everything else.
			if ( data.Selected )
				drawParams.Graphics.DrawRectangle(selectedPen, coord.X, coord.Y, coord.Width, coord.Height);

		}


		/// <summary>
		/// Draws one segment of an appointment that spans several cells. startdate and enddate say
		/// whether this segment holds the real start or end, which decides whether that side gets
		/// rounded frame pieces or a flat continuation.
		/// </summary>
		public static void DrawMultiDayAppointment(ref UIElementDrawParams drawParams, bool startdate, bool enddate)
		{
			Rectangle rct	= drawParams.Element.Rect;

			ImageAttributes attr = new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			Appointment data = drawParams.Element.GetContext(typeof(Appointment)) as Appointment;
			attr.SetRemapTable(new ColorMaps(data.BarColor).Array);

			// The body, the top strip (which reaches the right edge) and the bottom strip (which
			// stops short of the bottom-right corner) are drawn for every segment. The branches
			// below then finish the ends.
			drawParams.DrawImage(mid, new Rectangle(rct.Left+l.Width,rct.Top+t.Height,rct.Width-l.Width-r.Width,rct.Height-t.Height-b.Height),true,attr);
			drawParams.DrawImage(t, new Rectangle(rct.Left+tl.Width,rct.Top,rct.Width-tl.Width,t.Height),true,attr);
			drawParams.DrawImage(b, new Rectangle(rct.Left+bl.Width,rct.Bottom-b.Height,rct.Width-bl.Width-br.Width,b.Height),true,attr);

			// Stays at the right edge unless this segment is the last one, because tool buttons
			// are only drawn on the end segment.
			int toolsLeft	= rct.Right;
			
			// On the starting segment, the left side and its corners close the shape. A selected
			// segment also gets a vertical line on the left edge.
			if ( startdate )
			{
				drawParams.DrawImage(l, new Rectangle(rct.Left,rct.Top+tl.Height,l.Width,rct.Height-bl.Height-tl.Height),true,attr);
				drawParams.DrawImage(tl, new Rectangle(rct.Left,rct.Top,tl.Width,tl.Height),true,attr);
				drawParams.DrawImage(bl, new Rectangle(rct.Left,rct.Bottom-bl.Height,bl.Width,bl.Height),true,attr);
		
				if ( data.Selected )
					drawParams.Graphics.DrawLine(selectedPen, rct.Left, rct.Top, rct.Left, rct.Bottom);
			}
			else
			{
				// On a continuation segment, the left column is filled with top, body and bottom
				// pieces instead, so the bar runs flat into the left edge.
				drawParams.DrawImage(t, new Rectangle(rct.Left,rct.Top,tl.Width,t.Height),true,attr);
				drawParams.DrawImage(mid, new Rectangle(rct.Left,rct.Top+tl.Height,tl.Width,rct.Height-tl.Height-bl.Height),true,attr);
				drawParams.DrawImage(b, new Rectangle(rct.Left,rct.Bottom-b.Height,bl.Width,b.Height),true,attr);
			}
			
			// On the ending segment, the right piece starts at the top, covering the end of the
			// top strip, and the bottom-right corner closes the shape.
			if ( enddate )
			{
				drawParams.DrawImage(r, new Rectangle(rct.Right-r.Width, rct.Top,r.Width,rct.Height-br.Height),true,attr);
				drawParams.DrawImage(br, new Rectangle(rct.Right-br.Width,rct.Bottom-br.Height,br.Width,br.Height),true,attr);
				
				// Tools are looked up only here, so their limit affects the subject area on the
				// last segment only.
				toolsLeft = DrawAppointmentTools(ref drawParams);
				if ( toolsLeft == int.MaxValue )
				{
					toolsLeft = rct.Right;
				}
				
				if ( data.Selected )
					drawParams.Graphics.DrawLine(selectedPen, rct.Right, rct.Top, rct.Right, rct.Bottom);
			}
			else
			{
				// The continuation fill for the right column needs no top piece, because the top
				// strip drawn earlier already reaches the right edge. The bottom piece fills the
				// gap the shared bottom strip left for the corner.
				drawParams.DrawImage(mid, new Rectangle(rct.Right-br.Width, rct.Top+t.Height,br.Width,rct.Height-t.Height-br.Height),true,attr);
				drawParams.DrawImage(b, new Rectangle(rct.Right-br.Width,rct.Bottom-b.Height,br.Width,b.Height),true,attr);
			}

			// draw the selection lines
			if ( data.Selected )
			{
				// The top and bottom selection lines are drawn on every segment, so a selected
				// multi-day appointment reads as one outlined bar. Vertical lines appear only at
				// its true ends.
				drawParams.Graphics.DrawLine(selectedPen, rct.Left, rct.Top, rct.Right, rct.Top);
				drawParams.Graphics.DrawLine(selectedPen, rct.Left, rct.Bottom, rct.Right, rct.Bottom);
			}

			// draw the middle text
			Rectangle subjRct	= new Rectangle(rct.Left, rct.Top, toolsLeft-rct.Left, rct.Height);

			Font subjectFont	= drawParams.Font;
			
			// The measurement wraps at the subject area's width, so the result is never wider than
			// that area and the centring below stays inside it.
			int size			= (int) drawParams.Graphics.MeasureString(data.Subject, subjectFont, subjRct.Width).Width;
			int start			= subjRct.Left + subjRct.Width/2 - size/2;

			if ( start < subjRct.Left )
			{
				start = subjRct.Left;
			}

			// The text rect is only one pixel wider than the measured subject, centred by start.
			// For example, with area left 0, width 200 and size 80, start = 100 - 40 = 60.
			RectangleF rctText	= new RectangleF(start, subjRct.Y+1, size+1,subjRct.Height);

			drawParams.Graphics.DrawString(data.Subject, subjectFont, AppointmentTextBrush(data), rctText);
		}

		/// <summary>
		/// Method for drawing the week view and calendar summary appointments
		/// </summary>
		/// <param name="drawParams"></param>
		public static void DrawWeekAppointmentStyle(ref UIElementDrawParams drawParams)
		{
			// Week view and calendar summary: all-day events are drawn like the bubble style.
			// Timed appointments show a bullet and a "start - end subject" line for the day cell
			// being painted.
			Rectangle rct	= drawParams.Element.Rect;

			// create coordinates and image attributes
			Rectangle coord			= new Rectangle(rct.Left,rct.Top,rct.Width,rct.Height);
			Rectangle insideCoord	= new Rectangle(coord.Left+BubblePadX, coord.Top + BubblePadY, coord.Width-(BubblePadX*2),coord.Height-(BubblePadY*2));

			ImageAttributes attr	= new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			// get the data context for this appointment
			Appointment data = drawParams.Element.GetContext(typeof(Appointment)) as Appointment;

			// sets the colour map for the image used to draw the corners
			attr.SetRemapTable(new ColorMaps(data.BarColor).Array);
			
			// draw the corners of the appointment
			if ( data.AllDayEvent )
			{	
				// draw the backround of the appointment
				drawParams.DrawImage(mid, new Rectangle(coord.Left+l.Width, coord.Top+t.Height,coord.Width-l.Width-r.Width,coord.Height-t.Height-b.Height),true,attr);
					
				// draw the corners of the appointment
				drawParams.DrawImage(tl, new Rectangle(coord.Left,coord.Top,tl.Width,tl.Height),true,attr);
				drawParams.DrawImage(t, new Rectangle(coord.Left+tl.Width,coord.Top,coord.Width-tl.Width,t.Height),true,attr);
				drawParams.DrawImage(l, new Rectangle(coord.Left,coord.Top+tl.Height,l.Width,coord.Height-bl.Height-tl.Height),true,attr);
				drawParams.DrawImage(r, new Rectangle(coord.Right-r.Width,coord.Top,r.Width,coord.Height-br.Height),true,attr);
				drawParams.DrawImage(bl, new Rectangle(coord.Left,coord.Bottom-bl.Height,bl.Width,bl.Height),true,attr);
				drawParams.DrawImage(b, new Rectangle(coord.Left+bl.Width,coord.Bottom-b.Height,coord.Width-bl.Width-br.Width,b.Height),true,attr);
				drawParams.DrawImage(br, new Rectangle(coord.Right-br.Width,coord.Bottom-br.Height,br.Width,br.Height),true,attr);

				// calcuate outlining rectangles
				Rectangle insideAreaRct = new Rectangle(coord.Left,coord.Top,coord.Left,coord.Height);

				// draw the string
				SizeF sizeRect				= drawParams.Graphics.MeasureString(data.Subject,appointmentFont); 
				int sizeWS					= (int) sizeRect.Width;
				int start					= insideAreaRct.Left + insideAreaRct.Width/2 - sizeWS/2;

				if ( start < insideAreaRct.Left )
				{
					start = insideAreaRct.Left;
				}

				// draw the string stuff
				drawParams.Graphics.DrawString(data.Subject, appointmentFont, AppointmentTextBrush(data), coord, formatCenter);
			}
			else 
			{
				// As in the bubble style, the selection fill goes under the bullet and text.
				if ( data.Selected )
				{
					drawParams.Graphics.FillRectangle(selectedBrush, coord);
				}

				// draw the bullet of the appointment
				drawParams.DrawImage(bullet, new Rectangle(coord.Left,coord.Top,bullet.Width,bullet.Height),true,attr);

				// The Day context identifies which day cell is being painted, so one appointment
				// can show different times in different cells.
				Infragistics.Win.UltraWinSchedule.Day day = drawParams.Element.GetContext(typeof(Infragistics.Win.UltraWinSchedule.Day)) as Infragistics.Win.UltraWinSchedule.Day;
				// On any day other than its start day, the start is DateTime.MinValue, whose time
				// part is midnight. Later cells therefore show the range as starting at midnight.
				DateTime appttime	= data.StartDate == day.Date ? data.StartDateTime : DateTime.MinValue;
				// On any day other than its end day, the end is DateTime.MaxValue, whose time part
				// is one tick before midnight. Earlier cells therefore show the range running to
				// the end of the day.
				DateTime apptend	= data.EndDate == day.Date ?  data.EndDateTime : DateTime.MaxValue;
			
				// Both times use the culture's short time format, so DateTime.MaxValue shows as
				// the last minute of the day.
				string description = string.Format("{0} - {1} {2}", appttime.ToShortTimeString(), apptend.ToShortTimeString(), data.Subject);
			
				// calcuate outlining rectangles
				RectangleF	appttimerct	= new RectangleF(coord.Left+BulletSize/2+bullet.Width,coord.Top,coord.Width-BulletSize/2-bullet.Width,coord.Height);
			
				// draw the string
				drawParams.Graphics.DrawString(description, appointmentFont, Brushes.Black, appttimerct, formatLeft); 
			}

			// The outline is drawn over either branch, as in the bubble style.
			if ( data.Selected )
				drawParams.Graphics.DrawRectangle(selectedPen, coord.X, coord.Y, coord.Width, coord.Height);
		}

		/// <summary>
		/// Method for drawing the week view and calendar summary appointments that span over multiple days
		/// </summary>
		/// <param name="drawParams"></param>
		public static void DrawMultiDayAppointmentBubbleStyle(ref UIElementDrawParams drawParams, bool startdate, bool enddate)
		{
			// Same segment logic as DrawMultiDayAppointment. The difference is that no tool
			// buttons are drawn, and the subject uses the shared small font instead of the
			// element's font.
			Rectangle rct	= drawParams.Element.Rect;

			ImageAttributes attr = new ImageAttributes();
			attr.SetWrapMode(WrapMode.Tile);

			Appointment data = drawParams.Element.GetContext(typeof(Appointment)) as Appointment;
			attr.SetRemapTable(new ColorMaps(data.BarColor).Array);

			// The top strip reaches the right edge, and the bottom strip stops before the
			// bottom-right corner. The end branches below rely on that.
			drawParams.DrawImage(mid, new Rectangle(rct.Left+l.Width,rct.Top+t.Height,rct.Width-l.Width-r.Width,rct.Height-t.Height-b.Height),true,attr);
			drawParams.DrawImage(t, new Rectangle(rct.Left+tl.Width,rct.Top,rct.Width-tl.Width,t.Height),true,attr);
			drawParams.DrawImage(b, new Rectangle(rct.Left+bl.Width,rct.Bottom-b.Height,rct.Width-bl.Width-br.Width,b.Height),true,attr);

			// No tools are drawn here, so the subject area always extends to the right edge.
			int toolsLeft	= rct.Right;
			
			if ( startdate )
			{
				drawParams.DrawImage(l, new Rectangle(rct.Left,rct.Top+tl.Height,l.Width,rct.Height-bl.Height-tl.Height),true,attr);
				drawParams.DrawImage(tl, new Rectangle(rct.Left,rct.Top,tl.Width,tl.Height),true,attr);
				drawParams.DrawImage(bl, new Rectangle(rct.Left,rct.Bottom-bl.Height,bl.Width,bl.Height),true,attr);
		
				if ( data.Selected )
					drawParams.Graphics.DrawLine(selectedPen, rct.Left, rct.Top, rct.Left, rct.Bottom);
			}
			else
			{
				drawParams.DrawImage(t, new Rectangle(rct.Left,rct.Top,tl.Width,t.Height),true,attr);
				drawParams.DrawImage(mid, new Rectangle(rct.Left,rct.Top+tl.Height,tl.Width,rct.Height-tl.Height-bl.Height),true,attr);
				drawParams.DrawImage(b, new Rectangle(rct.Left,rct.Bottom-b.Height,bl.Width,b.Height),true,attr);
			}
			
			// The ending segment closes the right side. Otherwise the body and bottom pieces
			// continue flat to the edge.
			if ( enddate )
			{
				drawParams.DrawImage(r, new Rectangle(rct.Right-r.Width, rct.Top,r.Width,rct.Height-br.Height),true,attr);
				drawParams.DrawImage(br, new Rectangle(rct.Right-br.Width,rct.Bottom-br.Height,br.Width,br.Height),true,attr);

				if ( data.Selected )
					drawParams.Graphics.DrawLine(selectedPen, rct.Right, rct.Top, rct.Right, rct.Bottom);
			}
			else
			{
				drawParams.DrawImage(mid, new Rectangle(rct.Right-br.Width, rct.Top+t.Height,br.Width,rct.Height-t.Height-br.Height),true,attr);
				drawParams.DrawImage(b, new Rectangle(rct.Right-br.Width,rct.Bottom-b.Height,br.Width,b.Height),true,attr);
			}

			// draw the selection lines
			if ( data.Selected )
			{
				drawParams.Graphics.DrawLine(selectedPen, rct.Left, rct.Top, rct.Right, rct.Top);
				drawParams.Graphics.DrawLine(selectedPen, rct.Left, rct.Bottom, rct.Right, rct.Bottom);
			}

			Rectangle subjRct = new Rectangle(rct.Left, rct.Top, toolsLeft-rct.Left, rct.Height);

			// Measured with the small appointment font, which is also used to draw the subject,
			// wrapping at the subject area's width.
			int size =  (int) drawParams.Graphics.MeasureString(data.Subject,appointmentFont,subjRct.Width).Width;
			int start	= subjRct.Left + subjRct.Width/2 - size/2;

			if ( start < subjRct.Left )
			{
				start = subjRct.Left;
			}

			// Same centring and left clamp as the other methods, with a rect one pixel wider than
			// the measured text.
			RectangleF rctText = new RectangleF(start,subjRct.Y+1,size+1,subjRct.Height);

			// draw the subject
			drawParams.Graphics.DrawString(data.Subject, appointmentFont, AppointmentTextBrush(data), rctText); 
		}

		/// <summary>
		/// Loads every bitmap from embedded resources by full manifest name. A renamed or moved
		/// image file changes its resource name and breaks initialisation of the whole class.
		/// </summary>
		private static void LoadImages()
		{
			// The resources are read from the assembly that defines DayView, so that assembly must
			// embed all of these images.
			Assembly asm = Assembly.GetAssembly(typeof(DayView));

			// load the images up
			tl = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.TL.bmp"));
			t  = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.T.bmp"));
			l  = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.L.bmp"));
			r  = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.R.bmp"));
			bl = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.BL.bmp"));
			b  = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.B.bmp"));
			br = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.BR.bmp"));
			mid = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.C.bmp"));
			tr = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.TR.bmp"));
			bullet = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.bullet.bmp"));

			// Pieces for DrawSmallTime.
			timeleft = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.Toolbar.TimeSmall.Left.bmp"));
			timemiddle = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.Toolbar.TimeSmall.Mid.bmp"));
			timeright = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.Toolbar.TimeSmall.Right.bmp"));

			// Header band pieces for DrawLargeDayViewAppointment.
			barleft = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.Toolbar.BarLeft.bmp"));
			barmiddle = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.Toolbar.BarMiddle.bmp"));
			barright = new Bitmap(asm.GetManifestResourceStream("Renrero.Shared.CalendarAgent.Filters.Images.Appointments.Toolbar.BarRight.bmp"));
		}
	}
}
