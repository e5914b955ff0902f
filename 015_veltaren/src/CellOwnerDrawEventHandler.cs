/*
 * Delegate signature for the owner-draw events of grid cells.
 */
namespace veltaren
{
    public delegate void CellOwnerDrawEventHandler(object sender, DGVCellDrawingEventArgs e);
}
