using UnityEngine;

/// <summary>
/// Music over the background music of the map, such as the fighting music; when it stops, the
/// map's music comes back.
/// </summary>
public class UEMusicMan
{
    private const string FIGHTING_MUSIC = "Sound&Music&Fighting";
    private const float TRANS_SECOND = 1.0f;

    private MUSIC_DEF mCurMusic = MUSIC_DEF.NONE;

    public void PlayMusic(MUSIC_DEF music)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (music == MUSIC_DEF.NONE || music == mCurMusic || world == null)
        {
            return;
        }
        mCurMusic = music;
        world.PlayBackMusic(GetMusicPath(music), TRANS_SECOND);
    }

    public void StopMusic(MUSIC_DEF music)
    {
        UEWorld world = UEGlobal.GetCurWorld();
        if (music != mCurMusic || world == null)
        {
            return;
        }
        mCurMusic = MUSIC_DEF.NONE;
        if (world.InstInfo != null)
        {
            world.PlayBackMusic(world.InstInfo.BackMusic, TRANS_SECOND);
        }
    }

    // the map's music has been changed: nothing plays over it
    public void Clear()
    {
        mCurMusic = MUSIC_DEF.NONE;
    }

    private string GetMusicPath(MUSIC_DEF music)
    {
        switch (music)
        {
            case MUSIC_DEF.FIGHTING:
                return FIGHTING_MUSIC;
            default:
                return string.Empty;
        }
    }
}
