/*
 * Mouse event component typed for ColorMoverCell targets, which ColorMover adds to each cell.
 */
using SelbeRio.Events;

public class ColorMoverEvent : GenericMouseEvent<ColorMoverCell>{
}
