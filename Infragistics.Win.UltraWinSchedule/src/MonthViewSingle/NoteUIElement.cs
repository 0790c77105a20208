using System;
using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule.MonthViewSingle
{
	#region NoteUIElement

	/// <summary>
	/// 
	/// </summary>
	public class NoteUIElement : UIElement
	{
		#region Constructors

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		public NoteUIElement( UIElement parent ) : base( parent )
		{
		}

		/// <summary>
		/// 
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="note"></param>
		public NoteUIElement( UIElement parent, Note note )	: base( parent )
		{
			// The note is stored as PrimaryContext, which the Note property casts back; the
			// parent-only constructor leaves it unset.
			this.PrimaryContext = (object)note;
		}

		#endregion // Constructors

		#region SelectableItem

		/// <summary>
		/// 
		/// </summary>
		public override ISelectableItem SelectableItem 
		{
			get
			{
				return this.Note;
				}
			}

		#endregion // SelectableItem

		#region BorderStyle

		/// <summary>
		/// 
		/// </summary>
		public override UIElementBorderStyle BorderStyle
		{
			get
			{
				return UIElementBorderStyle.None;
			}
		}

		#endregion BorderStyle

		#region ClipChildren

		/// <summary>
		/// 
		/// </summary>
		protected override  bool ClipChildren
		{
			get
			{
				return true;
			}
		}

		#endregion // ClipChildren

		#region PositionChildElements

		/// <summary>
		/// 
		/// </summary>
		protected override void PositionChildElements()
		{
			if ( null != this.childElementsCollection )
				this.childElementsCollection.Clear( ); 
			AddChildUIElements( );
		}

		#endregion // PositionChildElements

		#region OnMouseEnter

		/// <summary>
		/// 
		/// </summary>
		protected override void OnMouseEnter()
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;

			// The tooltip is shown only when the form holding this view is the active form; with
			// no form, this check is skipped.
			Form f = view.FindForm( );

			// Don't display the note tool tip while editing, while the form is not active,
			// while dragging or when note tool tips are turned off.
			//
			if ( view.IsInEditMode || 
				( null != f && Form.ActiveForm != f ) ||
				view.isDraggingActivity ||
				! view.ShouldDisplayNoteTooltips )
			{
				base.OnMouseEnter();
				return;
			}

			// If the description is too long, only the first 1024 characters will be shown.
			//
			string description = "";
			// Descriptions are cut to 1024 characters with "..." added; for example, 1500
			// characters show as 1024 plus the ellipsis.
			if ( this.Note.Description.Length > 1024 )
			{
				description = this.Note.Description.Substring( 0, 1024 ) + "...";
			}
			else
			{
				description = this.Note.Description;
			}
			view.toolTip.ToolTipText = description;

			// Display the tool tip at the note element with a fixed width.
			//
			Point pt = view.PointToScreen( new Point( this.Rect.X, this.Rect.Y ) );
			Rectangle rect = this.Rect;
			rect.Width = 152;
			rect.X = pt.X;
			rect.Y = pt.Y;

			view.toolTip.Show( rect );

			base.OnMouseEnter();
		}

		#endregion // OnMouseEnter

		#region OnMouseLeave

		/// <summary>
		/// 
		/// </summary>
		protected override void OnMouseLeave()
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;
			// The tooltip is hidden on every leave, even when enter showed nothing.
			view.toolTip.Hide();
			
			base.OnMouseLeave();
		}
		#endregion // OnMouseLeave

		#region InitAppearance

		/// <summary>
		/// 
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance( ref AppearanceData appearance, ref AppearancePropFlags requestedProps )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)this.Control;
			view.ResolveNoteAppearance( this.Note, ref appearance, ref requestedProps );
		}

		#endregion // InitAppearance

		#region GetEditControlRect

		internal Rectangle GetEditControlRect( )
		{
			int x, y, width, height;

			x = this.RectInsideBorders.Left;
			y = this.RectInsideBorders.Top;

			// The edit box is at least 200 pixels wide, even when the note is narrower.
			width = Math.Max( this.RectInsideBorders.Width, 200 );

			// If the note is displayed in the middle row, then make sure
			// don't display under the row just below the row where we began editing,
			// since the notes are also displayed ontop of it and it would look
			// ugly.
			//
			int parentBottom = this.Parent.RectInsideBorders.Bottom;
			// The box reaches down to one pixel above the parent's inner bottom so it does not
			// cover the row below.
			height = parentBottom - this.RectInsideBorders.Top - 1;
			// It is at least 100 pixels high; for example, 40 pixels of space left below the note
			// still gives 100.
			height = Math.Max( height, 100 );	//note box should have a minimum height
			
			return new Rectangle( x, y, width, height);
		}

		#endregion // GetEditControlRect

		#region Note

		/// <summary>
		/// 
		/// </summary>
		public Note Note 
		{
			get
			{
				return (Note)this.PrimaryContext;
			}
		}

		#endregion // Note

		#region AddChildUIElements

		private void AddChildUIElements( )
		{
			UltraMonthViewSingleBase view = (UltraMonthViewSingleBase)Control;

			AppearanceData appData = new AppearanceData();
			AppearancePropFlags flags = (AppearancePropFlags)0;
			// Must specify AppearancePropFlags.AllRender here.
			//
			flags = AppearancePropFlags.AllRender;
			// The full set of render flags is asked for so the image, alignment and font are
			// resolved for layout.
			view.ResolveNoteAppearance( this.Note, ref appData, ref flags );

			ImageUIElement imageEl = null;
			
			if ( appData.HasPropertyBeenSet( AppearancePropFlags.Image ) )
			{
				Image image = appData.Image;

				if ( null != image )
				{
					imageEl = new ImageUIElement( this, (Image)image );

					this.ChildElements.Add( imageEl );
				
					view.AlignImageUIElement(imageEl, view.ConvertHAlignVAlignToContentAlignment( appData.ImageHAlign, appData.ImageVAlign ) );
				}
			}

			Font font = view.Font;
			Font fontToDispose = null;
			
			if ( appData.HasFontData )
			{
				// A font from CreateFont is disposed once the children are built.
				fontToDispose = appData.CreateFont( font ); // CreateFont takes care of whether font needs to be cloned.
				if ( null != fontToDispose )
					font = fontToDispose;
			}

			// Note Text element
			//
			string description = this.Note.Description;
			// Only the first line of the description is drawn in the cell; the tooltip shows the
			// longer text.
			description = view.GetFirstLineOfString( description );

			TextUIElement textElement = new TextUIElement( this, description );

			if ( null == imageEl )
				textElement.Rect = this.RectInsideBorders;
			else
			{
				int xOffsetForText = this.RectInsideBorders.Left;
				int top = this.RectInsideBorders.Top;
				int width = this.RectInsideBorders.Width;
				int height = this.RectInsideBorders.Height;

				if ( appData.ImageHAlign == Infragistics.Win.HAlign.Left )
				{
					xOffsetForText += imageEl.Rect.Width;
					width -= imageEl.Rect.Width;
				}
				else if ( appData.ImageHAlign == Infragistics.Win.HAlign.Right )
				{
					width -= imageEl.Rect.Width;
				}
				textElement.Rect = new Rectangle( xOffsetForText, top, width, height );
			}

			this.ChildElements.Add( textElement );

			// clean up font if we cloned.
			if ( null != fontToDispose )
				fontToDispose.Dispose();

		}

		#endregion // AddChildUIElements
	}	

	#endregion NoteUIElement
}
