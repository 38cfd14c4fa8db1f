using System.Collections.Generic;
using System.Xml;

namespace ZStart.Core.Common
{
    /// <summary>
    /// An element of an XML text: its attributes and inner text.
    /// </summary>
    public class XMLNode
    {
        private readonly XmlElement element;

        public XMLNode(XmlElement element)
        {
            this.element = element;
        }

        internal XmlElement xml
        {
            get { return element; }
        }

        /// <summary>
        /// The attribute's text, or an empty string when the element does not have it.
        /// </summary>
        public string GetAttribute(string name)
        {
            return element.GetAttribute(name);
        }

        public string textValue
        {
            get { return element.InnerText; }
        }
    }

    /// <summary>
    /// Reads an XML text and finds its elements by tag name.
    /// </summary>
    public class XMLReader
    {
        private readonly XmlDocument document = new XmlDocument();
        private readonly XMLNode root;

        public XMLReader(string xml)
        {
            document.LoadXml(xml);
            root = new XMLNode(document.DocumentElement);
        }

        public XMLNode rootNode
        {
            get { return root; }
        }

        /// <summary>
        /// Every element with the tag anywhere in the text, in document order.
        /// </summary>
        public List<XMLNode> GetNodeList(string tag)
        {
            List<XMLNode> list = new List<XMLNode>();
            foreach (XmlNode n in document.GetElementsByTagName(tag)) list.Add(new XMLNode((XmlElement)n));
            return list;
        }

        /// <summary>
        /// The first element with the tag anywhere in the text, or null.
        /// </summary>
        public XMLNode GetNode(string tag)
        {
            List<XMLNode> list = GetNodeList(tag);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// The first child element of a node with the tag, or null.
        /// </summary>
        public XMLNode GetNode(XMLNode node, string tag)
        {
            List<XMLNode> list = GetNodeList(node, tag);
            return list.Count > 0 ? list[0] : null;
        }

        /// <summary>
        /// The child elements of a node with the tag, in document order.
        /// </summary>
        public List<XMLNode> GetNodeList(XMLNode node, string tag)
        {
            List<XMLNode> list = new List<XMLNode>();
            foreach (XmlNode n in node.xml.ChildNodes)
            {
                if (n is XmlElement && n.Name == tag) list.Add(new XMLNode((XmlElement)n));
            }
            return list;
        }
    }
}
