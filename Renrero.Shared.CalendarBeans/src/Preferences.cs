using System;
using Microsoft.Win32;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.CalendarBeans.Reminders;

namespace Renrero.Shared.CalendarBeans
{

	/// <summary>
	/// Preferences
	/// </summary>
	public class Preferences
	{
		//default times, if not set
		public readonly DateTime DefaultStartTime = new DateTime ( DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 8, 0, 0);
		/// <summary>
		/// The default reminder lead is 15 of DefaultAlarmDuration units, that is 15 minutes.
		/// </summary>
		public const int DefaultAlarmTime = 15;
		public const ICDisplayIntervalUnits DefaultAlarmDuration = ICDisplayIntervalUnits.Minutes;

		private bool updateOnStartup = false;
		private int updateInterval = 31;

		//private variables
		private static Preferences instance;
		private DateTime startTime;
		private int alarmTime;
		private ICDisplayIntervalUnits alarmDuration;
		/// <summary>
		/// Opened by the constructor when an earlier run saved preferences, else by the first Save,
		/// and then reused. While it is not open every load returns false and the fields keep their values.
		/// </summary>
		private RegistryKey key;
		private bool askDefault = true;

		/// <summary>
		/// Starts from the defaults and reads what an earlier run saved.
		/// </summary>
		private Preferences()
		{
			startTime = DefaultStartTime;
			alarmTime = DefaultAlarmTime;
			alarmDuration = DefaultAlarmDuration;
			key = Registry.CurrentUser.OpenSubKey(@"Software\Renrero\Sherpa\preferences", true);
			GetAllPreferencesFromRegistry();
			GetUpdateFromRegistry();
			GetUpdateIntervalFromRegistry();
			if (key != null && key.GetValue("askDefault") is int)
				askDefault = (int)key.GetValue("askDefault") != 0;
		}

		/// <summary>
		/// Whether the program still asks which calendar new appointments go to by default.
		/// </summary>
		public bool AskDefault
		{
			get { return askDefault; }
			set { askDefault = value; }
		}

		/// <summary>
		/// Saves every preference to the registry.
		/// </summary>
		public void Save()
		{
			SaveAllPreferencesToRegistry();
			if (key != null)
				key.SetValue("askDefault", askDefault ? 1 : 0);
		}


		/// <summary>
		/// Created on first access; the one instance shares the key and values across the program.
		/// </summary>
		public static Preferences Instance
		{
			get
			{
				if (instance == null)
					instance = new Preferences();
				return instance;
			}
		}


		/// <summary>
		/// Get/Set/Registry backup for the startTime property
		/// </summary>
		public DateTime StartTime
		{
			get
			{
				return startTime;
			}
			set
			{
				startTime = value;
			}
		}

		/// <summary>
		/// Get/Set/Registry backup for the alarmTime property
		/// </summary>
		public int AlarmTime
		{
			get
			{
				return alarmTime;
			}
			set
			{
				alarmTime = value;
			}
		}

		/// <summary>
		/// Get/Set/Registry backup for the alarmDuration property
		/// </summary>
		public ICDisplayIntervalUnits AlarmDuration
		{
			get
			{
				return alarmDuration;
			}
			set
			{
				alarmDuration = value;
			}
		}

		/// <summary>
		/// Get/Set/Registry backup for the updateInterval property
		/// </summary>
		public int UpdateInterval
		{
			get
			{
				return updateInterval;
			}
			set
			{
				updateInterval = value;
			}
		}

		/// <summary>
		/// Get/Set/Registry backup for the updateOnStartup property
		/// </summary>
		public bool UpdateOnStartup
		{
			get
			{
				return updateOnStartup;
			}
			set
			{
				updateOnStartup = value;
			}
		}

		/// <summary>
		/// Saves the preferences for start hour, alarm time, alarm
		/// duration and updates to the registry.  Will create the keys
		/// if missing.
		/// </summary>
		public void SaveAllPreferencesToRegistry()
		{
			// Each save catches and logs its own exceptions, so a failure in one still lets the
			// others run.
			SaveAlarmDurationToRegistry();
			SaveAlarmTimeToRegistry();
			SaveStartTimeToRegistry();
			SaveUpdateToRegistry();
			SaveUpdateInvtervalToRegistry();
		}

		/// <summary>
			/// Saves the 'alarmDuration' to the registry
			/// </summary>
		public void SaveAlarmDurationToRegistry()
		{
			// The write is skipped when the stored value already matches. A missing or non-integer
			// value is overwritten, and a freshly opened key always gets a write.
			bool saveKey = false;
			try
			{
				if (key != null)
				{
					object regKey = key.GetValue( "alarmDuration" );
					if ( regKey != null && regKey is int)
					{
						int regValue = (int)regKey;
						if (regValue != (int)this.alarmDuration) //value has changed, resave
						{
							saveKey = true;
						}
					}
					else //there is no reg key
					{
						saveKey = true;
					}
				}
				else
				{
					// CreateSubKey opens the key if it already exists, so other stored values are
					// kept.
					key = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa\preferences");
					if (key != null)
					{
						saveKey = true;
					}
				}

				//let's save the key!
				if (saveKey)
				{
					// The enum is stored as its integer value, which GetAlarmDurationFromRegistry
					// casts back.
					key.SetValue( "alarmDuration", (int)this.alarmDuration );
				}

			}
			catch (Exception ex)
			{
				// Errors are only logged; the caller gets no signal that the save failed.
				Log.WriteLine ( LogLevel.ERROR, "Exception raised examining registry: " + ex.Message);
			}
		}

			/// <summary>
			/// Saves the 'alarmTime' to the regstry
			/// </summary>
		public void SaveAlarmTimeToRegistry()
		{
			// Follows the same write-if-changed rule as SaveAlarmDurationToRegistry.
			bool saveKey = false;
			try
			{
				if (key != null)
				{
					object regKey = key.GetValue( "alarmTime" );
					if ( regKey != null && regKey is int)
					{
						int regValue = (int)regKey;
						if (regValue.Equals(this.alarmTime) == false) //value has changed, resave
						{
							saveKey = true;
						}
					}
					else //there is no reg key
					{
						saveKey = true;
					}
				}
				else
				{
					key = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa\preferences");
					if (key != null)
					{
						saveKey = true;
					}
				}

				//let's save the key!
				if (saveKey)
				{
					key.SetValue( "alarmTime", this.alarmTime );
				}

			}
			catch (Exception ex)
			{
				Log.WriteLine ( LogLevel.ERROR, "Exception raised examining registry: " + ex.Message);
			}
		}

		/// <summary>
		/// Writes every time. The bool is stored as 0 or 1 because GetUpdateFromRegistry reads an
		/// int.
		/// </summary>
		public void SaveUpdateToRegistry()
		{
			try
			{
				if (key == null)
				{
					key = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa\preferences");
				}
				if (key != null)
				{
					key.SetValue( "updateOnStart", this.updateOnStartup == false?0:1 );
				}

			}
			catch (Exception ex)
			{
				Log.WriteLine ( LogLevel.ERROR, "Exception raised examining registry: " + ex.Message);
			}
		}

		/// <summary>
		/// Writes every time, with no check against the stored value.
		/// </summary>
		public void SaveUpdateInvtervalToRegistry()
		{
			try
			{
				if (key == null)
				{
					key = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa\preferences");
				}
				if (key != null)
				{
					key.SetValue( "updateInterval", this.updateInterval );
				}

			}
			catch (Exception ex)
			{
				Log.WriteLine ( LogLevel.ERROR, "Exception raised examining registry: " + ex.Message);
			}
		}

		/// <summary>
		/// Saves the 'startTime' to the register. Only the hour portion is
		/// stored and retrieved
		/// </summary>
		public void SaveStartTimeToRegistry()
		{
			// Only the hour is stored; minutes and the date are not kept. For example, 08:30 is
			// saved as 8.
			bool saveKey = false;
			try
			{
				if (key != null)
				{
					object regKey = key.GetValue( "startTime" );
					if ( regKey != null && regKey is int)
					{
						int regValue = (int)regKey;
						if (regValue.Equals( this.startTime.Hour ) == false) //value has changed, resave
						{
							saveKey = true;
						}
					}
					else //there is no reg key
					{
						saveKey = true;
					}
				}
				else
				{
					key = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa\preferences");
					if (key != null)
					{
						saveKey = true;
					}
				}

				//let's save the key!
				if (saveKey)
				{
					key.SetValue( "startTime", this.startTime.Hour );
				}

			}
			catch (Exception ex)
			{
				Log.WriteLine ( LogLevel.ERROR, "Exception raised examining registry: " + ex.Message);
			}
		}

		/// <summary>
		/// Load the alarmDuration from the regestry; returns true if it read the
		/// key, false if it failed
		/// </summary>
		/// <returns>Success</returns>
		public bool GetAlarmDurationFromRegistry()
		{
			if ( key != null )
			{
				object regKey = key.GetValue ( "alarmDuration" );
				// SetValue with an int writes a DWORD, which GetValue returns as int. A value of
				// any other type fails this check and the load returns false.
				if (regKey != null && regKey is int)
				{
					// Any stored integer is cast without a range check.
					AlarmDuration = (ICDisplayIntervalUnits)regKey;
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Load the startTime from the regestry; returns true if it read the
		/// key, false if it failed
		/// </summary>
		/// <returns>Success</returns>
		public bool GetStartTimeFromRegistry()
		{
			if ( key != null )
			{
				object regKey = key.GetValue ( "startTime" );
				//cast 'regKey' to an int, a registry key spits out an object
				if (regKey != null && regKey is int)
				{
					int hour = (int)regKey;
					// Hours outside 0 to 23 are rejected and StartTime is left unchanged.
					if (hour > -1 && hour < 24)
					{
						// Only the hour is replaced. The date, minutes and seconds come from the
						// current StartTime.
						StartTime = new DateTime(StartTime.Year, StartTime.Month, StartTime.Day, hour, StartTime.Minute, StartTime.Second, StartTime.Millisecond);
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Load the alarmTime from the regestry; returns true if it read the
		/// key, false if it failed
		/// </summary>
		/// <returns>Success</returns>
		public bool GetAlarmTimeFromRegistry()
		{
			if ( key != null )
			{
				object regKey = key.GetValue ( "alarmTime" );
				if (regKey != null && regKey is int)
				{
					AlarmTime = (int)regKey;
					return true;
				}
			}
			return false;
		}

		public bool GetUpdateFromRegistry()
		{
			if ( key != null )
			{
				object regKey = key.GetValue ( "updateOnStart" );
				if (regKey != null && regKey is int)
				{
					// Any non-zero value reads as true.
					UpdateOnStartup = (int)regKey == 0?false:true;
					return true;
				}
			}
			return false;
		}

		public bool GetUpdateIntervalFromRegistry()
		{
			if ( key != null )
			{
				object regKey = key.GetValue ( "updateInterval" );
				if (regKey != null && regKey is int)
				{
					UpdateInterval = (int)regKey;
					return true;
				}
			}
			return false;
		}


		/// <summary>
		/// Attempts to load the alarm duration, alarm time and start time
		/// from the registry, returning true upon success and false if it failed.
		/// </summary>
		/// <returns>Success</returns>
		public bool GetAllPreferencesFromRegistry()
		{
			// && stops at the first failure, so if alarmDuration is missing, the alarm time and
			// start hour are not loaded at all. The update settings are not loaded here; call
			// their Get methods separately.
			if (GetAlarmDurationFromRegistry() && GetAlarmTimeFromRegistry()
				&& GetStartTimeFromRegistry()  )
			{
				return true;
			}
			return false;
		}
	}
}
