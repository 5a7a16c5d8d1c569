// Environment tags of the collision brushes
public enum ENVDEF
{
    ENVTAG_GROUND = 1,
    ENVTAG_WALL = 2,
}
