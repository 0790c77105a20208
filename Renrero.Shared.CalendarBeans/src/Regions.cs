/*
 * Keeps Region objects in a hash table keyed by their Id, so adding a region whose Id is already
 * present replaces the old one. Name and country lookups scan the regions in the table's unordered
 * enumeration and return the first match. A miss gives a new default Region or Country, or -1 for
 * an id, rather than null.
 */
using System;
using System.Collections;

namespace Renrero.Shared.CalendarBeans
{
	public class Regions : IEnumerable
	{
		private Hashtable regions;

		public Regions()
		{
			this.regions = new Hashtable();            
		}

		public IEnumerator GetEnumerator() { return regions.Values.GetEnumerator(); }
		public void Add(Region reg) { regions[reg.Id] = reg; }
		public Region Get(short id)
		{
			object reg = regions[id];
			if(reg is Region)
				return (Region)reg;

			return new Region();
		}
		public short GetId(string regionStr)
		{
			// The input is trimmed and lowercased, but region names are only lowercased, so a
			// stored name with surrounding spaces never matches.
			regionStr = regionStr.Trim().ToLower();
			foreach(Region reg in regions.Values)
			{
				if(regionStr == reg.Name.ToLower())
					return reg.Id;
			}

			return -1;
		}

		public Country GetCountry(short id)
		{
			Country country;
			foreach(Region reg in regions.Values)
			{
				country = reg.Get(id);
				// A country Id of -1 is treated as not found in this region.
				if(country.Id != -1)
					return country;
			}

			return new Country();
		}

		public Region GetRegionForCountry(short id)
		{
			Country country;
			foreach(Region reg2 in regions.Values)
			{
				country = reg2.Get(id);
				if(country.Id != -1)
					return reg2;
			}

			return new Region();
		}

		public short GetCountryId( string countryStr)
		{
			countryStr = countryStr.Trim().ToLower();
			short id;
			foreach(Region reg in regions.Values)
			{
				id = reg.GetId(countryStr);
				if(id != -1)
					return id;
			}

			return -1;
		}
	}
}
