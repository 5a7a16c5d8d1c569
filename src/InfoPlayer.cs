using UnityEngine;

// State part of a player's info: state bits and what the player shows
public class InfoPlayerState
{
    public ulong state;
    public int idChanged;
    public uint servantId;
    public uint followingId;
    public int wingId;
    public uint horcruxId;
    public int caste;
    public long idLeague;
    public uint show_title;
}

// Another player as the server sends it into sight (UEPlayerMan.ElsePlayerEnter)
public class InfoPlayer
{
    public long cid;
    public string name;
    public int level;
    public int prof;
    public int gender;
    public int branch;
    public uint faction;
    public uint skinId;
    public Vector3 pos;
    public byte sdir;
    public int hp;
    public int maxHp;
    public InfoPlayerState infoState = new InfoPlayerState();
}
