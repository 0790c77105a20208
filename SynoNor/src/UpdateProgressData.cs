using System.Collections ;


using SynoNor.Properties ;

namespace SynoNor {
	/// <summary>
	/// A list of values describing a progress update.
	/// </summary>
	public class UpdateProgressData : ArrayList {
		/// <summary>
		/// Values are stored in argument order; no arguments give an empty list.
		/// </summary>
		public UpdateProgressData(params object[] args) {
			foreach (object o in args) this.Add(o);
		}

	}
}
