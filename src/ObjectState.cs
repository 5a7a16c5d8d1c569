// Object state bits of UEPlayer.States as the server sends them
public enum ObjectState : ulong
{
    STATE_DEAD = 1ul,
    STATE_SILENCE = 2ul,
    STATE_ROOT = 4ul,
    STATE_SNEAK = 8ul,
    STATE_MELEE_DISABLE = 16ul,
    STATE_IDLERESET = 32ul,
    STATE_INVADER = 64ul,
    STATE_DEFENDER = 128ul,
    STATE_PVP_DUEL = 256ul,
    STATE_TRANSFORM = 512ul,
    STATE_GROOM = 1024ul,
    STATE_FOLLOW = 2048ul,
    STATE_CONSTWING = 4096ul,
    STATE_BEING_VAMPIRE = 8192ul,
    STATE_LEAUGE_WAR = 8388608ul,
    STATE_PULLING = 268435456ul,
    STATE_PETCONTROLLED = 2147483648ul,
    STATE_DYING = 4294967296ul,
    STATE_FLOATING = 8589934592ul,
    STATE_UNSELECTABLE = 17179869184ul,
    STATE_PATHMOVE = 549755813888ul,
}

// The control bits of ObjectState that put a player into the controlled state
public enum STATE_TYPE : ulong
{
    STATE_PULLING = ObjectState.STATE_PULLING,
    STATE_PETCONTROLLED = ObjectState.STATE_PETCONTROLLED,
}
