using System;
using System.Collections;
using System.ComponentModel;
using Infragistics.Shared;
using Infragistics.Shared.Serialization;
using System.Runtime.Serialization;

namespace Infragistics.Win.UltraWinSchedule
{
	// Added support for serialization and dserialization via ISerializable interface.
	//
	#region Obsolete

    /// <summary>
    /// Used to be invisibly accessible through UltraCalendarInfo's serialization and deserialization properties.
    /// However isn't used anymore appointment XML persistence introduced in version 3.3 fixed the
    /// structure of the XML. 
    /// </summary>
	[ Serializable( ), 
	  EditorBrowsable( EditorBrowsableState.Advanced ) ]
	public class CalendarInfoStreamer : ISerializable
	{
		// Private member varaibles.
		//
		private UltraCalendarInfo owningCalendarInfo = null;
		/// <summary>
		/// This is set only by the deserialization constructor, and it stays null when the streamer
		/// is created for an owner.
		/// </summary>
		private Year[] deserializedYears = null;

		// Internal constructor to prevent the clients from creating an instance
		//
		internal CalendarInfoStreamer( UltraCalendarInfo owningCalendarInfo )
		{
			this.owningCalendarInfo = owningCalendarInfo;
		}

		// Serialization constructor that conforms to the standards for
		// implemeting ISerializable interface.
		//
		// Marked as protected (family) instead of private because it complains
		// that there is no accessible construtor in the base class. This is happened
		// when inheriting binary serialization attributes.
		//
		protected CalendarInfoStreamer( SerializationInfo info, StreamingContext context )
		{
			// First deserialize the numYears
			int i = 0;
			// This relies on the "count" entry arriving before any Year entry. Otherwise the array
			// is still null when the first year is stored.
			foreach ( SerializationEntry d in info )
			{
				if ( d.ObjectType == typeof( Year ) )
				{
					// Get the year.
					//
					Year y = (Year)Utils.DeserializeProperty( d, typeof( Year ), null );
					// The array is sized from "count", which includes years that were not written.
					// Slots past the stored years therefore remain null.
					this.deserializedYears[i] = y;
					i ++;
				}
				else
				{
					switch ( d.Name )
					{
						case "count":
							int count = (int)Utils.DeserializeProperty( d, typeof( int ), 0 );
							this.deserializedYears = new Year[ count ];
							break;
                        default:
                            break;
					}
				}
			}
			
		}

		// ISerializable interface member
		//
		void ISerializable.GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// Cater for an uninitialized owning instance.
			if ( null == this.owningCalendarInfo )
				return;

			// This short name is what Binder.BindToType matches in order to rebind to the current
			// assembly.
			info.AssemblyName = "Infragistics.Win.UltraWinSchedule";
			
			// The count covers every year in YearHash, even though only years that ShouldSerialize
			// are written below.
			Utils.SerializeProperty( info, "count", this.owningCalendarInfo.YearHash.Count );

			foreach ( DictionaryEntry d in this.owningCalendarInfo.YearHash )
			{
				if ( ( (Year)d.Value ).ShouldSerialize( ) )
				{
					// Each year is keyed by its year number, so entry names are unique within the
					// info.
					Utils.SerializeProperty( info, ((Year)d.Value).YearNumber.ToString( ), (Year)d.Value );
				}
			}
		}


		internal Year[] DeserializedYears
		{
			get
			{
				return this.deserializedYears;
			}
		}
	}

	#endregion // Obsolete
}
