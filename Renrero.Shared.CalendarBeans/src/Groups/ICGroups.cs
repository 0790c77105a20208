/*
 * Keeps groups in insertion order in an untyped ArrayList, exposing count, index, removal and
 * enumeration. Save hands each group in turn to the shared CalendarDAO instance.
 */
namespace Renrero.Shared.CalendarBeans.Groups
{
	using System.Collections;
	using Renrero.Shared.CalendarBeans.Calendars;
	using Renrero.Shared.CalendarBeans.DAO;

	public class ICGroups: IEnumerable
	{
		private ArrayList groups;

		public ICGroups()
		{
			groups = new ArrayList();
		}
		public virtual bool Save()
		{
			foreach(ICGroup group in groups)
			{
				Renrero.Shared.CalendarBeans.DAO.CalendarDAO.Instance.Save(group);
			}
			// Returns true once the loop ends.
			return true;
		}

		public int Add(ICGroup group)
		{
			return groups.Add(group);
		}

		public int Count
		{
			get
			{
				return groups.Count;
			}
		}
		public ICGroup this[int index]
		{
			get
			{
				// Only Add inserts items and it takes an ICGroup, so this cast holds.
				return((ICGroup)groups[index]);
			}
		}
		public void Remove(ICGroup group)
		{
			// ArrayList.Remove drops only the first equal item and does nothing when the group is
			// absent.
			groups.Remove(group);
		}

		public void Clear()
		{
			groups.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return groups.GetEnumerator();
		}
	}
}
