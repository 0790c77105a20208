// Stand-in for the XML-RPC client library CookComputing.XmlRpc: a client proxy base class that sends a
// methodCall built from the arguments over HttpWebRequest and maps the reply onto the proxy method's return
// type; only the members the callers use.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
	/// <summary>Marks a proxy method; the optional name is the remote method name.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class XmlRpcMethodAttribute : Attribute
	{
		private string method;

		public XmlRpcMethodAttribute() { }

		public XmlRpcMethodAttribute(string method)
		{
			this.method = method;
		}

		public string Method { get { return method; } }
	}

	public class XmlRpcClientProtocol
	{
		private string url;
		private int timeout = 100000;
		private IWebProxy proxy;

		public string Url { get { return url; } set { url = value; } }
		/// <summary>Milliseconds; -1 waits without limit.</summary>
		public int Timeout { get { return timeout; } set { timeout = value; } }
		public IWebProxy Proxy { get { return proxy; } set { proxy = value; } }

		/// <summary>
		/// Calls the remote method with these arguments and returns the reply as the return type of the
		/// proxy method of that name. A fault from the server is thrown as an exception carrying its
		/// faultString and faultCode.
		/// </summary>
		protected object Invoke(string methodName, params object[] args)
		{
			MethodInfo proxyMethod = FindMethod(methodName);
			StringBuilder sb = new StringBuilder();
			XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true });
			w.WriteStartElement("methodCall");
			w.WriteElementString("methodName", RemoteName(proxyMethod, methodName));
			w.WriteStartElement("params");
			foreach (object a in args)
			{
				w.WriteStartElement("param");
				WriteValue(w, a);
				w.WriteEndElement();
			}
			w.WriteEndElement();
			w.WriteEndElement();
			w.Close();
			byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?>\n" + sb);

			HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
			req.Method = "POST";
			req.ContentType = "text/xml";
			req.Timeout = timeout;
			if (proxy != null)
				req.Proxy = proxy;
			req.ContentLength = body.Length;
			using (Stream s = req.GetRequestStream())
				s.Write(body, 0, body.Length);
			XmlDocument doc = new XmlDocument();
			using (WebResponse resp = req.GetResponse())
			using (Stream s = resp.GetResponseStream())
				doc.Load(s);

			XmlNode fault = doc.SelectSingleNode("/methodResponse/fault/value");
			if (fault != null)
			{
				Hashtable f = (Hashtable)ReadValue(fault, typeof(Hashtable));
				// A fault is thrown here as a plain Exception, with its code in Data["faultCode"].
				// XML-RPC.NET instead throws XmlRpcFaultException, which carries FaultCode and
				// FaultString properties.
				Exception e = new Exception((string)f["faultString"]);
				e.Data["faultCode"] = f["faultCode"];
				throw e;
			}
			XmlNode v = doc.SelectSingleNode("/methodResponse/params/param/value");
			Type ret = proxyMethod == null ? typeof(object) : proxyMethod.ReturnType;
			return v == null ? null : ReadValue(v, ret);
		}

		private MethodInfo FindMethod(string name)
		{
			foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			{
				if (m.Name == name || RemoteName(m, null) == name)
					return m;
			}
			return null;
		}

		private static string RemoteName(MethodInfo m, string name)
		{
			if (m == null)
				return name;
			XmlRpcMethodAttribute a = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(m, typeof(XmlRpcMethodAttribute));
			if (a != null && a.Method != null)
				return a.Method;
			return m.Name;
		}

		private static void WriteValue(XmlWriter w, object o)
		{
			w.WriteStartElement("value");
			// In this stub a null argument is sent as an empty string, whereas XML-RPC.NET refuses
			// null parameters and throws.
			if (o == null || o is string)
				w.WriteElementString("string", (string)o ?? "");
			else if (o is bool)
				w.WriteElementString("boolean", (bool)o ? "1" : "0");
			else if (o is int || o is short || o is byte || o is Enum)
				w.WriteElementString("int", Convert.ToInt32(o).ToString(CultureInfo.InvariantCulture));
			else if (o is double || o is float)
				w.WriteElementString("double", Convert.ToDouble(o).ToString("R", CultureInfo.InvariantCulture));
			else if (o is DateTime)
				w.WriteElementString("dateTime.iso8601", ((DateTime)o).ToString("yyyyMMdd'T'HH:mm:ss"));
			else if (o is byte[])
				w.WriteElementString("base64", Convert.ToBase64String((byte[])o));
			else if (o is IEnumerable)
			{
				w.WriteStartElement("array");
				w.WriteStartElement("data");
				foreach (object i in (IEnumerable)o)
					WriteValue(w, i);
				w.WriteEndElement();
				w.WriteEndElement();
			}
			else
			{
				w.WriteStartElement("struct");
				// In this stub a struct is written from public fields only, whereas XML-RPC.NET
				// also maps public properties.
				foreach (FieldInfo f in o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					w.WriteStartElement("member");
					w.WriteElementString("name", f.Name);
					WriteValue(w, f.GetValue(o));
					w.WriteEndElement();
				}
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		/// <summary>Reads a value element as the type wanted: a struct fills the public fields of that name.</summary>
		private static object ReadValue(XmlNode value, Type want)
		{
			XmlElement t = null;
			foreach (XmlNode c in value.ChildNodes)
				if (c is XmlElement)
					t = (XmlElement)c;
			if (t == null)
				return As(value.InnerText, want);
			switch (t.Name)
			{
				case "i4":
				case "int":
					return As(int.Parse(t.InnerText.Trim(), CultureInfo.InvariantCulture), want);
				case "boolean":
					return As(t.InnerText.Trim() == "1", want);
				case "double":
					return As(double.Parse(t.InnerText.Trim(), CultureInfo.InvariantCulture), want);
				case "dateTime.iso8601":
					return As(DateTime.ParseExact(t.InnerText.Trim(), new string[] { "yyyyMMdd'T'HH:mm:ss", "yyyy-MM-dd'T'HH:mm:ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None), want);
				case "base64":
					return As(System.Convert.FromBase64String(t.InnerText.Trim()), want);
				case "array":
					ArrayList list = new ArrayList();
					Type item = want.IsArray ? want.GetElementType() : typeof(object);
					foreach (XmlNode v in t.SelectNodes("data/value"))
						list.Add(ReadValue(v, item));
					return want.IsArray ? list.ToArray(item) : list.ToArray();
				case "struct":
					if (want == typeof(object) || want == typeof(Hashtable))
					{
						Hashtable h = new Hashtable();
						foreach (XmlNode m in t.SelectNodes("member"))
							h[m.SelectSingleNode("name").InnerText] = ReadValue(m.SelectSingleNode("value"), typeof(object));
						return h;
					}
					object o = Activator.CreateInstance(want);
					foreach (XmlNode m in t.SelectNodes("member"))
					{
						// In this stub a reply struct fills public fields only, whereas
						// XML-RPC.NET also sets public properties.
						FieldInfo f = want.GetField(m.SelectSingleNode("name").InnerText, BindingFlags.Public | BindingFlags.Instance);
						if (f != null)
							f.SetValue(o, ReadValue(m.SelectSingleNode("value"), f.FieldType));
					}
					return o;
				default:
					return As(t.InnerText, want);
			}
		}

		private static object As(object o, Type want)
		{
			if (want == typeof(object) || want.IsInstanceOfType(o))
				return o;
			return System.Convert.ChangeType(o, want, CultureInfo.InvariantCulture);
		}
	}
}
