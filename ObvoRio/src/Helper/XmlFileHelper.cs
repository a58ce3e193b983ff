/*
 * Builds, saves, loads and queries small XML documents through one XmlDocument held by
 * XMLFileHelper. Writing goes CreateXMLFile, then WriteXMLCount, which adds a Files element with a
 * count under the root, then Save. The writing methods trace exceptions and return instead of
 * throwing. Load replaces the held document and lets parse or IO errors escape, after which
 * ReadItemValue looks up a child of a top-level element.
 */
using System;
using System.Globalization;
using System.Xml;

using EvdaZa.Helper;

namespace ObvoRio.Helper
{
    public class XMLNode
    {
        public string Name;
        public string Value;

        public XMLNode()
        { }
    }

    class XMLFileHelper
    {
        /// <summary>
        /// Shared by every method: Load and CreateXMLFile replace xmlDocument, and WriteXMLCount
        /// needs xmlRoot from CreateXMLFile or it adds nothing.
        /// </summary>
        XmlDocument xmlDocument;
        XmlElement xmlFilesNode;
        XmlElement xmlRoot;

        public void CreateXMLFile()
        {
            try
            {
                xmlDocument = new XmlDocument();
                xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", "utf-8", null));
                xmlRoot = xmlDocument.CreateElement("root");
                xmlRoot.SetAttribute("version", "1");
                xmlDocument.AppendChild(xmlRoot);
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.TraceMessage(ex.Message);
                return;
            }
        }

        public void WriteXMLCount(int count)
        {
            try
            {
                if (xmlDocument != null && xmlRoot !=null)
                {
                    xmlFilesNode = xmlDocument.CreateElement("Files");
                    xmlFilesNode.SetAttribute("count", count.ToString(CultureInfo.InvariantCulture));
                    xmlRoot.AppendChild(xmlFilesNode);
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.TraceMessage(ex.Message);
                return;
            }
        }

        public void Save(string file)
        {
            try
            {
                // Writing to a side file first and then replacing or moving it means the target is
                // overwritten only after the whole document has been written; File.Replace is
                // called with no backup file.
                string tempFile = file + ".tmp";
                xmlDocument.Save(tempFile);
                if (System.IO.File.Exists(file))
                {
                    System.IO.File.Replace(tempFile, file, null);
                }
                else
                {
                    System.IO.File.Move(tempFile, file);
                }
            }
            catch (Exception ex)
            {
                MHStackTrace.Instance.TraceMessage(ex.Message);
                return;
            }
        }


        public void Load(string filePath)
        {
            xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(filePath);
        }

        /// <summary>
        /// Read the parameter value from XML
        /// </summary>
        /// <param name="name">parameter Name</param>
        /// <returns>parameter value</returns>
        public string ReadItemValue(string name)
        {
            if (xmlDocument != null)
            {
                // SelectSingleNode takes XPath, so name must be a valid child path; a missing node
                // gives null.
                XmlNode node = xmlDocument.SelectSingleNode("Root");
                if (null == node)
                    return null;

                XmlNode node2 = node.SelectSingleNode(name);
                if (node2 != null)
                {
                    string semNotTrim = node2.InnerText;
                    //remove htab and cr
                    char[] trimChars = { '\r', '\t' };
                    // Only carriage returns and tabs are stripped from the ends; spaces and line
                    // feeds stay.
                    semNotTrim = semNotTrim.TrimStart(trimChars);
                    semNotTrim = semNotTrim.TrimEnd(trimChars);
                    return semNotTrim;
                }
            }

            return null;
        }
    }
}
