namespace FenviRia.TurboDB
{
	using System;
	using System.Data;
	using System.Collections;

	/// <summary>
	/// Returns a specific <see cref="IDataParameterCollection"/> implementation for TurboDB.
	/// </summary>
	/// <remarks>
	/// Die <see cref="TurboDBParameterCollection"/> ist eine speziell auf TurboDB abgestimmte Implementierung des <see cref="IDataParameterCollection"/>-Interface.
	/// </remarks>
	public sealed class TurboDBParameterCollection :
		MarshalByRefObject, IDataParameterCollection
	{
		private ArrayList items;

		public TurboDBParameterCollection(){
			// An initial capacity of 10 is only a starting size; the list grows as parameters are
			// added.
			items = new ArrayList(10);
		}

		object IList.this[int index] {
			get{
				return ((TurboDBParameter)items[index]) ;
			}
			set{
				// Setters that take an object do not check the type. Storing anything other than a
				// TurboDBParameter makes later typed getters and IndexOf throw
				// InvalidCastException.
				items[index] = value;
			}
		}

		public TurboDBParameter this[int index] {
			get{
				return ((TurboDBParameter)items[index]) ;
			}
			set{
				items[index] = value;
			}
		}

		object IDataParameterCollection.this[String parameterName] {
			get{
				int idx = IndexOf(parameterName) ;
				// An unknown name returns null instead of throwing.
				if( idx >= 0 ) return (TurboDBParameter)items[idx] ;
				return null ;
			}
			set{
				int idx = IndexOf(parameterName) ;
				// Setting a value under an unknown name does nothing. It does not add a new
				// parameter.
				if( idx >= 0 ) items[idx] = value ;
			}
		}

		public TurboDBParameter this[String parameterName] {
			get{
				int idx = IndexOf(parameterName) ;
				if( idx >= 0 ) return (TurboDBParameter)items[idx] ;
				return null ;
			}
			set{
				int idx = IndexOf(parameterName) ;
				if( idx >= 0 ) items[idx] = value ;
			}
		}

		/// <summary>
		/// Adds one or more values to a parameter list
		/// </summary>
		/// <param name="value">Parameter to add</param>
		/// <returns>Added parameter</returns>
		public TurboDBParameter Add(TurboDBParameter value)
		{
			// Duplicate names are accepted. Lookups by name only ever find the first match.
			items.Add(value);
			return value;
		}

		/// <summary>
		/// Adds one or more values to a parameter list
		/// </summary>
		/// <param name="name">Name of the parameter to add</param>
		/// <param name="value">Value to add</param>
		/// <returns>Added parameter</returns>
		public TurboDBParameter Add(string name, object value)
		{
			TurboDBParameter parameter = new TurboDBParameter(name, value);
			items.Add(parameter);
			return parameter;
		}

		/// <summary>
		/// Adds one or more values to a parameter list
		/// </summary>
		/// <param name="name">Name of the parameter to add</param>
		/// <param name="dbType">Native TurboDB type of the parameter to add</param>
		/// <returns>Added parameter</returns>
		public TurboDBParameter Add(string name, TurboDBType dbType)
		{
			TurboDBParameter parameter = new TurboDBParameter(name, dbType);
			items.Add(parameter);
			return parameter;
		}

		/// <summary>
		/// Adds one or more values to a parameter list
		/// </summary>
		/// <param name="name">Name of the parameter to add</param>
		/// <param name="dbType">Native TurboDB type of the parameter to add</param>
		/// <param name="size">Size of the parameter to add</param>
		/// <returns>Added parameter</returns>
		public TurboDBParameter Add(string name, TurboDBType dbType, int size)
		{
			TurboDBParameter parameter = new TurboDBParameter(name, dbType, size);
			items.Add(parameter);
			return parameter;

		}

		/// <summary>
		/// Adds one or more values to a parameter list
		/// </summary>
		/// <param name="name">Name of the parameter to add</param>
		/// <param name="dbType">Native TurboDB type of the parameter to add</param>
		/// <param name="size">Size of the parameter to add</param>
		/// <param name="sourceColumn">Source column of the parameter to add</param>
		/// <returns>Added parameter</returns>
		public TurboDBParameter Add(string name, TurboDBType dbType,
			int size , string sourceColumn)
		{
			TurboDBParameter parameter = new TurboDBParameter(name, dbType,
				size, sourceColumn);
			items.Add(parameter);
			return parameter;
		}

		/// <summary>
		/// Checks if the collection contains a parameter
		/// </summary>
		/// <param name="parameterName">Parameter to search for</param>
		/// <returns>True if the parameter is found</returns>
		public bool Contains(string parameterName)
		{
			if (IndexOf(parameterName) >= 0 )
				return true;
			return false;
		}

		/// <summary>
		/// Searches the collection for a parameter
		/// </summary>
		/// <param name="parameterName">Parameter to search for</param>
		/// <returns>Index of the parameter</returns>
		public int IndexOf(string parameterName)
		{
			int retval = -1;
			for( int i=0; i < items.Count; i++){
				// The name comparison is ordinal and case-sensitive, and the first match wins.
				if (((TurboDBParameter)items[i]).ParameterName == parameterName )
				{
					retval = i;
					break;
				}
			}
			return retval;
		}

		/// <summary>
		/// Removes a parameter from the collection
		/// </summary>
		/// <param name="parameterName">Parameter to remove</param>
		public void RemoveAt(string parameterName)
		{
			// An unknown name is ignored without error.
			int idx = IndexOf(parameterName);
			if (idx >= 0){
				RemoveAt(idx);
			}
		}

		////////////////////////////////////////////////////////////////

		public bool IsFixedSize{ get{ return false; } }

		public bool IsReadOnly{ get{ return false;} }

		/// <summary>
		/// The object overloads go straight to the list with no type check.
		/// </summary>
		public int Add(Object value)        { return (items.Add(value)); }

		public void Clear()        { items.Clear(); }

		public bool Contains(Object value)  { return items.Contains(value); }

		public int IndexOf(Object value)    { return (items.IndexOf(value)); }

		public void Insert(int index, object value) { items.Insert(index, value); }

		public void Remove(Object value) { items.Remove(value); }

		public void RemoveAt(int index)  { items.RemoveAt(index); }

		public int Count { get{ return items.Count; } }

		public bool IsSynchronized { get{ return false; } }

		/// <summary>
		/// With SyncRoot null, code that locks on SyncRoot throws ArgumentNullException.
		/// </summary>
		public object SyncRoot { get{return null; } }

		/// <summary>
		/// This method copies nothing. The target array is left unchanged.
		/// </summary>
		public void CopyTo(Array array, int index){ }

		public IEnumerator GetEnumerator(){
			return new TurboDBParameterEnumerator(items);
		}
	}
}
