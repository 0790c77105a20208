using System;
using System.Data;
using Renrero.Shared.CalendarBeans.Recurrence;

namespace Renrero.Shared.CalendarBeans.DAO
{
	/// <summary>
	/// Time zones from the Timezone, Licloc and Zoneinfo tables: a zone is found by its location name (a Licloc
	/// row, which may map another name onto a zone) or by its tzid.
	/// </summary>
	public class TimeZoneDAO
	{
		private static TimeZoneDAO instance;

		public static TimeZoneDAO Instance
		{
			get
			{
				if (instance == null)
					instance = new TimeZoneDAO();
				return instance;
			}
		}

		/// <summary>This machine's zone, by the names the system gives it; null when the tables know none of them.</summary>
		public object Load()
		{
			TimeZoneInfo local = TimeZoneInfo.Local;
			return Load(local.Id) ?? Load(local.StandardName) ?? Load(Environment.GetEnvironmentVariable("TZ"));
		}

		/// <summary>The zone with this location name or tzid; null when there is none.</summary>
		public object Load(string name)
		{
			if (name == null || name.Length == 0)
				return null;
			DataTable zones = CalendarDAO.Instance.Select("SELECT Licloc.llid, Licloc.licloc, Timezone.tzid, Timezone.standard, Timezone.daylight FROM Licloc, Timezone"
				+ " WHERE Licloc.tz = Timezone.tid AND (Licloc.licloc = :p0 OR Timezone.tzid = :p0) ORDER BY Licloc.licloc = :p0 DESC", name);
			if (zones.Rows.Count == 0)
				return null;
			DataRow row = zones.Rows[0];
			return new ICTimeZone(Convert.ToInt32(row["llid"]), (string)row["tzid"], (string)row["licloc"], Zone(row["standard"]), Zone(row["daylight"]));
		}

		private ICTimeZone.ZoneInfo Zone(object id)
		{
			if (!(id is Guid))
				return null;
			DataTable rows = CalendarDAO.Instance.Select("SELECT * FROM Zoneinfo WHERE zid = :p0", id);
			return rows.Rows.Count == 0 ? null : new ICTimeZone.ZoneInfo(rows.Rows[0]);
		}
	}
}
