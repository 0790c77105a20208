/*
 * Declares a titled, expandable group with a Guid identity whose untyped items are added and
 * removed one at a time.
 */
using System;
using System.Collections;

namespace Renrero.Shared.BaseLayer
{
	public interface IGroup
	{
		Guid ID
		{
			get;
			set;
		}
		
		bool Expanded
		{
			get;
			set;
		}
		
		ICollection Items
		{
			get;
		}

		string Title
		{
			get;
		}

		void Add( object item );
		void Remove( object item );
	}
}
