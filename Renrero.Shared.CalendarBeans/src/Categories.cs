/*
 * Holds categories in a hashtable keyed by Id, so adding a category whose Id is already present
 * replaces the earlier one. Enumeration yields the stored categories in no set order. Get falls
 * back to a blank category with Id -1 for an unknown Id, and GetId trims and lowercases its
 * argument and returns -1 when no name matches.
 */
using System;
using System.Collections;

namespace Renrero.Shared.CalendarBeans
{
	/// <summary>
	/// Summary description for Categories.
	/// </summary>
	public class Categories : IEnumerable
	{

		private Hashtable categories;

		public Categories()
		{
			categories = new Hashtable();
		}
		

		public IEnumerator GetEnumerator()
		{
			return this.categories.Values.GetEnumerator();
		}
		
		public void Add(Category cat)
		{
			categories[cat.Id] = cat;
		}
		
		public Category Get(short id)
		{
			object cat = categories[id];
			if(cat is Category)
				return (Category)cat;
			else
				return new Category();
		}
		
		public short GetId(string catStr)
		{
			catStr = catStr.Trim().ToLower();
			foreach(Category c in categories.Values)
			{
				if(catStr == c.Name.ToLower())
				{
					return c.Id;
				}
			}
			return -1;
		}
	}

}
