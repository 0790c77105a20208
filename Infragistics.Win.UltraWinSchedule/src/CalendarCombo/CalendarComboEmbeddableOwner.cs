using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinSchedule.MonthViewMulti;


namespace Infragistics.Win.UltraWinSchedule.CalendarCombo
{
	/// <summary>
	/// CalendarComboEmbeddableOwner
	/// </summary>
	public class CalendarComboEmbeddableOwner : EmbeddableEditorOwnerBase
	{
		#region Variables and Properties
		//
		// Private / Protected Variables
		//
		
		// reference to calendarcombo control
		protected UltraCalendarCombo control = null;

		// reference to calendarcombo editor
		protected CalendarComboEditor embeddableEditor = null;

		#endregion //Variables and Properties

		#region Constructor
		//
		// Constructor
		//
		public CalendarComboEmbeddableOwner(UltraCalendarCombo control)
		{
			// Null is rejected with an ArgumentException whose message comes from the resource
			// string, not an ArgumentNullException.
			if (control == null)
				throw new ArgumentException( SR.GetString("LE_V2_Exception_133") );
		
			this.control = control;
			// The cast gives null if the control's editor is not a CalendarComboEditor.
			this.embeddableEditor = this.control.Editor as CalendarComboEditor;
		}
		#endregion

		#region DesignMode

		/// <summary>
		/// Returns true if we are in design mode.
		/// </summary>
		public override bool DesignMode
		{
			get
			{
				return control.IsDesignMode;
			}
		}

		#endregion //DesignMode

		#region GetDisplayStyle

		/// <summary>
		/// Returns the default display style.
		/// </summary>
		/// <returns></returns>
		public override EmbeddableElementDisplayStyle GetDisplayStyle(object ownerContext)
		{
            return Infragistics.Win.EmbeddableElementDisplayStyle.Default;
		}

		#endregion //GetDisplayStyle

		#region DrawAsActive

		/// <summary>
		/// Always returns true in design mode.
		/// </summary>
		/// <returns></returns>
		public override DefaultableBoolean DrawAsActive(object ownerContext)
		{
			bool result;

			// Focused or design mode always draws active; otherwise a control whose form is not
			// the active form draws inactive.
			if (this.DesignMode || this.control.Focused)
				result = true;
			else
			{
				// FindForm and Form.ActiveForm can throw once the form's handle is gone; in that
				// case the result simply falls through to false.
				try
				{
					Form topForm = control.FindForm();
					if ( topForm != null && Form.ActiveForm != topForm )
						return DefaultableBoolean.False;
				}
				catch
				{
					// The form's window handle might've been destroyed.
				}

				result = false;
			}

            // False maps to Default rather than False, so an inactive but visible form leaves the
            // decision to the editor; only the inactive-form branch returns an explicit False.
            return result == false ? Infragistics.Win.DefaultableBoolean.Default : Infragistics.Win.DefaultableBoolean.True;
		}

		#endregion //DrawAsActive

		#region EnterEditModeOnClick

		/// <summary>
		/// EnterEditModeOnClick
		/// </summary>
		/// <returns></returns>
		public override bool EnterEditModeOnClick(object ownerContext)
		{
			// The user can always click into the control and enter edit mode.
			//
			return true;
		}

		#endregion //EnterEditModeOnClick

		#region GetButtonStyle

		/// <summary>
		/// GetButtonStyle
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="buttonStyle"></param>
		/// <returns></returns>
		public override bool GetButtonStyle(object ownerContext, out UIElementButtonStyle buttonStyle)
		{
			buttonStyle = this.control.ButtonStyle;
			// A Default button style is resolved to ButtonSoft so the editor always gets a
			// concrete style.
			if ( buttonStyle == UIElementButtonStyle.Default )
				buttonStyle = UIElementButtonStyle.ButtonSoft;
			return true;
		}

		#endregion //GetButtonStyle

		#region IsKeyMapped

		/// <summary>
		/// IsKeyMapped
		/// </summary>
		/// <param name="keyData"></param>
		/// <param name="element"></param>
		/// <returns></returns>
		public override bool IsKeyMapped(Keys keyData, EmbeddableUIElementBase element)
		{
			// Tab and Shift+Tab are always claimed, whatever the control's key mappings say, so
			// the editor sees them before focus moves.
			if ((keyData == Keys.Tab) || (keyData == (Keys.Tab | Keys.Shift)))
				return true;
			return this.control.InternalIsInputKey(keyData);
		}

		#endregion //IsKeyMapped

		#region GetEditor

		/// <summary>
		/// GetEditor
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override EmbeddableEditorBase GetEditor(object ownerContext)
		{
			return this.control.Editor;
		}

		#endregion //GetEditor

		#region GetDataType
		/// <summary>
		/// Returns the type of data handled by this editor
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override System.Type GetDataType(object ownerContext)
		{
			// Reporting object rather than DateTime keeps Value from taking the string path and
			// lets it return DBNull for an empty date.
			return typeof(object);
		}
		#endregion // GetDataType

		#region GetControl
		/// <summary>
		/// Returns the control associated with this editor if there is one
		/// </summary>
		/// <param name="ownerContext">The owner context</param>
		/// <returns>A control object</returns>
		public override System.Windows.Forms.Control GetControl(object ownerContext)
		{
			return this.control;
		}
		#endregion

		#region GetFormatInfo
		/// <summary>
		/// Returns a string containing the value of the 'Format' property as well as an  IFormatProvider object
		/// </summary>
		/// <param name="ownerContext">Context of this owner</param>
		/// <param name="format">Format string</param>
		/// <param name="provider">IFormatProvider object</param>
		public override void GetFormatInfo(object ownerContext, out System.String format, out System.IFormatProvider provider) 
		{
            format = this.control.Format;
            provider = this.control.DateTimeFormatInfoResolved;
		}
		#endregion // GetFormatInfo

		#region GetValue
		/// <summary>
		/// Returns the value associated with this owner context
		/// </summary>
		/// <param name="ownerContext">Owner context object</param>
		/// <returns>Value associated with this owner context</returns>
		public override object GetValue(object ownerContext)
		{
            return this.control.Value;
		}
		#endregion //GetValue

		#region IsEnabled
		/// <summary>
		/// Returns a boolean value indicating whether this editor is enabled or not
		/// </summary>
		/// <param name="ownerContext">The owner context</param>
		/// <returns>True if the editor is enabled, false otherwise</returns>
		public override bool IsEnabled(object ownerContext)
		{
            return this.control.Enabled;
		}
		#endregion // IsEnabled

		#region IsNullable
		/// <summary>
		/// Returns a boolean value indicating whether or not this editor can be null
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override bool IsNullable(object ownerContext)
		{
            return this.control.AllowNull;
		}
		#endregion // IsNullable

		#region GetNullText
		/// <summary>
		/// Returns a null string and a boolean value indicating if there is one
		/// </summary>
		/// <param name="ownerContext">The owner context</param>
		/// <param name="nullText">The out parameter which contains the null text</param>
		/// <returns>True if returning a null string, false if no null text</returns>
		public override bool GetNullText(object ownerContext, out System.String nullText )
		{
			// This always returns true, so the null date label is always used, even when it is
			// empty.
			nullText = this.control.NullDateLabel;
			return true;
		}
		#endregion  //GetNullText
		
		#region ResolveAppearance

		/// <summary>
		/// ResolveAppearance
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <param name="appearance"></param>
		/// <param name="requestedProps"></param>
		/// <param name="customArea"></param>
		/// <returns></returns>
		public override bool ResolveAppearance(object ownerContext,ref Infragistics.Win.AppearanceData appearance, ref AppearancePropFlags requestedProps, EmbeddableEditorArea area, bool hotTracking, string customArea)
		{
			bool appearanceResolved = false;
			
			// The "DateButton" custom area has its own appearance; other custom areas are left
			// unresolved and return false.
			if ( area == EmbeddableEditorArea.Custom && customArea != null && customArea.Equals( "DateButton" ) )
			{
				this.control.ResolveDateButtonAppearace(ref appearance, ref requestedProps);
				appearanceResolved = true;
			}
			else
			if ( area == EmbeddableEditorArea.Default || area == EmbeddableEditorArea.Text )
			{
                this.control.ResolveAppearance(ref appearance, ref requestedProps);
                appearanceResolved = true;
			}

			return appearanceResolved;
		}
		#endregion //ResolveAppearance

		#region ShouldDrawFocus
		/// <summary>
		/// Returns true if dotted focus should be drawn for the element
		/// </summary>
		/// <param name="context">Context of this owner</param>
		/// <returns>True if dotted focus rect should be drawn, false otherwise</returns>
		public override bool ShouldDrawFocus(object ownerContext)
		{
			// The EditorWithTextUIElement will draw the focus within its area.
			//
			return false;
		}
		#endregion // ShouldDrawFocus

		#region GetMaxValue
		/// <summary>
		/// Returns the maximum value for this owner
		/// </summary>
		/// <param name="ownerContext">The owner context</param>
		/// <returns>A maximum value for this context</returns>
		public override object GetMaxValue(object ownerContext)
		{
			return this.control.CalendarInfo.MaxDate;
		}
		#endregion // GetMaxValue

		#region GetMinValue
		/// <summary>
		/// Returns the minimum value for this owner
		/// </summary>
		/// <param name="ownerContext">The owner context</param>
		/// <returns>A minimum value for this context</returns>
		public override object GetMinValue(object ownerContext)
		{
			return this.control.CalendarInfo.MinDate;
		}
		#endregion // GetMinValue

		#region IsReadOnly
		/// <summary>
		/// Returns a boolean value indicating if this control is read only
		/// </summary>
		/// <param name="ownerContext"></param>
		/// <returns></returns>
		public override bool IsReadOnly(object ownerContext)
		{
			return this.control.ReadOnly;
		}
		#endregion // IsReadOnly

		#region GetBorderStyle
		/// <summary>
		/// Returns the border style of an element
		/// </summary>
		/// <param name="ownerContext">The owner context of an element</param>
		/// <param name="borderStyle">The border style of an element</param>
		/// <returns>True if returning a border style, False otherwise</returns>
		public override bool GetBorderStyle(object ownerContext, out Infragistics.Win.UIElementBorderStyle borderStyle)
		{
			borderStyle = this.control.BorderStyleResolved;

			return true;
		}
		#endregion // GetBorderStyle

		#region GetDropDownListOffset
		/// <summary>
		/// Calculates the offset for the drop down list of the owner control
		/// </summary>
		/// <param name="ownerContext">The owner context of an element</param>
		/// <returns>The offset from the control to show drop down</returns>
		public override System.Drawing.Size GetDropDownListOffset(object ownerContext)
		{
			// The drop-down is offset by the right and bottom border widths of the resolved border
			// style, so it lines up outside the border.
			Size result = Size.Empty;
            Infragistics.Win.UIElementBorderWidths uIElementBorderWidths =
                Infragistics.Win.DrawUtility.CalculateBorderWidths(this.control.BorderStyleResolved, Border3DSide.Bottom|Border3DSide.Left|Border3DSide.Middle|Border3DSide.Right|Border3DSide.Top);
			result.Width = uIElementBorderWidths.Right;
			result.Height = uIElementBorderWidths.Bottom;

			return result;
		}
		
		#endregion
	}
}
