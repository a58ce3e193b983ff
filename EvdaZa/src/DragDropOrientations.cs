/*
 * Flags for which axes scroll and which insert during drag and drop; combined values pair them,
 * e.g. vertical scroll with horizontal insert.
 */
using System;

namespace EvdaZa
{
    [Flags]
    public enum DragDropOrientations
    {
        None = 0,

        HorizontalScroll = 1 << 0,
        VerticalScroll = 1 << 1,

        HorizontalInsert = 1 << 2,
        VerticalInsert = 1 << 3,

        BothHorizontal = HorizontalScroll | HorizontalInsert,
        BothVertical = VerticalScroll | VerticalInsert,

        WrapVertical = VerticalScroll | HorizontalInsert,
    }
}
