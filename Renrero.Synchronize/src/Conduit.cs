/*
 * Holds one handheld sync conduit's settings in a PDConduitInfo object and copies them to and from
 * a fixed registry subkey under HKEY_LOCAL_MACHINE. Properties read and write straight through to
 * that object. The constructors create an empty object, adopt one given by a caller, or create one
 * and fill in creator id, display name, priority and class id. SaveConduitToRegistry gathers the
 * fields into a Hashtable keyed by field name, GetConduitFromRegistry reads that table back into
 * the object, and DeleteConduitFromRegistry removes the subkey, so all three depend on the same
 * key path and key names.
 */
namespace Renrero.Synchronize
{
	using Renrero.Shared.Diagnostics;
	using Renrero.Shared.Utilities;
	using System.Collections;
	using System.Runtime.InteropServices;

	using PDStandardLib;

	/// <summary>
	/// Summary description for Conduit.
	/// </summary>
	public class Conduit
	{
		/// <summary>
		/// conduit info object that holds the conduit reference.
		/// </summary>
		private PDConduitInfo conduitInfo;


		public PDConduitInfo ConduitInfo
		{
			get
			{
				return this.conduitInfo;
			}
		}

		/// <summary>
		/// Get the conduit class manager 'registered' name.
		/// </summary>
		public string ClassID
		{
			get
			{
				return this.conduitInfo.COMClassID;
			}
			set
			{
				this.conduitInfo.COMClassID = value;
			}
		}

		public int Priority
		{
			get
			{
				return this.conduitInfo.Priority;
			}
			set
			{
				this.conduitInfo.Priority = value;
			}
		}

		public string DisplayName
		{
			get
			{
				return this.conduitInfo.DisplayName;
			}
			set
			{
				this.conduitInfo.DisplayName = value;
			}
		}
		public int CreatorID
		{
			get
			{
				return this.conduitInfo.CreatorID;
			}
			set
			{
				this.conduitInfo.CreatorID = value;
			}
		}

		public Conduit()
		{
			this.conduitInfo = new PDConduitInfoClass();
		}

		public Conduit(PDConduitInfo conduitInfo)
		{
			// Keeps the given object itself, so setters on this Conduit change the caller's object
			// too.
			this.conduitInfo = conduitInfo;
		}

		public Conduit(int creatorID, string displayName, int priority, string classID)
		{
			// The property setters below each write straight into the new object created here.
			this.conduitInfo = new PDConduitInfoClass();
			this.CreatorID = creatorID;
			this.DisplayName = displayName;
			this.Priority = priority;
			this.ClassID = classID;
		}

		public bool SaveConduitToRegistry()
		{	
			// Each field is read in its own try block, so a COMException on one field skips only
			// that key and the rest are still saved. Failures on some fields are logged, while
			// others, such as DeskTopDataFile or FileName, are dropped silently.
			Hashtable ht = new Hashtable();
			try
			{
				ht.Add("COMClassID",this.conduitInfo.COMClassID);
			}
			catch(COMException)
			{
				Log.WriteLine(LogLevel.ERROR," Conduit does not have a COMClassID ");
			}
			try
			{				
				ht.Add("CreatorID",this.conduitInfo.CreatorID);
			}
			catch(COMException)
			{
				Log.WriteLine(LogLevel.ERROR," Conduit does not have a CreatorID ");
			}
			try
			{				
				ht.Add("DeskTopDataDirectory",this.conduitInfo.DeskTopDataDirectory);
			}
			catch(COMException)
			{
				Log.WriteLine(LogLevel.ERROR," Conduit does not have a COMClassID ");
			}
			try
			{				
				ht.Add("DeskTopDataFile",this.conduitInfo.DeskTopDataFile);
			}
			catch(COMException)
			{
			}
			try
			{				
				ht.Add("DisplayName",this.conduitInfo.DisplayName);
			}
			catch(COMException)
			{
				Log.WriteLine(LogLevel.ERROR," Conduit does not have a DisplayName ");
			}
			try
			{				
				ht.Add("FileName",this.conduitInfo.FileName);
			}
			catch(COMException)
			{
			}
			try
			{				
				ht.Add("HandHeldDB",this.conduitInfo.HandHeldDB);
			}
			catch(COMException)
			{
			}
			try
			{				
				ht.Add("JavaClassName",this.conduitInfo.JavaClassName);
			}
			catch(COMException)
			{
			}
			try
			{				
				ht.Add("JavaClassPath",this.conduitInfo.JavaClassPath);
			}
			catch(COMException)
			{
			}
			try
			{				
				ht.Add("Priority",this.conduitInfo.Priority);
			}
			catch(COMException)
			{
				Log.WriteLine(LogLevel.ERROR," Conduit does not have a Priority ");
			}

			// This is the same path used by GetConduitFromRegistry and DeleteConduitFromRegistry,
			// and changing one without the others breaks the round trip.
			string currKey = "Software\\Renrero\\synoNor\\palmCalendar\\oldconduit";

			if(UseRegistry.WriteHashToRegistry(UseRegistry.KeyType.HKEY_LOCAL_MACHINE,currKey,ht)==true)
			{
				Log.WriteLine(LogLevel.WARNING,"Failed to write old conduit information to registry");
				return true;
			}
			return false;

		}

		public bool GetConduitFromRegistry()
		{
			Hashtable ht = new Hashtable();

			string currKey = "Software\\Renrero\\synoNor\\palmCalendar\\oldconduit";

			// ht is passed by ref so the helper can fill it; when it returns false, conduitInfo is
			// left untouched.
			if(UseRegistry.GetHashTableFromRegistry(UseRegistry.KeyType.HKEY_LOCAL_MACHINE,currKey,ref ht)==false)
			{
				Log.WriteLine(LogLevel.WARNING,"Failed to retrieve old Conduit information from registry");
				return false;
			}

			// Reads every key back by name. A key missing from the table yields null, which leaves
			// a string field null but makes the (int) casts for CreatorID and Priority throw, so a
			// field skipped during save either comes back null or throws here.
			this.conduitInfo.COMClassID			 = (string) ht["COMClassID"];
			this.conduitInfo.CreatorID			 = (int)    ht["CreatorID"];
			this.conduitInfo.DeskTopDataDirectory= (string) ht["DeskTopDataDirectory"];
			this.conduitInfo.DeskTopDataFile     = (string) ht["DeskTopDataFile"];
			this.conduitInfo.DisplayName         = (string) ht["DisplayName"];
			this.conduitInfo.FileName            = (string) ht["FileName"];
			this.conduitInfo.HandHeldDB          = (string) ht["HandHeldDB"];
			this.conduitInfo.JavaClassName       = (string) ht["JavaClassName"];
			this.conduitInfo.JavaClassPath       = (string) ht["JavaClassPath"];
			this.conduitInfo.Priority            = (int)    ht["Priority"];
			return true;
		}

		/// <summary>
		/// Removes the whole subkey tree that SaveConduitToRegistry writes, and returns the
		/// helper's result.
		/// </summary>
		public bool DeleteConduitFromRegistry()
		{
			// Remove this entry.
			return UseRegistry.DeleteSubkeyTree(UseRegistry.KeyType.HKEY_LOCAL_MACHINE,"Software\\Renrero\\synoNor\\palmCalendar\\oldconduit");

		}
	}
}
