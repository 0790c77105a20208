using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using System.ComponentModel.Design.Serialization;
using InstanceDescriptor = System.ComponentModel.Design.Serialization.InstanceDescriptor;
using DayOfWeekEnum = System.DayOfWeek;

namespace Infragistics.Win.UltraWinSchedule {
	/// <summary>
	/// Provides the appearance settings for a day of the week.
	/// </summary>
	[ Serializable,
	  TypeConverterAttribute( typeof( DayOfWeekLook.DayOfWeekLookTypeConverter ) ) ]		
	public class DayOfWeekLook : SubObjectBase, ISerializable
	{
		#region Private Vars

		/// <summary>
		/// These keys are the names stored in saved data, so renaming one makes earlier saved
		/// settings lose that value on load.
		/// </summary>
		private const string		 serializeTag				= "Tag";
		private const string         serializeAppearance        = "Appearance";
		private const string         serializeHeaderAppearance  = "HeaderAppearance";
		private const string		 serializeDayOfWeek			= "DayOfWeek";

		#endregion Private Vars

		#region Constructor

		/// <summary>
		/// Both appearance holders stay null until an appearance is first read or set.
		/// </summary>
		public DayOfWeekLook( System.DayOfWeek dayOfWeek )
		{
			owningCalendarLook = null;
			this.appearance = null;
			this.headerAppearance = null;

			this.dayOfWeek = DayOfWeekEnum.Sunday;

			this.dayOfWeek = dayOfWeek;
		}

		#endregion Constructor

		#region Variables

		private UltraCalendarLook	owningCalendarLook	= null;
		private AppearanceHolder	appearance			= null;
		private AppearanceHolder	headerAppearance		= null;
		private DayOfWeekEnum	dayOfWeek			= DayOfWeekEnum.Sunday;

		#endregion Variables

		#region TypeConverters

		#region DayOfWeekLookTypeConverter

		/// <summary>
		/// Lets the property grid expand the object, and reports that conversion to an
		/// InstanceDescriptor is possible so designer code serialization can handle it.
		/// </summary>
		public sealed class DayOfWeekLookTypeConverter : ExpandableObjectConverter
		{
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				//Looking for InstanceDescriptor here to dig out an
				//internal constructor.
				if (destinationType == typeof(InstanceDescriptor))
					return true;

				return base.CanConvertTo(context, destinationType);
			}
		}

		#endregion DayOfWeekLookTypeConverter

		#endregion TypeConverters

		internal DayOfWeekLook( UltraCalendarLook owningCalendarLook, DayOfWeekEnum dayOfWeek )
		{
			this.dayOfWeek = dayOfWeek;

			this.owningCalendarLook = owningCalendarLook;
		}

		#region Serialization

		// settings de-serialization constructor
		protected DayOfWeekLook( SerializationInfo info,StreamingContext context )
		{
			// Reset runs before any entries are read, while both holders are still null, so only
			// the tag is affected. The day stays Sunday unless the data contains a day entry.
			this.Reset();
			// Get the serialized members.
			foreach (SerializationEntry entry in info)
			{
				switch (entry.Name)
				{
					case serializeDayOfWeek:
						dayOfWeek = (DayOfWeekEnum)Utils.DeserializeProperty(entry, typeof(DayOfWeekEnum), dayOfWeek);
						break;
					case serializeAppearance:
						appearance	= (AppearanceHolder)Utils.DeserializeProperty(entry, typeof(AppearanceHolder), appearance);
						break;
					case serializeHeaderAppearance:
						this.headerAppearance = (AppearanceHolder)Utils.DeserializeProperty(entry, typeof(AppearanceHolder), this.headerAppearance);
						break;
					case serializeTag:
						this.DeserializeTag( entry );
						break;
					default:
						break;
				}
			}
		}

		// ISerializable Interface implementation
		void ISerializable.GetObjectData( SerializationInfo info,StreamingContext context )
		{
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";

			// The day is always written, as an int, so that a loaded object keeps the day it
			// represents.
			Utils.SerializeProperty( info, DayOfWeekLook.serializeDayOfWeek, (int)this.dayOfWeek );

			//
			// Handle shared props
			//
			this.SerializeTag( info );

			if ( this.ShouldSerializeAppearance() )
				Utils.SerializeProperty( info, DayOfWeekLook.serializeAppearance, appearance );

			if ( this.ShouldSerializeHeaderAppearance() )
				Utils.SerializeProperty( info, DayOfWeekLook.serializeHeaderAppearance, this.headerAppearance );
		}
		#endregion Serialization

		//
		// Set container Look
		//
		internal void InitCalendarLook( UltraCalendarLook owningCalendarLook )
		{
			// Appearances loaded before an owner existed have no collection, so they are connected
			// to the owner's collection here. Passing null leaves them unchanged.
			this.owningCalendarLook = owningCalendarLook;
			if( this.owningCalendarLook != null )
			{
				if ( this.appearance != null )
					this.appearance.Collection = this.CalendarLook.Appearances;

				if ( this.headerAppearance != null )
					this.headerAppearance.Collection = this.CalendarLook.Appearances;
			}
		}

		/// <summary>
		/// Returns the instance of the UltraCalendarLook the DayOfWeekLook is associated with.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public UltraCalendarLook CalendarLook
		{
			get
			{
				return this.owningCalendarLook;
			}
		}

		//Appearance Prop
		/// <summary>
		/// Returns/Sets the appearance used when rendering that part of the current day. 
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
			LocalizedDescription("LD_DayOfWeekLook_P_Appearance")]
		public AppearanceBase Appearance
		{
			get
			{
				// Reading the appearance creates a holder on demand. Merely reading it does not
				// count as a setting until the holder actually has an appearance.
				if ( this.appearance == null )
				{
					this.appearance = new AppearanceHolder();
					this.appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				// The collection is set again on every read so the holder follows whichever look
				// currently owns this object.
				if ( this.CalendarLook != null )
					appearance.Collection = this.CalendarLook.Appearances;

				return appearance.Appearance;
			}

			set
			{
				// Also applies when no appearance exists yet, so setting the first value always
				// raises a notification, even when the values compare equal.
				if( this.appearance == null || !this.appearance.HasAppearance || value != this.appearance.Appearance )
				{
					if ( this.appearance == null )
					{
						this.appearance = new AppearanceHolder();
						this.appearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					if ( this.CalendarLook != null )
						appearance.Collection = this.CalendarLook.Appearances;

					this.appearance.Appearance = value;
					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether an Appearance object exists (Read Only).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public bool HasAppearance
		{
			get
			{
				return (this.appearance != null && this.appearance.HasAppearance);
			}
		}

		/// <summary>
		/// Returns true if Appearance should be serialized.
		/// </summary>
		/// <remarks><seealso cref="Appearance"/>
		/// <seealso cref="ResetAppearance"/></remarks>
		protected bool ShouldSerializeAppearance()
		{
			// An appearance is saved only if it exists and has something to save.
			return this.HasAppearance && this.appearance.ShouldSerialize();
		}

		/// <summary>
		/// Resets the Appearance to its default value. 
		/// </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="Appearance"/> is reset to its default value.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetAppearance()
		{
			// Does nothing and raises no notification when there is no appearance. Otherwise the
			// holder is kept and only its contents are reset.
			if( this.HasAppearance )
			{
				this.appearance.Reset();
				this.NotifyPropChange( PropertyIds.Appearance );
			}
		}

		//HeaderAppearance Prop
		/// <summary>
		/// Returns/Sets the appearance used when rendering the header of the day. 
		/// </summary>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible),
			LocalizedDescription("LD_DayOfWeekLook_P_HeaderAppearance")]
		public Infragistics.Win.AppearanceBase HeaderAppearance
		{
			get
			{
				if ( this.headerAppearance == null )
				{
					this.headerAppearance = new AppearanceHolder();
					this.headerAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				if ( this.CalendarLook != null )
					this.headerAppearance.Collection = this.CalendarLook.Appearances;

				return this.headerAppearance.Appearance;
			}

			set
			{
				if( this.headerAppearance == null || !this.headerAppearance.HasAppearance || value != this.headerAppearance.Appearance )
				{
					if ( this.headerAppearance == null )
					{
						this.headerAppearance = new AppearanceHolder();
						this.headerAppearance.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					if ( this.CalendarLook != null )
						this.headerAppearance.Collection = this.CalendarLook.Appearances;

					this.headerAppearance.Appearance = value;
					this.NotifyPropChange( PropertyIds.HeaderAppearance );
				}
			}
		}

		/// <summary>
		/// Returns a boolean value indicating whether an HeaderAppearance object exists (Read Only).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable( false )]
		public bool HasHeaderAppearance
		{
			get
			{
				return (this.headerAppearance != null && this.headerAppearance.HasAppearance);
			}
		}

		/// <summary>
		/// Returns true if HeaderAppearance should be serialized.
		/// </summary>
		/// <remarks><seealso cref="HeaderAppearance"/>
		/// <seealso cref="ResetHeaderAppearance"/></remarks>
		protected bool ShouldSerializeHeaderAppearance()
		{
			return this.HasHeaderAppearance && this.headerAppearance.ShouldSerialize();
		}

		/// <summary>
		/// Resets the HeaderAppearance to its default value. 
		/// </summary>
		/// <returns>void </returns>
		/// <remarks>
		/// <p class="body">
		/// <seealso cref="HeaderAppearance"/> is reset to its default value.
		/// </p>
		/// </remarks>
		[EditorBrowsable( EditorBrowsableState.Advanced )]
		public void ResetHeaderAppearance()
		{
			if( this.HasHeaderAppearance )
			{
				this.headerAppearance.Reset();
				this.NotifyPropChange( PropertyIds.HeaderAppearance );
			}
		}

		//
		// DayOfWeek   property
		//
		/// <summary>
		/// Returns the DayOfWeek indicating what day this DayOfWeekLook represents. (Read Only).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		 LocalizedDescription("LD_DayOfWeekLook_P_DayOfWeek")]
		public DayOfWeekEnum DayOfWeek
		{
			get
			{
				return this.dayOfWeek;
			}
		}

		/// <summary> Resets all properties to their default values. </summary>
		/// <returns>void</returns>
		/// <remarks>Calls <see cref="ResetAppearance"/>, <see cref="ResetHeaderAppearance"/>.
		/// </remarks>
		public void Reset()
		{
			base.ResetTag( );
			this.ResetAppearance( );
			this.ResetHeaderAppearance( );
		}

		/// <summary>
		/// Indicates if any properties have been modified from their default values.
		/// </summary>
		/// <returns>True if any properties are set to a non-default value.</returns>
		/// <remarks>
		/// If this property returns false, all properties of the object are set to their default values.
		/// </remarks>
		public bool ShouldSerialize()
		{
			// The day is left out because it cannot be changed after construction.
			return base.ShouldSerializeTag()
				|| ShouldSerializeAppearance()
				|| ShouldSerializeHeaderAppearance();
		}

		/// <summary>
		/// Called when a sub-object's properties have changed. For example, as a result of a SubObjectPropChanged being fired.
		/// </summary>
		/// <param name="propChange"><see cref="PropChangeInfo"/> parameter holding information about what property on what object changed.</param>
		/// <remarks>
		/// The sub object checks the property id to determine if it is one of the sub objects it is interested in, as exposed by the DayOfWeekLook.
		/// If is (using PropertyIds.Appearance for example), it calls the <see cref="SubObjectBase.NotifyPropChange">NotifyPropChange</see> notifying its parent (again, being DayOfWeekLook) that the property has changed. 
		/// </remarks>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			// The source is compared with each holder's root appearance, so a change is forwarded
			// under the property id of the appearance it came from.
			if( this.HasAppearance && propChange.Source == appearance.RootAppearance )
				this.NotifyPropChange( PropertyIds.Appearance, propChange );

			if( this.HasHeaderAppearance && null != propChange.FindTrigger( headerAppearance.RootAppearance ) )
				this.NotifyPropChange( PropertyIds.HeaderAppearance, propChange );
		}

		/// <summary>
		/// Overridden. Returns string representation of DayOfWeekLook object.
		/// </summary>
		/// <returns>string representation of DayOfWeekLook object.</returns>
		public override string ToString() 
		{
			// Always uses the culture's day name. Unlike DayOfWeek, there is no description
			// override here.
			return string.Format( "DayOfWeekLook [{0}] - {1}", ((int)this.dayOfWeek).ToString( "d1" ), System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName( this.dayOfWeek ) );
		}
	}
}
