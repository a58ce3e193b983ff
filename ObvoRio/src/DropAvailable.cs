/*
 * What IDropTarget.CanDrop answers when a drop is accepted: a copy onto the whole target, drawn
 * without an insertion mark (EvdaZa's DragDropHelper shows the mark for every value but 2).
 */
namespace ObvoRio
{
    public enum DropAvailable
    {
        Copy = 2,
    }
}
