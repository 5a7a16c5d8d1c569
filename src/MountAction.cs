// Request kinds of UEHostMount.RequestMount: 0 get off, 1 ride, 2 make the active (ridden-out) mount
public enum MountAction
{
    RIDE_OFF = 0,
    RIDE_ON = 1,
    ACTIVE_MOUNT = 2,
}
