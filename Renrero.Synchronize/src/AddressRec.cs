/*
 * Wraps a handheld address record (PDAddressDbHHRecord) behind the IData interface, and each
 * property reads or writes straight through to that one record object. String getters turn a null
 * field into an empty string, while setters store whatever they are given. The record id is
 * converted to and from text by a PDUtility created in the constructor. The constructor builds
 * both the utility and an empty record, and PalmRecord lets a caller swap in another record, after
 * which every property acts on that one.
 */
using PDStandardLib;
using PDDirectLib;

namespace Renrero.Synchronize
{
	/// <summary>
	/// Summary description for PalmAddressRec.
	/// </summary>
	public class AddressRec : IData
	{
		/// <summary>
		/// The single handheld record that every property reads and writes; it is replaced only
		/// through the PalmRecord setter.
		/// </summary>
		private PDAddressDbHHRecord record;
		/// <summary>
		/// Created once in the constructor and used only to convert the record id to and from a
		/// string.
		/// </summary>
		PDUtility utility;
		// Summary description for SynoNor_AddressRec.
		public string UniqueId
		{
			get
			{
				// The record keeps its id in the library's own form; RecordIdToString turns it
				// into the text that UniqueId hands out.
				return utility.RecordIdToString(record.UniqueId);
			}
			set
			{
				// Writes the id through StringToRecordId, the reverse of the conversion used by
				// the getter.
				record.UniqueId = utility.StringToRecordId(value);
			}
		}

		/// <summary>
		/// deleted
		/// </summary>
		public bool IsDeleted
		{
			get
			{
				// SyncInfo.Import copies this flag into its palmDeleted field.
				return record.IsDeleted;
			}
			set
			{
				record.IsDeleted = value;
			}
		}

		/// <summary>
		///  Has this record changed since the last save ....I think :-( 
		/// </summary>
		public bool IsDirty
		{
			get
			{
				// Passes the record's own dirty flag through unchanged; SyncInfo.Import reads it
				// to decide whether to mark the Palm side as changed.
				return record.IsDirty;
			}
			set
			{
				record.IsDirty = value;
			}
		}

		/// <summary>
		///  this is the palm record. used for conversions.
		/// </summary>
		public PDAddressDbHHRecord PalmRecord
		{
			get
			{
				// Returns the wrapped object itself, so changes made through it show up in this
				// wrapper's properties and the other way round.
				return this.record;
			}
			set
			{
				// Swaps the wrapped record, and all properties then act on the new one; a null
				// value makes every property throw NullReferenceException.
				this.record = value;
			}
		}

		#region Address fields - notsure which is 


		public string Address
		{
			get
			{
				// A null field reads as an empty string, and every string property below follows
				// the same rule, so no string getter returns null.
				if(record.Address == null)
				{
					return "";
				}
				return record.Address;
			}
			set
			{
				// Stores the value as given, null included, so writing null and reading back gives
				// an empty string.
				record.Address = value;
			}
		}
		public int CategoryId
		{
			get
			{
				// Non-string fields such as CategoryId, IsPrivate and the phone labels pass
				// straight through with no null handling.
				return record.CategoryId;
			}
			set
			{
				record.CategoryId = value;
			}
		}
		public string City
		{
			get
			{
				if(record.City == null)
				{
					return "";
				}
				return record.City;
			}
			set
			{
				record.City = value;
			}
		}
		public string Company
		{
			get
			{
				if(record.Company == null)
				{
					return "";
				}
				return  record.Company;
			}
			set
			{
				record.Company = value;
			}
		}
		public string Country
		{
			get
			{
				if(record.Country == null)
				{
					return "";
				}
				return record.Country;
			}
			set
			{
				record.Country = value;
			}
		}
		public string Custom1
		{
			get
			{
				if(record.Custom1 == null)
				{
					return "";
				}
				return record.Custom1;
			}
			set
			{
				record.Custom1 = value;
			}
		}
		public string Custom2
		{
			get
			{
				if(record.Custom2 == null)
				{
					return "";
				}
				return record.Custom2;
			}
			set
			{
				record.Custom2 = value;
			}
		}
		public string Custom3
		{
			get
			{
				if(record.Custom3 == null)
				{
					return "";
				}
				return record.Custom3;
			}
			set
			{
				record.Custom3 = value;
			}
		}
		public string Custom4
		{
			get
			{
				if(record.Custom4 == null)
				{
					return "";
				}
				return record.Custom4;
			}
			set
			{
				record.Custom4 = value;
			}
		}
		public string FirstName
		{
			get
			{
				if(record.FirstName == null)
				{
					return "";
				}
				return record.FirstName;
			}
			set
			{
				record.FirstName = value;
			}
		}
		public string LastName
		{
			get
			{
				if(record.LastName == null)
				{
					return "";
				}
				return record.LastName;
			}
			set
			{
				record.LastName = value;
			}
		}
		/// <summary>
		/// Is it private
		/// </summary>
		public bool IsPrivate
		{
			get
			{
				return record.IsPrivate;
			}
			set
			{
				record.IsPrivate = value;
			}
		}
		public string  Notes
		{
			get
			{
				if(record.Notes == null)
				{
					return "";
				}
				return record.Notes;
			}
			set
			{
				record.Notes = value;
			}
		}
		public string Phone1
		{
			get
			{
				if(record.Phone1 == null)
				{
					return "";
				}
				return record.Phone1;
			}
			set
			{
				record.Phone1 = value;
			}
		}
		public string Phone2
		{
			get
			{
				if(record.Phone2 == null)
				{
					return "";
				}
				return record.Phone2;
			}
			set
			{
				record.Phone2 = value;
			}
		}
		public string Phone3
		{
			get
			{
				if(record.Phone3 == null)
				{
					return "";
				}
				return record.Phone3;
			}
			set
			{
				record.Phone3 = value;
			}
		}
		public string Phone4
		{
			get
			{
				if(record.Phone4 == null)
				{
					return "";
				}
				return record.Phone4;
			}
			set
			{
				record.Phone4 = value;
			}
		}
		public string Phone5
		{
			get
			{
				if(record.Phone5 == null)
				{
					return "";
				}
				return record.Phone5;
			}
			set
			{
				record.Phone5 = value;
			}
		}
		public EPDPhoneLabels PhoneLabel1
		{
			get
			{
				return record.PhoneLabel1;
			}
			set
			{
				record.PhoneLabel1 = value;
			}
		}
		public EPDPhoneLabels PhoneLabel2
		{
			get
			{
				return record.PhoneLabel2;
			}
			set
			{
				record.PhoneLabel2 = value;
			}
		}
		public EPDPhoneLabels PhoneLabel3
		{
			get
			{
				return record.PhoneLabel3;
			}
			set
			{
				record.PhoneLabel3 = value;
			}
		}
		public EPDPhoneLabels PhoneLabel4
		{
			get
			{
				return record.PhoneLabel4;
			}
			set
			{
				record.PhoneLabel4 = value;
			}
		}
		public EPDPhoneLabels PhoneLabel5
		{
			get
			{
				return record.PhoneLabel5;
			}
			set
			{
				record.PhoneLabel5 = value;
			}
		}
		public string State
		{
			get
			{
				if(record.State == null)
				{
					return "";
				}
				return record.State;
			}
			set
			{
				record.State = value;
			}
		}
		public string Title
		{
			get
			{
				if(record.Title == null)
				{
					return "";
				}
				return record.Title;
			}
			set
			{
				record.Title = value;
			}
		}
		public string ZipCode
		{
			get
			{
				if(record.ZipCode == null)
				{
					return "";
				}
				return record.ZipCode;
			}
			set
			{
				record.ZipCode = value;
			}
		}

		#endregion

		/// <summary>
		/// Default constructor
		/// </summary>
		public AddressRec()
		{
			// set up the utilities.
			utility = new PDDirectLib.PDUtilityClass();
			// Starts with an empty record so the properties can be used at once; UniqueId also
			// needs the utility created just above.
			record= new PDAddressDbHHRecord();
		}
	}
}
