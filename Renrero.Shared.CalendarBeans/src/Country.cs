/*
 * An immutable country record with a name, its own Id and the Id of its region. The parameterless
 * constructor gives an empty name and sets both Ids to -1, and ToString returns the name.
 */
using Renrero.Shared.CalendarBeans;

namespace Renrero.Shared.CalendarBeans
{
	/// <summary>
	/// Summary description for Country.
	/// </summary>
	public class Country
	{
		private string name;
		private short id, reg_id;

		public Country() : this("", -1, -1){}
		
		public Country(string _name, short _id, short _reg_id)
		{
			name = _name;
			id = _id;
			reg_id = _reg_id;
		}

		public string Name
		{
			get {return name;}
		}
		
		public short Id
		{
			get {return id;}
		}
		public short RegionId
		{
			get {return reg_id;}
		}

		public override string ToString()
		{
			return name;
		}
	}
}
