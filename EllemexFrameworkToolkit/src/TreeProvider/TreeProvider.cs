using System;

namespace Ellemex.Framework.Toolkit.TreeProvider
{
    [Flags]
    public enum NodeAttributes
    {
        None = 0
    }

    public enum SpecialPlace
    {
        None = 0
    }

    public interface INodeInfo
    {
        NodeAttributes Attrib { get; }
    }

    public interface INodeFilter
    {
        bool Allow(INodeInfo node);

        INodeFilter Clone();
    }
}
