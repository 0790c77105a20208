/*
 * Keeps one shared username and password pair for the process. It is read from the current user's
 * registry when first requested and written back there when Dispose is called.
 */
using Microsoft.Win32;

namespace Renrero.Shared.Utilities
{
	public class User 
	{
		private string username, password;

		private static User instance;

		public delegate void OnUserInfoChanged(object sender, UserChangedEventArgs e);

		public string Username
		{
			get {return username;}
			set {username = value;}
		}

		public string Password
		{
			get {return password;}
			set {password = value;}
		}

		public static User Instance
		{
			get
			{
				if (instance == null)
				{
					// The first access builds the object, which loads the registry values; later
					// accesses return that same object.
					instance = new User();
				}

				return instance;
			}
		}

		protected User()
		{
			// These empty values stay if the registry key does not exist.
			username = "";
			password = "";

			LoadSettings();
		}

		public void Dispose()
		{
			SaveSettings();
		}
		
		#region Persistence

		private void LoadSettings()
		{
			RegistryKey rkRenrero = Registry.CurrentUser.OpenSubKey(@"Software\Renrero\Sherpa");

			if (rkRenrero != null)
			{
				// A missing value falls back to an empty string.
				username = (string) rkRenrero.GetValue("username", "");
				password = (string) rkRenrero.GetValue("password", "");

				rkRenrero.Close();
			}
		}

		private void SaveSettings()
		{
			// CreateSubKey creates the key if it is absent, so the first save also works.
			RegistryKey rkRenrero = Registry.CurrentUser.CreateSubKey(@"Software\Renrero\Sherpa");

			if (rkRenrero != null)
			{
				rkRenrero.SetValue("username", username);
				rkRenrero.SetValue("password", password);

				rkRenrero.Close();
			}
		}

		#endregion
	}
}
