/*
 * Bit flags for the edges a resize handle moves; corner and all-sides values combine single-edge
 * bits.
 */
using System;

namespace EvdaZa.Controls
{
    [Flags]
    internal enum Directions
    {
        SizeN = 1 << 0,
        SizeE = 1 << 1,
        SizeS = 1 << 2,
        SizeW = 1 << 3,
        SizeNW = SizeW | SizeN,
        SizeNE = SizeN | SizeE,
        SizeSW = SizeW | SizeS,
        SizeSE = SizeS | SizeE,
        SizeAll = SizeN | SizeE | SizeS | SizeW,
    }
}
