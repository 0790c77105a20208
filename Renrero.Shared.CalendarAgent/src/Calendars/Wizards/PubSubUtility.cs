/*
 * Runs calendar publishing, unpublishing, subscription updates, URL imports and subscriptions off
 * the UI thread: each public entry point wraps a private worker in a delegate and starts it with
 * BeginInvoke. Workers call the publish server through CalendarPublisher, or call CalendarEngine.
 * They marshal every calendar notification, merge and completion callback back through the
 * supplied Control with Invoke, so that control must have a handle and must outlive the work. An
 * HTTP 401 makes a worker invoke a WebAuthentication prompt on the UI thread, which either reports
 * failure on cancel or restarts the work with the entered credentials. Batch publishing sends the
 * subscription list once at the end, while a single publish with a callback sends it after each
 * success.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Renrero.Shared.CalendarBeans;
using Renrero.Shared.CalendarBeans.Appointments;
using Renrero.Shared.CalendarBeans.Calendars;
using Renrero.Shared.CalendarBeans.DAO;
using Renrero.Shared.CalendarBeans.Groups;
using Renrero.Shared.CalendarBeans.Publisher;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Utilities;
using Renrero.Shared.BaseLayer.Utilities;
using Network=Renrero.Shared.BaseLayer.Utilities.Network;

namespace Renrero.Shared.CalendarAgent.Calendars.Wizards
{
	/// <summary>
	/// Class that contains utility methods for publishing/subscribing calendars.
	/// </summary>
	public class PubSubUtility
	{
		/// <summary>
		/// Created lazily by Instance on first access; the private constructor makes that the only
		/// way to obtain one.
		/// </summary>
		private static PubSubUtility instance = null;

		// Delegate methods
		private delegate void BackgroundPublishDelegate(ICCalendar cal, bool secure, Control control, FinishedPublishingDelegate onFinished);
		private delegate void BackgroundPublishAllDelegate(ICollection cals, ProgressWindow progress);
		private delegate void BackgroundSubscribeDelegate(ICCalendar cal, FinishedSubscribingDelegate onFinished, Control control);
		private delegate void BackgroundSubscribeAllDelegate(ICollection cals, FinishedSubscribingDelegate onFinished, Control control);
		/// <summary>
		/// The merge outcome comes back through the ref bool; UpdateSubscribedCal reads it from its
		/// object array after Control.Invoke returns.
		/// </summary>
		private delegate void MergeSubscribedDelegate(ICCalendar updatedCal, ref bool rval);
		private delegate void VoidDelegate();
		private delegate void NotifyUpdateDelegate(UpdateEventArgs.Types type);
		/// <summary>
		/// Shared shape of OnImport, OnSubscribe, ImportWithAuth and SubscribedWithAuth, so the 401
		/// paths can invoke the prompt methods with the same argument list the worker received.
		/// </summary>
		private delegate void ImportDelegate(string url, ICGroup group, bool shareSubscribed, bool reserveColor, FinishedSubscribingDelegate onFinished, PublishingForm form, Control control);
		/// <summary>
		/// ImportDelegate plus the username and password typed into the prompt; used to start
		/// OnImportAuth and OnSubscribeAuth.
		/// </summary>
		private delegate void ImportAuthDelegate(string url, string username, string password, ICGroup group, bool shareSubscribed, bool reserveColor, FinishedSubscribingDelegate onFinished, PublishingForm form, Control control);
		private delegate void SendSubscriptionListDelegate(FinishedSendSubscriptionListDelegate onFinished, Control control);

		/// <summary>
		/// Singleton instance method.
		/// </summary>
		public static PubSubUtility Instance
		{
			get
			{
				if (instance == null)
					instance = new PubSubUtility();
				return instance;
			}
		}

		/// <summary>
		/// Called to publish a single calendar.
		/// </summary>
		/// <param name="calendar">Calendar to publish</param>
		/// <param name="onFinished">Fired when thread is done</param>
		/// <param name="secure">true to link to online version</param>
		/// <param name="control">control used for invoking</param>
		/// <param name="prompt">if true, user prompted for info</param>
		public void Publish(ICCalendar calendar, FinishedPublishingDelegate onFinished, bool secure, Control control, bool prompt)
		{
			// A null calendar is ignored, and onFinished never fires for it.
			if (calendar != null)
			{
				// When prompting, PublishedName is shown modally first; any result other than OK
				// abandons the publish without starting a thread or calling onFinished.
				if (prompt)
				{
					PublishedName pn = new PublishedName(calendar);
					if (pn.ShowDialog() != DialogResult.OK)
						return;
				}

				// Start up a work thread
				BackgroundPublishDelegate bgd =
					new BackgroundPublishDelegate(PublishCal);
				// PublishCal runs on a thread-pool thread; the caller learns the outcome only
				// through onFinished, which is invoked on control's thread.
				bgd.BeginInvoke(calendar, secure, control, onFinished, null, null);
			}
		}

		/// <summary>
		/// Called to unpublish a single calendar.
		/// </summary>
		/// <param name="calendar">The calendar</param>
		/// <param name="onFinished">Fired when finished</param>
		/// <param name="control">Control used for invoking</param>
		public void UnPublish(ICCalendar calendar, FinishedPublishingDelegate onFinished, Control control)
		{
			BackgroundPublishDelegate bgd =
				new BackgroundPublishDelegate(UnPublishCal);
			// UnPublishCal shares the publish delegate shape, so a secure value has to be supplied
			// here.
			bgd.BeginInvoke(calendar, false, control, onFinished, null, null);
		}

		/// <summary>
		/// Call to update a single subscribed calendar
		/// </summary>
		/// <param name="calendar">Calendar to update</param>
		/// <param name="onFinished">Fired when thread is done</param>
		/// <param name="control">control the update was called from</param>
		public void UpdateSubscribed(ICCalendar calendar, FinishedSubscribingDelegate onFinished, Control control)
		{
			if (calendar != null)
			{
				BackgroundSubscribeDelegate bgd =
					new BackgroundSubscribeDelegate(UpdateSubscribedCal);
				// As with Publish, a null calendar starts nothing and produces no callback.
				bgd.BeginInvoke(calendar, onFinished, control, null, null);
			}
		}

		/// <summary>
		/// If UpdateSubscribed throug an authentication error, show the authentication form and
		/// attempt to update with auth credentials.
		/// </summary>
		/// <param name="calendar">The subscribed calendar</param>
		/// <param name="onFinished">Callback on finish</param>
		/// <param name="control">Invoking control</param>
		private void UpdateSubscribedWithAuth(ICCalendar calendar, FinishedSubscribingDelegate onFinished, Control control)
		{
			// Runs on the UI thread, invoked from UpdateSubscribedCal after a 401; the dialog is
			// given the stored username and the calendar's name.
			WebAuthentication form = new WebAuthentication(
				calendar.AuthenticationUsername, calendar.Name);
			DialogResult result = form.ShowDialog();
			if (result == DialogResult.Cancel)
			{
				if (onFinished != null)
					onFinished(this, new FinishedSubscribingEventArgs(calendar,false));
			}
			else
			{
				// The entered credentials are stored on the calendar before a new background
				// update starts; a further 401 on that update leads back to this prompt.
				calendar.AuthenticationUsername = form.Username;
				calendar.AuthenticationPassword = form.Password;
				UpdateSubscribed(calendar,onFinished,control);
			}
		}

		/// <summary>
		/// Call to publish a collection of calendars
		/// </summary>
		/// <param name="calendars">Calendars to publish</param>
		public void Publish(ICollection calendars)
		{
			// Get the published calendars
			ArrayList clones = new ArrayList();
			// Only calendars with Published set are kept; the others are skipped without notice.
			// With none left, no window is shown and no thread starts.
			foreach (ICCalendar cal in calendars)
			{
				if (cal.Published)
					clones.Add(cal);
			}

			// Start up a thread
			if (clones.Count > 0)
			{
				// The progress window is created and shown on the calling thread, then handed to
				// the worker, which also uses it as the Invoke target for each calendar's
				// notifications.
				ProgressWindow progress = new ProgressWindow();
				progress.Show();
				BackgroundPublishAllDelegate bgd =
					new BackgroundPublishAllDelegate(PublishAllCals);
				bgd.BeginInvoke(clones, progress, null, null);
			}
		}

		/// <summary>
		/// Call to update a collection of subscribed calendars
		/// </summary>
		/// <param name="calendars">Calendars to update</param>
		/// <param name="onFinished">Delegate fired when done updating</param>
		/// <param name="control">Control that the update is called from</param>
		public void UpdateSubscribed(ICollection calendars, FinishedSubscribingDelegate onFinished,
			Control control)
		{
			// Get the subscribed calendars
			ArrayList clones = new ArrayList();
			// Only subscribed calendars are kept; if there are none, nothing starts and onFinished
			// is never called, so callers must not wait on it.
			foreach (ICCalendar cal in calendars)
			{
				if (cal.Subscribed)
					clones.Add(cal);
			}

			// Start up a thread
			if (clones.Count > 0)
			{
				BackgroundSubscribeAllDelegate bgd =
					new BackgroundSubscribeAllDelegate(SubscribeAllCals);
				bgd.BeginInvoke(clones, onFinished, control, null, null);
			}
		}

		/// <summary>
		/// Call to import at URL
		/// </summary>
		/// <param name="url">URL to subscribe</param>
		/// <param name="group">Group to import to</param>
		/// <param name="onFinished">Delegate fired when finished</param>
		/// <param name="control">Control that the update is called from</param>
		public void Import(string url, ICGroup group, FinishedSubscribingDelegate onFinished,
			Control control)
		{
			// The form stays open across any authentication prompt; whichever worker or prompt
			// ends the import closes it with Finish.
			PublishingForm form = new PublishingForm("Calendar Import", "Importing calendar", false, true);
			form.Show();
			ImportDelegate bsd =
				new ImportDelegate(OnImport);
			// The URL is passed through Network.Urlize before the thread starts. shareSubscribed
			// and reserveColor are fixed to false; OnImport does not give them to ImportCalendar
			// and only forwards them to the auth path.
			bsd.BeginInvoke(Network.Urlize(url), group, false, false, onFinished, form, control, null, null);
		}

		/// <summary>
		/// Runs on the UI thread via Control.Invoke from OnImport or OnImportAuth after a 401.
		/// Cancel closes the progress form and reports a failed result with no calendar. Otherwise
		/// a fresh background OnImportAuth starts with the typed credentials while the form stays
		/// open.
		/// </summary>
		private void ImportWithAuth(string url, ICGroup group, bool shareSubscribed, bool reserveColor,
			FinishedSubscribingDelegate onFinished, PublishingForm form, Control control)
		{
			WebAuthentication auth = new WebAuthentication("", url);
			DialogResult result = auth.ShowDialog();
			if (result == DialogResult.Cancel)
			{
				form.Finish();
				if (onFinished != null)
					onFinished(this, new FinishedSubscribingEventArgs(null, false));
			}
			else
			{
				ImportAuthDelegate bsd = new ImportAuthDelegate(OnImportAuth);
				bsd.BeginInvoke(url, auth.Username, auth.Password, group, shareSubscribed, reserveColor,
					onFinished, form, control, null, null);
			}
		}

		/// <summary>
		/// Call to subscribe
		/// </summary>
		/// <param name="url">URL to subscribe</param>
		/// <param name="group">Group to subscribe to</param>
		/// <param name="onFinished">Delegate fired when finished</param>
		/// <param name="control">Control that the update is called from</param>
		public void Subscribe(string url, ICGroup group, bool shareSubscribed, bool reserveColor,
			FinishedSubscribingDelegate onFinished, Control control)
		{
			// Same flow as Import, but the worker calls SubscribeCalendar and passes
			// shareSubscribed and reserveColor on to it.
			PublishingForm form = new PublishingForm("Calendar Subscribe", "Subscribing to calendar", false, false);
			form.Show();
			ImportDelegate bsd =
				new ImportDelegate(OnSubscribe);
			bsd.BeginInvoke(Network.Urlize(url), group, shareSubscribed, reserveColor, onFinished, form, control, null, null);
		}

		/// <summary>
		/// UI-thread counterpart of ImportWithAuth for subscriptions: cancel ends the form with a
		/// failed result, and OK starts OnSubscribeAuth on a new background thread.
		/// </summary>
		private void SubscribedWithAuth(string url, ICGroup group, bool shareSubscribed,
			bool reserveColor, FinishedSubscribingDelegate onFinished, PublishingForm form, Control control)
		{
			WebAuthentication auth = new WebAuthentication("",url);
			DialogResult result = auth.ShowDialog();
			if (result == DialogResult.Cancel)
			{
				form.Finish();
				if (onFinished != null)
					onFinished(this, new FinishedSubscribingEventArgs(null, false));
			}
			else
			{
				ImportAuthDelegate bsd = new ImportAuthDelegate(OnSubscribeAuth);
				bsd.BeginInvoke(url, auth.Username, auth.Password, group, shareSubscribed, reserveColor,
					onFinished, form, control, null, null);
			}
		}

		/// <summary>
		/// Sends the shared calendar subscription list to the server
		/// </summary>
		/// <param name="onFinished">Gets fired when finished</param>
		/// <param name="control">The control that invoked this method</param>
		public void SendSubscriptionList(FinishedSendSubscriptionListDelegate onFinished, Control control)
		{
			// Runs OnSendSubscriptionList on a background thread with the current user's
			// credentials, without the login check that PublishCal makes.
			SendSubscriptionListDelegate bgd =
				new SendSubscriptionListDelegate(OnSendSubscriptionList);
			bgd.BeginInvoke(onFinished, control, null, null);
		}

		// Thread methods
		private void OnImport(string url, ICGroup group, bool shareSubscribed, bool reserveColor, FinishedSubscribingDelegate onFinished,
			PublishingForm form, Control control)
		{
			// Success carries the imported calendar and its group. Every other outcome becomes a
			// failure result with a null calendar, whether it is a non-401 WebException or any
			// other exception.
			FinishedSubscribingEventArgs args;
			try
			{
				ICCalendar cal = CalendarEngine.Instance.ImportCalendar(url, group);
				args = new FinishedSubscribingEventArgs(cal, group);
			}
			catch (System.Net.WebException we)
			{
				// See if we got a unauthorized exception
				if (we.Response is System.Net.HttpWebResponse &&
					((System.Net.HttpWebResponse)we.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
					// Control.Invoke blocks this worker until the prompt method returns. The
					// prompt then owns the rest of the flow, closing the form and calling
					// onFinished, so returning here keeps both from happening twice.
					control.Invoke(new ImportDelegate(Instance.ImportWithAuth), 
						new object[]{url, group, shareSubscribed, reserveColor, onFinished, form, control});
					return;
				}
				else
				{
					args = new FinishedSubscribingEventArgs(null, false);
				}
			}
			catch
			{
				args = new FinishedSubscribingEventArgs(null, false);
			}
			// The form is closed from this worker thread before the callback is marshalled to
			// control's thread.
			form.Finish();
			if (onFinished != null)
				control.Invoke(
					onFinished, new object[] {this, args});
		}

		/// <summary>
		/// Mirror of OnImport for subscriptions; a 401 hands over to SubscribedWithAuth instead of
		/// ImportWithAuth.
		/// </summary>
		private void OnSubscribe(string url, ICGroup group, bool shareSubscribed, bool reserveColor,
			FinishedSubscribingDelegate onFinished, PublishingForm form, Control control)
		{
			FinishedSubscribingEventArgs args;
			try
			{
				ICCalendar cal = CalendarEngine.Instance.SubscribeCalendar(url, group, shareSubscribed, reserveColor);
				args = new FinishedSubscribingEventArgs(cal, group);
			}
			catch (System.Net.WebException we)
			{
				// See if we got a unauthorized exception
				if (we.Response is System.Net.HttpWebResponse &&
					((System.Net.HttpWebResponse)we.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
					control.Invoke(new ImportDelegate(Instance.SubscribedWithAuth), 
						new object[]{url, group, shareSubscribed, reserveColor, onFinished, form, control});
					return;
				}
				else
				{
					args = new FinishedSubscribingEventArgs(null, false);
				}
			}
			catch{
				args = new FinishedSubscribingEventArgs(null, false);
			}
			form.Finish();
			if (onFinished != null)
				control.Invoke(
					onFinished, new object[] {this, args});
		}

		/// <summary>
		/// Retry with the credentials from SubscribedWithAuth. A second 401 sends the user back to
		/// the same prompt with the original arguments, so the cycle repeats until success, a
		/// different error, or cancel.
		/// </summary>
		private void OnSubscribeAuth(string url, string username, string password,
			ICGroup group, bool shareSubscribed, bool reserveColor, FinishedSubscribingDelegate onFinished,
			PublishingForm form, Control control)
		{
			FinishedSubscribingEventArgs args;
			try
			{
				ICCalendar cal = CalendarEngine.Instance.SubscribeCalendar(url, username, password, group, shareSubscribed, reserveColor);
				args = new FinishedSubscribingEventArgs(cal, group);
			}
			catch (System.Net.WebException we)
			{
				// See if we got a unauthorized exception
				if (we.Response is System.Net.HttpWebResponse &&
					((System.Net.HttpWebResponse)we.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
					control.Invoke(new ImportDelegate(Instance.SubscribedWithAuth), 
						new object[]{url, group, shareSubscribed, reserveColor, onFinished, form, control});
					return;
				}
				else
				{
					args = new FinishedSubscribingEventArgs(null, false);
				}
			}
			catch{
				args = new FinishedSubscribingEventArgs(null, false);
			}
			form.Finish();
			if (onFinished != null)
				control.Invoke(
					onFinished, new object[] {this, args});
		}

		/// <summary>
		/// Credentialed retry for imports; a repeated 401 returns to ImportWithAuth, just as
		/// OnSubscribeAuth returns to its prompt.
		/// </summary>
		private void OnImportAuth(string url, string username, string password,
			ICGroup group, bool shareSubscribed, bool reserveColor, FinishedSubscribingDelegate onFinished,
			PublishingForm form, Control control)
		{
			FinishedSubscribingEventArgs args;
			try
			{
				ICCalendar cal = CalendarEngine.Instance.ImportCalendar(url, username, password, group);
				args = new FinishedSubscribingEventArgs(cal, group);
			}
			catch (System.Net.WebException we)
			{
				// See if we got a unauthorized exception
				if (we.Response is System.Net.HttpWebResponse &&
					((System.Net.HttpWebResponse)we.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
					control.Invoke(new ImportDelegate(Instance.ImportWithAuth), 
						new object[]{url, group, shareSubscribed, reserveColor, onFinished, form, control});
					return;
				}
				else
				{
					args = new FinishedSubscribingEventArgs(null, false);
				}
			}
			catch{
				args = new FinishedSubscribingEventArgs(null, false);
			}
			form.Finish();
			if (onFinished != null)
				control.Invoke(
					onFinished, new object[] {this, args});
		}

		// Publish all cals
		private void PublishAllCals(ICollection cals, ProgressWindow progress)
		{
			
			// The range has one step per calendar plus one for the subscription list. For three
			// calendars it is 0 to 4: three increments in the loop and one after the list is sent.
			progress.Begin(0, cals.Count +1);

			// Publish the cals
			foreach (ICCalendar cal in cals)
			{
				// Cancel is checked only between calendars, so a calendar already uploading
				// finishes; after a cancel the subscription list is still sent.
				if (progress.Cancel)
					break;
				progress.SetText("Publishing Calendar: " + cal.Name);
				// Each calendar's own Secure setting is reused and the progress window serves as
				// the Invoke target. onFinished is null, so PublishCal neither raises a callback
				// nor sends the list per calendar.
				PublishCal(cal, cal.Secure, progress, null);
				progress.Increment(1);
			}

			// Send the subscription list
			progress.SetText("Sending Subscription List");
			// The list is sent once for the whole batch, after the loop, with the current user's
			// credentials.
			CalendarPublisher cp = new CalendarPublisher(Constants.PublishServer,
				User.Instance.Username, User.Instance.Password);
			cp.SendSubscriptionList();
			progress.Increment(1);
			progress.End();

			progress.Close();
		}

		// Update subscribed all cals
		private void SubscribeAllCals(ICollection cals, FinishedSubscribingDelegate onFinished,
			Control control)
		{
			// Update the cals
			foreach (ICCalendar cal in cals)
			{
				// Updates run one after another on this thread with no per-calendar callback. A
				// calendar that hits a 401 has its prompt shown and its retry started on another
				// thread, which this loop does not wait for.
				UpdateSubscribedCal(cal, null, control);
			}

			// One aggregate event carrying the whole collection is raised once the loop ends,
			// whatever each calendar's outcome; per-calendar state shows only through each
			// calendar's NotifyUpdate.
			if (onFinished != null)
				control.Invoke(onFinished, new object[] {this, new FinishedSubscribingEventArgs(cals)});
		}

		// Publishes one calendar
		private void PublishCal(ICCalendar cal, bool secure, Control control,
			FinishedPublishingDelegate onFinished)
		{
			// The one-element array is reused for the Uploading notification and the later
			// Finished one; both reach cal.NotifyUpdate on control's thread.
			object[] args = new object[1];
			args[0] = UpdateEventArgs.Types.Uploading;
			control.Invoke(
				new NotifyUpdateDelegate(cal.NotifyUpdate), args);

			FinishedPublishingEventArgs parg;
			// A null or empty username counts as not logged in: no server call is made, the result
			// is flagged NotLoggedIn, and Finished is still announced.
			if (User.Instance.Username == null ||
				User.Instance.Username.Length == 0)
			{
				parg = new FinishedPublishingEventArgs(cal,
					"User must be logged in to publish calendars.", false,false);
				parg.NotLoggedIn = true;
			}
			else
			{
				CalendarPublisher cp = new CalendarPublisher(Constants.PublishServer,
					User.Instance.Username, User.Instance.Password);
				string ical = cal.ToICal();
				string rdf = cal.ToRDF();
				// Published is captured before the server call so the result can report whether
				// this was a republish.
				bool published = cal.Published;
				try
				{
					PublishingResponse response = cp.Publish(ical,rdf,cal.PublishedName,secure);

					// Only code 0 counts as success; any other code is logged and reported with
					// the server's message.
					if (response.code == 0)
					{
						// Need to send the related attachments
						foreach (ICAppointment app in cal.Appointments)
						{
							foreach (Attachment att in app.Attachments)
							{
								// Only attachments with a modified file or the Web flag are
								// uploaded; a failed attachment upload is logged and does not fail
								// the calendar publish.
								if (att.IsModifiedFile || att.Web)
								{
									PublishingResponse presponse = cp.SendAttachment(att.FilepathHash, att.File.LocalPath, cal.Name);
									if (presponse.code != 0)
										Log.WriteLine(LogLevel.ERROR, "Error publishing attachment: " + presponse.message
											+ ". Calendar: " + cal.Name);

									// Set the web dirty bit appropriately transfer the db one
									if (att.Web)
										att.Web = false;
									else
										att.Database = true;
								}

								// Overwrite the web bit
								att.Web = false;
							}

							// By the end of this loop every attachment and appointment has Web
							// cleared. Uploaded attachments that were not Web-flagged, and every
							// appointment, get Database set, and a recurring appointment's rule
							// also has Web cleared.
							if (app.Recurs)
								app.RecurrenceRule.Web = false;

							// Overwrite the web bit
							app.Web = false;

							// Transfer the web bit to the database
							app.Database = true;

						}

						// Set the secure flag
						cal.Secure = secure;

						// JustPublished runs on control's thread, only after the flags above have
						// been updated.
						control.Invoke(new VoidDelegate(cal.JustPublished));
						Log.WriteLine(LogLevel.DEBUG,"After Publish cal.web dirty bit is: " + cal.Web);
						// With onFinished set, as on the single-publish path, the subscription
						// list is resent after each success; the batch path passes null and sends
						// the list once itself.
						parg = new FinishedPublishingEventArgs(cal);

						// Need to republish the subscription list
						if (onFinished != null)
							cp.SendSubscriptionList();
					}
					else
					{
						Log.WriteLine(LogLevel.ERROR, "Error publishing calendar: " + response.message
							+ " for Calendar: " + cal.Name);
						parg = new FinishedPublishingEventArgs(cal,
							"Error publishing calendar: " + response.message, published,false);
					}

					// Set the old publish value
					parg.Republish = published;
				}
				catch (Exception e)
				{
					// Any exception from publishing or from attachment upload becomes a failure
					// carrying its message; Republish is not assigned on this path.
					parg = new FinishedPublishingEventArgs(cal, e.Message, published,false);
				}
			}
			// Finished is announced whether the publish succeeded, failed or was refused for
			// login, and always before onFinished runs.
			args[0] = UpdateEventArgs.Types.Finished;
			control.Invoke(
				new NotifyUpdateDelegate(cal.NotifyUpdate), args);

			if (onFinished != null)
				control.Invoke(
					onFinished, new object[] {this, parg});
		}

		// Unpublishes one calendar
		private void UnPublishCal(ICCalendar calendar, bool secure, Control control,
			FinishedPublishingDelegate onFinished)
		{
			object[] args = new object[1];
			args[0] = UpdateEventArgs.Types.Uploading;
			control.Invoke(
				new NotifyUpdateDelegate(calendar.NotifyUpdate), args);

			FinishedPublishingEventArgs parg;
			// Same login test as PublishCal; every unpublish result built here passes true as its
			// last constructor argument.
			if (User.Instance.Username == null ||
				User.Instance.Username.Length == 0)
			{
				parg = new FinishedPublishingEventArgs(calendar,
					"You must be logged in to un-publish calendars.", false, true);
				parg.NotLoggedIn = true;
			}
			else
			{
				try
				{
					CalendarPublisher cp = new CalendarPublisher(Constants.PublishServer,
						User.Instance.Username, User.Instance.Password);
					PublishingResponse response = cp.RemoveCalendar(calendar.PublishedName);
					// Only a negative code counts as failure here, so 0 and positive codes are
					// treated as removed, unlike PublishCal, which requires exactly 0.
					if (response.code < 0)
					{
						// Error
						Log.WriteLine(LogLevel.ERROR, "Failed to remove calendar from server. Error: " + response.message);
						parg = new FinishedPublishingEventArgs(calendar,
							"Error unpublishing calendar, " + response.message, false,true);
					}
					else
					{
						// JustUnpublished runs on control's thread, only after the server reports
						// success.
						control.Invoke(new VoidDelegate(calendar.JustUnpublished));
						parg = new FinishedPublishingEventArgs(calendar);
					}
				}
				catch (Exception e)
				{
					Log.WriteLine(LogLevel.ERROR, "Failed to remove calendar from server. Error: " + e.Message);
					parg = new FinishedPublishingEventArgs(calendar,
						"Error unpublishing calendar, " + e.Message, false, true);
				}
			}
			args[0] = UpdateEventArgs.Types.Finished;
			control.Invoke(
				new NotifyUpdateDelegate(calendar.NotifyUpdate), args);

			if (onFinished != null)
				control.Invoke(
					onFinished, new object[] {this, parg});
		}

		// Updates one subscribed calendars
		private void UpdateSubscribedCal(ICCalendar cal, FinishedSubscribingDelegate onFinished, Control control)
		{
			FinishedSubscribingEventArgs args;
			object[] temp = new object[1];
			// Downloading is announced first, and Finished is sent on every exit, including the
			// 401 handoff.
			temp[0] = UpdateEventArgs.Types.Downloading;
			control.Invoke(
				new NotifyUpdateDelegate(cal.NotifyUpdate), temp);
			try
			{
				object[] mergeArgs = new object[2];
				// The fetch runs on this background thread; only the merge is marshalled to
				// control's thread. A null fetch skips the merge and leaves the flag false, so the
				// result is a failure.
				mergeArgs[0] = cal.FetchSubscribed();
				mergeArgs[1] = false;
				if (mergeArgs[0] != null)
					control.Invoke(
						new MergeSubscribedDelegate(cal.MergeSubscribed), mergeArgs);
				// MergeSubscribed's ref result is read back from mergeArgs[1] and picks between
				// the failure and success result.
				if (!(bool)mergeArgs[1])
				{
					args = new FinishedSubscribingEventArgs(cal, false);
				}
				else
				{
					args = new FinishedSubscribingEventArgs(cal);
				}
			}
			catch (System.Net.WebException we)
			{
				// See if we got a unauthorized exception
				if (we.Response is System.Net.HttpWebResponse &&
					((System.Net.HttpWebResponse)we.Response).StatusCode == System.Net.HttpStatusCode.Unauthorized)
				{
					// The prompt is shown synchronously on control's thread.
					// UpdateSubscribedWithAuth then either reports failure or starts a new
					// background update, so this thread skips its own onFinished to avoid a second
					// callback.
					control.Invoke(new BackgroundSubscribeDelegate(Instance.UpdateSubscribedWithAuth), 
						new object[]{cal, onFinished, control});
					temp[0] = UpdateEventArgs.Types.Finished;
					control.Invoke(
						new NotifyUpdateDelegate(cal.NotifyUpdate), temp);
					return;
				}
				else
				{
					args = new FinishedSubscribingEventArgs(cal, false);
				}
			}
			catch (Exception)
			{
				args = new FinishedSubscribingEventArgs(cal, false);
			}
			temp[0] = UpdateEventArgs.Types.Finished;
			control.Invoke(
				new NotifyUpdateDelegate(cal.NotifyUpdate), temp);
			if (onFinished != null)
				control.Invoke(
					onFinished, new object[] {this, args});
		}

		/// <summary>
		/// Success means a response code of 0, and the server message is passed along either way;
		/// no login check is made before the stored credentials are used.
		/// </summary>
		private void OnSendSubscriptionList(FinishedSendSubscriptionListDelegate onFinished, Control control)
		{
			CalendarPublisher cp = new CalendarPublisher(Constants.PublishServer,
				User.Instance.Username, User.Instance.Password);
			PublishingResponse presponse = cp.SendSubscriptionList();
			FinishedSendingSubscribedListEventArgs args = new FinishedSendingSubscribedListEventArgs(
				presponse.code == 0, presponse.message);
			if (onFinished != null)
				control.Invoke(onFinished, new object[]{this, args});
		}

		// Disable instantiation
		private PubSubUtility() {}

		// Delegates
		/// <summary>
		/// The callback delegate swhen publishing finishes
		/// </summary>
		public delegate void FinishedPublishingDelegate(object sender,
			FinishedPublishingEventArgs e);

		/// <summary>
		/// The callback delegate when subscribing finishes
		/// </summary>
		public delegate void FinishedSubscribingDelegate(object sender,
			FinishedSubscribingEventArgs e);

		/// <summary>
		/// THe callback delegate when the shared calendar subscription list has finished sending
		/// </summary>
		public delegate void FinishedSendSubscriptionListDelegate(object sender, FinishedSendingSubscribedListEventArgs args);
	}
}
