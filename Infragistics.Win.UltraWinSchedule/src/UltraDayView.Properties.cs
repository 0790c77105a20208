using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Infragistics.Win;			
using Infragistics.Win.UltraWinSchedule.DayView;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinSchedule
{
    #region UltraDayView

	public partial class UltraDayView : UltraScheduleControlBase, IUltraLicensedComponent, ISelectionManager, IInPlaceTextBoxOwner, ISupportInitialize, ISilentTextBoxOwner
	{
        #region OnSubObjectPropChanged

        /// <summary>
        /// This routes change notifications from the appearance holders, the time slots and the
        /// visible days. It dirties the cached metrics that depend on the change, then raises
        /// NotifyPropChange under the matching property id.
        /// </summary>
        protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
			// Nothing is dirtied or forwarded before the control is created. This includes the
			// base handler and NotifyPropChange, so changes made before creation raise no
			// notification from here.
			if ( !this.Created )
				return;		

			// A font name or size change on the main appearance changes the metrics that every
			// sized area derives from. So the time slot height, the all-day area, the day header
			// height and the descriptor width are all marked dirty. Any other property change on
			// this appearance only invalidates.
			if ( this.HasAppearance && appearanceHolder.RootAppearance == propChangeInfo.Source )
			{
				if ( null != propChangeInfo.FindPropId( FontDataPropIds.Name ) 
					|| null != propChangeInfo.FindPropId( FontDataPropIds.Size ) )
				{
					// Row scaling is not used here since resizing the child elements would account
					// for the entire height change when font metrics changed. Instead the element
					// heights are marked dirty so they get recalculated when the child elements
					// are generated.
					//

					// force the day view to redo the timeslot height calculation
					//
					this.timeSlotHeightDirty = true;
                    this.AllDayEventManager.Dirty = true;
					this.dayHeaderHeightDirty = true;
					this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
				}

				// sets dirty flag
				//
				this.ControlUIElement.Invalidate( true );
			}

			// The descriptor appearance's font affects both the width of the descriptor area and
			// the height of each time slot, so both are marked dirty. Other property changes only
			// dirty the child elements.
			if ( this.HasTimeSlotDescriptorAppearance
				&& this.timeSlotDescriptorAppearanceHolder.RootAppearance == propChangeInfo.Source )
			{
				if ( null != propChangeInfo.FindPropId( FontDataPropIds.Name ) 
					|| null != propChangeInfo.FindPropId( FontDataPropIds.Size ) )
				{
					this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
					this.timeSlotHeightDirty = true;
				}

				this.ControlUIElement.DirtyChildElements( );
			}

			// Only a font name or size change dirties the all-day area here. Other property
			// changes on this appearance reach NotifyPropChange below without dirtying.
			if ( this.HasAllDayEventAreaAppearance
				&& this.allDayEventAreaAppearanceHolder.RootAppearance == propChangeInfo.Source )
			{
				if ( null != propChangeInfo.FindPropId( FontDataPropIds.Name ) 
					|| null != propChangeInfo.FindPropId( FontDataPropIds.Size ) )
				{
                    this.AllDayEventManager.Dirty = true;
                    
					this.ControlUIElement.DirtyChildElements( );
				}
			}

			// This is true only at design time when the change is reported under
			// PropertyIds.VisibleDays. In that case neither the base handler nor NotifyPropChange
			// runs, so a VisibleDays change made in the designer is not forwarded from here.
			bool isDesigningAppointment = propChangeInfo != null &&
				base.DesignMode == true &&
				(propChangeInfo.PropId is PropertyIds) &&
				(PropertyIds)propChangeInfo.PropId == PropertyIds.VisibleDays;

			if ( false == isDesigningAppointment )
				base.OnSubObjectPropChanged( propChangeInfo );

			PropertyIds propId;

			// The first matching source wins, so the all-day event area appearance is matched
			// before the control's main Appearance. If no source matches, the method returns
			// without NotifyPropChange, but the base handler has already run above.
			if ( this.HasAllDayEventAreaAppearance
				&& this.allDayEventAreaAppearanceHolder.RootAppearance == propChangeInfo.Source )
				propId = PropertyIds.AllDayEventAreaAppearance;
			else if ( this.HasAppearance 
				&& this.appearanceHolder.RootAppearance == propChangeInfo.Source )
				propId = PropertyIds.Appearance;
			else if ( this.HasEditAppearance 
				&& this.editAppearanceHolder.RootAppearance == propChangeInfo.Source )
				propId = PropertyIds.EditAppearance;
			else if ( this.HasNonWorkingHourTimeSlotAppearance 
				&& this.nonWorkingHourTimeSlotAppearanceHolder.RootAppearance == propChangeInfo.Source )
				propId = PropertyIds.NonWorkingHourTimeSlotAppearance;
			else if ( this.HasSelectedVisibleDayAppearance 
				&& this.selectedVisibleDayAppearanceHolder.RootAppearance == propChangeInfo.Source )
				propId = PropertyIds.SelectedVisibleDayAppearance;
			else if ( this.HasSelectedTimeSlotAppearance
				&& this.selectedTimeSlotAppearanceHolder.RootAppearance == propChangeInfo.Source )
				propId = PropertyIds.SelectedTimeSlotAppearance;
			else if ( this.TimeSlots == propChangeInfo.Source )
				propId = PropertyIds.TimeSlots;
			else if ( this.VisibleDays == propChangeInfo.Source )
				propId = PropertyIds.VisibleDays;
			else if ( this.HasWorkingHourTimeSlotAppearance
				&& this.workingHourTimeSlotAppearanceHolder.RootAppearance == propChangeInfo.Source )
			{
				// Of the matched sources, only the working-hour time slot appearance invalidates
				// the control in this step.
				propId = PropertyIds.WorkingHourTimeSlotAppearance;
				this.ControlUIElement.Invalidate();
			}
			else
				return;

			if ( !isDesigningAppointment )
				this.NotifyPropChange( propId, propChangeInfo );
            }
		#endregion OnSubObjectPropChanged

        #region AllDayEventAreaAppearance

        [ LocalizedDescription( "LD_UltraDayView_P_AllDayEventAreaAppearance" ) ]
		[ LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible)]
		public AppearanceBase AllDayEventAreaAppearance
		{
			get
			{
                if (this.allDayEventAreaAppearanceHolder == null)
				{
                    this.allDayEventAreaAppearanceHolder = new AppearanceHolder();
					// Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
					// appearance properites change on this object.
					//
					this.allDayEventAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                
				// Make sure the AppearanceCollection containing appearances hooked into the
				// SubObjectPropChanged event handler uses the control's AmbientCollection.
				//
				this.allDayEventAreaAppearanceHolder.Collection = this.Appearances;

                return this.allDayEventAreaAppearanceHolder.Appearance;
            }
            set
            {
                // The same rule as the other appearance setters applies: the assignment is skipped
                // only when this exact appearance is already held.
                if ( ( null == this.allDayEventAreaAppearanceHolder ||
					   !this.allDayEventAreaAppearanceHolder.HasAppearance ||
					   value != this.allDayEventAreaAppearanceHolder.Appearance ) )
				{
                    if (this.allDayEventAreaAppearanceHolder == null)
                    {
                        this.allDayEventAreaAppearanceHolder = new AppearanceHolder();

                        this.allDayEventAreaAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

				    // Make sure the AppearanceCollection containing appearances hooked into the
				    // SubObjectPropChanged event handler uses the control's AmbientCollection.
				    //
				    this.allDayEventAreaAppearanceHolder.Collection = this.Appearances;

                    // The all-day event manager is marked dirty because its area height depends on
                    // this appearance.
                    this.allDayEventAreaAppearanceHolder.Appearance = value;

                    this.AllDayEventManager.Dirty = true;
                    this.Invalidate();
                    this.NotifyPropChange( PropertyIds.AllDayEventAreaAppearance );
                }
            }
        }

        #endregion AllDayEventAreaAppearance

        #region HasAllDayEventAreaAppearance

		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[Browsable( false )]
		public bool HasAllDayEventAreaAppearance 
		{
			get
			{
				return this.allDayEventAreaAppearanceHolder != null && this.allDayEventAreaAppearanceHolder.HasAppearance;
			}
		}

		#endregion HasAllDayEventAreaAppearance

        #region ShouldSerializeAllDayEventAreaAppearance

        protected bool ShouldSerializeAllDayEventAreaAppearance()
        {
            // An appearance is serialized only when a holder with an appearance exists and the
            // holder itself reports something to write.
            return this.HasAllDayEventAreaAppearance && this.allDayEventAreaAppearanceHolder.ShouldSerialize();
        }

        #endregion ShouldSerializeAllDayEventAreaAppearance

        #region ResetAllDayEventAreaAppearance

        [EditorBrowsable( EditorBrowsableState.Advanced)]
        public void ResetAllDayEventAreaAppearance()
        {
            // Nothing happens when no appearance is held, so calling this on a fresh control
            // creates no holder.
            if ( this.HasAllDayEventAreaAppearance)
            {
                this.allDayEventAreaAppearanceHolder.Reset();
				this.ControlUIElement.Invalidate( );
            }
        }

        #endregion ResetAllDayEventAreaAppearance

		#region Appearance
		[ LocalizedDescription( "LD_UltraDayView_P_Appearance" ) ]
		[ LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible)]
		public AppearanceBase Appearance
		{
			get
			{
				// The holder is created once and subscribed to SubObjectPropChanged once. Reading
				// this property therefore always leaves a holder behind, although HasAppearance
				// stays false until an appearance is actually held.
				if (this.appearanceHolder == null)
				{
					this.appearanceHolder = new AppearanceHolder();

					// Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
					// appearance properites change on this object.
					//
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				// Make sure the AppearanceCollection containing appearances hooked into the
				// SubObjectPropChanged event handler uses the control's AmbientCollection.
				//
				this.appearanceHolder.Collection = this.Appearances;
			
				return this.appearanceHolder.Appearance;
			}
			set
			{
                // The assignment goes through whenever there is no holder or no held appearance,
                // even if value is the same reference. It is skipped only when an identical
                // appearance is already held.
                if ( null == this.appearanceHolder || !this.appearanceHolder.HasAppearance ||
					value != this.appearanceHolder.Appearance )
				{
                    if (this.appearanceHolder == null)
                    {
                        this.appearanceHolder = new AppearanceHolder();

                        // Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
                        // appearance properites change on this object.
                        //
                        this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

					// Make sure the AppearanceCollection containing appearances hooked into the
					// SubObjectPropChanged event handler uses the control's AmbientCollection.
					//
					this.appearanceHolder.Collection = this.Appearances;

					// Replacing the main appearance can change its font, so every font-derived
					// metric is dirtied. This is the same set that a font change on this
					// appearance marks in OnSubObjectPropChanged.
					this.appearanceHolder.Appearance = value;
					this.timeSlotHeightDirty = true;
                    this.AllDayEventManager.Dirty = true;
					this.dayHeaderHeightDirty = true;
					this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
					this.Invalidate();
					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}
		#endregion Appearance

		#region HasAppearance
		[Browsable( false ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public bool HasAppearance 
		{
			get
			{
				return null != this.appearanceHolder && this.appearanceHolder.HasAppearance;
			}
		}
		#endregion HasAppearance

		#region ShouldSerializeAppearance
		protected bool ShouldSerializeAppearance()
		{
			return this.HasAppearance && this.appearanceHolder.ShouldSerialize();
		}
		#endregion ShouldSerializeAppearance

		#region ResetAppearance
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetAppearance()
		{
			if ( this.HasAppearance)
			{
				this.appearanceHolder.Reset();
				this.ControlUIElement.Invalidate( );
			}
		}
		#endregion ResetAppearance

		#region AutoAppointmentDialog
		[ LocalizedCategory("LC_Behavior")]
		[ LocalizedDescription( "LD_UltraDayView_P_AutoAppointmentDialog" ) ]
		public bool AutoAppointmentDialog
		{
			get
			{
				return
					this.autoAppointmentDialog;
			}
			set
			{
				if ( value != this.autoAppointmentDialog )
				{
					this.autoAppointmentDialog = value;
					this.NotifyPropChange( PropertyIds.AutoAppointmentDialog );
				}
			}
		}
		#endregion AutoAppointmentDialog

		#region ShouldSerializeAutoAppointmentDialog
		protected bool ShouldSerializeAutoAppointmentDialog( ) 
		{
			// This default must match ResetAutoAppointmentDialog, which also restores true.
			bool defaultValue = true;

			return ! ( this.AutoAppointmentDialog == defaultValue );
		}
		#endregion ShouldSerializeAutoAppointmentDialog

		#region ResetAutoAppointmentDialog
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetAutoAppointmentDialog( )
		{
			this.AutoAppointmentDialog = true;
		}
		#endregion ResetAutoAppointmentDialog

		#region BackColor
		/// <summary>
		/// Indicates or sets the background color.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never)]
		[Browsable( false)]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public new System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}
		#endregion BackColor

		#region BackgroundImage
		/// <summary>
		/// Indicates or sets the background image.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never)]
		[Browsable( false)]
		public override System.Drawing.Image BackgroundImage
		{
			get
			{
				return base.BackgroundImage;
			}
			set
			{
				base.BackgroundImage = value;
			}
		}
		#endregion BackgroundImage

		#region BorderStyle
		/// <summary>
		/// Indicates or sets the Borderstyle
		/// of the UltraDayView control.
		/// </summary>
		/// <seealso cref="UIElementBorderStyle"/>
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription( "LD_UltraDayView_P_BorderStyle" ) ]
		public UIElementBorderStyle BorderStyle
		{
			get
			{
				return this.borderStyle;
			}
			set
			{
				if ( value != this.borderStyle )
				{
					// A value cast from an undefined integer is rejected. The check runs only when
					// the value differs from the current one.
					if ( ! Enum.IsDefined( typeof( UIElementBorderStyle ), value ) )
					{
						throw new System.ArgumentOutOfRangeException( SR.GetString("LE_ArgumentOutOfRangeException_73"), value, SR.GetString("LE_V2_Exception_139") );
					}

					this.borderStyle = value;
					
					// Just dirty the child elements; there is no reason to regenerate
					// the UI elements for this minor change.
                    this.ControlUIElement.DirtyChildElements();

					this.NotifyPropChange( PropertyIds.BorderStyle );
				}
			}
		}
		
		/// <summary>
		/// Indicates whether the border style needs to be serialized.
		/// </summary>		
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		protected bool ShouldSerializeBorderStyle()
		{
			// Default is the only border style that is not serialized.
			if (this.borderStyle != UIElementBorderStyle.Default )			
				return true;			

			return false;
		}

		/// <summary>
		///  Reset the border style to default
		/// </summary>
		/// <seealso cref="ShouldSerializeBorderStyle"/>
		/// <seealso cref="BorderStyle"/>
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetBorderStyle()
		{
			this.BorderStyle = UIElementBorderStyle.Default;
		}
		#endregion BorderStyle

		#region CurrentState
		[Browsable( false)]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraDayViewState CurrentState
		{
			get
			{
				// Each active condition adds one flag, so several can be set at once. A result of
				// 0 means none of the states apply.
				UltraDayViewState retVal = 0;

				if ( this.InPlaceApptEditManager.EditInProgress || this.InPlaceApptEditManager.EditIsPending )
					retVal |= UltraDayViewState.AppointmentInEdit;

				if ( selectingTimeSlots )
				{
					retVal |= UltraDayViewState.SelectingTimeSlots;
				}

				if (appointmentDragData != null)
					retVal |= UltraDayViewState.DraggingAppointments;

				// This reads the field, not the SelectedTimeSlotRange property, because the
				// property would create a default range as a side effect. A range whose start or
				// end date equals DateTime.MinValue counts as no selection.
				if (selectedTimeSlotRange != null &&
					selectedTimeSlotRange.StartDateTime.Date > DateTime.MinValue &&
					selectedTimeSlotRange.EndDateTime.Date > DateTime.MinValue)
					retVal |= UltraDayViewState.TimeSlotSelected;
				
				// Reading SelectedVisibleDays creates an empty collection if none exists yet.
				if (SelectedVisibleDays.Count != 0)
					retVal |= UltraDayViewState.VisibleDaySelected;

				if (this.AppointmentResizeData.Resizing)
					retVal |= UltraDayViewState.ResizingAppointment;

				if ( this.CalendarInfo.SelectedAppointments.Count > 0 )
					retVal |= UltraDayViewState.AppointmentsSelected;

				return retVal;
			}
		}
		#endregion CurrentState

		#region Cursor
		/// <summary>
		/// Indicates or sets the cursor displayed when the mouse pointer is over the control.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never)]
		[Browsable( false)]
		public override System.Windows.Forms.Cursor Cursor
		{
			get
			{
				return base.Cursor;
			}
			set
			{
				base.Cursor = value;
			}
		}
		#endregion Cursor

		#region EditAppearance
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription( "LD_UltraDayView_P_EditAppearance" ) ]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible)]
		public AppearanceBase EditAppearance
		{
			get
			{
                if (this.editAppearanceHolder == null)
				{
					this.editAppearanceHolder = new AppearanceHolder();

					// Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
					// appearance properites change on this object.
					//
					this.editAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}
                
				// Make sure the AppearanceCollection containing appearances hooked into the
				// SubObjectPropChanged event handler uses the control's AmbientCollection.
				//
				this.editAppearanceHolder.Collection = this.Appearances;

                return this.editAppearanceHolder.Appearance;
            }
            set
            {
                if ( null == this.editAppearanceHolder || !this.editAppearanceHolder.HasAppearance ||
					 value != this.editAppearanceHolder.Appearance )
				{
                    if (this.editAppearanceHolder == null)
                    {
                        this.editAppearanceHolder = new AppearanceHolder();

					    // Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
					    // appearance properites change on this object.
					    //
					    this.editAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

				    // Make sure the AppearanceCollection containing appearances hooked into the
				    // SubObjectPropChanged event handler uses the control's AmbientCollection.
				    //
				    this.editAppearanceHolder.Collection = this.Appearances;

                    this.editAppearanceHolder.Appearance = value;
                    this.Invalidate();

                    this.NotifyPropChange( PropertyIds.EditAppearance );
                }
            }
        }
        #endregion EditAppearance

        #region HasEditAppearance
        [ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[Browsable( false ) ]
		public bool HasEditAppearance 
		{
			get
			{
                return this.editAppearanceHolder != null && this.editAppearanceHolder.HasAppearance;
			}
		}
		#endregion HasEditAppearance

		#region ShouldSerializeEditAppearance
		protected bool ShouldSerializeEditAppearance()
		{
			return this.HasEditAppearance && this.editAppearanceHolder.ShouldSerialize();
		}
		#endregion ShouldSerializeEditAppearance

		#region ResetEditAppearance
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetEditAppearance()
		{
			if ( this.HasEditAppearance)
			{
				this.editAppearanceHolder.Reset();
			}
		}
		#endregion ResetEditAppearance

		#region EventManager
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public DayViewEventManager EventManager
		{
			get
			{
				// The manager is created on first use and bound to this control.
				if ( this.eventManager == null )
					this.eventManager = new DayViewEventManager( this );

				return this.eventManager;
			}
		}
		#endregion EventManager

		#region FirstVisibleTimeSlot
		/// <summary>
		/// Indicates or sets the first visible timeslot
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public TimeSlot FirstVisibleTimeSlot
		{
			get
			{
				// This indexes TimeSlots directly, so FirstVisibleTimeSlotIndex must be a valid
				// index into that collection.
				return	this.TimeSlots[ this.FirstVisibleTimeSlotIndex ];
			}
			set
			{
				// Assigning a null TimeSlot throws here, because value.Index is read before
				// anything else.
				if ( FirstVisibleTimeSlotIndex != value.Index )
				{
					// reset the last scrollbar metrics because we moved away from what was
					// stored up to base it off of the firstvisibletimeslot
					this.ResetScrollbarMetrics();
						
					this.FirstVisibleTimeSlotIndex = value.Index;
					this.NotifyPropChange( PropertyIds.FirstVisibleTimeSlot );
				}
			}
		}

		#endregion FirstVisibleTimeSlot

		#region Font

		/// <summary>
		/// Returns the font for the control
		/// </summary>		
		[EditorBrowsable( EditorBrowsableState.Never)]
		[Browsable( false)]
		public override System.Drawing.Font Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}
		#endregion Font

		#region ForeColor

		/// <summary>
		/// Returns or sets the Forecolor
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[Browsable( false)]
		public new System.Drawing.Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}
		#endregion ForeColor

		#region ScrollbarVisible 

		/// <summary>
		/// Indicates whether to show the scrollbar in the day view or not.
		/// </summary>
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription( "LD_UltraDayView_P_ScrollbarVisible" ) ]
		public bool ScrollbarVisible
		{
			get
			{
				return this.scrollbarVisible;
			}
			set
			{
				if ( value != this.scrollbarVisible )
				{
					this.scrollbarVisible = value;
					this.ControlUIElement.DirtyChildElements( );
					this.NotifyPropChange( PropertyIds.ScrollbarVisible );
				}
			}
		}
		

		/// <summary>
		/// Indicates whether the ScrollbarVisible property needs to be serialized.
		/// </summary>		
		protected bool ShouldSerializeScrollbarVisible()
		{            
			// This default of true must match ResetScrollbarVisible.
			bool defaultValue = true;
			return this.scrollbarVisible != defaultValue;
		}
		
		/// <summary>
		///  Resets the ScrollbarVisible property to its default.
		/// </summary>
		/// <seealso cref="ShouldSerializeScrollbarVisible"/>
		/// <seealso cref="ScrollbarVisible"/>
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetScrollbarVisible()
		{
			this.scrollbarVisible = true;
		}
		#endregion ScrollbarVisible

		#region HideTimeSlotDescriptorArea

		/// <summary>
		/// Determines whether to hide the time slot descriptor area.
		/// </summary>
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription( "LD_UltraDayView_P_HideTimeSlotDescriptorArea" ) ]
		public bool HideTimeSlotDescriptorArea
		{
			get
			{
				return this.hideTimeSlotDescriptorArea;
			}
			set
			{
				if ( value != this.hideTimeSlotDescriptorArea )
				{
					this.hideTimeSlotDescriptorArea = value;

					// Hiding or showing the descriptor area changes the width it takes, so its
					// width is recalculated.
					this.TimeSlotDescriptorAreaMetrics.WidthDirty = true;
                    this.ControlUIElement.DirtyChildElements();

					this.NotifyPropChange( PropertyIds.HideTimeSlotDescriptorArea );
				}
			}
		}
		
		/// <summary>
		///  Resets the HideTimeSlotDescriptorArea property to its default.
		/// </summary>
		/// <seealso cref="HideTimeSlotDescriptorArea"/>
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetHideTimeSlotDescriptorArea()
		{
			this.hideTimeSlotDescriptorArea = false;
		}

		#endregion HideTimeSlotDescriptorArea

		#region IdleTimeBarColor

		/// <summary>
		/// Indicates the color of the line at the left of the day view that the idle-time bar is
		/// placed upon.
		/// </summary>
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription( "LD_UltraDayView_P_IdleTimeBarColor" ) ]
		public System.Drawing.Color IdleTimeBarColor
		{
			get
			{
				return this.idleTimeBarColor;
			}
			set
			{
				if ( value != this.idleTimeBarColor )
				{
					this.idleTimeBarColor = value;
					this.Invalidate();
					this.NotifyPropChange( PropertyIds.IdleTimeBarColor );
				}
			}
		}

		/// <summary>
		/// Indicates whether the color of the idle-time bar needs to be serialized.
		/// </summary>
		protected bool ShouldSerializeIdleTimeBarColor()
		{            
			// White is the default, so only a non-white colour is serialized. This must stay in
			// step with ResetIdleTimeBarColor.
			return Color.White != this.idleTimeBarColor;
		}
		
		/// <summary>
		/// Resets the idle-time bar color to white.
		/// </summary>
		/// <seealso cref="ShouldSerializeIdleTimeBarColor"/>
		/// <seealso cref="IdleTimeBarColor"/>
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetIdleTimeBarColor()
		{
			// This goes through the property setter, so resetting to a different colour still
			// invalidates and notifies.
			this.IdleTimeBarColor = Color.White;
		}

		#endregion IdleTimeBarColor

		#region KeyActionMappings
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[Browsable( false)]
		public UltraDayViewKeyActionMappings KeyActionMappings
		{
			get
			{
				// The mappings are created on first use and kept for the control's lifetime.
				if ( this.keyActionMappings == null )
					this.keyActionMappings = new UltraDayViewKeyActionMappings();

				return this.keyActionMappings;
			}
		}
		#endregion KeyActionMappings

		#region MinimumVisibleTimeSlots

		/// <summary>
		/// Indicates the minimum number of timeslots that the UltraDayView will show.
		/// </summary>
		[ LocalizedCategory("LC_Appearance")]
		[ DefaultValue( 0 ) ]
		[ Description( "The minimum number of time slots that should be displayed." ) ]
		public int MinimumVisibleTimeSlots
		{
			get
			{
				return this.minimumVisibleTimeSlots;
			}
			set
			{
				if ( this.minimumVisibleTimeSlots != value )
				{
					// Zero is the smallest allowed value and means no minimum. Anything below zero
					// throws before any state changes.
					if ( value < 0 )
						throw new ArgumentOutOfRangeException( "value", value, "Value must be at least '0'" );

                    // While the component is initializing, the value is stored without touching
                    // any layout metrics.
                    if (!this.isInitializingComponent)
                    {
                        // The layout is dirtied only when the new minimum exceeds the slots that
                        // fit now, or when the minimum shrinks while the all-day area is taller
                        // than the day area. The comparison uses the old value, because the field
                        // is assigned only after this check. For example, with 20 visible slots,
                        // raising 10 to 12 dirties nothing, raising 10 to 25 dirties, and lowering
                        // 10 to 4 dirties only if the all-day area is taller than the day area.
                        if ( value > this.TotalVisibleTimeSlots
                            || ( value < this.minimumVisibleTimeSlots && this.AllDayEventManager.AllDayEventAreaHeight > this.DayAreaHeight ) )
                        {
                            // reset the last scrollbar metrics because we changed the minimumvisibletimeslots
                            this.ResetScrollbarMetrics( );

                            this.TimeSlotDescriptorAreaMetrics.HeightDirty = true;
                            this.dayHeaderHeightDirty = true;
                            this.timeSlotHeightDirty = true;
                            this.ControlUIElement.DirtyChildElements( );
                        }
                    }

					// The field is assigned after the dirty check because that check compares
					// against the old value.
					this.minimumVisibleTimeSlots = value;
					this.NotifyPropChange( PropertyIds.MinimumVisibleTimeSlots );
				}
			}
		}

		/// <summary>
		/// This clamps the minimum to the number of slots that exist. For example, a minimum of 30
		/// with 24 total slots resolves to 24, and a minimum of 0 stays 0.
		/// </summary>
		private int MinimumVisibleTimeSlotsResolved
		{
			get
			{
				// When TotalTimeSlots is 0, any positive minimum resolves to 0.
				return this.MinimumVisibleTimeSlots > this.TotalTimeSlots ? this.TotalTimeSlots : this.MinimumVisibleTimeSlots;
			}
		}

		#endregion // MinimumVisibleTimeSlots

		#region NonWorkingHourTimeSlotAppearance

		[ LocalizedDescription( "LD_UltraDayView_P_NonWorkingHourTimeSlotAppearance" ) ]
		[ LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible)]
		public AppearanceBase NonWorkingHourTimeSlotAppearance
		{
			get
			{
                if (this.nonWorkingHourTimeSlotAppearanceHolder == null)
				{
                    this.nonWorkingHourTimeSlotAppearanceHolder = new AppearanceHolder();
					// Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
					// appearance properites change on this object.
					//
					this.nonWorkingHourTimeSlotAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                
				// Make sure the AppearanceCollection containing appearances hooked into the
				// SubObjectPropChanged event handler uses the control's AmbientCollection.
				//
				this.nonWorkingHourTimeSlotAppearanceHolder.Collection = this.Appearances;

                return this.nonWorkingHourTimeSlotAppearanceHolder.Appearance;
            }
            set
            {
                if (this.nonWorkingHourTimeSlotAppearanceHolder == null || 
					!this.nonWorkingHourTimeSlotAppearanceHolder.HasAppearance ||
					value != this.nonWorkingHourTimeSlotAppearanceHolder.Appearance )
                {
                    if (this.nonWorkingHourTimeSlotAppearanceHolder == null)
                    {
                        this.nonWorkingHourTimeSlotAppearanceHolder = new AppearanceHolder();

                        this.nonWorkingHourTimeSlotAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

					// Make sure the AppearanceCollection containing appearances hooked into the
					// SubObjectPropChanged event handler uses the control's AmbientCollection.
					//
					this.nonWorkingHourTimeSlotAppearanceHolder.Collection = this.Appearances;

                    this.nonWorkingHourTimeSlotAppearanceHolder.Appearance = value;
                    
                    this.Invalidate();

                    this.NotifyPropChange( PropertyIds.NonWorkingHourTimeSlotAppearance );
                }
            }
        }
		#endregion NonWorkingHourTimeSlotAppearance

		#region HasNonWorkingHourTimeSlotAppearance
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[Browsable( false ) ]
		public bool HasNonWorkingHourTimeSlotAppearance 
		{
			get
			{
                return this.nonWorkingHourTimeSlotAppearanceHolder != null && this.nonWorkingHourTimeSlotAppearanceHolder.HasAppearance;
			}
		}
		#endregion HasNonWorkingHourTimeSlotAppearance

		#region ShouldSerializeNonWorkingHourTimeSlotAppearance
		protected bool ShouldSerializeNonWorkingHourTimeSlotAppearance()
		{
			return this.HasNonWorkingHourTimeSlotAppearance && this.nonWorkingHourTimeSlotAppearanceHolder.ShouldSerialize();
		}
		#endregion ShouldSerializeNonWorkingHourTimeSlotAppearance

		#region ResetNonWorkingHourTimeSlotAppearance
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetNonWorkingHourTimeSlotAppearance()
		{
			if ( this.HasNonWorkingHourTimeSlotAppearance)
			{
				this.nonWorkingHourTimeSlotAppearanceHolder.Reset();
			}
		}
		#endregion ResetNonWorkingHourTimeSlotAppearance

		#region SelectedVisibleDayAppearance

		/// <summary>
		/// Indicates or sets the appearance when a visible day is selected.
		/// </summary>		
		[ LocalizedCategory("LC_Appearance")]
		[ LocalizedDescription( "LD_UltraDayView_P_SelectedVisibleDayAppearance" ) ]		
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible)]
		public AppearanceBase SelectedVisibleDayAppearance
		{
			get
			{
                if (this.selectedVisibleDayAppearanceHolder == null)
				{
                    this.selectedVisibleDayAppearanceHolder = new AppearanceHolder();
				    // Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
				    // appearance properites change on this object.
				    //
				    this.selectedVisibleDayAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                
				// Make sure the AppearanceCollection containing appearances hooked into the
				// SubObjectPropChanged event handler uses the control's AmbientCollection.
				//
				this.selectedVisibleDayAppearanceHolder.Collection = this.Appearances;

                return this.selectedVisibleDayAppearanceHolder.Appearance;
            }
            set
            {
                if ( null == this.selectedVisibleDayAppearanceHolder || 
					!this.selectedVisibleDayAppearanceHolder.HasAppearance ||
					value != this.selectedVisibleDayAppearanceHolder.Appearance )
                {
                    if (this.selectedVisibleDayAppearanceHolder == null)
                    {
                        this.selectedVisibleDayAppearanceHolder = new AppearanceHolder();
					    // Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
					    // appearance properites change on this object.
					    //
					    this.selectedVisibleDayAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

				    // Make sure the AppearanceCollection containing appearances hooked into the
				    // SubObjectPropChanged event handler uses the control's AmbientCollection.
				    //
				    this.selectedVisibleDayAppearanceHolder.Collection = this.Appearances;

                    this.selectedVisibleDayAppearanceHolder.Appearance = value;
                    this.Invalidate();

                    this.NotifyPropChange( PropertyIds.SelectedVisibleDayAppearance );
                }
            }
        }
		#endregion SelectedVisibleDayAppearance

		#region HasSelectedVisibleDayAppearance
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[Browsable( false ) ]
		public bool HasSelectedVisibleDayAppearance 
		{
			get
			{
                return this.selectedVisibleDayAppearanceHolder != null && this.selectedVisibleDayAppearanceHolder.HasAppearance;
			}
		}
		#endregion HasSelectedVisibleDayAppearance

		#region ShouldSerializeSelectedVisibleDayAppearance
		protected bool ShouldSerializeSelectedVisibleDayAppearance()
		{
			return this.HasSelectedVisibleDayAppearance && this.selectedVisibleDayAppearanceHolder.ShouldSerialize();
		}
		#endregion ShouldSerializeSelectedVisibleDayAppearance

		#region ResetSelectedVisibleDayAppearance
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetSelectedVisibleDayAppearance()
		{
			if ( this.HasSelectedVisibleDayAppearance)
			{
				this.selectedVisibleDayAppearanceHolder.Reset();
			}
		}
		#endregion ResetSelectedVisibleDayAppearance

		#region SelectedTimeSlotAppearance

		[ LocalizedDescription( "LD_UltraDayView_P_SelectedTimeSlotAppearance" ) ]
		[ LocalizedCategory("LC_Appearance")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Visible)]
		public AppearanceBase SelectedTimeSlotAppearance
		{
			get
			{
                if (this.selectedTimeSlotAppearanceHolder == null)
				{
                    this.selectedTimeSlotAppearanceHolder = new AppearanceHolder();
				    // Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
				    // appearance properites change on this object.
				    //
				    this.selectedTimeSlotAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                }
                
				// Make sure the AppearanceCollection containing appearances hooked into the
				// SubObjectPropChanged event handler uses the control's AmbientCollection.
				//
				this.selectedTimeSlotAppearanceHolder.Collection = this.Appearances;

                return this.selectedTimeSlotAppearanceHolder.Appearance;
            }
            set
            {
                if ( null == this.selectedTimeSlotAppearanceHolder || 
					!this.selectedTimeSlotAppearanceHolder.HasAppearance ||
					value != this.selectedTimeSlotAppearanceHolder.Appearance )
                {
                    if (this.selectedTimeSlotAppearanceHolder == null)
                    {
                        this.selectedTimeSlotAppearanceHolder = new AppearanceHolder();
					    // Subscribe to the SubObjectPropChanged event so we can dirty the control whenever
					    // appearance properites change on this object.
					    //
					    this.selectedTimeSlotAppearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
                    }

				    // Make sure the AppearanceCollection containing appearances hooked into the
				    // SubObjectPropChanged event handler uses the control's AmbientCollection.
				    //
				    this.selectedTimeSlotAppearanceHolder.Collection = this.Appearances;

                    this.selectedTimeSlotAppearanceHolder.Appearance = value;
                    this.Invalidate();

                    this.NotifyPropChange( PropertyIds.SelectedTimeSlotAppearance );
                }
            }
        }
		#endregion SelectedTimeSlotAppearance

		#region HasSelectedTimeSlotAppearance
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[Browsable( false ) ]
		public bool HasSelectedTimeSlotAppearance 
		{
			get
			{
				return this.selectedTimeSlotAppearanceHolder != null && this.selectedTimeSlotAppearanceHolder.HasAppearance;
			}
		}
		#endregion HasSelectedTimeSlotAppearance

		#region ShouldSerializeSelectedTimeSlotAppearance
		protected bool ShouldSerializeSelectedTimeSlotAppearance()
		{
			return this.HasSelectedTimeSlotAppearance && this.selectedTimeSlotAppearanceHolder.ShouldSerialize();
		}
		#endregion ShouldSerializeSelectedTimeSlotAppearance

		#region ResetSelectedTimeSlotAppearance
		[EditorBrowsable( EditorBrowsableState.Advanced)]
		public void ResetSelectedTimeSlotAppearance()
		{
			if ( this.HasSelectedTimeSlotAppearance)
			{
                this.selectedTimeSlotAppearanceHolder.Reset();
			}
		}
		#endregion ResetSelectedTimeSlotAppearance

		#region SelectedTimeSlotRange
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		[Browsable( false)]
		public SelectedTimeSlotRange SelectedTimeSlotRange
		{
			get
			{
				// The first read fills in a default range, so this property never returns null.
				if ( this.selectedTimeSlotRange == null )
					this.SetDefaultSelectedTimeSlotRange();

				return this.selectedTimeSlotRange;
			}
		}
		#endregion SelectedTimeSlotRange

		#region SelectedVisibleDays

		/// <summary>
		/// Returns the collection of selected visible days.
		/// </summary>
		[Browsable( false )]
		[ LocalizedDescription( "LD_UltraDayView_P_SelectedVisibleDays" ) ]
		[ LocalizedCategory("LC_Misc")]
		[ DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public VisibleDaysCollection SelectedVisibleDays
		{
			get 
			{						
				// The collection is created on first read. An empty collection means no visible
				// day is selected.
				if ( this.selectedVisibleDays == null )
					this.selectedVisibleDays = new VisibleDaysCollection( this );

				return this.selectedVisibleDays;
			}
		}

		#endregion SelectedVisibleDays
	}
	#endregion UltraDayView
}
