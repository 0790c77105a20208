using System.IO;

namespace Renrero.Shared.CalendarBeans.ICalParser
{
	/// <summary>An RDFStreamEmitter that keeps the RDF/XML it writes as text.</summary>
	public class RDFEmitter : RDFStreamEmitter
	{
		private StringWriter text;

		public RDFEmitter() : this(new StringWriter()) { }

		private RDFEmitter(StringWriter _text) : base(_text)
		{
			text = _text;
		}

		public string Rdf
		{
			get { return text.ToString(); }
		}
	}
}
