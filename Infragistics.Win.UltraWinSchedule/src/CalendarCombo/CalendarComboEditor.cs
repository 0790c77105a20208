using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;
using Infragistics.Win.UltraWinMaskedEdit;

// CalendarBeans.DropDownManager
using CalendarBeans;
using DropDownManager = CalendarBeans.DropDownManager;



namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// CalendarComboEditor.
	/// </summary>
	public class CalendarComboEditor : EditorWithText, IEmbeddableTextBoxListener
	{
		private const int idealWidth = 120;
		private const int idealHeight = 21;

		private UltraCalendarCombo calendarComboControl = null;

		private bool isStandalone = false;

		private EventHandler calendarCloseUpHandler = null;

		// virtual int OnAfterEnterEditMode() don't fire events for certain properties.
		//
		private bool isInOnAfterEnterEditMode = false;

		// This is used in IEmbeddableTextBoxListener.OnTextChanged() to determine whether the
		// value has changed.
		//
		private object lastEditorValue = null;

		#region Constructor

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="control"></param>
		/// <param name="isStandalone"></param>
		public CalendarComboEditor(UltraCalendarCombo control, bool isStandalone)
		{
			this.calendarComboControl = control;
			this.isStandalone = isStandalone;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="control"></param>
		/// <param name="isStandalone"></param>
		/// <param name="defaultOwner"></param>
		public CalendarComboEditor(UltraCalendarCombo control, bool isStandalone, EmbeddableEditorOwnerBase defaultOwner)
			:base( defaultOwner )
		{
			this.calendarComboControl = control;
			this.isStandalone = isStandalone;
		}
		#endregion // Constructor

		#region DoDropDown

		/// <summary>
		/// Displays drop down list.
		/// </summary>
		protected override bool DoDropDown()
		{
			if (!this.IsInEditMode || this.ElementBeingEdited == null)
				return false;

			// Stops the text box from telling the owner about Leave while the calendar is open;
			// DoCloseUp turns this back on.
			TextBox.DisableOwnerOnLeaveNotification = true;

			CalendarComboEditorUIElement ceUI = this.ElementBeingEdited as CalendarComboEditorUIElement;
			if (ceUI == null) 
				return false;	// this should never happen actually

			// Simulate the button being pressed.
			CalendarDropDownButtonUIElement buttonUIElement 
				= ceUI.GetDescendant(typeof(CalendarDropDownButtonUIElement)) as CalendarDropDownButtonUIElement;
			if (buttonUIElement != null)
			{
				buttonUIElement.ButtonState = UIElementButtonState.MouseDownAndOver;
			}
			
			// Make sure the metrics are updated before getting the drop down rect
			this.CalendarComboControl.InternalMetricsChanged();
			
			// Get the size needed to show all the months.
			Size dropdownMonthSize = this.CalendarComboControl.MonthSizeInfo.SizeToShowAllMonths;


			Rectangle editorRect =  ceUI.Rect;
            Size offset = this.ElementBeingEdited.Owner.GetDropDownListOffset(this.ElementBeingEdited.OwnerContext);
            editorRect.Offset( offset.Width, offset.Height );

			Point dropPoint;
			if (this.CalendarComboControl.DropDownAlignRight)
			    dropPoint = ceUI.OwnerControl.PointToScreen(ceUI.OwnerControl.Visible ? new Point( editorRect.Right, editorRect.Bottom ): new Point( 0, 0 ));
			else
			    dropPoint = ceUI.OwnerControl.PointToScreen(ceUI.OwnerControl.Visible ? new Point( editorRect.Left, editorRect.Bottom ): new Point( 0, 0 ));

			// When the owner control is hidden, the calendar drops at the control's origin with
			// nothing excluded.
			Rectangle excludeRect = ceUI.OwnerControl.Visible ?ceUI.OwnerControl.RectangleToScreen(editorRect) : Rectangle.Empty;

			// The typed text, not the committed value, decides the selection and visible month; an
			// empty or unparsable date gives DBNull, which shows today.
			object obj = this.GetDateFromTextBoxText();

			// Keep track of the value initially
			//
			this.CalendarComboControl.InternalPreDropDownValue = obj;

			// Keep track of the selection initially
			//
			this.CalendarComboControl.InternalPreDropDownSelection = this.CalendarComboControl.CalendarInfo.SelectedDateRanges.CreateSnapShot( );

			// Synchonize our selected date ranges to that of the edits text if the SelectTypeDay is not None.
			//
			DateTime dateValue = Convert.IsDBNull( obj ) ? DateTime.Today : (DateTime)obj;
			if ( SelectType.None != this.CalendarComboControl.CalendarInfo.SelectTypeDay && this.CalendarComboControl.AutoSelect )
			{
				bool ignoreConcurrency = false;
				if ( Convert.IsDBNull( obj ) )
					this.CalendarComboControl.CalendarInfo.SelectedDateRanges.Clear( );
				else
					this.CalendarComboControl.CalendarInfo.SelectedDateRanges.ApplySelectionChange( null, dateValue, dateValue, 
						true, true, ref ignoreConcurrency );
			}

			this.CalendarComboControl.CalendarInfo.ActiveDay = this.CalendarComboControl.CalendarInfo
				.GetDay( dateValue, true );

			// Make sure the dropdown month shown is the month of the active day
			this.CalendarComboControl.InternalInternalEnsureVisible( this.CalendarComboControl.CalendarInfo.ActiveDay.Month );

			// Call the events.
			//
			if ( isStandalone )
			{
				// BeforeDropDown is raised only for a standalone editor, and it comes after the
				// selection has already been changed, so a cancel leaves that change in place.
				CancelEventArgs te = new CancelEventArgs( );
				this.CalendarComboControl.FireEvent( CalendarComboEventIds.BeforeDropDown, te );
				if ( te.Cancel )
				{
					TextBox.DisableOwnerOnLeaveNotification = false;
					if ( null != buttonUIElement )
						buttonUIElement.ButtonState = UIElementButtonState.Normal;
					return false;
				}
			}

			if ( this.calendarComboControl.CalendarDropDownUIElement.Rect != this.CalendarComboControl.InternalCalendarDropDownControl.ClientRectangle )
				this.calendarComboControl.CalendarDropDownUIElement.Rect = this.CalendarComboControl.InternalCalendarDropDownControl.ClientRectangle;

			// Explicitly specify the drop down align right setting.
			//
			DropDownManager.DropDown( this.CalendarComboControl, this.CalendarComboControl.InternalCalendarDropDownControl, null, CalendarCloseUpHandler, excludeRect, dropdownMonthSize, dropPoint, this.CalendarComboControl.DropDownAlignRight );

			// Get the focus back
			try
			{
				// The UI permission is asserted only when this type has the same public key, so
				// that Focus is allowed under partial trust; the catch ignores any failure.
				UIPermission up = null;
				if ( DisposableObject.HasSamePublicKey( this.GetType( ) ) )
				{
					up = new UIPermission( UIPermissionWindow.AllWindows );
					up.Assert( );
				}

				this.ElementBeingEdited.Owner.GetControl( this.ElementBeingEdited.OwnerContext ).Focus( );

				if ( null != up )
					System.Security.CodeAccessPermission.RevertAssert( );
			}
			catch
			{
			}

			// Listen for form deactivate in order to close up when the form is
			// deactivated.
			//
			Control ownerControl = this.ElementBeingEdited.Owner.GetControl( this.ElementBeingEdited.OwnerContext );
			try
			{
				Form topForm = null != ownerControl ? ownerControl.FindForm( ) : null;

				// Deactivate handlers are attached only while the form is still active or the
				// calendar has focus; otherwise the drop-down is closed at once.
				if ( null == topForm || UltraScheduleControlBase.IsFormActive( topForm ) || this.CalendarComboControl.InternalCalendarDropDownControl.ContainsFocus )
				{
					if ( null != topForm )
					{
						topForm.Deactivate += new EventHandler( this.OnFormDeactivate );
						if ( topForm.IsMdiChild && null != topForm.MdiParent )
							topForm.MdiParent.Deactivate += new EventHandler( this.OnFormDeactivate );
					}
				}
				else
				{
					// The form is no longer active, so close the drop down now.
					//
					this.CloseUp( );
				}
			}
			catch ( Exception )
			{
				// The control's handle may have been destroyed in the middle of this method. So just
				// eat up any exceptions.
				//
			}

			if ( isStandalone )
			{
				EventArgs te2 = new EventArgs( );
				this.CalendarComboControl.FireEvent( CalendarComboEventIds.AfterDropDown, te2 );
			}

			// Now unhighlight the button. But leave some delay inbetween so that the user can perceive that
			// the button was clicked and the dropdown list is now closed up.
			//
			if ( null != buttonUIElement )
			{
				// This call blocks the UI thread for 100 ms so the pressed state of the button can
				// be seen.
				System.Threading.Thread.Sleep(100);
				buttonUIElement.ButtonState = UIElementButtonState.Normal;
			}

			return true;
		}

		#endregion	DoDropDown

		#region DoCloseUp

		/// <summary>
		/// Closes up the drop-down list.
		/// </summary>
		protected override void DoCloseUp( )
		{
			CalendarComboEditorUIElement ceUI = this.ElementBeingEdited as CalendarComboEditorUIElement;
			if ( ceUI == null )
				return;	 // this should never happen actually

			// Make sure that the drop-down is actually dropped down
			//
			if ( ! this.IsDroppedDown )
				return;

			// Close up the drop down window.
			// This has to be done before setting the IsDroppedDown to false or before calling base.DoCloseUp
			//
			DropDownManager.CloseDropDown( this.CalendarComboControl );

			TextBox.DisableOwnerOnLeaveNotification = false;

			// After closing up, force the focus back onto the edit's text box.
			//
			this.Focus( );

			// Stop listening to form deactivate.
			//
			Control ownerControl = this.ElementBeingEdited.Owner.GetControl( this.ElementBeingEdited.OwnerContext );
			if ( null != ownerControl )
			{
				try
				{
					Form topForm = ownerControl.FindForm( );
					if ( null != topForm )
					{
						// The handlers removed here must match those added in DoDropDown,
						// including the MDI parent, or the editor would stay subscribed to that
						// form.
						topForm.Deactivate -= new EventHandler( this.OnFormDeactivate );
						if ( topForm.IsMdiChild && null != topForm.MdiParent )
							topForm.MdiParent.Deactivate -= new EventHandler( this.OnFormDeactivate );
					}
				}
				catch ( Exception )
				{
					// The control's handle may have been destroyed in the middle of this method. So just
					// eat up any exceptions.
					//
				}
			}
		}

		#endregion DoCloseUp

		#region SupportsDropDown
		/// <summary>
		/// Property that returns whether this instance of the editor supports drop down.
		/// </summary>
		public override bool SupportsDropDown
		{
			get { return true; }
		}
		#endregion // SupportsDropDown
    
		#region OnAfterEnterEditMode

		/// <summary>
		/// OnAfterEnterEditMode
		/// </summary>
		protected override void OnAfterEnterEditMode()
		{
			try
			{
				// virtual int OnAfterEnterEditMode() don't fire events for certain properties.
				//
				this.isInOnAfterEnterEditMode = true;

				base.OnAfterEnterEditMode( );

				object val = this.ElementBeingEdited.Owner.GetValue( this.ElementBeingEdited.OwnerContext ); 
				this.Value = val;

				// This is used in IEmbeddableTextBoxListener.OnTextChanged() to determine whether the
				// value has changed.
				//
				this.lastEditorValue = val;
			}
			finally
			{
				// virtual int OnAfterEnterEditMode() don't fire events for certain properties.
				//
				this.isInOnAfterEnterEditMode = false;
			}
		}

		#endregion // OnAfterEnterEditMode

		#region CanEditType

		/// <summary>
		/// True if it is a datetime.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanEditType(Type type)
		{
			if ( type == typeof(DateTime) || type == typeof(string) || type == typeof(object) )
				return true;
		
			return false;
		}

		#endregion // CanEditType

		#region CanRenderType

		/// <summary>
		/// True if it is a datetime.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public override bool CanRenderType(Type type)
		{
			return this.CanEditType( type );
		}

		#endregion // CanRenderType

		#region CanFocus

		/// <summary>
		/// CanFocus
		/// </summary>
		/// <returns></returns>
		public override bool CanFocus
		{
			get
			{
				// False keeps focus on the owner control rather than on this editor.
				return false;
			}
		}

		#endregion	// CanFocus

		#region Value

		/// <summary>
		/// Value
		/// </summary>
		public override object Value
		{
			get
			{
				// Reading Value outside edit mode or while the text is invalid throws.
				if ( !this.IsInEditMode )
					throw new Exception( SR.GetString("LE_V2_Exception_130") );

				if ( ! this.IsValid )
					throw new Exception( SR.GetString("LE_V2_Exception_131") );

				// If the owner's data type is string, return the text as it is.
				//
				if ( this.ElementBeingEdited.Owner.GetDataType( this.ElementBeingEdited.OwnerContext ) == typeof( string ) )
				{
					return this.CurrentEditText;
				}

				object date = GetDateFromTextBoxText( );

				return base.ValueToDataValue( date, this.ElementBeingEdited.Owner,
					this.ElementBeingEdited.OwnerContext );
			}
		}

		#endregion // Value

		#region GetSize

		/// <summary>
		/// Returns the minimum (if full is false) or ideal (if full is true) size of this editor based on the font.
		/// </summary>
		public override Size GetSize(EmbeddableEditorOwnerBase owner, object ownerContext, bool valueOnly, bool full, bool borders)
		{
			Size newSize = Size.Empty;

			// Always return the height calculated from the default edit type.
			//
			newSize = base.GetSize(owner, ownerContext, valueOnly, full, borders);
			// The height is never less than one scroll bar width, so the square buttons fit.
			newSize.Height = Math.Max(SystemInformation.VerticalScrollBarWidth, newSize.Height);

			if ( ! full )
			{
				// The minimum size always uses the fixed width of 120, whatever the content is.
				newSize.Width = idealWidth;
				return newSize;
			}

			//Create a full size
			if ( ! valueOnly)
			{
				if (this.calendarComboControl.SpinButtonsVisible)
					newSize.Width += SystemInformation.VerticalScrollBarWidth;

				// The full size adds one scroll bar width for the drop button and one more for the
				// spin buttons, matching the layout in PositionChildElements.
				newSize.Width += SystemInformation.VerticalScrollBarWidth;
			}

			return newSize;
		}

		#endregion // GetSize

		#region GetEmbeddableElement
		/// <summary>
		/// Returns an instance of the element created by this editor
		/// </summary>
		public override EmbeddableUIElementBase GetEmbeddableElement(UIElement parentElement, EmbeddableEditorOwnerBase owner,
			object ownerContext, bool includeEditElements,
			bool reserveSpaceForEditElements, bool drawOuterBorders, 
			bool isToolTip, EmbeddableUIElementBase previousElement)
		{
			CalendarComboEditorUIElement element = null;

			// The previous element is reused when it is of this type, which keeps its cached child
			// elements.
			if ( previousElement is CalendarComboEditorUIElement )
				element = (CalendarComboEditorUIElement)previousElement;

			if ( element == null )
			{
				element = new CalendarComboEditorUIElement(parentElement, owner, this, 
					ownerContext, includeEditElements, reserveSpaceForEditElements,
					drawOuterBorders, isToolTip);
			}
			else
			{
				element.Initialize(owner, this, ownerContext, includeEditElements,
					reserveSpaceForEditElements, drawOuterBorders, isToolTip);
			}

			return element;
		}
		#endregion // GetEmbeddableElement

		#region GetEmbeddableElementType
		/// <summary>
		/// Returns the type of element created by this editor
		/// </summary>
		/// <returns>A type</returns>
		public override System.Type GetEmbeddableElementType()
		{
			return typeof(CalendarComboEditorUIElement);
		}
		#endregion // GetEmbeddableElementType

		#region IsInputKey
		/// <summary>
		/// Determines whether specified key is handled by the editor even when use doesn't pres ctrl.
		/// 
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns></returns>
		public override bool IsInputKey(System.Windows.Forms.Keys keyData)
		{
			// Check whether the keyData is in the collection of key action mappings for the current state.
			//
			if (this.CalendarComboControl.KeyActionMappings.IsKeyMapped(keyData, (long)this.CalendarComboControl.CurrentState))
				return true;

			return false;
		}
		#endregion // IsInputKey

		#region Private Properties

		private EventHandler CalendarCloseUpHandler
		{
			get	
			{
				if (this.calendarCloseUpHandler == null)
				{
					this.calendarCloseUpHandler = new EventHandler(OnCalendarCloseUp);
				}
				return this.calendarCloseUpHandler;
			}
		}

		
		#endregion // Private Properties

		#region Internal Properties

		#region CalendarComboControl
		internal UltraCalendarCombo CalendarComboControl
		{
			get
			{
				return this.calendarComboControl;
			}
		}

		#endregion // CalendarComboControl

		#endregion // Internal Properties

		#region Event Handlers

		#region OnOwnerKeyDown
		/// <summary>
		/// Handles the KeyDown event from the owner control. [Overriden]
		/// </summary>
		/// <param name="sender">The control sending this event</param>
		/// <param name="e">KeyEventArgs object as a parameter from delegate</param>
		protected override void OnOwnerKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (!this.IsInEditMode)
				return;

			// Check if the key is mapped to some action. If that is the case, then process it.
			//
			if (this.CalendarComboControl.KeyActionMappings.IsKeyMapped(e.KeyData, (long)this.CalendarComboControl.CurrentState))
			{
				// The modifier flags are built from the event so the mappings are filtered by the
				// current modifier state as well as by key and state.
				SpecialKeys sk = 0;
				if (e.Control)
					sk |= SpecialKeys.Control;
				if (e.Shift)
					sk |= SpecialKeys.Shift;
				if (e.Alt)
					sk |= SpecialKeys.Alt;

				KeyActionMappingBase[] mappings = 
					this.CalendarComboControl.KeyActionMappings.GetActionMappings(
					e.KeyCode, (long)this.CalendarComboControl.CurrentState, sk);

				foreach ( KeyActionMappingBase mapping in mappings )
				{
					// The cast throws if a mapping is not a KeyActionMapping.
					KeyActionMapping realMapping = (KeyActionMapping)mapping;
					this.CalendarComboControl.PerformAction(realMapping.ActionCode, e.Shift, e.Control);
				}				
			}
		}
		#endregion // OnOwnerKeyDown

		#region OnCalendarCloseUp
		private void OnCalendarCloseUp(object sender, EventArgs e)
		{
			this.CloseUp();
			
			// CloseUp runs first; the combo's own close-up handling is called only for a
			// standalone editor.
			if (isStandalone)
			{
				this.calendarComboControl.InternalOnCalendarCloseUp(sender, e);
			}		
		}
		#endregion // OnCalendarCloseUp

		#region OnFormDeactivate
		/// <summary>
		/// This method is used to close up the dropdown when form is deactivated.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void OnFormDeactivate(object sender, EventArgs e)
		{
			this.CloseUp();
		}
		#endregion // OnFormDeactivate
        
		#region Interface implementation

		#region OnTextChanged
		void IEmbeddableTextBoxListener.OnTextChanged()
		{
			object val = this.GetDateFromTextBoxText();

			// ValueChanged fires for any valid text, and also when the text becomes empty (DBNull)
			// after a previous non-null value.
			if ( this.IsValid || ( val == DBNull.Value && this.lastEditorValue != null ) )
				this.RaiseValueChangedEvent();

			if ( null != this.ElementBeingEdited && !this.isInOnAfterEnterEditMode )
			{
				UltraCalendarCombo ceControl = this.ElementBeingEdited.Owner.GetControl( this.ElementBeingEdited.OwnerContext ) as UltraCalendarCombo;
				if ( null != ceControl )
					ceControl.RaiseTextChangedEvent( );
			}

			// Updated last, so the DBNull check above compares against the previous text's value.
			this.lastEditorValue = val;
		}
		#endregion // OnTextChanged

		#region OnLeave
		void IEmbeddableTextBoxListener.OnLeave()
		{
			// Leaving the text box closes an open calendar; while it is open, DoDropDown has
			// suppressed the owner's leave notification.
			if ( this.IsDroppedDown )
			{
				this.CloseUp( );
			}
		}
		#endregion // OnLeave

		#region OnKeyDown

		void IEmbeddableTextBoxListener.OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
		} 

		#endregion // OnKeyDown
		#endregion // Interface implementation

		#endregion // Event Handlers

		#region EditorWithTextUIElement (base class override)

		/// <summary>
		/// The underlying EditorWithTextUIElement for the owner's element being edited.
		/// </summary>
		protected override EditorWithTextUIElement EditorWithTextUIElement
		{
			get
			{
				if ( null == this.ElementBeingEdited )
					return null;

				EditorWithTextUIElement result = this.ElementBeingEdited.GetDescendant( typeof( EditorWithTextUIElement ) ) as EditorWithTextUIElement;
				return result;
			}
		}

		#endregion //EditorWithTextUIElement (base class override )
	}
}
