/*
 * Stores GUIDs in the CalDownloadMessages table under an auto-incremented integer code and looks
 * them up again by that code. Each method catches database exceptions and logs them. Instead of
 * throwing, it returns a sentinel: -1 for the code and Guid.Empty for the GUID.
 */
using System;
using System.Data;
using Renrero.Shared.DAO;
using Renrero.Shared.Diagnostics;

namespace Renrero.Shared.CalendarBeans.DAO
{
  /// <summary>
  /// This class gets the message for messageBox on download.
  /// </summary>
  public class MessageDAO
  {
    private MessageDAO()
    {
      // Never called
    }
    //return the autoincrementing msgId CalDownloadMessages.cdmid
    public static int SaveMessageInfo(Guid guid)
    {
      // The insert and the select run as one batch. The returned code is the largest cdmid in the
      // table after the insert.
      string query = String.Format("INSERT into CalDownloadMessages ( modobj ) values ( {0} ); SELECT Max( cdmid ) AS num FROM CalDownloadMessages;",Dao.Quote(guid));
     
      int code = -1;
      try
      {
        DataTable srcTable = DBDriver.Instance.Select(query);
        if(srcTable != null && srcTable.Rows.Count > 0)
        {
          // The cast needs the num column to come back as a 32-bit int. If no row is returned, the
          // method keeps -1.
          code = (int)srcTable.Rows[0]["num"];
        }
      }
      catch(Exception e)
      {
        Log.WriteLine(LogLevel.Error,"Could not manipulate CalDownloadMessages table: " + e.Message);
      }
      return code;
    }

    public static Guid GetMessageInfo(int msgCode)
    {
      string query = String.Format("SELECT modobj FROM CalDownloadMessages WHERE cdmid={0};", msgCode);
      
      // Guid.Empty is returned when no row matches msgCode or the read fails.
      Guid returnVal = Guid.Empty;
      try
      {
        DataTable srcTable = DBDriver.Instance.Select(query);
        if(srcTable != null && srcTable.Rows.Count > 0)
        {
          returnVal = (Guid)srcTable.Rows[0]["modobj"];
        }
      }
      catch(Exception e)
      {
        Log.WriteLine(LogLevel.Error,"Could not read CalDownloadMessages table: " + e.Message);
      }

      return returnVal;
    }

    public static void CleanUp()
    {
      try
      {
        bool success = DBDriver.Instance.ClearTable("CalDownloadMessages");
        if(! success)
        {
          Log.WriteLine(LogLevel.Warning, "Could not clear table CalDownloadMessages.");
        }
      }
      catch(Exception e)
      {
        Log.WriteLine(LogLevel.Error, "Could not clear table CalDownloadMessages: " + e.Message);
      }
    }
  }
}
