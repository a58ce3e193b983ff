/*
 * Holds the data that describes one tree node. Name and URI are fixed at construction, while the
 * special place, attribute flags and icon can be changed later. Icon stays null until it is
 * assigned.
 */
using Ellemex.Framework.Toolkit.TreeProvider;
using System;
using System.Drawing;

namespace Ellemex.Framework.Toolkit.SimpleTreeProvider
{
    public class SimpleNodeInfo : INodeInfo
    {
        public SimpleNodeInfo(Uri uri, string name, NodeAttributes na, SpecialPlace place)
        {
            Uri = uri;
            Name = name;
            Attrib = na;
            SpecialPlace = place;
        }

        public string Name { get; private set; }
        public Uri Uri { get; private set; }

        public SpecialPlace SpecialPlace { get; set; }

        public NodeAttributes Attrib { get; set; }

        public Icon Icon { get; set; }
    }
}
