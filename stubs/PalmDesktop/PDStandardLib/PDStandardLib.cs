// Stand-in for Palm Desktop's COM library PDStandardLib (interop assembly Interop.PDStandardLib): the conduit
// description, the handheld's date-book and address records as plain values, with the enums the code names, and
// the record adapters that read and write them. The handheld is a data file (Handheld.DataFile, given by the
// HotSync host stand-in): an XML file holding the DateBook and Address records with their ids and modified flags.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;

namespace PDStandardLib
{
	public enum EPDAlarmAdvTimeUnits { epdMinutes, epdHours, epdDays }
	public enum EPDDayIndex { epdDaySunday, epdDayMonday, epdDayTuesday, epdDayWednesday, epdDayThursday, epdDayFriday, epdDaySaturday }
	public enum EPDWeekIndex { EPDWeekIndex_First, EPDWeekIndex_Second, EPDWeekIndex_Third, EPDWeekIndex_Fourth, EPDWeekIndex_Last }
	public enum EPDRepeatType { EPDRepeatType_Unknown, epdRepeatDaily, epdRepeatWeekly, epdRepeatMonthlyByDay, epdRepeatMonthlyByDate, epdRepeatYearly }
	public enum EPDPhoneLabels { epdWork, epdHome, epdFax, epdOther, epdEmail, epdMain, epdPager, epdMobile }
	public enum ERemoveSetType { eRemoveDeleted, eRemoveAll }

	public class PDConduitInfo
	{
		public string COMClassID, DeskTopDataDirectory, DeskTopDataFile, DisplayName, FileName, HandHeldDB, JavaClassName, JavaClassPath;
		public int CreatorID, Priority;
	}
	public class PDConduitInfoClass : PDConduitInfo { }

	/// <summary>What every handheld record has: its id and its deleted and modified flags.</summary>
	public class HHRecord
	{
		public object UniqueId;
		public bool IsDeleted, IsDirty;
		internal HHRecord Copy() { return (HHRecord)MemberwiseClone(); }
	}

	public class PDDateBookDbHHRecord2 : HHRecord
	{
		public bool IsArchived, IsAlarmSet, IsEventNotTimed, IsEventRepeatable, IsPrivate;
		public int AlarmAdvanceTime, Index;
		public EPDAlarmAdvTimeUnits AlarmAdvanceUnits;
		public short DaysMaskForWeeklyRepeat, RepeatFrequency;
		public string Description, Notes;
		public DateTime StartTime, EndTime, RepeatEndDate;
		public EPDDayIndex RepeatDay;
		public EPDRepeatType RepeatType;
		public EPDWeekIndex WeekIndexForMonthlyRepeatByDay;
		object exceptionDates = new DateTime[0];
		public object GetExceptionDates() { return exceptionDates; }
		public void SetExceptionDates(ref object dates) { exceptionDates = dates; }
	}
	public class PDDateBookDbHHRecord2Class : PDDateBookDbHHRecord2 { }

	public class PDAddressDbHHRecord : HHRecord
	{
		public string Address, City, Company, Country, Custom1, Custom2, Custom3, Custom4, FirstName, LastName, Notes,
			Phone1, Phone2, Phone3, Phone4, Phone5, State, Title, ZipCode;
		public EPDPhoneLabels PhoneLabel1, PhoneLabel2, PhoneLabel3, PhoneLabel4, PhoneLabel5;
		public bool IsPrivate;
		public int CategoryId;
	}

	/// <summary>The handheld: its data file, read and written whole by the record adapters.</summary>
	public class Handheld
	{
		/// <summary>The handheld data file of the sync in progress; the HotSync host sets it.</summary>
		public static string DataFile;
		const BindingFlags Fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>Reads the records of one database (element name) and the next free record id.</summary>
		internal static ArrayList Load(string db, Type type, out int nextId)
		{
			ArrayList records = new ArrayList();
			nextId = 1;
			if (!System.IO.File.Exists(DataFile))
				return records;
			XmlDocument doc = new XmlDocument();
			doc.Load(DataFile);
			foreach (XmlElement e in doc.DocumentElement.ChildNodes)
			{
				if (e.Name != db) continue;
				HHRecord r = (HHRecord)Activator.CreateInstance(type);
				foreach (XmlAttribute a in e.Attributes)
				{
					FieldInfo f = Field(type, a.Name);
					if (f.Name == "UniqueId") { f.SetValue(r, int.Parse(a.Value)); nextId = Math.Max(nextId, int.Parse(a.Value) + 1); }
					else if (f.Name == "exceptionDates") f.SetValue(r, Array.ConvertAll(a.Value.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), d => DateTime.Parse(d, CultureInfo.InvariantCulture)));
					else if (f.FieldType.IsEnum) f.SetValue(r, Enum.Parse(f.FieldType, a.Value));
					else f.SetValue(r, Convert.ChangeType(a.Value, f.FieldType, CultureInfo.InvariantCulture));
				}
				records.Add(r);
			}
			return records;
		}

		static FieldInfo Field(Type type, string name)
		{
			for (; type != null; type = type.BaseType)
				if (type.GetField(name, Fields | BindingFlags.DeclaredOnly) != null)
					return type.GetField(name, Fields | BindingFlags.DeclaredOnly);
			throw new ArgumentException("no record field " + name);
		}

		/// <summary>Replaces the records of one database in the data file, keeping the others.</summary>
		internal static void Save(string db, ArrayList records)
		{
			XmlDocument doc = new XmlDocument();
			if (System.IO.File.Exists(DataFile)) doc.Load(DataFile);
			else doc.AppendChild(doc.CreateElement("Handheld"));
			foreach (XmlNode old in doc.DocumentElement.SelectNodes(db)) doc.DocumentElement.RemoveChild(old);
			foreach (HHRecord r in records)
			{
				XmlElement e = doc.CreateElement(db);
				ArrayList types = new ArrayList();
				for (Type type = r.GetType(); type != typeof(object); type = type.BaseType)
					types.Insert(0, type);
				foreach (Type type in types)
					foreach (FieldInfo f in type.GetFields(Fields | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(r);
						if (v is DateTime[]) v = string.Join(" ", Array.ConvertAll((DateTime[])v, d => d.ToString("s")));
						if (v is DateTime) v = ((DateTime)v).ToString("s");
						if (v != null) e.SetAttribute(f.Name, Convert.ToString(v, CultureInfo.InvariantCulture));
					}
				doc.DocumentElement.AppendChild(e);
			}
			doc.Save(DataFile);
		}
	}

	/// <summary>
	/// One database of the handheld, opened through PDDatabaseQuery. Reads hand out copies of the records, writes and
	/// removals go to the data file at once. EOF is set by a read that finds no record (which fails with
	/// PD_E_NORAISE_NO_MATCH), and cleared by setting IterationIndex.
	/// </summary>
	public class RecordAdapter
	{
		const int NoMatch = unchecked((int)0x80042019);
		string db;
		ArrayList records;
		int nextId, index;
		bool eof;
		protected int notFound = NoMatch;

		protected RecordAdapter(string db, Type type) { this.db = db; records = Handheld.Load(db, type, out nextId); }
		void Save() { Handheld.Save(db, records); }
		object Fail() { eof = true; throw new COMException("no matching record", NoMatch); }

		public int RecordCount { get { return records.Count; } }
		public int IterationIndex { get { return index; } set { index = value; eof = false; } }
		public bool EOF { get { return eof; } }

		public object ReadNext() { return index < records.Count ? ((HHRecord)records[index++]).Copy() : Fail(); }
		public object ReadNextModified()
		{
			for (; index < records.Count; index++)
				if (((HHRecord)records[index]).IsDirty || ((HHRecord)records[index]).IsDeleted)
					return ((HHRecord)records[index++]).Copy();
			return Fail();
		}
		public object ReadByIndex(int i)
		{
			if (i < 0 || i >= records.Count) throw new COMException("no record at " + i, notFound);
			return ((HHRecord)records[i]).Copy();
		}
		public object ReadById(object id)
		{
			int i = Find(id);
			if (i < 0) throw new COMException("no record " + id, notFound);
			return ((HHRecord)records[i]).Copy();
		}
		int Find(object id)
		{
			for (int i = 0; id != null && i < records.Count; i++)
				if (Convert.ToString(((HHRecord)records[i]).UniqueId) == Convert.ToString(id)) return i;
			return -1;
		}
		/// <summary>Writes over the record with the same id, or adds it under a new id; returns the id.</summary>
		public object Write(object record)
		{
			HHRecord r = ((HHRecord)record).Copy();
			int i = Find(r.UniqueId);
			if (i >= 0) records[i] = r;
			else { r.UniqueId = nextId++; records.Add(r); }
			Save();
			return r.UniqueId;
		}
		public void Remove(object id)
		{
			int i = Find(id);
			if (i < 0) throw new COMException("no record " + id, notFound);
			records.RemoveAt(i);
			Save();
		}
		public void RemoveSet(ERemoveSetType type)
		{
			for (int i = records.Count - 1; i >= 0; i--)
				if (type == ERemoveSetType.eRemoveAll || ((HHRecord)records[i]).IsDeleted)
					records.RemoveAt(i);
			Save();
		}
		public void ResetAllModifiedFlags()
		{
			foreach (HHRecord r in records) r.IsDirty = false;
			Save();
		}
	}

	public enum EUpdateDbDates { eAccessOptionsMask }

	public class PDDateBookDbHHRecordAdapter2 : RecordAdapter
	{
		public PDDateBookDbHHRecordAdapter2() : base("DateBook", typeof(PDDateBookDbHHRecord2)) { }
		public EUpdateDbDates CloseOptions;
	}
	public class PDDateBookDbHHRecordAdapter2Class : PDDateBookDbHHRecordAdapter2 { }

	public class PDAddressDbHHRecordAdapter : RecordAdapter
	{
		public PDAddressDbHHRecordAdapter() : base("Address", typeof(PDAddressDbHHRecord)) { notFound = unchecked((int)0x80042001); }
		public void RemoveSet(ERemoveSetType type, int category) { RemoveSet(type); }
	}
	public class PDAddressDbHHRecordAdapterClass : PDAddressDbHHRecordAdapter { }
}
