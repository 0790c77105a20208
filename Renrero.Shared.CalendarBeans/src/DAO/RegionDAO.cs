/*
 * Builds the region tree from the Continents and Countries tables. A base region comes first. Each
 * continent gets a placeholder country, and each country is then attached to its continent by
 * coun_cont_id. A missing table or an unmatched country is logged and skipped, so Load always
 * returns at least the base region.
 */
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.CalendarBeans.DAO
{
	/// <summary>
	/// Summary description for Regions.
	/// </summary>
	public class RegionDAO : Renrero.Shared.DAO.Dao
	{
		/// <summary>
		/// This is a singleton.
		/// </summary>
		protected RegionDAO() : base(Renrero.Shared.DAO.DBDriver.Instance) { }

		private static RegionDAO instance = null;

		/// <summary>
		/// Accessor for singleton.
		/// </summary>
		public static RegionDAO Instance
		{
			get 
			{ 
				// Lazy creation without a lock: two threads calling at once could each construct
				// an instance.
				if (instance == null)
				{
					instance = new RegionDAO();
				}

				return instance;
			}
		}

    public Regions Load()
    {
      Regions result = new Regions();

      // Add the base region with no id
      result.Add(new Region());

      System.Data.DataTable res = Driver.LoadTable("Continents");

      if (res != null)
      {
        foreach(System.Data.DataRow row in res.Rows)
        {
          short id = (short)row["cont_id"];
          string name = (string)row["cont_name"];

          // Each region starts with a country named "" and id -1, ahead of its real countries.
          Region adding = new Region(name, id);

          // Add the empty country
          adding.Add(new Country("", -1, id));

          result.Add(adding);
        }
      }
      else
        Log.WriteLine(LogLevel.Error, "No Regions found in database");

      // Load in the countries
      res = Driver.LoadTable("Countries");

      if (res != null)
      {
        foreach(System.Data.DataRow row in res.Rows)
        {
          short id = (short)row["coun_id"];
          string name = (string)row["coun_name"];
          short region_id = (short)row["coun_cont_id"];
      
          // Countries whose coun_cont_id matches no loaded region are logged and dropped. The cast
          // requires the column to be a 16-bit integer.
          Region regionChanged = result.Get(region_id);
          if (regionChanged == null)
            Log.WriteLine(LogLevel.Error, "No Region found for country {0} with region id {1}", name, region_id);
          else
            regionChanged.Add(new Country(name, id, region_id));
        }
      }
      else
        Log.WriteLine(LogLevel.Error, "No Countries found in database");

      return result;
    }
  }
}
