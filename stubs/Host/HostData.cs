/*
 * The host stand-in's data file (HostData.xml beside it): settings, accounts and dealers, the risk
 * rule catalogue, scrips with their market values, and whatever else the host serves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Host
{
    public class HostData
    {
        public XElement Root { get; }

        public HostData(XElement root)
        {
            Root = root;
        }

        public static HostData Load(string path = null)
        {
            path ??= Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HostData.xml");
            return new HostData(XDocument.Load(path).Root);
        }

        /// <summary>
        /// The value of a Setting element by name, or "" where there is none.
        /// </summary>
        public string Setting(string name)
        {
            return (string)Root.Element("Settings")?.Elements("Setting").FirstOrDefault(e => (string)e.Attribute("Name") == name)?.Attribute("Value") ?? "";
        }

        /// <summary>
        /// The elements named item under the element named list.
        /// </summary>
        public IEnumerable<XElement> Items(string list, string item)
        {
            return Root.Element(list)?.Elements(item) ?? Enumerable.Empty<XElement>();
        }
    }
}
