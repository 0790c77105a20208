/*
 * Wraps Microsoft.Win32 registry access in static helpers that pick a hive from KeyType. Every
 * public helper catches exceptions, logs them at ERROR through Log.WriteLine, and reports failure
 * as false or null instead of throwing. Writers open the subkey writable and create it when it is
 * missing; readers open it read-only through the hive root. A false or null result does not tell a
 * missing key apart from an error.
 */
using System;
using System.Collections;
using Microsoft.Win32;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.Utilities
{
	public class UseRegistry
	{

		/// <summary>
		/// Any other value falls back to CurrentUser in every helper. The other names callers use
		/// mean the hive of the value's other writer or reader: PalmJustCreated is read and written
		/// under LocalMachine and ApplicationData, the old-conduit backup is saved under
		/// HKEY_LOCAL_MACHINE and looked for and removed under CURRENT_USER.
		/// </summary>
		public enum KeyType {ClassesRoot=0, CurrentUser=1, LocalMachine=2,
			/// <summary>
			/// The three aliases share value 2, so every switch below takes the LocalMachine branch
			/// for them.
			/// </summary>
			HKEY_LOCAL_MACHINE=LocalMachine, CURRENT_USER=LocalMachine, ApplicationData=LocalMachine};
		
		private UseRegistry()
		{ }

		/// <summary>
		/// False when the subkey is missing or cannot be opened; the opened key is closed at once.
		/// </summary>
		public static bool DoesSubKeyExist(KeyType keyType, string subkeyPath)
		{
			RegistryKey key = null;
			try
			{
				key = OpenKeyReadOnly(keyType, subkeyPath);
			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.ERROR, "Exception raised examining registry: " + e.Message);
			}

			if (key == null)
			{
				return false;
			}

			key.Close();
			return true;
		}

		/// <summary>
		/// Removes one subkey. DeleteSubKey with true throws when the subkey is missing or still
		/// has child subkeys; that exception is caught and returned as false.
		/// </summary>
		public static bool DeleteSubkey(KeyType keyType, string subkeyPath)
		{
			try
			{
				RegistryKey key = OpenKey(keyType);
				if(key != null)
				{
					key.DeleteSubKey(subkeyPath, true);
					return true;
				}
				else
					return false;
			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.ERROR, "Error deleteing subkey: " + e.Message);
			}
			
			return false;
		}

		/// <summary>
		/// Removes the subkey and everything beneath it. A missing subkey throws, which is caught
		/// and gives false.
		/// </summary>
		public static bool DeleteSubkeyTree(KeyType keyType, string subkeyPath)
		{
			RegistryKey key = null;
			try
			{
				key = OpenKey(keyType);
				if (key != null)
				{
					key.DeleteSubKeyTree(subkeyPath);
					return true;
				}
				else
					return false;
			}
			catch (Exception e)
			{Log.WriteLine(LogLevel.ERROR, "Error deleteing subkey: " + e.Message);}
			return false;

		}
		/// <summary>
		/// Writes each string-keyed entry as a value and skips keys of other types. SetValue picks
		/// the registry type from the value's runtime type. An exception partway, such as one from
		/// a null value, leaves the earlier values written and returns false.
		/// </summary>
		public static bool WriteHashToRegistry(KeyType keyType, string subkeyPath, Hashtable keyValuePairs)
		{
			try
			{
				RegistryKey key = OpenKey(keyType, subkeyPath); 
				if(key == null)
				{
					// Key doesn't exist.  Create it
					key = CreateKey(keyType, subkeyPath);
				}

				// Loop through hash and write values
				foreach(Object keyObject in keyValuePairs.Keys)
				{

					if(keyObject is string)
					{
						string keyName = (string)keyObject;
						key.SetValue(keyName, keyValuePairs[keyName]);
					}
				}

				key.Close();
				return true;
			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.ERROR, "Error writing HashTable to registry: " + e.Message);
				
			}
			
			return false;
			
		}
		/// <summary>
		/// Adds every value under the subkey into the caller's table. Hashtable.Add throws on a
		/// name that is already present, so a non-empty table can fail partway with some names
		/// already added. A null table also fails and returns false.
		/// </summary>
		public static bool GetHashTableFromRegistry(KeyType keyType, string subkeyPath, 
			ref Hashtable keyValuePairs)
		{
			try
			{
				RegistryKey key = OpenKeyReadOnly(keyType, subkeyPath); 
				if(key != null)
				{
					string[] keyNames = key.GetValueNames();

					foreach(string name in keyNames)
					{
						keyValuePairs.Add(name, key.GetValue(name));
					}
					
					key.Close();
					return true;
				}
				else
				{
					return false;
				}
			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.ERROR, "Error getting hashtable from registry " + e.Message);
			}
			return false;
		}

		/// <summary>
		/// Write a single key to the registry. If the key does not exist, it is created.
		/// </summary>
		/// <param name="keyType">What kind of registry we are currently using</param>
		/// <param name="subkeyPath">location of the subkey</param>
		/// <param name="subkey">subkey name</param>
		/// <param name="keyValue">the value for the key</param>
		public static void WriteToRegistry(KeyType keyType, string subkeyPath, string subkey, Object keyValue)
		{
			// Failure is only logged; the caller gets no sign that the write did not happen.
			try
			{
				RegistryKey key = OpenKey(keyType, subkeyPath); 
				if(key == null)
				{
					key = CreateKey(keyType, subkeyPath);
				}

				key.SetValue(subkey, keyValue);
				key.Close();

			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.ERROR, "Exception raised examining registry: " + e.Message);
			}
			
		}

		/// <summary>
		/// Returns null when the key or the value is missing, or on any error. Otherwise it returns
		/// the stored object, whose type depends on the value's registry type.
		/// </summary>
		public static object GetFromRegistry(KeyType keyType, string subkeyPath, string subkey)
		{
			object subKeyValue = null;
			try
			{
				RegistryKey key = OpenKeyReadOnly(keyType, subkeyPath); 

				if(key != null)
				{
					subKeyValue = key.GetValue(subkey);
					key.Close();
				}
			}
			catch (Exception e)
			{
				Log.WriteLine(LogLevel.ERROR, "Exception raised examining registry: " + e.Message);
			}

			return subKeyValue;

		}

		/// <summary>
		/// Opens the key writable. OpenSubKey returns null when the path does not exist, and the
		/// writers use that to decide to create it.
		/// </summary>
		private static RegistryKey OpenKey(KeyType keyType, string subkeyPath)
		{
			switch(keyType)
			{
				case KeyType.ClassesRoot :
					return Registry.ClassesRoot.OpenSubKey(subkeyPath, true);
				case KeyType.CurrentUser :
					return Registry.CurrentUser.OpenSubKey(subkeyPath, true);
				case KeyType.LocalMachine:
					return Registry.LocalMachine.OpenSubKey(subkeyPath, true);
				default:
					return Registry.CurrentUser.OpenSubKey(subkeyPath, true);
			}
		}
		/// <summary>
		/// Goes through the hive root from the one-argument OpenKey, so the same KeyType fallbacks
		/// apply.
		/// </summary>
		private static RegistryKey OpenKeyReadOnly(KeyType keyType, string subkeyPath)
		{
			return OpenKey(keyType).OpenSubKey(subkeyPath, false);
		}
		private static RegistryKey OpenKey(KeyType keyType)
		{
			switch(keyType)
			{
				case KeyType.ClassesRoot :
					return Registry.ClassesRoot;
				case KeyType.CurrentUser :
					return Registry.CurrentUser;
				case KeyType.LocalMachine:
					return Registry.LocalMachine;
				default:
					return Registry.CurrentUser;
			}
		}
		/// <summary>
		/// CreateSubKey opens the key when it already exists, creates any missing levels, and
		/// returns the key writable.
		/// </summary>
		private static RegistryKey CreateKey(KeyType keyType, string subkey)
		{
			switch(keyType)
			{
				case KeyType.ClassesRoot:
					return Registry.ClassesRoot.CreateSubKey(subkey);
				case KeyType.CurrentUser:
					return Registry.CurrentUser.CreateSubKey(subkey);
				case KeyType.LocalMachine:
					return Registry.LocalMachine.CreateSubKey(subkey);
				default:
					return Registry.CurrentUser.CreateSubKey(subkey);
			}
		}

	}
}
