using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Summary description for UltraDateTimeEditorUIElement.
	/// </summary>
	public class UltraDateTimeEditorUIElement : ControlUIElementBase
	{
		private bool mouseOver = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="ultraDateTimeEditor">The parent UltraDateTimeEditor object.</param>
		public UltraDateTimeEditorUIElement(UltraDateTimeEditor ultraDateTimeEditor) : base(ultraDateTimeEditor, ultraDateTimeEditor)
		{
            
		}

		/// <summary>
		/// Makes sure that all the children are created so they can be positioned within this element.
		/// </summary>
		protected override void PositionChildElements()
		{
			UltraDateTimeEditor dateTimeEditor = this.Control as UltraDateTimeEditor;
			
			///PositionChildElements is called from PositionChildren which uses a temporary variable to avoid 
			///recursion as GetEmbeddableElement calls .Add(childElement) which sets up a circular reference 
			///causing this method to be called again. Modifying the childElementsCollection directly would 
			///have resulted in the cached collection being lost which would of requited the collections to 
			///be refetched 
			UIElementsCollection childElements = this.childElementsCollection;
			
			// The field is cleared after the collection is saved to a local, so the re-entrant Add
			// from GetEmbeddableElement starts from a fresh collection, while the old element can
			// still be reused from the saved one.
			if (childElementsCollection != null)
				childElementsCollection = null;

			// Reusing the existing element keeps its state and avoids building a new one on every
			// layout pass.
			DateTimeEditorUIElement existingDateTimeEditorUIElement = (DateTimeEditorUIElement)UltraDateTimeEditorUIElement.ExtractExistingElement(childElements, typeof(DateTimeEditorUIElement), true);

			// Buttons are requested if either the drop-down or the spin buttons should show; the
			// element decides which to draw.
			DateTimeEditorUIElement newDateTimeEditorUIELement = dateTimeEditor.DateTimeEditor.GetEmbeddableElement(this, dateTimeEditor.Owner, dateTimeEditor, this.ShouldDisplayDropdown || this.ShouldDisplaySpinButtons, false, true, existingDateTimeEditorUIElement ) as DateTimeEditorUIElement;

			Debug.Assert(newDateTimeEditorUIELement != null, "GetEmbeddableUIElement returned null");

			// Position the editor
			newDateTimeEditorUIELement.Rect = this.RectInsideBorders;

			// Added after positioning, so the child has its final bounds before it is laid out.
			this.ChildElements.Add(newDateTimeEditorUIELement);
		}

		#region InitAppearance 

		/// <summary>
		/// Called when the element's appearance needs to be initialized.
		/// </summary>
		/// <param name="appearance">The appearance structure to initialize.</param>
		/// <param name="requestedProps">The properties that are needed.</param>
		protected override void InitAppearance(ref AppearanceData appearance, ref AppearancePropFlags requestedProps)
		{
			UltraDateTimeEditor ultraDateTimeEditControl = (UltraDateTimeEditor) this.Control;

			ultraDateTimeEditControl.ResolveAppearance(ref appearance, ref requestedProps); 
		}
		#endregion InitAppearance

		#region OnPreMouseDown

		/// <summary>
		/// Previews a mouse down action.
		/// </summary>
		/// <param name="msgInfo">Struct containing the parameters of the Windows message</param>
		/// <returns>If true, discontinues mouse handling by the control</returns>
		protected override bool OnPreMouseDown(ref MouseMessageInfo msgInfo)
		{
			// If we're in a non-EditMode, put it into EditMode.
			UltraDateTimeEditor control = this.Control as UltraDateTimeEditor;
			// Edit mode is entered on the press itself so the first click already edits, instead
			// of needing a second click.
			DateTimeEditorUIElement editorUIElement = this.GetDescendant (typeof(DateTimeEditorUIElement)) as DateTimeEditorUIElement;

			if ( editorUIElement != null && ! editorUIElement.Editor.IsInEditMode)
			{
				editorUIElement.Editor.EnterEditMode(editorUIElement);
				editorUIElement.Owner.OnEnterEditor(editorUIElement.Editor);
				control.Focus();
			}

			// False lets normal mouse handling continue after edit mode is entered.
			return false;
		}
		#endregion OnPreMouseDown

		/// <summary>
		/// Called when the mouse enters this element.
		/// </summary>
		protected override void OnMouseEnter()
		{
			this.mouseOver = true;

			UltraDateTimeEditor dt = this.Control as UltraDateTimeEditor;

			// Only these settings change what is drawn on hover, so other settings skip the
			// relayout.
			if (dt.DropDownButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter ||
				dt.SpinButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter ||
				dt.AlwaysInEditMode)
			{
				this.DirtyChildElements();
			}

			base.OnMouseEnter ();
		}

		/// <summary>
		/// Called when the mouse leaves this element.
		/// </summary>
		protected override void OnMouseLeave()
		{
			this.mouseOver = false;

			// We need to dirty the embedded element when the mouse leaves this element, 
			// so the button doesn't show up on the control.
			UltraDateTimeEditor dt = this.Control as UltraDateTimeEditor;
			
			if (dt.DropDownButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter ||
				dt.SpinButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter ||
				dt.AlwaysInEditMode)
			{
				this.DirtyChildElements();
			}

			base.OnMouseLeave ();
		}
		#region BorderStyle
        /// <summary>
        /// Gets the border style.
        /// </summary>
        public override UIElementBorderStyle BorderStyle
        {
            get
            {
                // No border is drawn here; the border is drawn elsewhere, so drawing it here would
                // double it.
                return UIElementBorderStyle.None;
            }
        }
		#endregion //BorderStyle

		#region BorderSides
        /// <summary>
        /// Gets the sides which should be drawn with a border.
        /// </summary>
        public override Border3DSide BorderSides
        {
            get
            {
                return Border3DSide.All;
            }
        }
		#endregion //BorderSides
        
        internal bool ShouldDisplayDropdown
		{
			get
			{
				UltraDateTimeEditor dt = this.Control as UltraDateTimeEditor;
				if (dt.DropDownButtonDisplayStyle == ButtonDisplayStyle.Always)
					return true;

				if (dt.DropDownButtonDisplayStyle == ButtonDisplayStyle.Never)
					return false;

				if (dt.DropDownButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter)
				{
					// OnMouseEnter buttons also stay visible while editing and at design time, so
					// they can be reached and seen in the designer.
					return (this.IsMouseOverElement ||	dt.DateTimeEditor.IsInEditMode || dt.IsDesignMode); 
				}

				return false;
			}
		}

		internal bool ShouldDisplaySpinButtons
		{
			get
			{
				UltraDateTimeEditor dt = this.Control as UltraDateTimeEditor;
				if (dt.SpinButtonDisplayStyle == ButtonDisplayStyle.Always)
					return true;

				if (dt.SpinButtonDisplayStyle == ButtonDisplayStyle.Never)
					return false;

				if (dt.SpinButtonDisplayStyle == ButtonDisplayStyle.OnMouseEnter)
				{
					return (this.IsMouseOverElement || dt.DateTimeEditor.IsInEditMode || dt.IsDesignMode);
				}

				return false;
			}
		}

		/// <summary>
		/// Returns true if the mouse is over the appearance element for this UltraDateTimeEditorUIElement object.
		/// </summary>
		internal bool IsMouseOverElement
		{
			get
			{
				// The embedded element's hot-tracking is preferred because it follows the mouse
				// within the editor; the local flag is used only before that element exists.
				EmbeddableUIElementBase embeddedEditorUIElement = this.EmbeddableElement;

				if (embeddedEditorUIElement != null)
					return embeddedEditorUIElement.IsHotTracking;
				else 
					return this.mouseOver;
			}   
		}

		internal EmbeddableUIElementBase EmbeddableElement
		{
			get
			{
				return this.GetDescendant( typeof(EmbeddableUIElementBase) ) as EmbeddableUIElementBase;
			}
		}
	}
}
