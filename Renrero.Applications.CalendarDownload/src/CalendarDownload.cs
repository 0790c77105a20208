using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

using Renrero.Shared;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Messages;
using Renrero.Shared.CalendarAgent;
using Renrero.Shared.CalendarAgent.Calendars;
using Renrero.Shared.CalendarAgent.Calendars.Wizards;

namespace Renrero.Applications.CalendarDownload
{
  /// <summary>
  /// Hidden form that takes a calendar address from the command line, shows the subscribe dialog
  /// and closes once the import or subscription finishes.
  /// </summary>
  public class CalendarDownload: System.Windows.Forms.Form
  {
    private System.ComponentModel.Container components = null;

    public CalendarDownload()
    {
      InitializeComponent();

      // hide the form - its only here to get a window handle
      // for posting messages
      this.Visible = false;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if ( disposing )
      {
	if(components != null)
	{
	  components.Dispose();
	}
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CalendarDownload));
      this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
      this.ClientSize = new System.Drawing.Size(248, 78);
      this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "CalendarDownload";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Calendar Subscribe";
      this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
      this.Load += new System.EventHandler(this.CalendarDownload_Load);
    }

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      Thread.CurrentThread.Name = "Calendar Subscribe Thread";

      CalendarDownload app = null;
      try
      {
	// initialize logging
	Log.SetLogLevel(Registry.CurrentUser, "Software\\Renrero\\Sherpa");
	Log.AutoFlush = true;
	Log.WriteLine(LogLevel.INFO, "Calendar Subscribe started");

	// the groups the subscribe dialog offers, as the calendar program keeps them
	Renrero.Shared.CalendarBeans.CalendarEngine.Instance.LoadGroups();

	app = new CalendarDownload();
	Application.Run(app);
	Log.WriteLine(LogLevel.INFO, "Download application shutting down");
      }
      finally
      {
	// Runs even if the form throws, so the database driver and log are always released.
	Renrero.Shared.DAO.DBDriver.Instance.Dispose();
	Log.Close();
      }
    }

    private void CalendarDownload_Load(object sender, System.EventArgs e)
    {
      try
      {
	string[] args = System.Environment.GetCommandLineArgs();
	// Index 0 holds the program path, so the address is args[1] and fewer than two entries means
	// none was given.
	if (args.Length < 2)
	{
		SMessageBox.Show("No URL supplied.  Usage: CalendarDownload <url>",
			       "Calendar Download",
			       MessageBoxButtons.OK, MessageBoxIcon.Warning);

	  // Closed once Load has returned: Mono shows the minimized form after Load, which fails on a form already closed.
	  this.BeginInvoke(new MethodInvoker(this.Close));
	  return;
	}

	// display the subscribe dialog
	SubscribeDialog dlg = new SubscribeDialog();
	dlg.CalendarURL = args[1];
	if (dlg.ShowDialog(this) == DialogResult.OK)
	{
	  System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

	  // A malformed address throws here and ends in the warning and Close below.
	  System.Uri url = new Uri(dlg.CalendarURL);

	  // subscribe to the calendar
	  this.Visible = false;

	  if (url.IsFile)
	  {
	    // The form stays open, hidden, after this call; only OnComplete closes it and so ends
	    // Application.Run.
	    PubSubUtility.Instance.Import(dlg.CalendarURL, dlg.SelectedGroup, new PubSubUtility.FinishedSubscribingDelegate(this.OnComplete), this);
	  }
	  else
	  {
	    // tell dispatch to Download the 
	    // calendar from the server
	    PubSubUtility.Instance.Subscribe(dlg.CalendarURL,
					     dlg.SelectedGroup, 
					     dlg.ShareSubscribed,
					     false,
					     new PubSubUtility.FinishedSubscribingDelegate(this.OnComplete),
					     this);
	  }
	}
	else
	{
	  // close the form
	  this.BeginInvoke(new MethodInvoker(this.Close));
	  return;
	}

      }
      catch (Exception ex)
      {
	// show error message and close form
	Log.WriteLine(LogLevel.ERROR, "Unable to download the selected calendar.  Error: {0}", ex);
	SMessageBox.Show("eventSherpa was unable to download the selected calendar. ",
		       "Calendar Download",
		       MessageBoxButtons.OK, MessageBoxIcon.Warning); 

	this.BeginInvoke(new MethodInvoker(this.Close));
      }      
    }

    void OnComplete(object sender, FinishedSubscribingEventArgs e)
    {
      // A null calendar is the only failure signal here.
      if (e.Calendar == null)
      {
	SMessageBox.Show("eventSherpa was unable to download the selected calendar.", 
		       "Calendar Download",
		       MessageBoxButtons.OK, 
		       MessageBoxIcon.Warning);
      }
      else  // successfully subscribed
      {
	// send message so that calendarupdate will load style, etc
	try
	{
	  Messenger.BroadcastMessage(Messages.MSG_SUBSCRIBED, 0, 0);
	}
	catch
	{
	  Log.WriteLine(LogLevel.WARN, "Failed to send broadcast message");
	}
      }

      // close the form
      this.Close();
    }
  }
}
