/*
 * Keeps one process-wide set of account details: username, password, email and expiry. The set is
 * created on first use of Instance and loaded from the current user's registry in the constructor.
 * Changes stay in memory until Dispose writes all four values back. UserChangedEventArgs carries a
 * new-user flag for handlers of the OnUserInfoChanged delegate type.
 */
using System;
using Microsoft.Win32;

namespace Renrero.Shared.BaseLayer.Utilities
{
	public class UserChangedEventArgs : EventArgs
	{
		public bool NewUser;
		public UserChangedEventArgs( bool newUser )
		{
			NewUser = newUser;
		}
	}

	/// <summary>
	/// Process-wide account details, read from HKCU\Software\Renrero\Sherpa when first accessed
	/// and written back only by Dispose.
	/// </summary>
	public class User
	{
		private string username;
		private string password;
		private DateTime expires;
		private string email;

		public string Username
		{
			get{return username;}
			set{username = value;}
		}

		public string Password
		{
			get{return password;}
			set{password = value;}
		}

		public DateTime Expires
		{
			get{return expires;}
			set{expires = value;}
		}

		public string Email
		{
			get{return email;}
			set{email = value;}
		}
		
		public delegate void OnUserInfoChanged(object sender, UserChangedEventArgs e);

		private static User instance;

		public static User Instance
		{
			get
			{
				// The first access runs the constructor, and with it the registry read.
				if( instance == null )
				{
					instance = new User();
				}
				return instance;
			}
		}

		protected User()
		{
			username = "";
			password = "";
			email = "";
			expires = System.DateTime.MinValue;
			LoadSettings();
		}

		public void Dispose()
		{
			SaveSettings();
		}

		private void LoadSettings()
		{
			RegistryKey sherpaSub = Registry.CurrentUser.OpenSubKey(@"Software\Renrero\Sherpa");
			if(sherpaSub != null)
			{
				// A missing value falls back to an empty string, keeping the constructor's
				// defaults.
				username = (string)sherpaSub.GetValue("username", "");
				password = (string)sherpaSub.GetValue("password", "");
				email = (string)sherpaSub.GetValue("email", "");
				
				string minValue;
				DateTime date = System.DateTime.MinValue;
				// Formats MinValue in the current culture as the fallback text, so a missing
				// expires value parses back to MinValue.
				minValue = date.ToString();
				try
				{
					// If the stored text fails to parse, expires keeps the MinValue set by the
					// constructor.
					expires = DateTime.Parse((string)sherpaSub.GetValue("expires", minValue));
				}
				catch
				{}
				
				sherpaSub.Close();
			}
		}

		private void SaveSettings()
		{
			// CreateSubKey opens the key if it exists, so the stored values are overwritten in
			// place.
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa");
			if(key != null)
			{
				key.SetValue("username", username);
				key.SetValue("password", password);
				key.SetValue("email", email);
				// Stored as text in the current culture's format, which LoadSettings parses with
				// DateTime.Parse.
				key.SetValue("expires", expires.ToString());
				key.Close();
			}
		}
	}
}
