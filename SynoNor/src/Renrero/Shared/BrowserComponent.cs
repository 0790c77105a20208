/*
 * Hosts an ActiveX web browser under a toolbar of bitmap buttons and a URL box, and receives the
 * browser's DWebBrowserEvents through a COM connection point opened in the constructor and closed
 * in Dispose. Toolbar clicks and Enter in the URL box run through the Navigate overloads,
 * NavigateToUrlBox and Reload. While the network is unavailable, BeforeNavigate diverts every
 * navigation to the offline page. When a page from the homepage's host finishes loading,
 * NavigateComplete reads its cookies, copies login fields into the shared User instance and raises
 * UserInfoChanged if the user name changed. The shared showUrl flag keeps one failed address's
 * substitute page out of the URL box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Renrero.Shared.BaseLayer.Utilities;
using Renrero.Shared.Utilities;

using System.Globalization;

using System.Web;

using Renrero.Shared.Diagnostics;

namespace Renrero.Shared
{
	/// <summary>
	/// Summary description for BrowserComponent.
	/// </summary>
	public class BrowserComponent : System.Windows.Forms.UserControl, SHDocVw.DWebBrowserEvents 
	{
		private System.Uri homepage;
		private System.Windows.Forms.Panel buttonPanel;
		private System.Runtime.InteropServices.UCOMIConnectionPoint icp;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.EventHandler MouseEnterHandler;
		private System.EventHandler MouseLeaveHandler;

		public BrowserComponent() : this( Constants.Homepage )
		{
			
		}

		private int cookie = -1;
		private bool showUrl = true;
		
		/// <summary>
		/// InitializeComponent must run first because the connection point is taken from
		/// axWebBrowser's OCX. The cookie returned by Advise is kept so that Dispose can call
		/// Unadvise. A homepage string that is not a valid URI throws from new Uri here, before
		/// Navigate's own error handling is reached.
		/// </summary>
		public BrowserComponent(string homepage) 
		{	
			// This is required by the Designer.
			InitializeComponent();
			
			// We need to create a connection point to listen to the WebBrowser control's events.
			// Get the control's connection point container.
			
			System.Runtime.InteropServices.UCOMIConnectionPointContainer cpc = (System.Runtime.InteropServices.UCOMIConnectionPointContainer) (axWebBrowser.GetOcx());
			
			// Get the DWebBrowerEvents interface by using its GUID
			Guid guid = typeof (SHDocVw.DWebBrowserEvents).GUID;
			
			// Finally, find the connection point for this interface.
			cpc.FindConnectionPoint(ref guid, out icp);
			
			// Finally, we can advise the connection point that we want to sink events from the WebBrowser control.
			icp.Advise(this, out cookie);

			// Set up homepage and display it.
			this.homepage = new Uri( homepage );
			Navigate(homepage);
		}

		private void OnLoad(object sender, System.EventArgs e)
		{
			Assembly.GetAssembly(typeof(BrowserComponent) );
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Clean up the connection point.
				if(-1 != cookie) icp.Unadvise(cookie);
				// Resetting to -1 makes a repeated Dispose skip Unadvise.
				cookie = -1;

				if( components != null )
					components.Dispose();

			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private TextBox urlBox;
		private System.Windows.Forms.ToolTip toolTip;
		private AxSHDocVw.AxWebBrowser axWebBrowser;
		private void InitializeComponent()
		{
			components = new Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BrowserComponent));
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.urlBox = new TextBox();
			this.refreshBtn = new Renrero.Shared.BitmapButton();
			this.goBtn = new Renrero.Shared.BitmapButton();
			this.stopBtn = new Renrero.Shared.BitmapButton();
			this.nextBtn = new Renrero.Shared.BitmapButton();
			this.backBtn = new Renrero.Shared.BitmapButton();
			this.axWebBrowser = new AxSHDocVw.AxWebBrowser();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.homeBtn = new Renrero.Shared.BitmapButton();
			this.buttonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.BackColor = System.Drawing.Color.WhiteSmoke;
			this.buttonPanel.Controls.Add(this.homeBtn);
			this.buttonPanel.Controls.Add(this.urlBox);
			this.buttonPanel.Controls.Add(this.refreshBtn);
			this.buttonPanel.Controls.Add(this.goBtn);
			this.buttonPanel.Controls.Add(this.stopBtn);
			this.buttonPanel.Controls.Add(this.nextBtn);
			this.buttonPanel.Controls.Add(this.backBtn);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.buttonPanel.Location = new System.Drawing.Point(0, 0);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(664, 40);
			this.buttonPanel.TabIndex = 0;
			// 
			// urlBox
			//
			this.urlBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.urlBox.BackColor = System.Drawing.Color.White;
			this.urlBox.Location = new System.Drawing.Point(290, 10);
			this.urlBox.Name = "urlBox";
			this.urlBox.Size = new System.Drawing.Size(320, 20);
			this.urlBox.TabIndex = 5;
			this.urlBox.Text = "";
			this.urlBox.KeyPress += new KeyPressEventHandler(OnKeyPress);
			this.urlBox.DoubleClick += new EventHandler(OnDoubleClickUrl);

			// refreshBtn
			// 
			this.refreshBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("refreshBtn.Down")));
			this.refreshBtn.Location = new System.Drawing.Point(244, 2);
			this.refreshBtn.Name = "refreshBtn";
			this.refreshBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("refreshBtn.Off")));
			this.refreshBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("refreshBtn.Over")));
			this.refreshBtn.Size = new System.Drawing.Size(38, 37);
			this.refreshBtn.TabIndex = 3;
			this.refreshBtn.TabStop = false;
			this.refreshBtn.Text = "Refresh Page";
			this.refreshBtn.Click += new System.EventHandler(this.OnRefresh);
			this.refreshBtn.MouseEnter += new EventHandler( OnMouseEnterButton );
			this.refreshBtn.MouseLeave += new EventHandler( OnMouseLeaveButton );
			
			// 
			// goBtn
			// 
			this.goBtn.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.goBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("goBtn.Down")));
			this.goBtn.Location = new System.Drawing.Point(618, 2);
			this.goBtn.Name = "goBtn";
			this.goBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("goBtn.Off")));
			this.goBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("goBtn.Over")));
			this.goBtn.Size = new System.Drawing.Size(38, 37);
			this.goBtn.TabIndex = 4;
			this.goBtn.TabStop = false;
			this.goBtn.Text = "Go To Location";
			this.goBtn.Click += new System.EventHandler(this.OnGo);
			this.goBtn.MouseEnter += new EventHandler( OnMouseEnterButton );
			this.goBtn.MouseLeave += new EventHandler( OnMouseLeaveButton );
			
			// 
			// stopBtn
			// 
			this.stopBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("stopBtn.Down")));
			this.stopBtn.Location = new System.Drawing.Point(204, 2);
			this.stopBtn.Name = "stopBtn";
			this.stopBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("stopBtn.Off")));
			this.stopBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("stopBtn.Over")));
			this.stopBtn.Size = new System.Drawing.Size(38, 37);
			this.stopBtn.TabIndex = 2;
			this.stopBtn.TabStop = false;
			this.stopBtn.Text = "Cancel Loading";
			this.stopBtn.Click += new System.EventHandler(OnStop);
			this.stopBtn.MouseEnter += new EventHandler( OnMouseEnterButton );
			this.stopBtn.MouseLeave += new EventHandler( OnMouseLeaveButton );
			
			// 
			// nextBtn
			// 
			this.nextBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("nextBtn.Down")));
			this.nextBtn.Location = new System.Drawing.Point(164, 2);
			this.nextBtn.Name = "nextBtn";
			this.nextBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("nextBtn.Off")));
			this.nextBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("nextBtn.Over")));
			this.nextBtn.Size = new System.Drawing.Size(38, 37);
			this.nextBtn.TabIndex = 1;
			this.nextBtn.TabStop = false;
			this.nextBtn.Text = "Go To Next Page";
			this.nextBtn.Click += new System.EventHandler(this.OnNext);
			this.nextBtn.MouseEnter += new EventHandler( OnMouseEnterButton );
			this.nextBtn.MouseLeave += new EventHandler( OnMouseLeaveButton );
			
			// 
			// backBtn
			// 
			this.backBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("backBtn.Down")));
			this.backBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.backBtn.Location = new System.Drawing.Point(124, 2);
			this.backBtn.Name = "backBtn";
			this.backBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("backBtn.Off")));
			this.backBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("backBtn.Over")));
			this.backBtn.Size = new System.Drawing.Size(38, 37);
			this.backBtn.TabIndex = 0;
			this.backBtn.TabStop = false;
			this.backBtn.Text = "Go To Previous Page";
			this.backBtn.Click += new System.EventHandler(this.OnBack);
			this.backBtn.MouseEnter += new EventHandler( OnMouseEnterButton );
			this.backBtn.MouseLeave += new EventHandler( OnMouseLeaveButton );


			// 
			// axWebBrowser
			// 
			this.axWebBrowser.Dock = DockStyle.Fill;
			this.axWebBrowser.Enabled = true;
			this.axWebBrowser.Location = new System.Drawing.Point(0, 40);
			this.axWebBrowser.OcxState = ((AxHost.State)(resources.GetObject("axWebBrowser.OcxState")));
			this.axWebBrowser.Size = new System.Drawing.Size(664, 376);
			this.axWebBrowser.TabIndex = 0;
			// 
			// homeBtn
			//
			this.homeBtn.Down = ((System.Drawing.Bitmap)(resources.GetObject("homeBtn.Down")));
            this.homeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.homeBtn.Location = new System.Drawing.Point(1, 2);
			this.homeBtn.Name = "homeBtn";
			this.homeBtn.Off = ((System.Drawing.Bitmap)(resources.GetObject("homeBtn.Off")));
			this.homeBtn.Over = ((System.Drawing.Bitmap)(resources.GetObject("homeBtn.Over")));
            this.homeBtn.Size = new System.Drawing.Size(122, 37);
			this.homeBtn.TabIndex = 6;
			this.homeBtn.TabStop = false;
            this.homeBtn.Text = "Go To Previous Page";
			this.homeBtn.Click += new System.EventHandler(this.OnHome);
			//
			// BrowserComponent
			// 
			this.Controls.Add(this.axWebBrowser);
			this.Controls.Add(this.buttonPanel);
			this.Name = "BrowserComponent";
			this.Size = new System.Drawing.Size(664, 416);									  
			this.buttonPanel.ResumeLayout(false);

																   this.Load +=new EventHandler( OnLoad );
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public string Homepage
		{
			get { return homepage.ToString(); }
			// Null or empty input is ignored and an unparsable value is swallowed, so the previous
			// homepage stays in place.
			set 
			{ 
				if( value == null || value == "" )
					return;
				try
				{
					homepage = new Uri( value );
				}
				catch
				{}
			}
		}

		public void Print()
		{
			Print( SHDocVw.OLECMDID.OLECMDID_PRINT );
		}

		public void PrintPreview()
		{
			Print( SHDocVw.OLECMDID.OLECMDID_PRINTPREVIEW );
		}

		/// <summary>
		/// Both public print calls route here with the default execution option, and any failure
		/// from the browser is swallowed.
		/// </summary>
		private void Print(SHDocVw.OLECMDID cmd)
		{
			object no = null;

			try
			{
				axWebBrowser.ExecWB( cmd, SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DODEFAULT, ref no, ref no );
			}
			catch{}
		}

		/// <summary>
		/// Splits the cookie string on ';' and matches each trimmed entry by name prefix. Only
		/// matched fields are written, so the caller's initial values survive when a cookie is
		/// absent.
		/// </summary>
		private void ParseLoginCookies(string cookies, ref string uname, ref string psswd, ref string service, ref DateTime expire)
		{
			if( cookies != null && cookies.Length > 0 )
			{
				string[] cookieList = cookies.Split(';');
				foreach( string cook in cookieList )
				{
					if( cook.Trim().StartsWith( "TimeCueUser" ) )
					{
						uname = GetValue( cook );
					}
					else if( cook.Trim().StartsWith( "TimeCuePassword" ) )
					{
						psswd = GetValue( cook );
					}
					else if( cook.Trim().StartsWith( "service" ) )
					{
						service = GetValue( cook );
					}
					else if( cook.Trim().StartsWith( "TimeCueExpires" ) )
					{
						string expires = GetValue( cook );
						try
						{
							// Expects the universal sortable pattern. A value that does not match
							// leaves expire at the caller's DateTime.MinValue, which
							// NavigateComplete treats as no expiry change.
							expire = DateTime.ParseExact( expires, "u", new CultureInfo( "en-US", true ) );
						}
						catch 
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares hosts case-insensitively. An unparsable URL, a URL without a host, or an unset
		/// homepage all give false.
		/// </summary>
		private bool IsHomepageHost( string url )
		{
			try
			{
				Uri uri = new Uri( url );
				return homepage != null && uri.Host.Length > 0
					&& String.Compare( uri.Host, homepage.Host, true, CultureInfo.InvariantCulture ) == 0;
			}
			catch
			{
				return false;
			}
		}

		private string GetValue( string cookie )
		{
			string key, val;
			ParseCookie( cookie, out key, out val );

			return HttpUtility.UrlDecode( val );
		}


		/// <summary>
		/// Requires exactly one '='. An entry such as a=b=c splits into three parts, so key and
		/// value stay empty and a warning is logged, which makes GetValue yield an empty value.
		/// </summary>
		private void ParseCookie(string cookies, out string key, out string cvalue)
		{
			key = "";
			cvalue = "";

			if( cookies != null && cookies.Length > 0 )
			{
				string[] kv = cookies.Split('=');
				if( kv.Length == 2 )
				{
					key = kv[0].Trim();
					cvalue = kv[1].Trim();
				}
				else
					Log.WriteLine( LogLevel.Warning, " Invalid key value pair in cookie " );
			}
			else
				Log.WriteLine( LogLevel.Warning, " Empty cookie " );
		}
		

		#region Navigation and Various BrowserComponent Functions

		public void Navigate( string page )
		{
			try
			{
				Navigate( new Uri( page ) );
			}
			catch(Exception e)
			{
				Log.WriteLine( LogLevel.Warning, "Error loading page {0}: Error {1}", page, e.Message );
			}
		}
		
		/// <summary>
		/// Skipped in design mode so the designer does not drive the browser, and a null page is
		/// ignored.
		/// </summary>
		public void Navigate( Uri page )
		{
			if( !DesignMode && page != null ) 
			{
				object missing = null;
				axWebBrowser.Navigate( page.ToString(), ref missing, ref missing, ref missing, ref missing );
			}
		}
		
		public void GoHome()
		{
			Navigate( homepage );
		}

		/// <summary>
		/// With no network, the offline page is shown. If the offline page is already showing, the
		/// URL box still holds the last real address, because BeforeNavigate and NavigateComplete
		/// never write the offline page into it. That address is navigated again instead of
		/// refreshing the offline page.
		/// </summary>
		public void Reload()
		{
			try
			{
				if (!Network.Available()) 
				{
					NavigateToOfflinePage();
					return;
				}
				else 
				{
					// check to see if we are offlinepage 
					// if we are try to reload what we have cached 
					// if not reload current browser page
					if (axWebBrowser.LocationURL.IndexOf(Constants.OfflinePage) != -1) 
					{
						NavigateToUrlBox();
						return;
					}
	                object bs = 3;
		            axWebBrowser.Refresh2(ref bs);
				}
			}
			catch{}
		}
		#endregion
		#region DWebBrowserEvents Overrides
		/// <summary>
		/// Runs before each navigation. The offline page is exempt from cancellation, otherwise the
		/// redirect to it would itself be cancelled and redirected again without end.
		/// </summary>
		public virtual void BeforeNavigate(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers,ref bool Cancel)
		{
			if (showUrl &&  URL != Constants.OfflinePage )
			{ 
				this.urlBox.Text = URL;
			}
			if (URL != Constants.OfflinePage && !Network.Available()) 
			{
				Cancel = true;
				NavigateToOfflinePage();
			}
		}
		public virtual void PropertyChange(string Property) {}
		public virtual void NavigateComplete(string URL)
		{
			// Get the document object.
			object pDispDoc = this.axWebBrowser.Document;
			if (showUrl &&  URL != Constants.OfflinePage )
			{ this.urlBox.Text = URL;}
            // NavigateToUrlBox clears showUrl for one failed address; resetting it here lets the
            // next navigation show its URL again.
            showUrl = true;
			// Check if it is a html document served from the homepage's host.
			if(pDispDoc is mshtml.HTMLDocumentClass && IsHomepageHost( URL ))
			{
				string user = "";
				string psswd = "";
				string service = "";
				DateTime expire = DateTime.MinValue;
				mshtml.HTMLDocumentClass htmlDoc = (mshtml.HTMLDocumentClass) pDispDoc;

				// Parse cookie to retrieve login info
				ParseLoginCookies( htmlDoc.IHTMLDocument2_get_cookie(), ref user, ref psswd, ref service, ref expire );

                // notlogin records whether no user name was set before this page and is passed to
                // listeners. Only a user name change raises the event, not a password or expiry
                // change.
                bool notified = false;
                bool notlogin = (User.Instance.Username.Length == 0);

				//  Login info
				if( !user.Equals("") && !User.Instance.Username.ToLower().Equals( user.ToLower() ) )
                {
                    User.Instance.Username = user;
					User.Instance.Email = "";
                 	notified = true;
                }
				if( !psswd.Equals("") && !User.Instance.Password.Equals( psswd ) )
                    User.Instance.Password = psswd;
				if( !expire.Equals( DateTime.MinValue ) && !expire.Equals( User.Instance.Expires ) )
                    User.Instance.Expires = expire;

                if( notified && UserInfoHandler != null )
                    UserInfoHandler( this, new UserChangedEventArgs( notlogin ) );
			}
		}
		public virtual void WindowActivate() {}
		public virtual void FrameBeforeNavigate(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Cancel) {}
		public virtual void NewWindow(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Processed) {}
		public virtual void FrameNewWindow(string URL, int Flags, string TargetFrameName, ref object PostData, string Headers, ref bool Processed) {}
		public virtual void TitleChange(string Text) {}
		public virtual void DownloadBegin() {}
		public virtual void DownloadComplete() {}
		public virtual void WindowMove() {}
		public virtual void WindowResize() {}
		public virtual void Quit(ref bool Cancel) {}
		public virtual void ProgressChange(int Progress, int ProgressMax) {}
		public virtual void StatusTextChange(string Text) {}
		public virtual void CommandStateChange(int Command, bool Enable) {}
		public virtual void FrameNavigateComplete(string URL) {}

		private BitmapButton homeBtn;
		private BitmapButton backBtn;
		private BitmapButton nextBtn;
		private BitmapButton stopBtn;
		private BitmapButton refreshBtn;
		private BitmapButton goBtn;

		#endregion

		/// <summary>
		/// Raised from the back, next, stop, refresh and go buttons' MouseEnter, with the button as
		/// sender.
		/// </summary>
		public event EventHandler MouseEnterButton
		{
			add { MouseEnterHandler += value; }
			remove { MouseEnterHandler -= value; }
		}

		public event EventHandler MouseLeaveButton
		{
			add { MouseLeaveHandler += value; }
			remove { MouseLeaveHandler -= value; }
		}

        private Renrero.Shared.BaseLayer.Utilities.User.OnUserInfoChanged UserInfoHandler;
        public event Renrero.Shared.BaseLayer.Utilities.User.OnUserInfoChanged UserInfoChanged
        {
            add { UserInfoHandler = (Renrero.Shared.BaseLayer.Utilities.User.OnUserInfoChanged)Delegate.Combine( UserInfoHandler, value ); }
            remove { UserInfoHandler = (Renrero.Shared.BaseLayer.Utilities.User.OnUserInfoChanged)Delegate.Remove( UserInfoHandler, value ); }
        }

		private void OnHome(object sender, System.EventArgs e)
		{
			GoHome();
		}
		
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
		
		private void OnMouseEnterButton(object sender, System.EventArgs e)
		{
			if( MouseEnterHandler != null )
				MouseEnterHandler( sender, e );
		}
		
		private void OnMouseLeaveButton(object sender, System.EventArgs e)
		{
			if( MouseLeaveHandler != null )
				MouseLeaveHandler( sender, e );
		}
		/// <summary>
		/// Enter with non-empty text navigates; other keys pass through to the text box.
		/// </summary>
		private void OnKeyPress(object sender, KeyPressEventArgs e)
		{
			if( e.KeyChar == '\r' && urlBox.Text.Length > 0)
				NavigateToUrlBox();
		}
		private void NavigateToUrlBox()
		{
			string url = urlBox.Text;
			if( !url.StartsWith( "http" ) && !url.StartsWith( "ftp" ) && !url.StartsWith( "webcal" ) && !url.StartsWith( "file" ) && url.Length >= 2 && url[1] != ':' )
				url = "http://"+url;
			try 
			{
				Uri targetUri = new Uri(url);
				Navigate(targetUri);
			}
			catch
			{
				showUrl = false;
				Navigate("c:\\garbagepagethatdoesnotexistsoweseeadnserror.html");
			}
		}

		private void NavigateToOfflinePage()
		{
			object missing = null; 
			Uri target = new Uri(Constants.OfflinePage);
			this.axWebBrowser.Navigate(Constants.OfflinePage.ToString(),
										ref missing, 
										ref missing, 
										ref missing, 
										ref missing );
		}

		private void OnDoubleClickUrl(object sender, System.EventArgs e)
		{
			this.urlBox.SelectionStart = 0;
			this.urlBox.SelectionLength = urlBox.Text.Length;
		}
	}
}
