/*
 * Event data carrying one flag, NewUser, which the constructor initializes.
 */
namespace Renrero.Shared.Utilities
{
	using System;

	public class UserChangedEventArgs : EventArgs
	{
		public bool NewUser;
		public UserChangedEventArgs(bool newUser)
		{
			NewUser = newUser;
		}
	}
}
