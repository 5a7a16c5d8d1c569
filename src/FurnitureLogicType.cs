// How a furniture type is placed (UEHomeFurnitureMan.GetLogicType): on the cell grid, one piece a
// type in a fixed slot (walls, floor, doors ...), or not at all
public enum FurnitureLogicType
{
    Error = -1,
    Normal = 0,
    SingleFixed = 1,
    Copy = Normal,      // the grid pieces as UEHomeCellMan names them: several copies of one tid may stand at once
    OtherCustom = 3,
}

// What stands in a cell besides its floor piece
public enum CellSpecialFurnitureType
{
    RAISE = 0,          // pieces put on top of a raisable one
    FLOOR = 1,          // the floor piece under them
}
