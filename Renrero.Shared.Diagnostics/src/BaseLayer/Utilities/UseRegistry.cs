/*
 * Static helpers that read, write and delete registry values and subkeys under one of three roots
 * chosen by KeyType. Each public method opens its key through OpenKey, which asks for write
 * access, and writing methods create a missing key with CreateKey. Errors are caught, logged at
 * ERROR through Log and reported as false or null. DoesSubKeyExist is the exception: it has no
 * catch.
 */
using System;
using System.Collections;
using Microsoft.Win32;

using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.BaseLayer.Utilities
{
	public class UseRegistry
	{
		private UseRegistry()
		{}

		public enum KeyType
		{
			ClassesRoot,
			CurrentUser,
			LocalMachine,
		};

		public static bool DoesSubKeyExist( KeyType keyType, string subkeyPath )
		{
			// OpenKey asks for write access, so a key that exists but cannot be opened for writing
			// throws here instead of returning false.
			RegistryKey phonekey = OpenKey( keyType, subkeyPath );
			if( phonekey == null )
				return false;
			else
				return true;
		}

		public static bool DeleteSubkey( KeyType keyType, string subkeyPath )
		{
			try
			{
				// Works from the root key, so subkeyPath is relative to the root. The true
				// argument makes DeleteSubKey throw when the subkey is missing, and the catch
				// turns that into false. A subkey that still has children also throws.
				RegistryKey keyOpened = OpenKey( keyType );
				if( keyOpened != null )
				{
					keyOpened.DeleteSubKey( subkeyPath, true );
					return true;
				}
				return false;
			}
			catch( Exception e )
			{
				Log.WriteLine( LogLevel.ERROR, "Error deleteing subkey: " + e.Message );
				return false;
			}
		}

		public static bool DeleteSubkeyTree( KeyType keyType, string subkeyPath )
		{
			try
			{
				RegistryKey keyOpened = OpenKey( keyType );
				if( keyOpened != null )
				{
					// Unlike DeleteSubkey, this removes the subkey together with all of its
					// descendants.
					keyOpened.DeleteSubKeyTree( subkeyPath );
					return true;
				}
				return false;
			}
			catch( Exception e )
			{
				Log.WriteLine( LogLevel.ERROR, "Error deleteing subkey: " + e.Message );
				return false;
			}
		}

		public static bool WriteHashToRegistry( KeyType keyType, string subkeyPath, Hashtable keyValuePairs )
		{
			try
			{
				// Opens the key, or creates it when it is absent, before writing the values.
				RegistryKey tempKey = OpenKey( keyType, subkeyPath );
				if( tempKey == null )
					tempKey = CreateKey( keyType, subkeyPath );
				
				foreach( object key in keyValuePairs.Keys )
				{
					// Only entries with string keys become registry value names; all other entries
					// are skipped.
					if( key is string )
					{
						string hashKey = (string) key;
						tempKey.SetValue( hashKey, keyValuePairs[hashKey] );
					}
				}
				
				tempKey.Close();					
				return true;
			}
			catch( Exception e )
			{
				Log.WriteLine( LogLevel.ERROR, "Error writing HashTable to registry: " + e.Message );
				return false;
			}
		}

		public static bool GetHashTableFromRegistry( KeyType keyType, string subkeyPath, ref Hashtable keyValuePairs )
		{
			try
			{
				RegistryKey tempKey = OpenKey( keyType, subkeyPath );
				// False means the key does not exist, and the table is left untouched.
				if( tempKey != null )
				{
					string [] valueNames;
					valueNames = tempKey.GetValueNames();
					foreach( string ValueName in valueNames )
					{
						// Hashtable.Add throws on a name already in the table. That stops the copy
						// part way and returns false, and the values added before it stay in the
						// caller's table.
						keyValuePairs.Add( ValueName, tempKey.GetValue( ValueName ) );
					}
					tempKey.Close();		
					return true;
				}
				return false;
			}
			catch( Exception e)
			{
				Log.WriteLine( LogLevel.ERROR, "Error getting hashtable from registry " + e.Message );
				return false;
			}
		}

		public static void WriteToRegistry( KeyType keyType, string subkeyPath, string subkey, object keyValue )
		{
			try
			{
				RegistryKey tempKey = OpenKey( keyType,  subkeyPath );
				if( tempKey == null )
					tempKey = CreateKey( keyType, subkeyPath );

				// Failures are only logged, so the caller cannot tell whether the value was
				// written.
				tempKey.SetValue( subkey, keyValue );
				tempKey.Close();
			}
			catch( Exception e )
			{
				Log.WriteLine( LogLevel.ERROR, "Exception raised examining registry: " + e.Message );
			}

		}

		public static object GetFromRegistry( KeyType keyType, string subkeyPath, string subkey )
		{
			try
			{
				RegistryKey tempKey = OpenKey( keyType, subkeyPath );
				if( tempKey != null )
				{
					// GetValue gives null for a missing value name, so null here means a missing
					// key, a missing value or an error.
					object temp = tempKey.GetValue( subkey );
					tempKey.Close();
					return temp;
				}
				return null;
			}
			catch( Exception e )
			{
				Log.WriteLine( LogLevel.ERROR, "Exception raised examining registry: " + e.Message );
				return null;
			}
		}

		/// <summary>
		/// Opens for writing even when the caller only reads. The default branch applies only to a
		/// KeyType cast from an int outside the three named values.
		/// </summary>
		private static RegistryKey OpenKey( KeyType keyType, string subkeyPath )
		{
			switch( keyType )
			{
			case KeyType.ClassesRoot:
				return Registry.ClassesRoot.OpenSubKey( subkeyPath, true);

			case KeyType.CurrentUser:
				return Registry.CurrentUser.OpenSubKey( subkeyPath, true);

			case KeyType.LocalMachine:
				return Registry.LocalMachine.OpenSubKey( subkeyPath, true);

			default:
				return Registry.CurrentUser.OpenSubKey( subkeyPath, true);
			}
		}

		private static RegistryKey OpenKey( KeyType keyType )
		{
			switch( keyType )
			{
				case KeyType.ClassesRoot:
					return Registry.ClassesRoot;
					
				case KeyType.CurrentUser:
					return Registry.CurrentUser;
					
				case KeyType.LocalMachine:
					return Registry.LocalMachine;
					
				default:
					return Registry.CurrentUser;
			}
		}

		/// <summary>
		/// CreateSubKey opens the key when it already exists, so this call serves as
		/// open-or-create.
		/// </summary>
		private static RegistryKey CreateKey( KeyType keyType, string subkey )
		{
			switch( keyType )
			{
				case KeyType.ClassesRoot:
					return Registry.ClassesRoot.CreateSubKey( subkey );
					
				case KeyType.CurrentUser:
					return Registry.CurrentUser.CreateSubKey( subkey );
					
				case KeyType.LocalMachine:
					return Registry.LocalMachine.CreateSubKey( subkey );
					
				default:
					return Registry.CurrentUser.CreateSubKey( subkey );
			}
		}
	}
}
