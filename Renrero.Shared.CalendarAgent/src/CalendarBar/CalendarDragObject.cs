/*
 * Pairs a dragged calendar row with its source group, so the drop handler can remove it there
 * before adding it elsewhere.
 */
namespace Renrero.Shared.CalendarAgent.CalendarBar
{
	public class CalendarDragObject
	{
		private CalendarGroup group;
		public CalendarGroup Group
		{
			get
			{
				return group;
			}
		}

		private CalendarItem item;
		public CalendarItem Item
		{
			get
			{
				return item;
			}
		}

		public CalendarDragObject(CalendarGroup _group, CalendarItem _item)
		{
			group = _group;
			item = _item;
		}
	}
}
