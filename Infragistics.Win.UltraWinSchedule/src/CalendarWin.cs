/*
 * Models calendar appointments and the actions they can launch. AppointmentAction holds a command
 * and arguments that can be started as a process, with default-aware serialization and change
 * notification. AppointmentsCollection stores appointments and keeps three side caches in step
 * with every add, remove and date change: per-calendar lists, busy ranges and recurrence copies.
 * It also sorts lazily by start, all-day flag, end and insertion order. Appointments arrive
 * through LoadGroups/AddCalendar, through Add, or from deserialization, which buffers them until
 * OnDeserialization, and all of these paths end in AddAppointmentHelper. A version counter bumped
 * on each change lets Sort skip work, and recurring roots expand into per-month copies that are
 * generated once per month.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Security.Permissions;
using System.Security;

using Infragistics.Win.UltraWinSchedule;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Recurrence;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;

using WMPrint = System.Drawing.Printing;

namespace Infragistics.Win.UltraWinSchedule
{
	#region AppointmentAction

	[ TypeConverter(typeof(AppointmentAction.AppointmentActionTypeConverter)) ]
	[ Serializable() ]
	public class AppointmentAction : SubObjectBase, ISerializable
	{
		#region AppointmentActionTypeConverter

		/// <summary>
		/// Lets a designer generate code for an action. The descriptor names only the parameterless
		/// constructor, and the final false marks it incomplete, so the serializer writes the
		/// individual properties separately.
		/// </summary>
		public sealed class AppointmentActionTypeConverter : TypeConverter
		{
			#region CanConvertTo

			public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
			{
				// Answering true here is what makes the designer call ConvertTo with an
				// InstanceDescriptor target.
				if (destinationType == typeof(InstanceDescriptor))
					return true;

				return base.CanConvertTo (context, destinationType);
			}

			#endregion

			#region ConvertTo

			public override object ConvertTo( ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType )
			{
				if (null == destinationType)
					throw new ArgumentNullException(SR.GetString("LE_ArgumentNullException_28"));

				if (destinationType == typeof(InstanceDescriptor) && value is AppointmentAction)
				{
					AppointmentAction appointmentAction = (AppointmentAction)value;

					// An empty Type array selects the public parameterless constructor.
					ConstructorInfo constructorInfo = typeof(AppointmentAction).GetConstructor( new Type[] 
					{
					} );

					if (null != constructorInfo)
						return new InstanceDescriptor( constructorInfo, 
							new object[]
						{
						}, false );


				}

				// Any other target type, or a value that is not an AppointmentAction, is left to
				// the base TypeConverter.
				return base.ConvertTo (context, culture, value, destinationType);
			}

			#endregion
		}

		#endregion

		#region Constants
		/// <summary>
		/// An empty command is treated as "nothing to run": Invoke returns null for it.
		/// </summary>
		private const string commandDefault = "";
		private const bool enabledDefault = true;
		private const string parametersDefault = "";
		private const AppointmentActionType typeDefault = AppointmentActionType.ExecuteProgram;

		#endregion
		#region Data Members

		/// <summary>
		/// Both owners stay null for objects made by the public or serialization constructor until
		/// InitCalendarInfo supplies them.
		/// </summary>
		private UltraCalendarInfo owningCalendarInfo = null;
		private Appointment owningAppointment = null;
		private string command;
		private bool enabled;
		private string parameters;
		private AppointmentActionType type;

		#endregion
		#region Constructors

		public AppointmentAction()
		{
			Reset();
		}
		/// <summary>
		/// Owners are bound before Reset so the change notifications raised by Reset come from a
		/// fully attached object.
		/// </summary>
		internal AppointmentAction (UltraCalendarInfo owningCalendarInfo, Appointment owningAppointment)
		{
			this.owningCalendarInfo = owningCalendarInfo;
			this.owningAppointment = owningAppointment;
			Reset();
		}

		#endregion
		#region Reset

		/// <summary>
		/// Each reset goes through the property setter, so a field that differs from its default
		/// raises NotifyPropChange. On a fresh object, command and parameters start as null and
		/// enabled as false, so their setters see a change.
		/// </summary>
		public void Reset()
		{
			ResetCommand();
			ResetEnabled();
			ResetParameters();
			ResetTag();
			ResetType();
		}

		#endregion

		#region Serialization

		#region Constructor
		/// <summary>
		/// Reset runs first so any property missing from the stream keeps its default. The current
		/// field value is passed as the fallback to DeserializeProperty, and unrecognised entry
		/// names are ignored.
		/// </summary>
		protected AppointmentAction( SerializationInfo info, StreamingContext context ) 
		{
			owningCalendarInfo = null;
			owningAppointment = null;
			Reset();
			foreach ( SerializationEntry entry in info )
			{
				switch ( entry.Name )
				{
					case "Command":
						command = (string)Utils.DeserializeProperty( entry, typeof( string ), command );
						break;
					case "Enabled":
						enabled = (bool)Utils.DeserializeProperty( entry, typeof( bool ), enabled );
						break;
					case "Parameters":
						parameters = (string)Utils.DeserializeProperty( entry, typeof( string ), parameters );
						break;
					case "Tag":
						Tag = entry.Value;
						break;
					case "Type":
						type = (AppointmentActionType)Utils.DeserializeProperty( entry, typeof( AppointmentActionType ), type );
						break;
				}
			}
		}
		#endregion 
		#region GetObjectData
		/// <summary>
		/// Only non-default values are written. Omitted properties come back through the Reset call
		/// in the deserializing constructor, so the round trip restores them.
		/// </summary>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context ) 
		{

			info.AssemblyName = Utils.GetAssemblyName( this );

			if ( ShouldSerializeCommand() )
				Utils.SerializeProperty( info, "Command", command );

			if ( ShouldSerializeEnabled() )
				Utils.SerializeProperty( info, "Enabled", enabled );

			if ( ShouldSerializeParameters() )
				Utils.SerializeProperty( info, "Parameters", parameters );

			SerializeTag( info );

			if ( ShouldSerializeType() )
				Utils.SerializeProperty( info, "Type", type );
		}
		#endregion 
		#region ShouldSerialize
		/// <summary>
		/// True when any property, including Tag, differs from its default, letting an owner skip
		/// persisting an untouched action.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return ShouldSerializeCommand( ) ||
				ShouldSerializeEnabled( ) ||
				ShouldSerializeParameters( ) ||
				ShouldSerializeTag( ) ||
				ShouldSerializeType();
		}
		#endregion
		#region InitCalendarInfo
		/// <summary>
		/// Initialize the CalendarInfo and Appointment object
		/// </summary>
		internal void InitCalendarInfo( UltraCalendarInfo owningCalendarInfo, Appointment owningAppointment)
		{
			// Only rebinds the owners; property values are left as they are.
			this.owningCalendarInfo = owningCalendarInfo;
			this.owningAppointment = owningAppointment;
		}
		#endregion
		#endregion

		#region Properties
		/// <summary>
		/// Returns the owning CalendarInfo.
		/// </summary>
		[ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraCalendarInfo CalendarInfo
		{
			get 
			{
				return this.owningCalendarInfo;
			}
		}

		/// <summary>
		/// Returns the owning Appointment object.
		/// </summary>
		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public Appointment Appointment
		{
			get 
			{
				return this.owningAppointment;
			}
		}

		// ------------------------------------------------------------------------------
		[ LocalizedCategory( "LC_Behavior" ), LocalizedDescription( "LD_AppointmentAction_P_Command" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		public string Command
		{
			get
			{
				return this.command;
			}
			set 
			{
				// Comparing before assigning means setting the same value again raises no change
				// notification; the other setters follow the same pattern.
				if ( value != command )
				{
					command = value;
					NotifyPropChange( PropertyIds.Command );
				}
			}
		}

		/// <summary>
		/// Found by name by the designer and also used by GetObjectData. A command of "" gives
		/// false, "notepad.exe" gives true, and null also gives true because null != "".
		/// </summary>
		protected bool ShouldSerializeCommand()
		{
			return this.command != commandDefault;
		}

		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetCommand()
		{
			this.Command = commandDefault;
		}

		// ------------------------------------------------------------------------------
		[ LocalizedCategory( "LC_Behavior" ), LocalizedDescription( "LD_AppointmentAction_P_Enabled" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		public bool Enabled
		{
			get
			{
				return this.enabled;
			}
			set 
			{
				if ( enabled != value )
				{
					enabled = value;
					NotifyPropChange( PropertyIds.Enabled );
				}
			}
		}

		protected bool ShouldSerializeEnabled()
		{
			return this.enabled != enabledDefault;
		}

		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetEnabled()
		{
			this.Enabled = enabledDefault;
		}

		// ------------------------------------------------------------------------------
		[ LocalizedCategory( "LC_Behavior" ), LocalizedDescription( "LD_AppointmentAction_P_Parameters" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		public string Parameters
		{
			get
			{
				return this.parameters;
			}
			set 
			{
				if ( value != parameters )
				{
					parameters = value;
					NotifyPropChange( PropertyIds.Parameters );
				}
			}
		}

		protected bool ShouldSerializeParameters()
		{
			return this.parameters != parametersDefault;
		}

		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetParameters()
		{
			this.Parameters = parametersDefault;
		}

		// ------------------------------------------------------------------------------
		[ LocalizedCategory( "LC_Behavior" ), LocalizedDescription( "LD_AppointmentAction_P_Type" ), DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ) ]
		public AppointmentActionType Type
		{
			get
			{
				return this.type;
			}
			set 
			{
				if (value != type)
				{
					type = value;
					NotifyPropChange( PropertyIds.Type );
				}
			}
		}

		protected bool ShouldSerializeType()
		{
			return this.type != typeDefault;
		}

		[ EditorBrowsable( EditorBrowsableState.Never ) ]
		public void ResetType()
		{
			this.Type = typeDefault;
		}

		#endregion

		/// <summary>
		/// Invokes the AppointmentAction without specifying a WindowStyle
		/// </summary>
		/// <returns>The started process, or null if the process did not start.</returns>
		public System.Diagnostics.Process Invoke()
		{
			return this.Invoke( ProcessWindowStyle.Normal );
		}

		/// <summary>
		/// Invokes the AppointmentAction
		/// </summary>
		/// <param name="windowStyle">Style of window</param>
		/// <returns>The started process, or null if the process did not start.</returns>
		public System.Diagnostics.Process Invoke( ProcessWindowStyle windowStyle )
		{
			// A null or empty command returns before any event fires.
			if ( this.Command == null || this.Command.Length == 0 )
				return null;

			// Handlers of the before-event can cancel; a cancelled invoke starts nothing and skips
			// the after-event.
			CancelableAppointmentEventArgs cancelableAppointmentEventArgs  = new CancelableAppointmentEventArgs ( this.owningAppointment );
			this.owningAppointment.CalendarInfo.FireBeforeInvokeAppointmentAction ( cancelableAppointmentEventArgs );
			if ( cancelableAppointmentEventArgs.Cancel )
				return null;

			// Only the command is trimmed; Parameters are passed through unchanged as the
			// arguments string.
			string commandString = (null == this.Command) ? null : this.Command.Trim();
			ProcessStartInfo startInfo = new ProcessStartInfo( commandString, this.Parameters ); 
			startInfo.WindowStyle = windowStyle;

			Process p = null;
			// Any exception from Process.Start is swallowed, leaving p null. Process.Start may
			// also return null when no new process is created, so callers must handle a null
			// result either way.
			try
			{
				 p = Process.Start( startInfo );
			}
			catch 
			{
			}

			// The after-event fires whether or not the process actually started.
			AppointmentEventArgs appointmentEventArgs = new AppointmentEventArgs ( this.owningAppointment );
			this.owningAppointment.CalendarInfo.FireAfterInvokeAppointmentAction ( appointmentEventArgs );

			return p;
		}

		/// <summary>
		/// Fields are copied directly, bypassing the setters, so the copy's values raise no change
		/// notifications beyond those from the constructor's Reset.
		/// </summary>
		internal AppointmentAction Clone()
		{
			AppointmentAction clone = new AppointmentAction ( this.owningCalendarInfo, this.owningAppointment );

			clone.command = this.Command;
			clone.parameters = this.Parameters;
			clone.enabled = this.Enabled;
			clone.type = this.Type;
			clone.tagValue = this.Tag;

			return clone;
		}
	}

	#endregion AppointmentAction

	#region AppointmentsCollection

	[ Serializable() ]
	public class AppointmentsCollection : SubObjectsCollectionBase, ISerializable, IComparer, IDeserializationCallback
	{
		#region Data Members
		private UltraCalendarInfo owningCalendarInfo = null;
		/// <summary>
		/// Raised during deserialization to the stored Count when that is larger.
		/// </summary>
		private int initialCapacity = 50;
		/// <summary>
		/// collectionVersion starts at 1 and sortVersion at -1, so the first Sort always sorts.
		/// </summary>
		private int collectionVersion = 1; 
		private int sortVersion = -1;
		/// <summary>
		/// Holds appointments read by the serialization constructor until OnDeserialization adds
		/// them.
		/// </summary>
		private ArrayList deserializedItems = null;
		/// <summary>
		/// Maps each calendar to its appointments; used to recompute busy ranges and to apply
		/// per-calendar visibility.
		/// </summary>
		private CalendarCache calCache = new CalendarCache();
		private BusyCache busyCache = new BusyCache();
		private RecurrenceCache recurrenceCache = new RecurrenceCache();
		/// <summary>Assigned whenever an appointment is added.</summary>
		/// <remarks>These ids can be used to verify the original order of appointments involved in collisions.</remarks>
		private int internalCounter = Int32.MinValue;
		#endregion

		#region Constructors

		/// <summary>
		/// Sets only the capacity; the owner stays null.
		/// </summary>
		internal AppointmentsCollection(int initialCapacity)
		{
			this.initialCapacity = initialCapacity;
		}

		#endregion
		public AppointmentsCollection(UltraCalendarInfo owningCalendarInfo)
		{
			this.owningCalendarInfo = owningCalendarInfo;
		}
	
		#region Serialization

		/// <summary>
		/// Appointments are recognised by entry type rather than name. They are buffered instead of
		/// added because adding needs the owner and the rest of the object graph. Null results are
		/// skipped.
		/// </summary>
		protected AppointmentsCollection( SerializationInfo info, StreamingContext context ) 
		{
			foreach ( SerializationEntry entry in info ) 
			{
				if (typeof(Appointment) == entry.ObjectType)
				{
					Appointment appointment = (Appointment) Utils.DeserializeProperty( entry, typeof( Appointment ), null );
					if (null != appointment)
						{
						if (null == this.deserializedItems)
							this.deserializedItems = new ArrayList( this.initialCapacity );

						this.deserializedItems.Add( appointment );
					}
				}
				else switch ( entry.Name ) 
				{
					case "Count":
						// Math.Max keeps the capacity at least its current value: a stored Count
						// of 10 leaves 50, while 120 raises it to 120.
						this.initialCapacity = Math.Max( this.initialCapacity, (int)Utils.DeserializeProperty( entry, typeof( int ), this.initialCapacity) );
						break;

					case "Tag":
						base.DeserializeTag( entry );
						break;
				}

			}		
		}

		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context ) 
		{
			info.AssemblyName = Utils.GetAssemblyName( this );

			// Count is written first, then each item under its index as the entry name ("0", "1",
			// ...). The reader ignores these names and identifies items by their type.
			Utils.SerializeProperty( info, "Count", this.Count );

			for ( int i = 0; i < this.Count; i++ ) 
				Utils.SerializeProperty( info, i.ToString(), this[i] ); 

			base.SerializeTag( info );
		}

		#endregion

		#region Calendar & Busy Caches

		/// <summary>
		/// Starts from an empty collection and caches, then adds every calendar's appointments from
		/// every group.
		/// </summary>
		public void LoadGroups( ICGroups groups )
		{
			Clear();

			foreach (ICGroup group in groups)
			{
				foreach (ICCalendar cal in group.Calendars)
				{
					AddCalendar(cal);
				}
			}
		}

		/// <summary>
		/// Drops all generated copies and month marks for the root, then regenerates them around
		/// ActiveDay only if the root still recurs.
		/// </summary>
		public void ResetRecurring( Appointment rootRecurrence )
		{
			this.RemoveRecurring( rootRecurrence );
			if (rootRecurrence.Recurs)
				this.UpdateRecurring( rootRecurrence );
		}

		/// <summary>
		/// Returns the appointment that is the next recurrence after the specified DateTime
		/// </summary>
		public Appointment GetNextRecurrence( Appointment rootRecurrence, DateTime after )
		{
			// Linear scan for the earliest copy starting strictly after 'after'. A copy starting
			// exactly at 'after' is excluded, the first of several equal starts wins, and null is
			// returned when none qualify.
			ICollection recurrences = this.recurrenceCache.GetRecurrences( rootRecurrence );

			Appointment nextRecurrence = null;
			DateTime nextRecurrenceDateTime = DateTime.MaxValue;

			foreach ( Appointment appointment in recurrences )
			{
				if ( appointment.StartDateTime > after && appointment.StartDateTime < nextRecurrenceDateTime )
				{
					nextRecurrenceDateTime = appointment.StartDateTime;
					nextRecurrence = appointment;
				}
			}
			return nextRecurrence;
   		}

		public void UpdateRecurring()
		{
			this.UpdateRecurring( this.owningCalendarInfo.ActiveDay.Date );
		}

		public void UpdateRecurring(Appointment rootRecurrence)
		{
			this.UpdateRecurring( rootRecurrence, this.owningCalendarInfo.ActiveDay.Date );
		}

		/// <summary>
		/// The cutoff is two months ahead, truncated to the first of that month: for 15 Mar, 15 May
		/// becomes 1 May. The loop stops at the first cached entry starting after the cutoff, so
		/// later entries are not visited.
		/// </summary>
		public void UpdateRecurring(DateTime period)
		{
			// expand period to try to catch recurrences that start outside bounds
			DateTime endPeriod = period.AddMonths(2);
			endPeriod = new DateTime( endPeriod.Year, endPeriod.Month, 1);

			foreach ( Appointment recurrence in this.recurrenceCache )
			{
				if (recurrence.StartDateTime > endPeriod)
					break;

				if (recurrence.Recurs)
					this.UpdateRecurring( recurrence, period );
			}

		}

		private void UpdateRecurring(Appointment recurrence, DateTime period)
		{
			// Covers the previous, current and next month: for 10 Jun that is May, Jun and Jul.
			// For 31 Mar, AddMonths(-1) gives 28 or 29 Feb, still the right month. Each month is
			// generated at most once per root, and it is marked even when GetDates returns null,
			// so empty months are not recomputed.
			if (recurrence.Recurs)
			{
				period = period.Date;
				for (int i = -1; i <= 1; ++i)
				{
					DateTime monthDate = period.AddMonths(i);
					
					if ( !this.recurrenceCache.IsMonthGenerated( recurrence, monthDate ) )
					{
						DateSet dateSet = recurrence.RecurrenceRule.GetDates(recurrence.StartDateTime, monthDate.Year, monthDate.Month);
						if (null != dateSet)
						{	
							foreach (DateTime date in dateSet)
							{
								// Copies go through Add, so before/after-added events fire and the
								// copies enter all caches. AddAppointmentHelper registers copies
								// in the recurrence cache without expanding them further.
								Appointment recurrenceCopy = recurrence.CreateRecurrenceCopy(date);
								this.Add(recurrenceCopy);
							}
						}
						this.recurrenceCache.SetGenMonth( recurrence, monthDate );
					}
				}
			}
		}

		/// <summary>
		/// Each copy is removed through BasicRemove, so every removal can be cancelled
		/// individually. Clearing the month marks lets a later UpdateRecurring regenerate the
		/// copies, and busy ranges are then rebuilt from the calendar's remaining appointments.
		/// </summary>
		private void RemoveRecurring( Appointment recurrence )
		{
			ICollection recs = this.recurrenceCache.GetRecurrences( recurrence );

			foreach (Appointment recurrenceCopy in recs)
				BasicRemove(recurrenceCopy);

			this.recurrenceCache.ClearGenMonth( recurrence );

			this.busyCache.RecalcCalendar( recurrence.Calendar, this.calCache.GetAppointments( recurrence.Calendar ) );
		}

		/// <summary>
		/// Visibility follows the calendar's Checked state, and every appointment of that calendar
		/// is deselected whether it was checked or unchecked.
		/// </summary>
		public void CalendarCheckMarkChanged(ICCalendar cal)
		{
			ICollection list = this.calCache.GetAppointments(cal);
			foreach (Appointment a in list)
			{
				a.Visible = cal.Checked;
				a.Selected = false;
			}
		}

		/// <summary>
		/// Each source item is wrapped in a new Appointment and passed through Add, so add events
		/// fire and the caches update.
		/// </summary>
		public void AddCalendar(ICCalendar cal)
		{
			calCache.ClearCalendar(cal);
			foreach (ICAppointment icapp in cal.Appointments)
			{
				Appointment app = new Appointment(icapp);
				this.Add(app);
			}
		}
    
		/// <summary>
		/// Reloads no data; it raises an Appearance change on each of the calendar's appointments,
		/// which OnSubObjectPropChanged forwards to the collection's listeners.
		/// </summary>
		public void RefreshCalendar(ICCalendar cal)
		{
			ArrayList calApps = calCache.GetAppointments(cal);
			foreach (Appointment a in calApps)
			{
				a.NotifyPropChange(PropertyIds.Appearance);
			}
		}


		public void RemoveCalendar(ICCalendar cal)
		{
			// A copy is iterated because BasicRemove removes items from the cached list being
			// enumerated.
			ArrayList list = (ArrayList) calCache.GetAppointments(cal).Clone();

			if (list != null)
			{
				foreach (Appointment a in list)
					BasicRemove(a);
			}
			// The calendar is dropped from the busy cache entirely rather than recalculated.
			calCache.RemoveCalendar(cal);
			busyCache.RemoveCalendar(cal);
		}

		public ICollection Calendars
		{
			get 
			{
				return this.calCache.Calendars;
			}
		}

		internal BusyCache Busy
		{
			get
			{
				return this.busyCache;
			}
		}

		/// <summary>
		/// These queries read the busy cache, which SetBusy and RecalcCalendar keep current.
		/// </summary>
		public bool DoesDateRangeHaveVisibleActivity(DateTime start, DateTime end)
		{
			return busyCache.DoesDateRangeHaveVisibleActivity(start, end);
		}

		public bool DoesDateRangeHaveActivity(DateTime start, DateTime end)
		{
			return busyCache.DoesDateRangeHaveActivity(start, end);
		}

		public bool DoesDateHaveMultiDayActivity(DateTime date)
		{
			return busyCache.DoesDateHaveMultiDayActivity(date);
		}

		#endregion

		#region Version (Collection and Sort)

		internal int Version
		{
			get
			{
				return this.collectionVersion;
			}
		}

		/// <summary>
		/// Wraps from Int32.MaxValue to Int32.MinValue instead of overflowing. The value is only
		/// compared for equality with sortVersion, so wrapping still signals a change.
		/// </summary>
		private void CollectionChanged()
		{
			if (this.collectionVersion == Int32.MaxValue)
				this.collectionVersion = Int32.MinValue;
			else
				++this.collectionVersion;
		}

		#endregion

		#region Misc

		/// <summary>
		/// Binds the owner and subscribes to each appointment's change event so date edits reach
		/// OnSubObjectPropChanged.
		/// </summary>
		internal void InitCalendarInfo(UltraCalendarInfo calendarInfo)
		{
			this.owningCalendarInfo = calendarInfo;

			foreach (Appointment a in this)
			{
				a.InitCalendarInfo(calendarInfo);
				a.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			}
		}

		#endregion

		#region Indexer

		public Appointment this[ int index ]
		{
			get { return (Appointment)GetItem( index ); }
		}

		#endregion

		#region CalendarInfo

		[ Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		protected override int InitialCapacity
		{
			get
			{
				return this.initialCapacity;
			}
		}

		/// <summary>
		/// Returns the CalendarInfo object that owns this Appointments collection
		/// </summary>
		[ Browsable( false ), EditorBrowsable( EditorBrowsableState.Never ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ) ]
		public UltraCalendarInfo CalendarInfo
		{
			get 
			{
				return this.owningCalendarInfo;
			}
		}

		#endregion

		#region Add/Remove

		public Appointment Add( DateTime startDateTime, string subject )
		{
			// The default duration is 30 minutes: 9:00 gives an end of 9:30.
			return this.Add(startDateTime, startDateTime.AddMinutes(30), subject);
		}

		/// <summary>
		/// Steps run in this order: null check, early return for an appointment already present (no
		/// events fire), rejection of one owned by another calendar info, a cancelable before-event
		/// (null on cancel), insertion with cache updates, owner initialisation, then the
		/// after-event. A caller therefore cannot tell "already present" from "newly added".
		/// </summary>
		public Appointment Add(Appointment appointment)
		{
			if (appointment == null)
				throw new ArgumentNullException(SR.GetString("LER_Exception_376"));

			// if this appointment already exists in the collection, exit immediately
			if (base.Contains(appointment))
				return appointment;

			// Adding an appointment that belongs to a different calendar info is not supported.
			if (null != appointment.CalendarInfo && appointment.CalendarInfo != this.CalendarInfo)			
				throw new NotSupportedException(SR.GetString("LER_Exception_377"));

			CancelableAppointmentEventArgs cancelableAppointmentEventArgs = new CancelableAppointmentEventArgs ( appointment );
			owningCalendarInfo.FireBeforeAppointmentAdded( cancelableAppointmentEventArgs );
			if ( cancelableAppointmentEventArgs.Cancel )
				return null;

			this.AddAppointmentHelper(appointment);

			// initialize the Calendar info on the appointment
			appointment.InitCalendarInfo(owningCalendarInfo);

			// fire the AfterAppointmentAdded event
			AppointmentEventArgs appointmentEventArgs = new AppointmentEventArgs( appointment );
			owningCalendarInfo.FireAfterAppointmentAdded( appointmentEventArgs );

			return appointment;
		}

		public Appointment Add( DateTime startDateTime, DateTime endDateTime, string subject )
		{
			// The new appointment is created with this owner so the foreign-owner check passes; it
			// is disposed when Add returns null, because a cancelled one is never stored.
			Appointment appointment = new Appointment(owningCalendarInfo, startDateTime, endDateTime, subject);
			Appointment returnVal = Add( appointment );
			if (returnVal == null)
			{
				appointment.Dispose();	// can't put this in the method because add can return the same one or new appt
			}
			return returnVal;
		}

		/// <summary>
		/// Returns -1 if already present, otherwise the list index; it raises no before/after
		/// events. OriginalIndex comes from a counter starting at Int32.MinValue: the first add
		/// gets MinValue, the next MinValue+1. The counter stops at Int32.MaxValue, so later adds
		/// share that value. Visibility follows the calendar's check mark, and busy spans
		/// StartDateTime to ApparentEndDateTime. Recurring roots are expanded immediately around
		/// ActiveDay, which re-enters Add for each copy.
		/// </summary>
		internal int AddAppointmentHelper(Appointment Appointment)
		{
			if ( Contains( Appointment ) ) 
				return -1;

			Appointment.SubObjectPropChanged += this.SubObjectPropChangeHandler;
			int index = base.InternalAdd(Appointment);
			Appointment.OriginalIndex = internalCounter;
			if (internalCounter < int.MaxValue)
				internalCounter++;

			CollectionChanged();
			this.calCache.AddAppointment(Appointment);
			Appointment.Visible = Appointment.Calendar.Checked;
			this.busyCache.SetBusy( Appointment.Calendar, Appointment.StartDateTime, Appointment.ApparentEndDateTime );

			if (Appointment.IsRecurrence)
			{
				this.recurrenceCache.Add(Appointment);
			}
			else if (Appointment.Recurs)
			{
				this.recurrenceCache.Add(Appointment);
				this.UpdateRecurring(Appointment);
			}


			base.NotifyPropChange( PropertyIds.Appointment );

			return index;
		}

		/// <summary>
		/// Unlike Remove, no removal events fire. Every appointment is unsubscribed and disposed,
		/// then the list and all three caches are emptied and a single change notification is
		/// raised.
		/// </summary>
		public void Clear()
		{
			for (int index = 0; index < Count; index++ )
			{
				this[ index ].SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this[ index ].Dispose();
			}

			base.InternalClear();
			this.calCache.Clear();
			this.busyCache.Clear();
			this.recurrenceCache.Clear();

			this.CollectionChanged();

			base.NotifyPropChange( PropertyIds.Appointment );
		}
		
		public void RemoveAt(int index)
		{
			// The appointment is fetched first because its calendar is still needed after it
			// leaves the list.
			Appointment appointment = this[ index ];
			BasicRemove(appointment);
			// Rather than subtracting one range, rebuilds the calendar's busy set from the
			// appointments that remain.
			this.busyCache.RecalcCalendar( appointment.Calendar, this.calCache.GetAppointments( appointment.Calendar ) );
		}

		public void Remove(Appointment value)
		{
			BasicRemove(value);
			this.busyCache.RecalcCalendar(value.Calendar, calCache.GetAppointments(value.Calendar));
		}

		/// <summary>
		/// Steps run in this order: cancelable before-event; reminder cleared unless the
		/// appointment is disposed or being reparented; deselection; unsubscription so later
		/// changes stop reaching the collection; removal from the list and calendar cache; for
		/// roots, removal of all copies; unregistering from the recurrence cache; version bump;
		/// notification; after-event. Busy ranges for non-roots are left to the callers Remove and
		/// RemoveAt.
		/// </summary>
		private void BasicRemove( Appointment value)
		{
			if (null == value)
				throw new ArgumentNullException( SR.GetString("LE_ArgumentNullException_5") );

			CancelableAppointmentEventArgs cancelableAppointmentEventArgs = new CancelableAppointmentEventArgs( value );

			owningCalendarInfo.FireBeforeAppointmentRemoved ( cancelableAppointmentEventArgs);

			if (cancelableAppointmentEventArgs.Cancel)
				return;

			if ( ! value.Disposed && null != value.Reminder && ! value.IsBeingReparented )
				value.Reminder = null;

			if ( ! value.Disposed && value.Selected )
			{
				// Setting Selected fires PropChanged so other code is notified.
				value.Selected = false;
			}

			value.SubObjectPropChanged -= this.SubObjectPropChangeHandler;
			base.InternalRemove(value);

			this.calCache.RemoveAppointment(value);

			if (value.Recurs)
			{
				this.RemoveRecurring(value);
			}
			
			this.recurrenceCache.Remove(value);

			this.CollectionChanged();
			base.NotifyPropChange( PropertyIds.Appointment, null );

			EventArgs e = new EventArgs();
			// The after-event carries plain EventArgs, so handlers do not learn which appointment
			// was removed.
			owningCalendarInfo.FireAfterAppointmentRemoved ( e );
		}

		#endregion

		#region Enumeration

		public AppointmentEnumerator GetEnumerator()
		{
			return new AppointmentEnumerator( this );
		}

		#endregion

		#region Overrides

		public override bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		protected override void OnSubObjectPropChanged( PropChangeInfo propChangeInfo )
		{
			// The exact type is compared, so subclasses of Appointment skip this block.
			if ( ( (propChangeInfo.Source).GetType()) == typeof( Appointment ) )
			{
				// A change without a Trigger wakes the source's reminder.
				if ( propChangeInfo.Trigger == null )
				{
					Appointment source = propChangeInfo.Source as Appointment;
					if ( source != null )
						source.WakeReminder();
				}

				if ( propChangeInfo.PropId is PropertyIds )
				{
					switch ( (PropertyIds)propChangeInfo.PropId )
					{
						// Date-related changes rebuild the calendar's busy ranges and bump the
						// version so the next Sort reorders.
						case PropertyIds.AllDayEvent:
						case PropertyIds.StartDateTime:
						case PropertyIds.EndDateTime:
						case PropertyIds.StartDate:
						{
							// If the appointment changes, we need to reset what is busy
							Appointment a = propChangeInfo.Source as Appointment;
							this.busyCache.RecalcCalendar( a.Calendar, this.calCache.GetAppointments( a.Calendar ) );
							this.CollectionChanged();
							break;
						}
					}
				}
			}

			// Every change, from any source, is forwarded as an Appointment change wrapping the
			// original info.
			this.NotifyPropChange( PropertyIds.Appointment, propChangeInfo );
		}

		#endregion

		#region Interface IComparer

		/// <summary>
		/// Nulls sort first, and non-appointments throw. All-day events are widened to midnight
		/// start and latest time of day at the end. Ties on start put all-day first, then the later
		/// end (longer item) first, then insertion order. Example: A 9:00–11:00 versus B 9:00–10:00
		/// returns -1, so A comes first. An all-day event and a timed event at 00:00 on the same
		/// day tie on start, and the all-day one wins.
		/// </summary>
		int IComparer.Compare(object x, object y)
		{
			// If they're both null they're equal.
			if (x == null && y == null)
				return 0;
			else if (x == null) // x should come before y altho they're in the same position
				return -1;
			else if (y == null) // y should come before x altho they're in the same position
				return 1;

			Appointment first = x as Appointment;
			Appointment second = y as Appointment;

			if ( first == second ) return 0;

			if ( null == first || null == second )
				throw new ArgumentException( SR.GetString("LE_ArgumentException_6") );

			DateTime firstStart = first.StartDateTime;
			DateTime firstEnd = first.EndDateTime;
			bool firstAllDay = first.AllDayEvent;
			if (firstAllDay)
			{
				firstStart = firstStart.Date;
				firstEnd = UltraCalendarInfo.ForceLatestTimeOfDay(firstEnd);
			}

			DateTime secondStart = second.StartDateTime;
			DateTime secondEnd = second.EndDateTime;
			bool secondAllDay = second.AllDayEvent;
			if (secondAllDay)
			{
				secondStart = secondStart.Date;
				secondEnd = UltraCalendarInfo.ForceLatestTimeOfDay(secondEnd);
			}

			if (firstStart < secondStart) return -1;
			if (firstStart > secondStart) return 1;

			// Don't base the sort on all-day only because they may be equal.
			if (firstAllDay && !secondAllDay) return -1;
			if (!firstAllDay && secondAllDay) return 1;
      
			if (firstEnd > secondEnd) return -1;
			if (firstEnd < secondEnd) return 1;

			// otherwise sort by the order in which the items were added
			if (first.OriginalIndex < second.OriginalIndex)
				return -1;
			else if (first.OriginalIndex > second.OriginalIndex)
				return 1;

			return 0;
		}

		#endregion
		#region Sort, CopyTo

		/// <summary>
		/// Skipped while the version is unchanged since the last sort; any add, remove or date
		/// change invalidates it.
		/// </summary>
		public void Sort()
		{
			if (this.sortVersion == this.collectionVersion)
				return;

			this.List.Sort( this );

			this.sortVersion = this.collectionVersion;
		}

		#endregion
		#region CreateArray

		/// <summary>
		/// CopyTo, All and IndexOf each sort first, so their results follow sorted order even if
		/// the collection changed since the last Sort.
		/// </summary>
		public override void CopyTo(System.Array array, int index)
		{
			this.Sort();
			base.CopyTo(array, index);
		}

		protected override object[] CreateArray()
		{
			return new Appointment[ this.Count ];
		}

		public override object[] All
		{
			get
			{
				this.Sort();
				return base.All;
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public override int IndexOf(object obj)
		{
			this.Sort();
			return this.List.IndexOf(obj);
		}

		public void CopyTo(Appointment[] array, int index)
		{
			this.CopyTo((System.Array)array, index);
		}

		#endregion

		#region IDeserializationCallback

		/// <summary>
		/// Buffered items are sorted with this comparer and then added through
		/// AddAppointmentHelper, which assigns fresh OriginalIndex values in that order and fires
		/// no add events. Nulling the buffer makes a repeated callback do nothing.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender) 
		{
			if (null != this.deserializedItems) 
			{
				// The parent relationship must be initialized. In situations where
				// the object is first deserialized and then placed into a collection which already
				// belongs to the object, that will not occur.
				this.deserializedItems.Sort( this );
				foreach ( object o in this.deserializedItems ) 
					this.AddAppointmentHelper( o as Appointment );		

				this.deserializedItems = null;
			}
		}

		#endregion

	}

	#endregion

	#region AppointmentsEnumerator

	/// <summary>
	/// A typed enumerator shared by the main and selected-appointment collections; Current only
	/// casts the base enumerator's value.
	/// </summary>
	public class AppointmentEnumerator : DisposableObjectEnumeratorBase
	{
		internal AppointmentEnumerator( AppointmentsCollection appointments ) : base( appointments )
		{
		}

		internal AppointmentEnumerator( SelectedAppointmentsCollection appointments ) : base( appointments )
		{
		}

		public Appointment Current
		{
			get
			{
				return (Appointment)base.Current;
			}
		}
	}

	#endregion
}
