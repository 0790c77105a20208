// Stand-in for the web-service and calendar-feed server the program talks to at the .example host names
// (publish.php and invite.php on www./<user>.calendarhub.example, updates.example/updatecheck.php, the
// attach.php feeds): answers the XML-RPC calls from what it is sent and serves the calendars back; the pages
// the web tab opens: login.php (sets the login cookies), public_calendar_settings.php, download.html.
// Start: mono CalendarServer.exe [-port 80] [-feeds FOLDER] [-version V] [-user NAME:PASSWORD[:EMAIL]]...
// (feeds: the folder attach.php?file=NAME serves from, by default "feeds" beside the program; version: the
// newest version, which the update check compares with the one it is sent; users: the accounts it knows).
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;

namespace CalendarServer
{
	class Calendar
	{
		public string Name, Ics, Rdf;
		public bool Secure;
	}

	class Account
	{
		public string Name, Password, Email;
		public Hashtable Calendars = new Hashtable();   // path name -> Calendar
		public Hashtable Attachments = new Hashtable(); // calendar path name -> (file name -> bytes)
		public ArrayList Subscriptions = new ArrayList(); // "name | uri | description"
	}

	class Fault : Exception
	{
		public int Code;
		public Fault(int code, string message) : base(message) { Code = code; }
	}

	class Server
	{
		Hashtable accounts = new Hashtable();
		ArrayList invitations = new ArrayList(); // "from -> to: subject / description / message / ics"
		ArrayList replies = new ArrayList();     // "from -> to: status / description / message / ics"
		string feeds = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "feeds");
		string version = "0";

		static void Main(string[] args)
		{
			Server s = new Server();
			int port = 80;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "-port": port = int.Parse(args[i + 1]); break;
					case "-feeds": s.feeds = args[i + 1]; break;
					case "-version": s.version = args[i + 1]; break;
					case "-user":
						string[] u = args[i + 1].Split(':');
						Account a = new Account();
						a.Name = u[0];
						a.Password = u[1];
						a.Email = u.Length > 2 ? u[2] : "";
						s.accounts[a.Name] = a;
						break;
				}
			}
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://*:" + port + "/");
			listener.Start();
			Console.WriteLine("CalendarServer listening on port " + port);
			while (true)
			{
				HttpListenerContext c = listener.GetContext();
				try
				{
					s.Handle(c);
				}
				catch (Exception e)
				{
					Console.WriteLine(e);
				}
				try { c.Response.Close(); } catch { }
			}
		}

		void Handle(HttpListenerContext c)
		{
			HttpListenerRequest req = c.Request;
			Console.WriteLine(req.HttpMethod + " " + req.Url);
			if (req.HttpMethod == "POST")
			{
				XmlDocument call = new XmlDocument();
				call.Load(req.InputStream);
				string reply;
				try
				{
					ArrayList p = new ArrayList();
					foreach (XmlNode v in call.SelectNodes("/methodCall/params/param/value"))
						p.Add(Value(v));
					reply = "<params><param>" + Call(call.SelectSingleNode("/methodCall/methodName").InnerText.Trim(), p) + "</param></params>";
				}
				catch (Exception e)
				{
					reply = "<fault>" + Struct(e is Fault ? ((Fault)e).Code : 1, e.Message, "faultCode", "faultString") + "</fault>";
				}
				Send(c, 200, "text/xml", Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>\n<methodResponse>" + reply + "</methodResponse>"));
				return;
			}
			string file = req.QueryString["file"];
			if (file != null)
			{
				string path = Path.Combine(feeds, Path.GetFileName(file));
				if (File.Exists(path))
					Send(c, 200, "text/calendar", File.ReadAllBytes(path));
				else
					Send(c, 404, "text/plain", Encoding.UTF8.GetBytes("no such file"));
				return;
			}
			string[] seg = req.Url.AbsolutePath.Trim('/').Split('/');
			if (seg[0] == "login.php")
			{
				Send(c, 200, "text/plain", Encoding.UTF8.GetBytes(LoginPage(c)));
				return;
			}
			if (seg[0] == "download.html")
			{
				Send(c, 200, "text/plain", Encoding.UTF8.GetBytes("Download\nThe newest version is " + version + ".\n"));
				return;
			}
			Account a = AccountOfHost(req.Url.Host);
			if (a != null && seg.Length == 2 && seg[0] == "attachments")
			{
				foreach (Hashtable files in a.Attachments.Values)
					if (files.ContainsKey(seg[1]))
					{
						Send(c, 200, "application/octet-stream", (byte[])files[seg[1]]);
						return;
					}
			}
			if (a != null && seg[0] == "homepage.php")
			{
				Send(c, 200, "text/plain", Encoding.UTF8.GetBytes(Homepage(a)));
				return;
			}
			bool settings = seg[0] == "public_calendar_settings.php";
			Calendar cal = a == null ? null : (Calendar)a.Calendars[settings ? PathName(req.QueryString["cal_name"] ?? "") : seg[0]];
			if (cal == null)
			{
				Send(c, 404, "text/plain", Encoding.UTF8.GetBytes("no such calendar"));
				return;
			}
			if (settings)
			{
				Send(c, 200, "text/plain", Encoding.UTF8.GetBytes("Settings of the published calendar " + cal.Name + "\naddress: " + Address(a, cal.Name)
					+ "\npassword: " + (cal.Secure ? "needed (the account's)" : "none, open to everyone") + "\n"));
				return;
			}
			if (cal.Secure && !Authorized(req, a))
			{
				c.Response.AddHeader("WWW-Authenticate", "Basic realm=\"" + cal.Name + "\"");
				Send(c, 401, "text/plain", Encoding.UTF8.GetBytes("password required"));
				return;
			}
			bool rdf = seg.Length > 1 && seg[1].EndsWith(".rdf");
			Send(c, 200, rdf ? "application/rdf+xml" : "text/calendar", Encoding.UTF8.GetBytes(rdf ? cal.Rdf : cal.Ics));
		}

		static void Send(HttpListenerContext c, int status, string type, byte[] body)
		{
			c.Response.StatusCode = status;
			c.Response.ContentType = type;
			c.Response.ContentLength64 = body.Length;
			c.Response.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>The account whose site this host is: NAME.calendarhub.example.</summary>
		Account AccountOfHost(string host)
		{
			int dot = host.IndexOf('.');
			return dot > 0 ? (Account)accounts[host.Substring(0, dot)] : null;
		}

		/// <summary>The address a published calendar is served at.</summary>
		static string Address(Account a, string name)
		{
			return "http://" + a.Name + ".calendarhub.example/" + PathName(name) + "/";
		}

		/// <summary>The login page: the browser only fetches addresses, so the user name and password come in
		/// the address's query; the right ones set the cookies the program reads its login from.</summary>
		string LoginPage(HttpListenerContext c)
		{
			string name = c.Request.QueryString["user"], password = c.Request.QueryString["password"];
			string how = "To log in, type this address, with your user name and password, into the address box:\n  http://"
				+ c.Request.Url.Host + "/login.php?user=NAME&password=PASSWORD\n";
			if (name == null || password == null)
				return "Log in\n" + how;
			Account a;
			try
			{
				a = Login(new ArrayList(new string[] { name, password }));
			}
			catch (Fault e)
			{
				return e.Message + ": not logged in.\n" + how;
			}
			// one header each (Mono's HttpListener writes only the last of its response cookies)
			string[] cookies = { "TimeCueUser", a.Name, "TimeCuePassword", a.Password, "TimeCueExpires", DateTime.UtcNow.AddYears(1).ToString("u", CultureInfo.InvariantCulture) };
			for (int i = 0; i < cookies.Length; i += 2)
				c.Response.Headers.Add("Set-Cookie", cookies[i] + "=" + HttpUtility.UrlEncode(cookies[i + 1]));
			return "Logged in as " + a.Name + ".\n";
		}

		static bool Authorized(HttpListenerRequest req, Account a)
		{
			string h = req.Headers["Authorization"];
			if (h == null || !h.StartsWith("Basic "))
				return false;
			string[] up = Encoding.UTF8.GetString(Convert.FromBase64String(h.Substring(6).Trim())).Split(new char[] { ':' }, 2);
			return up.Length == 2 && up[0] == a.Name && up[1] == a.Password;
		}

		/// <summary>The path a calendar is served at, as the program's Constants.CalendarPage builds it.</summary>
		static string PathName(string name)
		{
			name = Regex.Replace(name.Trim(), @"\s+", "_");
			name = Regex.Replace(name, @"\.{2,}", ".");
			name = Regex.Replace(name, @"-{2,}", "-");
			return Regex.Replace(name, @"[^\w_\-.]", "");
		}

		Account Login(ArrayList p)
		{
			Account a = (Account)accounts[(string)p[0]];
			if (a == null || a.Password != (string)p[1])
				throw new Fault(2, "Invalid username or password");
			return a;
		}

		static string Latin1(object b64)
		{
			return Encoding.GetEncoding(28591).GetString(Convert.FromBase64String((string)b64));
		}

		static string Utf8(object b64)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String((string)b64));
		}

		string Call(string method, ArrayList p)
		{
			if (method == "CheckForUpdate")
			{
				if (p.Count < 2)
					throw new Fault(1, "CheckForUpdate takes program, version, guid");
				return "<value><struct><member><name>code</name><value><int>" + (CompareVersions(version, (string)p[1]) > 0 ? 1 : 0) + "</int></value></member></struct></value>";
			}
			Account a = Login(p);
			Calendar cal;
			Hashtable files = p.Count > 2 ? a.Attachments[PathName((string)p[2])] as Hashtable : null;
			switch (method)
			{
				case "PublishCalendar":
				case "PublishSecureCalendar":
					cal = new Calendar();
					cal.Name = (string)p[2];
					cal.Ics = Latin1(p[3]);
					cal.Rdf = Latin1(p[4]);
					cal.Secure = method == "PublishSecureCalendar";
					a.Calendars[PathName(cal.Name)] = cal;
					return Struct(0, Address(a, cal.Name));
				case "PublishAttachment":
					if (files == null)
						a.Attachments[PathName((string)p[2])] = files = new Hashtable();
					files[Path.GetFileName((string)p[4])] = Convert.FromBase64String((string)p[5]);
					return Struct(0, "http://" + a.Name + ".calendarhub.example/attachments/" + Path.GetFileName((string)p[4]));
				case "RemoveAttachmentRpc":
					if (files == null || !files.ContainsKey(p[3]))
						return Struct(1, "No such attachment: " + p[3]);
					files.Remove(p[3]);
					return Struct(0, "Attachment removed");
				case "RemoveCalendarRpc":
					if (!a.Calendars.ContainsKey(PathName((string)p[2])))
						return Struct(1, "No such calendar: " + p[2]);
					a.Calendars.Remove(PathName((string)p[2]));
					a.Attachments.Remove(PathName((string)p[2]));
					return Struct(0, "Calendar removed");
				case "ClearSubscribedCalendarsRpc":
					a.Subscriptions.Clear();
					return Struct(0, "Subscription list cleared");
				case "AddSubscribedCalendarRpc":
					a.Subscriptions.Add(Latin1(p[2]) + " | " + Latin1(p[3]) + " | " + Latin1(p[4]));
					return Struct(0, "Subscription added");
				case "GetEmailAddress":
					return a.Email.Length > 0 ? Struct(0, a.Email) : Struct(1, "No e-mail address for " + a.Name);
				case "Invite":
					MatchCollection to = Regex.Matches((string)p[2], @"[^\s,;:<>""]+@[^\s,;:<>""]+");
					if (to.Count == 0)
						return Struct(1, "No recipient in: " + p[2]);
					foreach (Match m in to)
						invitations.Add(a.Email + " -> " + m.Value + ": " + Utf8(p[6]) + " / " + Utf8(p[4]) + " / " + Utf8(p[5]) + " / " + Utf8(p[3]));
					return Struct(0, "Invitation sent to " + to.Count);
				case "Reply":
					replies.Add(p[3] + " -> " + p[2] + ": " + p[4] + " / " + Utf8(p[6]) + " / " + Utf8(p[7]) + " / " + Utf8(p[5]));
					return Struct(0, "Reply sent to " + p[2]);
			}
			throw new Fault(1, "Unknown method " + method);
		}

		string Homepage(Account a)
		{
			StringBuilder sb = new StringBuilder("Calendars of " + a.Name + "\n");
			foreach (DictionaryEntry e in a.Calendars)
				sb.Append("calendar: " + ((Calendar)e.Value).Name + (((Calendar)e.Value).Secure ? " (password)" : "") + " at /" + e.Key + "/\n");
			foreach (string s in a.Subscriptions)
				sb.Append("subscribed: " + s + "\n");
			foreach (string s in invitations)
				if (a.Email.Length > 0 && (s.StartsWith(a.Email + " ") || s.Contains("-> " + a.Email + ":")))
					sb.Append("invitation: " + s + "\n");
			foreach (string s in replies)
				if (a.Email.Length > 0 && s.Contains("-> " + a.Email + ":"))
					sb.Append("reply: " + s + "\n");
			return sb.ToString();
		}

		/// <summary>Compares versions such as "2.0a" and "2.1" part by part, numbers as numbers.</summary>
		static int CompareVersions(string x, string y)
		{
			MatchCollection a = Regex.Matches(x, @"\d+|[^\d.]+"), b = Regex.Matches(y, @"\d+|[^\d.]+");
			for (int i = 0; i < Math.Max(a.Count, b.Count); i++)
			{
				if (i >= a.Count) return -1;
				if (i >= b.Count) return 1;
				long m, n;
				int r = long.TryParse(a[i].Value, out m) && long.TryParse(b[i].Value, out n) ? m.CompareTo(n) : string.CompareOrdinal(a[i].Value, b[i].Value);
				if (r != 0) return r;
			}
			return 0;
		}

		static string Struct(int code, string message, string codeName = "code", string messageName = "message")
		{
			return "<value><struct><member><name>" + codeName + "</name><value><int>" + code + "</int></value></member><member><name>" + messageName
				+ "</name><value><string>" + System.Security.SecurityElement.Escape(message) + "</string></value></member></struct></value>";
		}

		static object Value(XmlNode v)
		{
			XmlElement t = v.FirstChild as XmlElement;
			if (t == null)
				return v.InnerText;
			// Only int, i4 and boolean become typed values here. Double, dateTime.iso8601, struct,
			// array and base64 values all come back as their element's inner text, whereas XML-RPC
			// gives each of these its own type.
			switch (t.Name)
			{
				case "int":
				case "i4": return int.Parse(t.InnerText.Trim(), CultureInfo.InvariantCulture);
				case "boolean": return t.InnerText.Trim() == "1";
				default: return t.InnerText;
			}
		}
	}
}
