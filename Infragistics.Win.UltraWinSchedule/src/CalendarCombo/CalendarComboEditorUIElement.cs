using System;
using System.Drawing;
using System.Runtime.Remoting;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;
using Infragistics.Win.UltraWinMaskedEdit;

namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// CalendarComboEditorUIElement
	/// </summary>
	public class CalendarComboEditorUIElement : EmbeddableUIElementBase
	{
		#region Private
		private Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement dropButtonElement = null;
		private SpinButtonUIElement spinUIElement = null;
		private EditorWithTextUIElement editElement = null;

		// work around for embeddable ui element vertical alignment issue
		//
		private bool inPositionChildElements = false;
		#endregion // Private

		#region Constructor
		/// <summary>
		/// CalendarComboEditorUIElement.
		/// </summary>
		/// <param name="parentElement"></param>
		/// <param name="owner"></param>
		/// <param name="editor"></param>
		/// <param name="ownerContext"></param>
		/// <param name="includeEditElements"></param>
		/// <param name="reserveSpaceForEditElements"></param>
		/// <param name="drawOuterBorders"></param>
		/// <param name="isToolTip"></param>
		public CalendarComboEditorUIElement(UIElement parentElement, EmbeddableEditorOwnerBase owner,
			EmbeddableEditorBase editor, object ownerContext, bool includeEditElements,
			bool reserveSpaceForEditElements, bool drawOuterBorders, bool isToolTip)
			: base(parentElement, owner, editor, ownerContext, 
			includeEditElements, reserveSpaceForEditElements, 
			drawOuterBorders, isToolTip)
		{
		}
		#endregion // Constructor

		#region PositionChildElements

		/// <summary>
		/// PositionChildElements
		/// </summary>
		protected override void PositionChildElements()
		{
			// The finally block clears the flag even if layout throws, so later draws still dirty
			// the children.
			try
			{
				// work around for embeddable ui element vertical alignment issue
				//
				this.inPositionChildElements = true;

				// clear previous collection
				//
				this.ChildElements.Clear();

				// Get the RectInsideBorders.  This will be the full available
				// rect that the elements can use.
				//
				Rectangle rect = this.RectInsideBorders;

				if( this.IncludeEditElements )
				{
					CalendarDropDownButtonUIElement buttonElementTemp = this.DropDownButtonElement;
					// The drop button, and the spin buttons when shown, each take one vertical
					// scroll bar width from the right edge. For example, 100 wide with a 17 width
					// gives 83 for text, or 66 with spin buttons.
					int vsbWidth = SystemInformation.VerticalScrollBarWidth;

					Point pt = new Point( rect.Right - vsbWidth, rect.Top );

					buttonElementTemp.Rect = new Rectangle( pt, new Size( vsbWidth, rect.Height) );

					// decrease the rect to account for the button that is taking a piece of it
					//
					rect.Width	-= vsbWidth;

					this.ChildElements.Add( buttonElementTemp );

					if (this.CalendarComboEditor.CalendarComboControl.SpinButtonsVisible)
					{
						
						SpinButtonUIElement spinElementTemp = this.SpinElement;
						// The spin buttons sit just left of the drop button and have the same
						// size.
						pt.Offset( -vsbWidth, 0 );

						spinElementTemp.Rect = new Rectangle( pt, buttonElementTemp.Rect.Size );

						// decrease the rect to account for the spin control that is taking a piece of it
						//
						rect.Width	-= vsbWidth;

						this.ChildElements.Add( spinElementTemp );
					}
				}
				//We need to reserve the space the edit should take plus any elements to account for the MouseDownPoint
				else
				if( this.ReserveSpaceForEditElements )
				{
					// With no edit elements, the text still gets the same narrower width, so the
					// text position does not shift when the buttons appear.
					int buttonHeight = SystemInformation.VerticalScrollBarWidth;
					if ( this.CalendarComboEditor.CalendarComboControl.SpinButtonsVisible )
						buttonHeight += SystemInformation.VerticalScrollBarWidth;

					rect = new Rectangle( rect.Left, rect.Top, 
						rect.Width - buttonHeight, rect.Height );
				}

				EditorWithTextUIElement editElementTemp = this.EditElement;

				// Initalize the Editor with Text ....
				editElement.Initialize(this.Owner, this.Editor, this.OwnerContext, true, false, false, false);

				// put the embedded element in the area adjusted by a 
				// button(s) if any and above
				//
				editElementTemp.Rect = rect;
				this.ChildElements.Add( editElementTemp );

			}
			finally
			{
				// work around for embeddable ui element vertical alignment issue
				//
				this.inPositionChildElements = false;
			}

		}

		#endregion //PositionChildElements

		#region OnBeforeDraw

		/// <summary>
		/// This is called just before the uielement is drawn. 
		/// </summary>
		protected override void OnBeforeDraw()
		{
			// work around for embeddable ui element vertical alignment issue
			//
			if ( !this.inPositionChildElements )
				this.DirtyChildElements( false );
			
			base.OnBeforeDraw();
		}

		#endregion //OnBeforeDraw

		#region InitAppearance
		/// <summary>
		///  InitAppearance
		/// </summary>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		protected override void InitAppearance(ref AppearanceData appearance, 
			ref AppearancePropFlags requestedProps)
		{
			// Ask the owner to init the appearance
			//
			this.Owner.ResolveAppearance( this.OwnerContext, ref appearance,
				ref requestedProps, this.IsHotTracking );
		}
		#endregion //InitAppearance

		#region OnMouseDown

		/// <summary>
		/// OnMouseDown
		/// </summary>
		/// <param name="e"></param>
		/// <param name="adjustableArea"></param>
		/// <param name="captureMouseForElement"></param>
		/// <returns></returns>
		protected override bool OnMouseDown(System.Windows.Forms.MouseEventArgs e, bool adjustableArea, ref UIElement captureMouseForElement)
		{
			// notify the owner
			//
			this.RaiseMouseDownEvent( this, e, false );

			// If the control is disabled then don't do anything.
			//
			if ( ! this.Owner.IsEnabled( this.OwnerContext ) )
				return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );

			if ( MouseButtons.Left == e.Button )
			{
				// A left click first tries to enter edit mode; if that fails, the click is
				// swallowed and never reaches the base handler.
				if ( ! this.Editor.IsInEditMode && this.Owner.EnterEditModeOnClick(this.OwnerContext) )
					this.Editor.EnterEditMode( this );

				if ( ! this.Editor.IsInEditMode )
					return false;
			}

			return base.OnMouseDown( e, adjustableArea, ref captureMouseForElement );
		}

		#endregion //OnMouseDown

		#region Private properties

		#region CalendarComboEditor
		internal CalendarComboEditor CalendarComboEditor
		{
			get
			{
				return this.Editor as CalendarComboEditor;
			}
		}
		#endregion // CalendarComboEditor

		#region DropDownButtonElement
		internal Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement DropDownButtonElement
		{
			get
			{
				if ( this.dropButtonElement == null )
				{
					this.dropButtonElement = new Infragistics.Win.UltraWinSchedule.MonthViewMulti.CalendarDropDownButtonUIElement(this);                    
				}
				return this.dropButtonElement;
			}
		}
		#endregion // DropDownButtonElement

		#region SpinElement
		internal SpinButtonUIElement SpinElement
		{
			get
			{
				if ( this.spinUIElement == null )
				{
					// Initialize it to autorepeat until we have a setting for the 
					// delay settings
					//
					this.spinUIElement = new SpinButtonUIElement(this, 100, 750);
				}
				return this.spinUIElement;
			}
		}
		#endregion // SpinElement

		#region EditElement
		internal EditorWithTextUIElement EditElement
		{
			get
			{
				if ( this.editElement == null )
					this.editElement = new EditorWithTextUIElement(this, this.Owner, this.Editor, this.OwnerContext, true, false, false, false);
				return this.editElement;
			}
		}
		#endregion // EditElement

		internal Control OwnerControl
		{			
			get { return this.Owner.GetControl( this.OwnerContext ); }
		}

		internal Boolean IsInEditMode
		{
			get
			{
				// True only when this element is the one being edited; another element sharing the
				// editor does not count.
				return this.Editor.IsInEditMode && this.Editor.ElementBeingEdited == this;
			}
		}


		#endregion	// Private properties

		#region IsDataFullyVisible

		/// <summary>
		/// Returns a boolean indicating if this element has anything not currently
		/// visible because of clipping. This is used for tooltips.
		/// </summary>
		public override bool IsDataFullyVisible
		{
			get
			{
				EditorWithTextUIElement editElement = this.GetDescendant( typeof( EditorWithTextUIElement ) ) as EditorWithTextUIElement;
				if ( null == editElement )
					return false;

				return editElement.IsDataFullyVisible;
			}
		}

		#endregion //IsDataFullyVisible
	}
}
