namespace FenviRia.TurboDB
{
	using System;
	using System.Collections;

	/// <summary>
	/// Delivers a list of <see cref="TurboDBParameter"/> to iterate through.
	/// </summary>
	/// <remarks>
	/// Liefert eine <see cref="TurboDBParameter"/>-Liste, die durchiteriert werden kann.
	/// </remarks>
	public sealed class TurboDBParameterEnumerator :
		MarshalByRefObject, IEnumerator
	{
		/// <summary>
		/// This is the collection's own list, not a copy. If the collection changes during
		/// enumeration, the items seen change too, and no error is raised.
		/// </summary>
		private ArrayList parameters;
		int currentIdx;

		public TurboDBParameterEnumerator(ArrayList parameters)
		{
			this.parameters = parameters;
			// Starting at -1 means the first MoveNext moves to index 0.
			currentIdx = -1;
		}

		object IEnumerator.Current {
			get{
				// Reading Current before MoveNext, or after MoveNext has returned false, indexes
				// out of range and throws.
				return (TurboDBParameter)parameters[currentIdx] ;
			}
		}

		public TurboDBParameter Current {
			get{
				return (TurboDBParameter)parameters[currentIdx] ;
			}
		}

		bool IEnumerator.MoveNext()
		{
			currentIdx++;
			return (currentIdx < parameters.Count) ;
		}

		void IEnumerator.Reset()
		{
			currentIdx = -1 ;
		}
	}
}
