// Stand-in for the IE browser ActiveX control (AxSHDocVw.AxWebBrowser) on plain WinForms: no browser
// engine. It fetches the address it is sent (from the message loop, as the real one does), shows
// what comes back as text, keeps the cookies the responses set and reports them through Document,
// and raises BeforeNavigate/NavigateComplete to the sinks advised on its connection point.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Control, ISupportInitialize, UCOMIConnectionPointContainer, UCOMIConnectionPoint
	{
		private TextBox page = new TextBox();
		private ArrayList sinks = new ArrayList();
		private ArrayList history = new ArrayList();
		private int current = -1;
		private CookieContainer cookies = new CookieContainer();
		private object document;
		private string pendingUrl;
		private int pendingIndex;

		public AxWebBrowser()
		{
			page.Multiline = true;
			page.ReadOnly = true;
			page.ScrollBars = ScrollBars.Both;
			Controls.Add(page);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			page.Size = ClientSize;
		}

		public AxHost.State OcxState { get { return null; } set { } }
		public string LocationURL { get { return current < 0 ? "" : (string)history[current]; } }
		public object Document { get { return document; } }

		public void BeginInit() { }
		public void EndInit() { }

		public object GetOcx()
		{
			return this;
		}

		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			Start(URL, -1);
		}

		public void Refresh2(ref object Level)
		{
			if (current >= 0)
				Start(LocationURL, current);
		}

		public void GoBack()
		{
			if (current <= 0)
				throw new InvalidOperationException("no previous page");
			Start((string)history[current - 1], current - 1);
		}

		public void GoForward()
		{
			if (current >= history.Count - 1)
				throw new InvalidOperationException("no next page");
			Start((string)history[current + 1], current + 1);
		}

		public void Stop()
		{
			pendingUrl = null;
		}

		public void ExecWB(SHDocVw.OLECMDID cmdID, SHDocVw.OLECMDEXECOPT cmdexecopt, ref object pvaIn, ref object pvaOut)
		{
			PrintDocument doc = new PrintDocument();
			doc.PrintPage += new PrintPageEventHandler(OnPrintPage);
			if (cmdID == SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW)
			{
				PrintPreviewDialog preview = new PrintPreviewDialog();
				preview.Document = doc;
				preview.ShowDialog(this);
				return;
			}
			PrintDialog dialog = new PrintDialog();
			dialog.Document = doc;
			if (dialog.ShowDialog(this) == DialogResult.OK)
				doc.Print();
		}

		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			e.Graphics.DrawString(page.Text, page.Font, Brushes.Black, e.MarginBounds);
		}

		// As in the real control, a navigation runs later from the message loop (once the window
		// exists); a newer one, or Stop, replaces one that has not started. index is the history
		// entry it goes to, -1 for a new one.
		private void Start(string url, int index)
		{
			pendingUrl = url;
			pendingIndex = index;
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(Run));
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (pendingUrl != null)
				BeginInvoke(new MethodInvoker(Run));
		}

		private void Run()
		{
			string url = pendingUrl;
			int index = pendingIndex;
			pendingUrl = null;
			if (url == null || !Load(url))
				return;
			if (index < 0)
			{
				history.RemoveRange(current + 1, history.Count - current - 1);
				history.Add(url);
				index = history.Count - 1;
			}
			current = index;
			Complete(url);
		}

		// Asks the sinks first; a cancelled navigation loads nothing.
		private bool Load(string url)
		{
			object postData = null;
			bool cancel = false;
			foreach (SHDocVw.DWebBrowserEvents sink in sinks.ToArray())
				sink.BeforeNavigate(url, 0, "", ref postData, "", ref cancel);
			if (cancel)
				return false;
			try
			{
				WebRequest request = WebRequest.Create(url);
				if (request is HttpWebRequest)
					((HttpWebRequest)request).CookieContainer = cookies;
				using (WebResponse response = request.GetResponse())
				using (StreamReader reader = new StreamReader(response.GetResponseStream()))
					page.Text = reader.ReadToEnd();
			}
			catch (Exception e)
			{
				page.Text = "The page cannot be displayed: " + url + "\r\n" + e.Message;
			}
			string cookie = "";
			try { cookie = cookies.GetCookieHeader(new Uri(url)); }
			catch (UriFormatException) { }
			document = new mshtml.HTMLDocumentClass(cookie);
			return true;
		}

		private void Complete(string url)
		{
			foreach (SHDocVw.DWebBrowserEvents sink in sinks.ToArray())
				sink.NavigateComplete(url);
		}

		public void FindConnectionPoint(ref Guid riid, out UCOMIConnectionPoint ppCP)
		{
			ppCP = this;
		}

		public void Advise(object pUnkSink, out int pdwCookie)
		{
			sinks.Add(pUnkSink);
			pdwCookie = sinks.Count;
		}

		public void Unadvise(int dwCookie)
		{
			sinks.RemoveAt(dwCookie - 1);
		}

		public void EnumConnectionPoints(out UCOMIEnumConnectionPoints ppEnum) { throw new NotImplementedException(); }
		public void GetConnectionInterface(out Guid pIID) { throw new NotImplementedException(); }
		public void GetConnectionPointContainer(out UCOMIConnectionPointContainer ppCPC) { throw new NotImplementedException(); }
		public void EnumConnections(out UCOMIEnumConnections ppEnum) { throw new NotImplementedException(); }
	}
}
