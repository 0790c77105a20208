/*
 * An immutable name and Id pair. The parameterless constructor builds a placeholder with an empty
 * name and Id -1, and ToString returns the name for display.
 */
namespace Renrero.Shared.CalendarBeans
{
	/// <summary>
	/// Summary description for Category.
	/// </summary>
	public class Category
	{
		private string name;
		private short id;

		public Category() : this("", -1){}

		public Category(string _name, short _id)
		{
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
	}
}
