/*
 * Holds a fixed table of RDF prefixes and their namespace URIs, filled once by the static
 * constructor. That constructor also turns the table into one script of Session.Namespaces
 * assignments, exposed through Command, while Namespace looks up a single URI by prefix.
 */
using System.Text;
using System.Collections.Specialized;

namespace Renrero.Shared.DAO
{
	/// <summary>Provides a command string to set up all dictionary entries for RDF namespaces</summary>
	public class RdfNamespace
	{
		static StringDictionary namespaces;
		static string command;

		public static string Command{ 
			get{ 
				return command;
			}
		}

		// lookup
		public static string Namespace(string name)
		{
			// StringDictionary keys are case-insensitive, so "FOAF" finds the foaf entry; an
			// unknown prefix returns null.
			return namespaces[name];
		}

		// static initializer
		static RdfNamespace()
		{
			// build the dictionary
			namespaces = new StringDictionary();

			namespaces["semabrowse"] = "http://xmlns.renrero.example/semabrowse/owl/1.0#";
			namespaces["contact"] = "http://xmlns.renrero.example/contact/owl/1.0#";
			namespaces["rss"] =     "http://purl.org/rss/1.0/";
			namespaces["dc"] =      "http://purl.org/dc/elements/1.1/";
			namespaces["favorites"] = "http://xmlns.renrero.example/favorites/owl/1.0#";
			namespaces["vcard"] =     "http://www.w3.org/2001/vcard-rdf/3.0#";
			namespaces["rdf"] =       "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
			namespaces["rdfs"] =      "http://www.w3.org/2000/01/rdf-schema#";
			namespaces["ag"]   =      "http://web.resource.org/rss/1.0/modules/aggregation/";
			namespaces["foaf"] =      "http://xmlns.com/foaf/0.1/";
			namespaces["ourcal"]=     "http://xmlns.renrero.example/calendar/rdfs/1.0#";
			namespaces["ical"] =      "http://www.w3.org/2002/12/cal/ical#";
			namespaces["x"] =         "http://www.w3.org/2002/12/cal/prod_apple#";
			namespaces["relation"] =  "http://xmlns.renrero.example/relations/owl/1.0#";
			namespaces["comment"] =  "http://xmlns.renrero.example/comments/owl/1.0#";
			namespaces["owl"] =   "http://www.w3.org/2002/07/owl#";
			namespaces["concept"] ="http://xmlns.renrero.example/concepts/owl/1.0#";
			namespaces["tag"] =    "http://xmlns.renrero.example/tags/owl/1.0#";

			// create command
			StringBuilder buffer = new StringBuilder();
			// StringDictionary enumerates in hash order, so the statements need not follow the
			// order above.
			foreach( string name in namespaces.Keys){
				buffer.AppendFormat("Session.Namespaces[\"{0}\"] = \"{1}\"; ", name, namespaces[name]);
			}
			command = buffer.ToString();
		}

		/// <summary>
		/// The private constructor prevents instances, since every member is static.
		/// </summary>
		private RdfNamespace()
		{}
	}
}
