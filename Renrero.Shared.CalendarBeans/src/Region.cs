/*
 * A named region that owns its countries in a hashtable keyed by country Id, so adding a country
 * whose Id is already present replaces it. Get falls back to a blank country with Id -1 when the
 * Id is missing, and enumeration yields the countries in no set order.
 */
using System;
using System.Collections;

namespace Renrero.Shared.CalendarBeans
{
	/// <summary>
	/// Summary description for Region.
	/// </summary>
	public class Region : IEnumerable
	{
		private string name;
		private short id;
		private Hashtable countries;

		public Region() : this("", -1){}

		public Region(string _name, short _id)
		{
			countries = new Hashtable();
			name = _name;
			id = _id;
		}

		public string Name
		{
			get {return name;}
		}
		
		public short Id
		{
			get {return id;}
		}

		public override string ToString()
		{
			return name;
		}
				
		public IEnumerator GetEnumerator()
		{
			return this.countries.Values.GetEnumerator();
		}	
		
		public void Add(Country cntry)
		{
			countries[cntry.Id] = cntry;
		}
		
		public Country Get(short id)
		{
			object cntry = countries[id];
			if(cntry is Country)
				return (Country)cntry;
			else
				return new Country();
		}
		
		public short GetId(string countryStr)
		{
			// Compares the argument unchanged against each lowercased name, so a match needs
			// lowercase input. Returns -1 when nothing matches.
			foreach(Country c in countries.Values)
			{
				if(countryStr == c.Name.ToLower())
				{
					return c.Id;
				}
			}
			return -1;
		}

	}
}
