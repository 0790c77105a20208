using System;
using System.Collections;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Shared;
using Infragistics.Shared.Serialization;

namespace Infragistics.Win.UltraWinSchedule
{
	#region Note class

	///<summary>
	///A class that represents a note
	///</summary> 
	[Serializable()]
	[TypeConverter(typeof(Note.NoteTypeConverter))]
	public partial class Note :  Infragistics.Shared.SubObjectBase, ISerializable, ISelectableItem
	{
		#region Constants

		private const bool lockedDefault = false;
		private const bool visibleDefault = true;

		private const string serializeAppearance = "Appearance";
		private const string serializeTag = "Tag";
		private const string serializeDescription = "Description";
		private const string serializeLocked = "Locked";
		private const string serializeVisible = "Visible";
        private const string serializeDay = "Date";

		#endregion //Constants

		#region Members

		private UltraCalendarInfo owningCalendarInfo		= null;
		private AppearanceHolder appearanceHolder			= null;

        private Day day;
        private DateTime date                   = dateDefault;
		private String			description				= descriptionDefault;			
		private bool			locked					= false;
		private bool			visible					= true;
		private int				originalIndex			= 0;

		/// <summary>
		/// Evaluated once per process, when the type is first used. The default date and ResetDay's
		/// comparison use that day, not the current one.
		/// </summary>
		private static DateTime dateDefault	= DateTime.Today;
		private static String descriptionDefault	= String.Empty;

		#endregion //Members

		#region Constructors

		///<summary>
		///Creates a new note
		///</summary> 
		public Note(DateTime date)
		{
			this.date = date.Date;
		}
		
		internal Note(UltraCalendarInfo owningCalendarInfo, DateTime date)
		{
			this.owningCalendarInfo = owningCalendarInfo;
            this.date = UltraCalendarInfo.RemoveTime(date);
		}

        internal Note(UltraCalendarInfo owningCalendarInfo, DateTime date, String description)
		{
			this.owningCalendarInfo = owningCalendarInfo;
            this.date = UltraCalendarInfo.RemoveTime(date);
			this.description = description;
		}

		///<summary>Resets all pertinent members to their default state</summary>
		public void Reset()
		{
			this.ResetAppearance();
			this.ResetDescription();
			this.ResetTag();
			this.ResetLocked();
			this.ResetVisible();
			this.ResetDay();
		}

		///<summary>
		/// This method determines if any property is dirty, and should be serialized.
		///</summary>
		///<returns>True if any property has been set to a non-default value.</returns>
		public bool ShouldSerialize()
		{
			return ShouldSerializeAppearance() ||
				   ShouldSerializeLocked() ||
				   ShouldSerializeTag() ||
				   ShouldSerializeVisible() ||
				   ShouldSerializeDescription() ||
                   ShouldSerializeDay();
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected Note(SerializationInfo info, StreamingContext context) 
		{
			//Initialize all memebers since all serialization constructors are now 'protected' instead of internal 
			this.owningCalendarInfo		= null;
			this.appearanceHolder		= null;
            this.day                    = null;
			this.date					= dateDefault;			
			this.description			= descriptionDefault;			
			this.locked					= false;
			this.visible				= true;
			this.originalIndex			= 0;
		
			// Initialize members that need initializing.
			//
			this.Reset();

			// Loop through serialization info
			//
			foreach (SerializationEntry entry in info)
			{
				switch (entry.Name)
				{
					case "OriginalIndex":
						this.originalIndex = (int) Utils.DeserializeProperty( entry, typeof( int ), this.originalIndex );
						break;

					case serializeAppearance :
						this.appearanceHolder = (AppearanceHolder) Utils.DeserializeProperty( entry, typeof( AppearanceHolder ), this.appearanceHolder );
						break;

					// Deserialize tag
					//
					case serializeTag :
						this.DeserializeTag( entry );
						break;

					case serializeDescription :
						this.description = (string) Utils.DeserializeProperty( entry, typeof( string ), this.description );
						break;

					case serializeLocked :
						this.locked = (bool) Utils.DeserializeProperty( entry, typeof( bool ), this.locked );
						break;

					case serializeVisible :
						this.visible = (bool) Utils.DeserializeProperty( entry, typeof( bool ), this.visible );
						break;

                    // Force day to be nulled, and then set the date and we
                    // know one will be created when we need it. This is
                    // necessary to recreate the same hierarchy as the original.
                    //
                    case serializeDay :
                        // The Day is left null. The Day getter looks it up again from the calendar
                        // info on first use, once a calendar info is attached.
                        this.day = null;
                        this.date = UltraCalendarInfo.RemoveTime((DateTime)Utils.DeserializeProperty(entry, typeof(DateTime), this.date));
						break;
				}
			}
		}

		/// <summary>
		/// ISerializable.GetObjectData method. Called by BinaryFormatter to get the object data for this instance.
		/// </summary>
		/// <param name="info">SerializationInfo to populate with data. </param>
		/// <param name="context">	Serialization destination for this object, see the StreamingContext 
		/// class for an explanation of destinations.</param>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{	
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";
		
			// Serialize local properties
			//
            if ( this.ShouldSerializeAppearance() )
				Utils.SerializeProperty( info, serializeAppearance, this.appearanceHolder );
            if ( this.ShouldSerializeLocked() )
				Utils.SerializeProperty( info, serializeLocked, this.locked );
            if ( this.ShouldSerializeVisible() )
				Utils.SerializeProperty( info, serializeVisible, this.visible );

			// Serialize the tag if overridden
			//
			SerializeTag( info );

            if ( this.ShouldSerializeDescription() )
				Utils.SerializeProperty( info, serializeDescription, this.description );

            if ( this.ShouldSerializeDay() )
                Utils.SerializeProperty(info, serializeDay, this.date);

            // Always written, so a restored collection can rebuild the same-day order from the
            // stored insertion indexes.
            Utils.SerializeProperty( info, "OriginalIndex", this.OriginalIndex );
		}

		#endregion //Constructors
        
		#region Base Class Overrides
	
		// Exposed CalendarInfo property off the Note class.
		// 
		/// <summary>
		/// The CalendarInfo of which this object is part of.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public UltraCalendarInfo CalendarInfo
		{
			get
			{
				return this.owningCalendarInfo;
			}
		}

        internal void InitCalendarInfo(UltraCalendarInfo calendarInfo)
        {
            this.owningCalendarInfo = calendarInfo;
            if (this.owningCalendarInfo != null && this.appearanceHolder != null)
                this.appearanceHolder.Collection = this.owningCalendarInfo.Appearances;
        }

		/// <summary>
		/// Invoked when one of the note's properties has changed. This will then notify the note's owner
		/// </summary>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChange)
		{
			if (this.HasAppearance && this.appearanceHolder.RootAppearance == propChange.Source)
			{
				this.NotifyPropChange(PropertyIds.Appearance, propChange);
			}
		}
		#endregion //Base Class Overrides
		
		#region Properties

			#region Date

        ///<summary>
        ///Gets or sets a System.DateTime object that represents the value of the note's date without a time.
        ///</summary> 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Date
        {
            get
            {
                return this.date;
            }

            set {
                // The time part is removed before the comparison. Setting the same day with a
                // different time therefore raises no change, and the collection is not re-sorted.
                if (this.date != UltraCalendarInfo.RemoveTime(value))
                {
                    this.date = UltraCalendarInfo.RemoveTime(value);
                    this.day = null;
                    this.NotifyPropChange(PropertyIds.Date);
                }
            }
        }

        public void OffsetDate(TimeSpan timeChange)
        {
            try
            {
                // Moves only by whole days. The span is rounded to the nearest day, and Math.Round
                // uses banker's rounding. For example, 1.5 days moves 2 days, 2.5 days moves 2,
                // and 0.4 days moves 0. AddDays throws ArgumentOutOfRangeException past the
                // DateTime range, and that exception is wrapped here.
                Date = date.AddDays(Math.Round(timeChange.TotalDays));
            }
            catch (ArgumentException e)
            {
                throw new Exception(SR.GetString("LE_Exception_13"), e);
            }
        }

			#endregion //Date

            #region Day

        /// <summary>
        /// Returns the Day that this note uses.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Day Day
        {
            get
            {
                // When CalendarInfo is deserialized, it should deserialize the calendar info property off
                // the Day class besides the Notes collection. 
                // Added a check for CalendarInfo to not be null.
                // 
                if ( null == this.day )
                {
                    if ( null == this.CalendarInfo )
                        return null;

                    this.day = this.CalendarInfo.GetDay(date, true);
                }

                return this.day;
            }

            set {
				
                if (value == null)
                    throw new ArgumentNullException(SR.GetString("LE_ArgumentNullException_21"), SR.GetString("LE_ArgumentNullException_9"));

                // Setting the same Day object again does nothing. The date is always taken from
                // the Day, without its time.
                if (this.day != value || (day == null && this.date != value.Date))
                {
                    this.day = value;
                    this.date = value.Date.Date;
                    this.NotifyPropChange(PropertyIds.Day);
                }
            }
        }

        /// <summary>
        /// Determines if the Day property is persisted.
        /// </summary>
        /// <returns>If true the property is persisted. </returns>
        protected bool ShouldSerializeDay()
        {
            // always serialize
            return true;
        }

        /// <summary>
        /// Resets the date property to its default value.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public void ResetDay()
        {
            // Only the cached Day is cleared, so the Day getter fetches the Day for the default
            // date on its next read.
            if ( this.date != dateDefault )
            {
                this.date = dateDefault;
				this.day = null;
                this.NotifyPropChange(PropertyIds.Day);    
            }
        }
        #endregion //Day

			#region IsSelected

		/// <summary>
		/// Returns whether the note is contained in the selected notes of its calendar info.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSelected
		{
			get
			{
				// This needs an owning calendar info. A note created through the public
				// constructor and not yet added would throw here.
				return this.owningCalendarInfo.SelectedNotes.Exists(this);
			}
		}

			#endregion //IsSelected

			#region Locked

		///<summary>
		///Gets or sets a value that indicates whether the end user should be able to edit the note's text.
		///</summary> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Locked 
		{
			get 
			{
				return locked;
			}
			
			set 
			{
				if (this.locked != value) 
				{
					this.locked = value;
					this.NotifyPropChange(PropertyIds.Locked);
				}
			}
		}

		/// <summary>
		/// Returns true if the Locked property differs from its default value.
		/// </summary>
		protected bool ShouldSerializeLocked()
		{
			return this.locked != lockedDefault;
		}

		/// <summary>
		/// Resets the Locked property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetLocked()
		{
			this.Locked = lockedDefault;
		}

			#endregion //Locked

			#region Visible

		///<summary>
		///Gets or sets a value that indicates whether the note is displayed to the user.
		///</summary> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool Visible 
		{
			get 
			{
				return visible;
			}
			
			set 
			{
				if (visible != value) 
				{
					visible = value;

					this.NotifyPropChange(PropertyIds.Visible);
				}
			}
		}

		/// <summary>
		/// Determines if the Visible property should be serialized.
		/// </summary>
		/// <returns>True if the property should be serialized and false otherwise.</returns>
		protected bool ShouldSerializeVisible()
		{
			bool allRowsVisible = visibleDefault;
			return visible != allRowsVisible;
		}

		/// <summary>
		/// Resets the Visible property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetVisible()
		{
			this.Visible = visibleDefault;
		}

			#endregion //Visible

			#region Description

		///<summary>
		///Gets or sets a value that indicates the text that is displayed in the note.
		///</summary> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Description 
		{
			get 
			{
				return this.description;
			}
	
			set 
			{
				if ( this.description != value )
				{
					this.description = value;
					this.NotifyPropChange( PropertyIds.Description );
				}

			}
		}

		/// <summary>
		/// Determines if the Description property is persisted.
		/// </summary>
		/// <returns>If true the property is persisted </returns>
        protected bool ShouldSerializeDescription()
        {
            return this.description != descriptionDefault;
        }

		/// <summary>
		/// Resets the Description property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public void ResetDescription()
		{
            this.Description = descriptionDefault;
		}

			#endregion //Description
		
			#region Appearance

		/// <summary>
		/// Returns an appearance object that determines the formatted display of the note.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public AppearanceBase Appearance
		{
			get
			{
				if (appearanceHolder == null)
				{
					this.appearanceHolder = new AppearanceHolder();
					
					this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
				}

				// The appearance collection is re-attached on every read. A holder created before
				// the note had a calendar info then picks up the calendar's appearances once it
				// has one.
				if ( this.CalendarInfo != null )
					this.appearanceHolder.Collection = CalendarInfo.Appearances;

				return this.appearanceHolder.Appearance;
			}

			set
			{
				// An assignment goes ahead when there is no holder yet, when the holder has no
				// appearance, or when the value differs from the current one.
				if ( null == this.appearanceHolder ||
					 false == this.appearanceHolder.HasAppearance ||
					 value != this.appearanceHolder.Appearance )
				{
					if ( null == this.appearanceHolder )
					{
						this.appearanceHolder = new AppearanceHolder();
					
						this.appearanceHolder.SubObjectPropChanged += this.SubObjectPropChangeHandler;
					}

					if ( this.CalendarInfo != null )
						this.appearanceHolder.Collection = CalendarInfo.Appearances;

					this.appearanceHolder.Appearance = value;

					this.NotifyPropChange( PropertyIds.Appearance );
				}
			}
		}

		/// <summary>
		/// Returns or sets whether the Appearance property has been set
		/// </summary>
		/// <remarks>
		/// <p class="body">Use the HasAppearance property to determine if the Appearance property has been set without causing it to be allocated.</p>
		/// </remarks>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool HasAppearance
		{
			get
			{
				return ( null != this.appearanceHolder ) && ( this.appearanceHolder.HasAppearance );
			}
		}

		/// <summary>
		/// Determines if the Appearance property should be persisted.
		/// </summary>
		/// <returns>If true the property should be persisted. </returns>
		protected bool ShouldSerializeAppearance()
		{
			return this.HasAppearance && this.appearanceHolder.ShouldSerialize();
		}

		/// <summary>
		/// Resets the Appearance property to its default value.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetAppearance()
		{
			if ( this.HasAppearance )
			{
				this.appearanceHolder.Reset();

				this.NotifyPropChange( PropertyIds.Appearance );
			}
		}
		
			#endregion //Appearance

        #endregion //Properties

		#region ISelectedItem Implementations

		bool ISelectableItem.IsSelectable
		{
			get 
			{ 
				// A note is selectable only when it is both unlocked and visible.
				if (!this.Locked && this.Visible)
					return true;
				else
					return false;
			}
		}

		bool ISelectableItem.IsTabStop
		{
			get {return true;}
		}

		bool ISelectableItem.IsDraggable
		{
			get
			{
				// Notes can always be dragged
				//
				return true;
			}
		}

		bool ISelectableItem.IsSelected
		{
			get
			{
				return this.Selected;
			}
		}

		#endregion //ISelectedItem Implementations

		#region Selected

		///<summary>
		///Gets or sets a value that indicates whether the object is selected.
		///</summary> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool Selected
		{
			get 
			{
				// This has the same requirement as IsSelected: CalendarInfo must be set.
				return this.CalendarInfo.SelectedNotes.Exists(this);
			}

			set 
			{
				if (value) 
				{
					if (!this.CalendarInfo.SelectedNotes.Exists(this))
					{
						this.CalendarInfo.SelectedNotes.Add(this);
					}
				}
				else if (this.CalendarInfo.SelectedNotes.Exists(this)) 
				{
					this.CalendarInfo.SelectedNotes.Remove(this);
				}
			}
		}
		#endregion //Selected

		#region Private/Internal methods

		internal Note Clone()
		{
			Note ret = new Note(CalendarInfo, Date, Description);

			if ( this.appearanceHolder != null )
				ret.appearanceHolder = this.appearanceHolder.Clone();

			ret.locked = this.Locked;
			ret.visible = this.Visible;
			ret.tagValue = this.Tag;
			return ret;
		}

		internal int OriginalIndex
		{
			get
			{
				return this.originalIndex;
			}
			set
			{
				this.originalIndex = value;
			}
		}
		#endregion



        #region NoteTypeConverter

        /// <summary>
		/// Type converter that creates instance descriptors for Note objects.
		/// </summary>
		public sealed class NoteTypeConverter : System.ComponentModel.TypeConverter
		{
			#region CanConvertTo

			/// <summary>
			/// Returns whether or not this converter can convert the object to the specified type
			/// </summary>
			public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
					return true;

				return base.CanConvertTo(context, destinationType);
			}

			#endregion //CanConvertTo
  
			#region ConvertTo

			/// <summary>
			/// Converts the value object to the specified destination type
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == null)
					throw new ArgumentNullException(SR.GetString("LE_ArgumentNullException_28"));

				// The instance descriptor rebuilds the note from its date only. Other properties
				// are left to be set through their own designer-visible properties.
				if (destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor) &&
					value is Note)
				{
					Note note = (Note)value;

					System.Type noteType = typeof(Note);

						ConstructorInfo constructorInfo = noteType.GetConstructor(new Type[] {typeof(DateTime)});

						if (constructorInfo != null)
							return new System.ComponentModel.Design.Serialization.InstanceDescriptor(
								constructorInfo, 
								new object[] {note.date},
								false);
					
				}

				return base.ConvertTo (context, culture, value, destinationType);
			}
			#endregion //ConvertTo
		}
		#endregion NoteTypeConverter
    }
	#endregion //Note class

	#region NotesCollection class
	///<summary>
	///A collection of Note objects.
	///</summary>
	[Serializable()]
	public class NotesCollection : Infragistics.Shared.SubObjectsCollectionBase, IComparer, ISerializable, IDeserializationCallback
	{
		#region Constants

		private const string serializeCount = "Count";

		#endregion //Constants

		#region Members

		// Instance vars.
		//

		// Owning calendar info object
		//
		private UltraCalendarInfo owningCalendarInfo =			null;

		// Members that hold serialized value
		//
		private int					initialCapacity         = 30;

		private int					collectionVersion		= 1;
		private int					sortVersion				= 1;

		ArrayList					deserializedItems		= null;

        // We now use the OriginalIndex on a note to capture the insertion order
        // for notes. We ensure that newly added notes have a higher number than
        // any previous ones. The counter starts at MinValue and counts up.
        //
        private int internalCounter = int.MinValue;

		#endregion //Members

		#region Constructors

		internal NotesCollection(UltraCalendarInfo owningCalendarInfo, int initialCapacity)
		{
			this.owningCalendarInfo	= owningCalendarInfo;
			this.initialCapacity = initialCapacity;
		}

        internal NotesCollection(int initialCapacity)
        {
            this.initialCapacity = initialCapacity;
        }

		internal NotesCollection(UltraCalendarInfo owningCalendarInfo)
		{
			this.owningCalendarInfo	= owningCalendarInfo;
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		protected NotesCollection( SerializationInfo info, StreamingContext context ) 
		{
			// Loop through serialization info
			//
			foreach ( SerializationEntry entry in info )
			{
				// Entries are told apart by the runtime type of their value. Notes are stored
				// under their index names ("0", "1", ...), so they cannot be matched by name.
				if ( typeof(Note) == entry.ObjectType )
				{
					Note note = (Note)Utils.DeserializeProperty( entry, typeof(Note), null );

					if ( null != note )
					{
						// Don't use the Add method since that tries to do sorting as the note
						// is added; it's wasted effort and it can cause exceptions to happen
						// making the object not serializable/deserializable. 
						//
						if ( null == this.deserializedItems )
							this.deserializedItems = new ArrayList( this.initialCapacity );

						this.deserializedItems.Add( note );
					}
				}
				else
				{
					switch ( entry.Name )
					{
						case serializeCount :
							// Never shrinks the capacity below the default. A stored count of 5
							// still leaves room for 30.
							this.initialCapacity = Math.Max( this.initialCapacity, 
								(int)Utils.DeserializeProperty( entry, typeof(int), this.initialCapacity ) );
								
							break;

						case "Tag" :
							this.DeserializeTag( entry );
							break;
					}
				}
			}
		}

		/// <summary>
		/// ISerializable.GetObjectData method. Called by BinaryFormatter to get the object data for this instance.
		/// </summary>
		/// <param name="info">SerializationInfo to populate with data. </param>
		/// <param name="context">	Serialization destination for this object, see the StreamingContext 
		/// class for an explanation of destinations.</param>
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{	
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";
		
			// Serialize collection members
			//
			Utils.SerializeProperty( info, serializeCount, this.Count );
			// Goes through the indexer, which sorts, so the notes are written in date order.
			for ( int i = 0; i < this.Count; i++ )
			{
				Utils.SerializeProperty( info, i.ToString(), this[i] );
			}

			// Serialize the tag if overridden
			//
			SerializeTag( info );
		}

		#endregion //Constructors

		#region Base Class Overrides

		internal int Version
		{
			get
			{
				return this.collectionVersion;
			}
		}

		/// <summary>
		/// The version is a change stamp, not a count. It wraps from MaxValue to MinValue instead
		/// of overflowing, and only inequality is ever tested. With an int, a wrap could match a
		/// stale sortVersion only after about 2^32 changes.
		/// </summary>
		internal void CollectionChanged()
		{
			if ( this.collectionVersion == System.Int32.MaxValue )
				this.collectionVersion = System.Int32.MinValue;
			else
				this.collectionVersion++;
		}

		/// <summary>
		/// Initializes the inside references for the collection and all its objects
		/// </summary>
		/// <param name="calendarInfo">The UltraCalendarInfo instance for the notes collection</param>
		internal void InitCalendarInfo(UltraCalendarInfo calendarInfo)
		{
			this.owningCalendarInfo = calendarInfo;

			foreach (Note item in this)
			{
				item.InitCalendarInfo(calendarInfo);
	
				item.SubObjectPropChanged += this.SubObjectPropChangeHandler;

			}
		}

		/// <summary>
		/// The CalendarInfo of which this object is part of.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public UltraCalendarInfo CalendarInfo
		{
			get { return this.owningCalendarInfo; }
		}

		/// <summary>
		/// Accesses the member of the collection at the specified index.
		/// </summary>
		public Note this[ int index ]  
		{           
			get  
			{
				this.Sort();
				return (Note)this.GetItem( index ); 
			}
		}

		/// <summary>
		/// Returns the capacity of the collection
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected override int InitialCapacity 
		{
			get
			{
				return this.initialCapacity;
			}
		}

		/// <summary>
		/// Returns true if the collection is read-only.
		/// </summary>
		public override bool IsReadOnly 
		{
			get
			{
				return false;
			}
		}

		#endregion //Base Class Overrides

		#region Methods

        /// <summary>
        /// Creates a new Note (ScheduleNote) and adds it to the collection.
        /// </summary>
        /// <param name="date">The date that the note occurs.</param>
        /// <param name="description">The description of the note.</param>
        /// <returns>The newly created Note, or null if the operation was cancelled.</returns>
        public Note Add(DateTime date, string Description)
        {
            Note note = new Note(this.owningCalendarInfo, date, Description);

            CancelableNoteEventArgs e = new CancelableNoteEventArgs(note);
            // The note is built before the before-add event, so handlers can inspect it. If the
            // add is cancelled, the note is disposed and null is returned.
            owningCalendarInfo.FireBeforeNoteAdded(e);

            if (e.Cancel)
            {
                note.Dispose();
                return null;
            }

            this.AddNoteHelper(note);

            NoteEventArgs e1 = new NoteEventArgs(note);

            this.owningCalendarInfo.FireAfterNoteAdded(e1);

            return note;
        }

        public Note Add(DateTime date)
        {
            return Add(date, String.Empty);
        }

        internal int AddNoteHelper(Note note)
        {
            note.SubObjectPropChanged += this.SubObjectPropChangeHandler;

            int index = InternalAdd(note);

            // Assigned after InternalAdd. The counter then only grows, so later additions sort
            // after earlier ones that share a date. Once the counter reaches MaxValue it stops
            // advancing, and all notes added after that share one index. Their same-day order then
            // comes down to the list sort, which is not stable.
            note.OriginalIndex = internalCounter;
            if (internalCounter < int.MaxValue)
                internalCounter++;

            this.CollectionChanged();

            this.NotifyPropChange(PropertyIds.Note);

            return index;
        }

		/// <summary>
		/// Clears all members from the collection.
		/// </summary>
		public void Clear()
		{
			// Each this[i] call sorts if needed. Disposing a note does not change the version, so
			// the indices stay fixed during the loop.
			for (int i=0; i<this.Count; i++)
			{
				this[i].SubObjectPropChanged -= this.SubObjectPropChangeHandler;
				this[i].Dispose();
			}
			
			this.InternalClear();

            this.CollectionChanged();

			this.NotifyPropChange( PropertyIds.Note );
		}

		/// <summary>
		/// Remove a member from the collection
		/// </summary>
		/// <param name="note">The object to remove</param>
		/// <exception cref="System.ArgumentNullException">note is NULL</exception>
		public void Remove(Note note)
		{
			if (note == null)
				throw new System.ArgumentNullException(SR.GetString("LE_ArgumentNullException_14"));

			CancelableNoteEventArgs cancelableArgs = new CancelableNoteEventArgs(note);
			owningCalendarInfo.FireBeforeNoteRemoved(cancelableArgs);
			if (cancelableArgs.Cancel)
				return;

			// deselect the note if it is currently selected and its not being disposed
			//
			if (!note.Disposed && note.Selected)
				note.Selected = false;

			note.SubObjectPropChanged -= this.SubObjectPropChangeHandler;

			this.InternalRemove(note);

			// The note is disposed once it is removed, so it should not be re-added or reused.
			note.Dispose();		

            this.CollectionChanged();

			this.NotifyPropChange( PropertyIds.Note );
			
			// The after-remove event carries no note, because by this point the note has been
			// disposed.
			EventArgs e1 = new EventArgs();
			owningCalendarInfo.FireAfterNoteRemoved(e1);
		}

		///<summary>
		///Removes the object at the specified indes from the collection.
		///</summary>
		///<param name="index">The index of the item to remove from the collection.</param> 
		public void RemoveAt(int index)
		{
			this.Remove(this[index]);	
		}

		///<summary>
		///Returns an enumerator that can iterate through the collection.
		///</summary> 
		public new NoteEnumerator GetEnumerator()
		{
			this.Sort();
			return new NoteEnumerator(this);
		}
		
		/// <summary>
		/// Invoked when one of the note's properties has changed. This will then notify the note's owner
		/// </summary>
		protected override void OnSubObjectPropChanged(PropChangeInfo propChangeInfo)
		{
			if ( propChangeInfo.PropId is PropertyIds )
			{
				PropertyIds id = (PropertyIds)propChangeInfo.PropId;

				// Its only the date change that affects the sorting of the collection.
				// 
                if (PropertyIds.Date == id || PropertyIds.Day == id)
					this.CollectionChanged();
			}

			this.NotifyPropChange( PropertyIds.Note, propChangeInfo );
		}

		#endregion //Methods

		#region IComparer Members

		/// <summary>
		/// Adds an Note object to the list
		/// </summary>
		/// <param name="note">The note to add</param>
		/// <exception cref="System.ArgumentNullException">The note is NULL.</exception>
		public new Note Add(Note note)
		{
			if (note == null)
				throw new System.ArgumentNullException(SR.GetString("LER_Exception_378"));

			// If the Note is already in the collection, then just return it.
			if (this.Contains(note))
				return note;

			// If the note has an owner and it's not this note, then throw an exception
			if (note.CalendarInfo != null && note.CalendarInfo != this.CalendarInfo )
				throw new NotSupportedException(SR.GetString("LER_Exception_379"));

			CancelableNoteEventArgs e = new CancelableNoteEventArgs(note);
			this.owningCalendarInfo.FireBeforeNoteAdded( e );

			if ( e.Cancel )
			{
				// A cancelled add disposes the caller's own note instance, not only a note created
				// here.
				note.Dispose();
				return null;
			}

            this.AddNoteHelper(note);

			// Sets this note's calendar info. AddNoteHelper has already subscribed it to change
			// events.
			note.InitCalendarInfo( CalendarInfo );

			NoteEventArgs e1 = new NoteEventArgs( note );
			this.owningCalendarInfo.FireAfterNoteAdded( e1 );

			return note;
		}

		int IComparer.Compare(object x, object y)
		{
			// Added test for null case.
			// ------------------------------------------------
			if ( null == x && null == y )
				return 0;
			else if ( null == x )
				return -1;
			else if ( null == y )
				return 1;
			// ------------------------------------------------

			Note a = x as Note;
			Note b = y as Note;

			if ( a == b )
				return 0;

			// A non-null value that is not a Note cannot be ordered.
			if ( null == a || null == b )
				throw new ArgumentException( SR.GetString("LE_ArgumentException_15") );

			// Compare by Day
			if (a.Date < b.Date)
				return -1;
			
			if (a.Date > b.Date)
				return 1;

			// They're the same Day, sort by User sent Index.
            return a.OriginalIndex.CompareTo(b.OriginalIndex);
		}

		/// <summary>
		/// Sorts lazily. The list is re-sorted only when the collection version differs from the
		/// version at the last sort. Every read path (indexer, enumerator, All, CopyTo, IndexOf)
		/// calls this first, so callers always see date order.
		/// </summary>
		internal void Sort()
		{
			if ( this.sortVersion == this.collectionVersion )
				return;
	
                // Sort the inner list and not the base since base list doesn't know how to
                // sort Notes.
                // 
                this.List.Sort( this );

            // Set only after a successful sort. If the comparer throws, the next read retries the
            // sort.
            sortVersion = collectionVersion;
		}

        /// <summary>
        /// Returns a one-dimensional System.Array of the type of item in this collection. This method is called by SubObjectsCollectionBase.CopyTo.
        /// </summary>
        public override void CopyTo(System.Array array, System.Int32 index)
        {
            Sort();
            base.CopyTo(array, index);
        }

        /// <summary>
        /// Creates and returns a one-dimensional System.Array of an array of the type of item in this collection with the specified number of items in it. This method is called by SubObjectsCollectionBase.All.
        /// </summary>
        protected override object[] CreateArray()
        {
            return new Note[Count];
        }

        [Browsable(false)]
        public override object[] All
        {
            get
            {
                Sort();
                return base.All;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int IndexOf(object obj)
        {
            Sort();
            return List.IndexOf(obj);
        }

        /// <summary>
        /// Copies the items of this collection to the specified array at the specified index.
        /// </summary>
        public void CopyTo(Note[] array, int index)
        {
            base.CopyTo(array, index);
        }

		#endregion

		# region IDeserializationCallback Members

		/// <summary>
		/// Notes collected in the deserialization constructor are added here, once the object graph
		/// is complete. The notes are sorted by their restored date and original index first.
		/// AddNoteHelper then gives each one a fresh counter value in that order, which keeps the
		/// same-day order.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			if ( null != this.deserializedItems )
			{
				this.deserializedItems.Sort( this );

				foreach ( object item in this.deserializedItems )
					this.AddNoteHelper( (Note)item );
				
				// Cleared so that a second callback does not add the notes twice.
				this.deserializedItems = null;
			}
		}

		#endregion
	}

	///<summary>
	///Provides methods for iterating through the NotesCollection instance.
	///</summary>
	/// <seealso cref="NotesCollection"/>
	public class NoteEnumerator : DisposableObjectEnumeratorBase
	{
		#region Constructor

		internal NoteEnumerator( NotesCollection notes ) : base( notes )
		{
		}

		internal NoteEnumerator( SelectedNotesCollection notes ) : base( notes )
		{
		}

		#endregion //Constructor

		#region Properties

		///<summary>
		///Returns the current item in the collection.
		///</summary>
		///<remarks>
		///<p class="body">The initial value of Current is null. Current is also set to null 
		///immediately after the last item has been accessed.</p>
		///</remarks>
		public Note Current
		{
			get
			{
				return (Note)((IEnumerator)this).Current;
			}
		}

		#endregion // Properties
	}

	///<summary>
	///Represents a subset of notes contained within the NotesCollection.
	///</summary>
	public class NotesSubsetCollection : Infragistics.Shared.SubObjectsCollectionBase
	{
		#region Members

		DateTime subsetStartDate;
		DateTime subsetEndDate;

		private UltraCalendarInfo owningCalendarInfo =			null;

		// Members that hold serialized value
		//
		private int					initialCapacity         = 30;

		int							notesCollectionVersion	= 0;

		#endregion

		#region Constructors

		internal NotesSubsetCollection( UltraCalendarInfo owningCalendarInfo,
			DateTime subsetStartDate, DateTime subsetEndDate ) 
		{
			this.owningCalendarInfo		= owningCalendarInfo;
			this.subsetStartDate		= subsetStartDate;
			this.subsetEndDate			= subsetEndDate;


		}
		#endregion

		#region Base Class Overrides

		/// <summary>
		/// Returns the number of items in the collection.
		/// </summary>
		public override int Count
		{
			get 
			{ 
				this.VerifyCollectionIsUpToDate();
				return base.Count; 
			}
		}
		
		/// <summary>
		/// Rebuilds the subset only when the parent collection's version has moved on since the
		/// last rebuild, so reads between changes reuse the cached list. The stored version starts
		/// at 0 while the parent starts at 1, so the first read always rebuilds.
		/// </summary>
		private void VerifyCollectionIsUpToDate()
		{
			if (this.notesCollectionVersion != owningCalendarInfo.Notes.Version)
			{
				this.InternalClear();

				// force the start date and end date to the beginning and end of the day
				DateTime forcedStartDate = UltraCalendarInfo.ForceEarliestTimeOfDay(subsetStartDate);
				DateTime forcedEndDate = UltraCalendarInfo.ForceLatestTimeOfDay(subsetEndDate);

				foreach(Note n in owningCalendarInfo.Notes)
				{
					// This reads n.Day rather than n.Date, so it goes through the Day getter and
					// may create a Day on the calendar info for each note.
					if (n.Day.Date >= forcedStartDate && n.Day.Date <= forcedEndDate)
						this.InternalAdd(n);
				}

				// Recorded after the loop. Enumerating the parent sorts it, but sorting does not
				// change its version, so this value stays current.
				this.notesCollectionVersion = owningCalendarInfo.Notes.Version;
			}
		}

		#endregion //Base Class Overrides

		#region Methods	

		/// <summary>
		/// Removes the note at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to remove from the collection.</param> 
		public void RemoveAt( int index )
		{
			// The subset is brought up to date first, so the index refers to the current notes.
			this.VerifyCollectionIsUpToDate();
			Note note = (Note)this.GetItem( index );
			this.owningCalendarInfo.Notes.Remove( note );

			// The parent's Remove can be cancelled by a before-remove handler, but the note is
			// dropped from this subset anyway until the next rebuild.
			this.InternalRemove( index );
		}

		/// <summary>
		/// Removes a note from the collection
		/// </summary>
		/// <param name="value">The note to remove</param> 
		public void Remove( Note value )
		{
			this.VerifyCollectionIsUpToDate();
			this.owningCalendarInfo.Notes.Remove( value );

			// As in RemoveAt, the note leaves the subset even when the parent cancels its removal.
			this.InternalRemove( value );
		}

		/// <summary>
		/// Accesses the member of the collection at the specified index.
		/// </summary>
		/// <param name="index">The index of the item to retrieve.</param> 
		public Note this[ int index ]  
		{           
			get  
			{
				this.VerifyCollectionIsUpToDate();
				return (Note)this.GetItem( index ); 
			}
		}

		/// <summary>
		/// Returns the string value of the collection
		/// </summary>
		/// <returns>The string value of the collection</returns>
		public override string ToString()
		{
			return "Count: " + this.Count.ToString();
		}

		/// <summary>
		/// Returns the capacity of the collection
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		protected override int InitialCapacity 
		{
			get
			{
				return this.initialCapacity;
			}
		}
		#endregion
	

		#region CalendarInfo
		/// <summary>
		/// The CalendarInfo of which this object is part of.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Advanced ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
		public UltraCalendarInfo CalendarInfo
		{
			get { return this.owningCalendarInfo; }
		}
		#endregion //CalendarInfo

        public void Clear()
        {
            VerifyCollectionIsUpToDate();

            // Counts down because each parent removal bumps the parent's version. The next this[i]
            // call then rebuilds the subset and shrinks it, and walking upward would skip entries.
            for (int i = Count - 1; i >= 0; i--)
            {
                owningCalendarInfo.Notes.Remove(this[i]);
            }

            // Empties the subset even if some parent removals were cancelled. The next version
            // change brings those notes back.
            InternalClear();
        }

        public NotesSubsetEnumerator GetEnumerator()
        {
            VerifyCollectionIsUpToDate();
            return new NotesSubsetEnumerator(this);
        }



        #region Collection members

        public override bool IsReadOnly
        {
            get
            {
                return true;
            }
        }

        public override void CopyTo(System.Array array, System.Int32 index)
        {
            VerifyCollectionIsUpToDate();
            base.CopyTo(array, index);
        }

        /// <summary>
        /// Creates and returns a one-dimensional System.Array of an array of the type of item in this collection with the specified number of items in it. This method is called by SubObjectsCollectionBase.All.
        /// </summary>
        protected override object[] CreateArray()
        {
            return new Note[Count];
        }

        [Browsable(false)]
        public override object[] All
        {
            get
            {
                VerifyCollectionIsUpToDate();
                return base.All;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int IndexOf(object obj)
        {
            VerifyCollectionIsUpToDate();
            return List.IndexOf(obj);
        }

        /// <summary>
        /// Copies the items of this collection to the specified array at the specified index.
        /// </summary>
        public void CopyTo(Note[] array, int index)
        {
            base.CopyTo(array, index);
        }

        #endregion

    }

	///<summary>
	///Provides methods for iterating through the NotesSubsetCollection instance.
	///</summary>
	/// <seealso cref="NotesSubsetCollection"/>
	public class NotesSubsetEnumerator : DisposableObjectEnumeratorBase
	{
		#region Constructor

		internal NotesSubsetEnumerator( NotesSubsetCollection notesSubset ) : base( notesSubset )
		{
		}

		#endregion //Constructor

		#region Properties

		///<summary>
		///Returns the current item in the collection.
		///</summary>
		///<remarks>
		///<p class="body">The initial value of Current is null. Current is also set to null immediately after the last item has been accessed.</p>
		///</remarks>
		public Note Current
		{
			get
			{
				return (Note)((IEnumerator)this).Current;
			}
		}

		#endregion // Properties
	}

	/// <summary>
	/// A helper class used by ArrayList to sort Appointment objects
	/// </summary>
	internal class AppointmentComparer : IComparer 
	{
		#region IComparer Members

		/// <summary>
		/// Compares two objects and determines their relative order. X is less than Y if it starts earlier than Y.
		/// </summary>
		/// <param name="x">Appointment X</param>
		/// <param name="y">Appointment Y</param>
		public int Compare(object x, object y)
		{
			if(x == y)
				return 0;

            // Two appointments are ordered by start time, then by the order they were added in,
            // and a non-appointment always compares as greater.
            if (x is Appointment && y is Appointment)
            {
                int result = (x as Appointment).StartDateTime.CompareTo((y as Appointment).StartDateTime);
                if (result == 0)
                    result = (x as Appointment).OriginalIndex.CompareTo((y as Appointment).OriginalIndex);
                return result;
            }
            else
                return 1;
		}

		#endregion

	}
	#endregion
}
