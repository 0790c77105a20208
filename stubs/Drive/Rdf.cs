// Stand-in for the RDF library Drive.Rdf (assembly Drive): an RDF/XML parser building a graph of nodes
// (resources, blank nodes, literals) joined by edges named by predicate URI; only the members the callers use.
using System;
using System.Collections;
using System.IO;
using System.Xml;

namespace Drive.Rdf
{
	public interface IRdfNode
	{
		string ID { get; }
		IRdfEdgeCollection ChildEdges { get; }
		IRdfEdgeCollection ParentEdges { get; }
	}

	public interface IRdfEdge
	{
		string ID { get; }
		IRdfNode ChildNode { get; }
		IRdfNode ParentNode { get; }
	}

	public interface IRdfEdgeCollection : IEnumerable
	{
		/// <summary>The first edge named by this predicate URI, or null.</summary>
		IRdfEdge this[string predicate] { get; }
	}

	/// <summary>Enumerates DictionaryEntry items: Key is the node's ID, Value the node.</summary>
	public interface IRdfNodeCollection : IEnumerable
	{
		int Count { get; }
		IRdfNode this[string id] { get; }
	}

	public interface IRdfGraph
	{
		IRdfNodeCollection Nodes { get; }
	}

	public class RdfEdge : IRdfEdge
	{
		private string id;
		private IRdfNode parent, child;

		public RdfEdge(string id, IRdfNode parent, IRdfNode child)
		{
			this.id = id;
			this.parent = parent;
			this.child = child;
		}

		public string ID { get { return id; } }
		public IRdfNode ChildNode { get { return child; } }
		public IRdfNode ParentNode { get { return parent; } }
	}

	public class RdfEdgeCollection : IRdfEdgeCollection
	{
		private ArrayList edges = new ArrayList();

		public void Add(IRdfEdge edge)
		{
			edges.Add(edge);
		}

		public IRdfEdge this[string predicate]
		{
			get
			{
				foreach (IRdfEdge e in edges)
					if (e.ID == predicate)
						return e;
				return null;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return edges.GetEnumerator();
		}
	}

	public class RdfNode : IRdfNode
	{
		private string id;
		private RdfEdgeCollection children = new RdfEdgeCollection();
		private RdfEdgeCollection parents = new RdfEdgeCollection();

		public RdfNode(string id)
		{
			this.id = id;
		}

		public string ID { get { return id; } }
		public IRdfEdgeCollection ChildEdges { get { return children; } }
		public IRdfEdgeCollection ParentEdges { get { return parents; } }

		/// <summary>Adds the edge predicate from this node to child.</summary>
		public void AddChild(string predicate, RdfNode child)
		{
			RdfEdge e = new RdfEdge(predicate, this, child);
			children.Add(e);
			child.parents.Add(e);
		}
	}

	/// <summary>Nodes kept in the order they were added, found by ID.</summary>
	public class RdfNodeCollection : IRdfNodeCollection
	{
		private ArrayList entries = new ArrayList();
		private Hashtable byId = new Hashtable();

		public void Add(IRdfNode node)
		{
			if (byId.ContainsKey(node.ID))
				return;
			byId[node.ID] = node;
			entries.Add(new DictionaryEntry(node.ID, node));
		}

		public int Count { get { return entries.Count; } }

		public IRdfNode this[string id] { get { return (IRdfNode)byId[id]; } }

		public IEnumerator GetEnumerator()
		{
			return entries.GetEnumerator();
		}
	}

	public class RdfGraph : IRdfGraph
	{
		private RdfNodeCollection nodes = new RdfNodeCollection();

		public IRdfNodeCollection Nodes { get { return nodes; } }

		/// <summary>The resource or blank node with this ID, made when it is first named.</summary>
		public RdfNode Node(string id)
		{
			RdfNode n = (RdfNode)nodes[id];
			if (n == null)
			{
				n = new RdfNode(id);
				nodes.Add(n);
			}
			return n;
		}
	}

	/// <summary>
	/// Reads RDF/XML: node elements (rdf:Description or typed, with rdf:about, rdf:ID, rdf:nodeID or blank),
	/// property elements (literal text, rdf:resource, rdf:nodeID, rdf:parseType Resource or Literal, a nested
	/// node, property attributes) and property attributes. A literal node's ID is its text.
	/// </summary>
	public class RdfParser
	{
		private const string RdfNs = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
		private RdfGraph graph;
		private int blank;

		public IRdfGraph ParseRdf(TextReader reader)
		{
			graph = new RdfGraph();
			blank = 0;
			XmlDocument doc = new XmlDocument();
			doc.Load(reader);
			XmlElement root = doc.DocumentElement;
			if (root.NamespaceURI == RdfNs && root.LocalName == "RDF")
			{
				foreach (XmlNode child in root.ChildNodes)
					if (child is XmlElement)
						ParseNode((XmlElement)child);
			}
			else
			{
				ParseNode(root);
			}
			return graph;
		}

		private static string Uri(XmlNode n)
		{
			return n.NamespaceURI + n.LocalName;
		}

		private string Resolve(XmlElement e, string uri)
		{
			string b = e.BaseURI;
			if (b == null || b.Length == 0 || uri.IndexOf(':') > 0)
				return uri;
			return new System.Uri(new System.Uri(b), uri).ToString();
		}

		private string BlankId()
		{
			return "_:b" + (++blank);
		}

		private string Attr(XmlElement e, string name)
		{
			XmlAttribute a = e.GetAttributeNode(name, RdfNs);
			return a == null ? null : a.Value;
		}

		private RdfNode ParseNode(XmlElement e)
		{
			string id = Attr(e, "about");
			if (id != null)
				id = Resolve(e, id);
			else if (Attr(e, "ID") != null)
				id = Resolve(e, "#" + Attr(e, "ID"));
			else if (Attr(e, "nodeID") != null)
				id = "_:" + Attr(e, "nodeID");
			else
				id = BlankId();
			RdfNode node = graph.Node(id);
			if (!(e.NamespaceURI == RdfNs && e.LocalName == "Description"))
				node.AddChild(RdfNs + "type", graph.Node(Uri(e)));
			PropertyAttributes(e, node);
			ParseProperties(e, node);
			return node;
		}

		private void PropertyAttributes(XmlElement e, RdfNode node)
		{
			foreach (XmlAttribute a in e.Attributes)
			{
				if (a.NamespaceURI == RdfNs && a.LocalName != "type")
					continue;
				if (a.NamespaceURI == "http://www.w3.org/XML/1998/namespace" || a.NamespaceURI == "http://www.w3.org/2000/xmlns/" || a.NamespaceURI.Length == 0)
					continue;
				if (a.NamespaceURI == RdfNs)
					node.AddChild(RdfNs + "type", graph.Node(Resolve(e, a.Value)));
				else
					node.AddChild(Uri(a), new RdfNode(a.Value));
			}
		}

		private void ParseProperties(XmlElement e, RdfNode node)
		{
			int li = 0;
			foreach (XmlNode c in e.ChildNodes)
			{
				XmlElement p = c as XmlElement;
				if (p == null)
					continue;
				string pred = Uri(p);
				if (pred == RdfNs + "li")
					pred = RdfNs + "_" + (++li);
				node.AddChild(pred, ParseObject(p));
			}
		}

		private RdfNode ParseObject(XmlElement p)
		{
			string parseType = Attr(p, "parseType");
			if (Attr(p, "resource") != null)
				return graph.Node(Resolve(p, Attr(p, "resource")));
			if (Attr(p, "nodeID") != null)
				return graph.Node("_:" + Attr(p, "nodeID"));
			if (parseType == "Literal")
				return new RdfNode(p.InnerXml);
			if (parseType == "Resource")
			{
				RdfNode b = graph.Node(BlankId());
				ParseProperties(p, b);
				return b;
			}
			foreach (XmlNode c in p.ChildNodes)
				if (c is XmlElement)
					return ParseNode((XmlElement)c);
			foreach (XmlAttribute a in p.Attributes)
			{
				if (a.NamespaceURI != RdfNs && a.NamespaceURI != "http://www.w3.org/2000/xmlns/" && a.NamespaceURI != "http://www.w3.org/XML/1998/namespace" && a.NamespaceURI.Length > 0)
				{
					RdfNode b = graph.Node(BlankId());
					PropertyAttributes(p, b);
					return b;
				}
			}
			return new RdfNode(p.InnerText);
		}
	}
}
