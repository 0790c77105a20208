/*
 * Hosts the browser ActiveX control under a panel of bitmap buttons and a URL box, and registers
 * itself as the control's event sink through a COM connection point, which is opened in the
 * constructor and released in Dispose. Navigation goes through Navigate, and BeforeNavigate sends
 * every page to the offline page while Network.Available reports no network. After each page
 * loads, NavigateComplete reads the document cookies, copies any new login values into
 * User.Instance and raises UserInfoChanged. Button handlers call the browser directly and swallow
 * its exceptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Web;
using Renrero.Shared.Diagnostics;
using Renrero.Shared.Utilities;
using Microsoft.Win32;

using mshtml;

namespace Renrero.Shared
{
	/// <summary>
	/// Base Browser Control where most of the functionality of the other
	/// browser controls is implemented. The default buttons are embedded in this
	/// usercontrol, so that all you have to do is drag it onto a form, and you have a working
	/// browser.
	/// </summary>
	public class BrowserComponent : UserControl, SHDocVw.DWebBrowserEvents
	{
		#region Declarations
		private System.Uri homepage;
		/// <summary>
		/// The connection point and its advise cookie are kept so Dispose can unregister the sink;
		/// a cookie of -1 means nothing is registered.
		/// </summary>
		private UCOMIConnectionPoint icp;
		private int cookie = -1;

		private System.Windows.Forms.Panel buttonPanel;
		private AxSHDocVw.AxWebBrowser axWebBrowser;
		private BitmapButton backBtn;
		private BitmapButton nextBtn;
		private BitmapButton stopBtn;
		private BitmapButton refreshBtn;
		private BitmapButton goBtn;
		private TextBox urlBox;
		/// <summary>
		/// When false, the next BeforeNavigate and NavigateComplete leave the URL box unchanged.
		/// NavigateComplete sets it back to true, so it only lasts for one navigation.
		/// </summary>
		private bool showUrl = true;
		private System.Windows.Forms.ToolTip toolTip;

		private System.ComponentModel.IContainer components;
		#endregion

		#region events
		/// <summary>
		/// These back MouseEnterButton and MouseLeaveButton and are raised with the hovered button
		/// as sender, not this control.
		/// </summary>
		event System.EventHandler mouseEnter;
		event System.EventHandler mouseLeave;
		private event Renrero.Shared.Utilities.User.OnUserInfoChanged userInfoChanged;

		public event System.EventHandler MouseEnterButton
		{
			add	 
			{
				mouseEnter += value;
			}
			remove 
			{
				mouseEnter -= value;
			}
		}

		public event System.EventHandler MouseLeaveButton
		{
			add	 
			{
				mouseLeave += value;
			}
			remove 
			{
				mouseLeave -= value;
			}
		}

		public event Renrero.Shared.Utilities.User.OnUserInfoChanged UserInfoChanged
		{
			add
			{
				userInfoChanged += value;
			}
			remove
			{
				userInfoChanged -= value;
			}
		}

		#endregion

		#region constructors

		/// <summary>
		/// Create the browser component with the Homepage as specified by the Constants
		/// class
		/// </summary>		
		public BrowserComponent() : this(Constants.Homepage)
		{}


		/// <summary>
		/// Create the browser component with a specified Homepage
		/// </summary>
		/// <param name="homepage"></param>
		public BrowserComponent(string homepage)
		{
			// Must come first, because axWebBrowser only exists after InitializeComponent and
			// GetOcx needs it.
			InitializeComponent();

			//get a handle to the underlying ocx and setup a connection point so that we can
			// be messaged about login events
			UCOMIConnectionPointContainer ctr = (UCOMIConnectionPointContainer)this.axWebBrowser.GetOcx();

			// Looks up the connection point for the DWebBrowserEvents interface and advises this
			// object on it, so the browser calls the public event methods below; the returned
			// cookie is needed for Unadvise.
			Guid refGuid = typeof(SHDocVw.DWebBrowserEvents).GUID;
			ctr.FindConnectionPoint(ref refGuid, out icp);
			icp.Advise(this, out cookie);

			// Unlike the Homepage setter, an unparsable string here throws out of the constructor.
			this.homepage = new Uri(homepage);
			this.Navigate(homepage);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				//shut down the connection point
				if(-1 != cookie)
				{
					// Unregisters before base.Dispose tears down the control, and cookie is reset
					// so a second Dispose call skips this.
					icp.Unadvise(cookie);
				}
				cookie = -1;

				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region COM initializer
		/// <summary>
		/// Method initializes the underlying ocx.  Don't edit this one.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BrowserComponent));
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.urlBox = new TextBox();
			this.refreshBtn = new BitmapButton();
			this.goBtn = new BitmapButton();
			this.stopBtn = new BitmapButton();
			this.nextBtn = new BitmapButton();
			this.backBtn = new BitmapButton();
			this.axWebBrowser = new AxSHDocVw.AxWebBrowser();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonPanel.Controls.Add(this.urlBox);
			this.buttonPanel.Controls.Add(this.refreshBtn);
			this.buttonPanel.Controls.Add(this.goBtn);
			this.buttonPanel.Controls.Add(this.stopBtn);
			this.buttonPanel.Controls.Add(this.nextBtn);
			this.buttonPanel.Controls.Add(this.backBtn);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonPanel.Location = new System.Drawing.Point(0, 0);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(480, 40);
			this.buttonPanel.TabIndex = 0;
			// 
			// urlBox
			// 
			this.urlBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.urlBox.BackColor = System.Drawing.Color.White;
			this.urlBox.Location = new System.Drawing.Point(168, 10);
			this.urlBox.Name = "urlBox";
			this.urlBox.Size = new System.Drawing.Size(264, 20);
			this.urlBox.TabIndex = 5;
			this.urlBox.Text = "";
			this.urlBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OnKeyPress);
			this.urlBox.DoubleClick += new System.EventHandler(this.OnDoubleClickUrl);
			// 
			// refreshBtn
			// 
			this.refreshBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("refreshBtn.Down")));
			this.refreshBtn.Location = new System.Drawing.Point(121, 2);
			this.refreshBtn.Name = "refreshBtn";
			this.refreshBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("refreshBtn.Off")));
			this.refreshBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("refreshBtn.Over")));
			this.refreshBtn.Size = new System.Drawing.Size(38, 37);
			this.refreshBtn.TabIndex = 3;
			this.refreshBtn.TabStop = false;
			this.refreshBtn.Text = "Refresh Page";
			this.refreshBtn.Click += new System.EventHandler(this.OnRefresh);
			this.refreshBtn.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.refreshBtn.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// goBtn
			// 
			this.goBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.goBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("goBtn.Down")));
			this.goBtn.Location = new System.Drawing.Point(440, 2);
			this.goBtn.Name = "goBtn";
			this.goBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("goBtn.Off")));
			this.goBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("goBtn.Over")));
			this.goBtn.Size = new System.Drawing.Size(38, 37);
			this.goBtn.TabIndex = 4;
			this.goBtn.TabStop = false;
			this.goBtn.Text = "Go To Location";
			this.goBtn.Click += new System.EventHandler(this.OnGo);
			this.goBtn.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.goBtn.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// stopBtn
			// 
			this.stopBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("stopBtn.Down")));
			this.stopBtn.Location = new System.Drawing.Point(81, 2);
			this.stopBtn.Name = "stopBtn";
			this.stopBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("stopBtn.Off")));
			this.stopBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("stopBtn.Over")));
			this.stopBtn.Size = new System.Drawing.Size(38, 37);
			this.stopBtn.TabIndex = 2;
			this.stopBtn.TabStop = false;
			this.stopBtn.Text = "Cancel Loading";
			this.stopBtn.Click += new System.EventHandler(this.OnStop);
			this.stopBtn.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.stopBtn.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// nextBtn
			// 
			this.nextBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("nextBtn.Down")));
			this.nextBtn.Location = new System.Drawing.Point(41, 2);
			this.nextBtn.Name = "nextBtn";
			this.nextBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("nextBtn.Off")));
			this.nextBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("nextBtn.Over")));
			this.nextBtn.Size = new System.Drawing.Size(38, 37);
			this.nextBtn.TabIndex = 1;
			this.nextBtn.TabStop = false;
			this.nextBtn.Text = "Go To Next Page";
			this.nextBtn.Click += new System.EventHandler(this.OnNext);
			this.nextBtn.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.nextBtn.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// backBtn
			// 
			this.backBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("backBtn.Down")));
			this.backBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.backBtn.Location = new System.Drawing.Point(1, 2);
			this.backBtn.Name = "backBtn";
			this.backBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("backBtn.Off")));
			this.backBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("backBtn.Over")));
			this.backBtn.Size = new System.Drawing.Size(38, 37);
			this.backBtn.TabIndex = 0;
			this.backBtn.TabStop = false;
			this.backBtn.Text = "Go To Previous Page";
			this.backBtn.Click += new System.EventHandler(this.OnBack);
			this.backBtn.MouseEnter += new System.EventHandler(this.OnMouseEnterButton);
			this.backBtn.MouseLeave += new System.EventHandler(this.OnMouseLeaveButton);
			// 
			// axWebBrowser
			// 
			this.axWebBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.axWebBrowser.Enabled = true;
			this.axWebBrowser.Location = new System.Drawing.Point(0, 40);
			this.axWebBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser.OcxState")));
			this.axWebBrowser.Size = new System.Drawing.Size(480, 376);
			this.axWebBrowser.TabIndex = 0;
			// 
			// BrowserComponent
			// 
			this.Controls.Add(this.axWebBrowser);
			this.Controls.Add(this.buttonPanel);
			this.Name = "BrowserComponent";
			this.Size = new System.Drawing.Size(480, 416);
			this.buttonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties

		/// <summary>
		/// The setter ignores null, empty and strings that Uri cannot parse, so homepage keeps its
		/// previous value in those cases.
		/// </summary>
		public string Homepage
		{
			get
			{
				return homepage.ToString();
			}
			set 
			{
				if(null == value || "" == value)
				{
					return;
				}
				
				//if it is not valid then do not set it
				try
				{
					homepage = new Uri(value);
				}
				catch{/*supress */}
			}
		}
		#endregion

		#region Print and print preview functions
		public void Print()
		{
			Print(SHDocVw.OLECMDID.OLECMDID_PRINT);
		}

		public void PrintPreview()
		{
			Print(SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW);
		}

		/// <summary>
		/// Runs the print command through ExecWB with null arguments and the default prompt option;
		/// any failure is swallowed.
		/// </summary>
		private void Print(SHDocVw.OLECMDID cmd)
		{
			object o = null;

			try
			{
				axWebBrowser.ExecWB(cmd, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref o, ref o);
			}
			catch
			{
			}
		}
		#endregion

		#region Navigation methods
		/// <summary>
		/// Splits the cookie string on ';' and matches each trimmed entry by prefix. uname and
		/// psswd are cleared first, but service keeps the caller's value when no service entry
		/// exists. For "TimeCueUser=bob; service=mail", uname becomes "bob", psswd stays "" and
		/// service becomes "mail".
		/// </summary>
		private void ParseLoginCookies(string cookies, ref string uname,ref string psswd, ref string service)
		{
			uname = "";
			psswd = "";
		
			//if we have a cookie
			if(null != cookies && cookies.Length > 0)
			{
				//split them
				string[] keys = cookies.Split(';');

				//for each one, grab the information
				foreach(string s in keys)
				{
					//for the timecue username
					if(s.Trim().StartsWith("TimeCueUser"))
					{
						uname = GetValue(s, "TimeCueUser");
					}
					//for the timecue password
					else if(s.Trim().StartsWith("TimeCuePassword"))
					{
						psswd  = GetValue(s, "TimeCuePassword");
					}
					//for the rest
					else if(s.Trim().StartsWith("service"))
					{
						service = GetValue(s, "service");
					}
				}
				
			}
		}

		/// <summary>
		/// ParseCookie overwrites the key argument through its out parameter, so this returns the
		/// entry's value whatever name it has.
		/// </summary>
		private string GetValue(string cookie, string key)
		{
			string socket;
			ParseCookie(cookie, out key, out socket);

			return socket; 
		}

		/// <summary>
		/// An entry must split into exactly two parts on '='. " service = mail " gives key
		/// "service" and value "mail", while "a=b=" splits into three parts, so a warning is logged
		/// and both outputs stay empty.
		/// </summary>
		private void ParseCookie(string cookies, out string key, out string cvalue)
		{
			key = "";
			cvalue = "";

		
			//if we have a cookie
			if(null != cookies && cookies.Length > 0)
			{
				//split them
				string[] entry = cookies.Split('=');

				//we should have only one item, but skip anything that doesn't look right
				//if we found something, return it
				if(entry.Length == 2)
				{
					key   = entry[0].Trim();
					cvalue = entry[1].Trim();
				}
				else
				{
					Log.WriteLine(LogLevel.Warning, " Invalid key value pair in cookie " );
				}
				
			}
			else
			{
				Log.WriteLine(LogLevel.Warning, " Empty cookie " );
			}
		}
		/// <summary>
		/// A string that Uri cannot parse is logged as a warning, and no navigation happens.
		/// </summary>
		public void Navigate(string page)
		{
			//try to create the page, if not you are busted
			try
			{
				Navigate(new System.Uri(page));
			}
			catch(System.Exception ee)
			{
				Log.WriteLine(LogLevel.Warning, "Error loading page {0}: Error {1}", page, ee.Message);
			}
		}

		public void Navigate(System.Uri page)
		{
			// Skipped in design mode so the designer does not load pages; a null page is ignored.
			if(!DesignMode && null != page)
			{
				object o = null;
				axWebBrowser.Navigate(page.ToString(), ref o, ref o, ref o, ref o);
			}
		}

		public void GoHome()
		{
			Navigate(homepage);
		}

		public void Reload()
		{
			try
			{
				// Without a network, this shows the offline page. If the offline page is already
				// showing, it navigates to the URL box text instead, since refreshing would only
				// reload the offline page. Otherwise it refreshes at level 3.
				if(!Network.Available())
				{
					NavigateToOfflinePage();
					return;
				}
			
				//manage the offline condition
				if(-1 != axWebBrowser.LocationURL.IndexOf("offline.html"))
				{
					NavigateToUrlBox();
					return;
				}

				object level = 3;
				axWebBrowser.Refresh2(ref level);
			}
			catch{}
		}
		#endregion

		#region avtive browser control events 
		public virtual void BeforeNavigate(string URL, int Flags, string TargetFrameName,
			ref object PostData, string Headers, ref bool Cancel)
		{
			// The offline page is exempt from both checks, so the redirect below is not cancelled
			// again and its address never replaces the URL box text.
			if(showUrl && URL != Constants.OfflinePage)
			{
				urlBox.Text = URL;
			}
			
			if(URL != Constants.OfflinePage && !Network.Available())
			{
				Cancel = true;
				NavigateToOfflinePage();
			}
			
		}

		public virtual void PropertyChange(string Property)
		{
		}

		public virtual void NavigateComplete(string URL)
		{
			// The document is only inspected for cookies when it is an HTMLDocumentClass.
			object o = axWebBrowser.Document;
			if(showUrl && URL != Constants.OfflinePage)
			{
				urlBox.Text = URL;
			}
			showUrl = true;

			if(o is mshtml.HTMLDocumentClass)
			{
				//check for login cookies
				string username = "";
				string password = "";
				string service  = "";

				mshtml.HTMLDocumentClass doc = (mshtml.HTMLDocumentClass)o;

				ParseLoginCookies(doc.IHTMLDocument2_cookie, ref username, ref password, ref service);

				bool userinfo = false;
				// Taken before the username is overwritten, so it reports whether no username was
				// stored before this page.
				bool firsttime = (User.Instance.Username.Length == 0);

				
				//do good input validation that still allows for saving
				if(!"".Equals(username) && !User.Instance.Username.Equals(username))
				{
					User.Instance.Username = username;
					userinfo = true;
				}
			
				if(!"".Equals(password) && !User.Instance.Password.Equals(password))
				{
					User.Instance.Password = password;
					userinfo = true;
				}

				if(userinfo && null != userInfoChanged)
				{
					userInfoChanged(this, new Utilities.UserChangedEventArgs(
						firsttime));
				}
			}
		}

		public virtual void WindowActivate()
		{
		}

		public virtual void FrameBeforeNavigate(string URL, int Flags, string TargetFrameName, 
			ref object PostData, string Headers, ref bool Cancel)
		{
		}

		public virtual void NewWindow(string URL, int Flags, string TargetFrameName,
			ref object PostData, string Headers, ref bool Processed)
		{
		}

		public virtual void FrameNewWindow(string URL, int Flags, string TargetFrameName,
			ref object PostData, string Headers, ref bool Processed)
		{
		}

		public virtual void TitleChange(string Text)
		{
		}

		public virtual void DownloadBegin()
		{
		}

		public virtual void DownloadComplete()
		{
		}

		public virtual void WindowMove()
		{
		}

		public virtual void WindowResize()
		{
		}

		public virtual void Quit(ref bool Cancel)
		{
		}

		public virtual void ProgressChange(int Progress, int ProgressMax)
		{
		}

		public virtual void StatusTextChange(string Text)
		{
		}

		public virtual void CommandStateChange(int Command, bool Enable)
		{
		}

		public virtual void FrameNavigateComplete(string URL)
		{
		}
		#endregion
		#region siimple event handlers for buttons and url textbox


		private void OnBack(object sender, System.EventArgs e)
		{
			try
			{
				axWebBrowser.GoBack();
			}
			catch{}
		}

		private void OnNext(object sender, System.EventArgs e)
		{
			try
			{
				axWebBrowser.GoForward();
			}
			catch{}
		}

		private void OnStop(object sender, System.EventArgs e)
		{
			try
			{
				axWebBrowser.Stop();
			}
			catch{}
		}

		private void OnRefresh(object sender, System.EventArgs e)
		{
			Reload();
		}

		private void OnGo(object sender, System.EventArgs e)
		{
			NavigateToUrlBox();
		}

		/// <summary>
		/// Forwards button hover to MouseEnterButton subscribers, if any.
		/// </summary>
		private void OnMouseEnterButton(object sender, EventArgs e)
		{
			//let people know we entered the mouse
			if(null != mouseEnter)
			{
				mouseEnter(sender, e);
			}
		}

		private void OnMouseLeaveButton(object sender, EventArgs e)
		{
			//let people know we left the mouse
            if (null != mouseLeave)
            {
                mouseLeave(sender, e);
            }
		}

		/// <summary>
		/// Enter only navigates when the box has text.
		/// </summary>
		private void OnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			//allow pressing enter to cause a navigation to whatever was in the textbox
			if(e.KeyChar == '\r' && urlBox.Text.Length > 0)
			{
				NavigateToUrlBox();
			}
		}

		private void NavigateToUrlBox()
		{
			//get the current text
			string url = (string)urlBox.Text;

			//if this isn't a schema and it isn't a drive
			if(!url.StartsWith("http") && !url.StartsWith("ftp") &&
				!url.StartsWith("webcal") && !url.StartsWith("file") &&
				url.Length >= 2 && url[1] != ':')
			{
				//make the default
				url = "http://" + url;
			}


			//try to create the page
			try
			{
				System.Uri page = new Uri(url);
				Navigate(page);
			}
			catch
			{
				//mark that we do not want the intercept 
				showUrl = false;

				//allow it to go to C and error cleanly by being invalid 
				Navigate("c:\\garbagepagethatdoesnotexistsoweseeadnserror.html");
			}
		}

		/// <summary>
		/// Calls the control directly with Constants.OfflinePage, which BeforeNavigate lets
		/// through.
		/// </summary>
		private void NavigateToOfflinePage()
		{	
			object o = null;

			Uri page     = new Uri(Constants.OfflinePage);
			axWebBrowser.Navigate(Constants.OfflinePage.ToString(), ref o, ref o, ref o, ref o);
		}

		private void OnDoubleClickUrl(object sender, EventArgs e)
		{
			// Double-click selects the whole URL so it can be replaced by typing.
			urlBox.SelectionStart  = 0;
			urlBox.SelectionLength = urlBox.Text.Length;
		}
        #endregion
    }
}
