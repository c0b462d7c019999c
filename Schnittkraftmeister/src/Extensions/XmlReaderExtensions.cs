using System;
using System.Xml;

namespace Schnittkraftmeister.Extensions
{
    /// <summary>
    /// XmlReader extensions.
    /// </summary>
    internal static class XmlReaderExtensions
    {
        /// <summary>
        /// Convenient wrapper around XmlReader.Read().
        /// Reads the next node and optionally tests if it is one of the allowed node names.
        /// </summary>
        /// <param name="reader">The XmlReader instance to operate on.</param>
        /// <param name="nodeNames">If given, method terminates with an exception if <paramref name="reader"/>.Name is not one of the given node names in this collection.</param>
        internal static void Read(this XmlReader reader, params String[] nodeNames)
        {
            if (!reader.Read())
            {
                throw new Exception("XmlReader Read() failed");
            }
            // Without names any node is accepted.
            if (nodeNames != null && nodeNames.Length > 0 && Array.IndexOf(nodeNames, reader.Name) <= -1)
            {
                throw new Exception("Node name '" + reader.Name + "' is not included in nodeNames array");
            }
        }

        /// <summary>
        /// Convenient wrapper around XmlReader.Read().
        /// Reads the next node, tests its node type and optionally tests its node name.
        /// </summary>
        /// <param name="reader">The XmlReader instance to operate on.</param>
        /// <param name="nodeType">The expected node type. An Exception is thrown if reader.NodeType != nodeType.</param>
        /// <param name="nodeName">The expected node name. An Exception is thrown if reader.Name != nodeName. Default is null, in this case no test is made.</param>
        internal static void Read(this XmlReader reader, XmlNodeType nodeType, String nodeName = null)
        {
            if (!reader.Read())
            {
                throw new Exception("XmlReader Read() failed");
            }
            if (reader.NodeType != nodeType)
            {
                throw new Exception("Node type '" + reader.NodeType.ToString() + "' != '" + nodeType.ToString() + "'");
            }
            if (nodeName != null && reader.Name != nodeName)
            {
                throw new Exception("Node name '" + reader.Name + "' != '" + nodeName + "'");
            }
        }
    }
}
