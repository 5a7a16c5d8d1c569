/// <summary>
/// Builds display-only player models from a DemoPlayerInfo bundle. Init copies the id, profession,
/// gender, skin, horcrux, weapon and effect level onto a UEDemoPlayer, then either loads the model
/// or fires the load callback at once. When a model load ends, OnPlayerModelLoaded renames the
/// object, starts a create-show or stand action and hands the load result to that same callback.
/// UpdateEquipment records which equipment slots differ from the current ones as bits in
/// mNewEquipMask. DemoPlayerID lists named long id constants.
/// </summary>
public class DemoPlayerInfo
{
    public long pid;
    public int gender;
    public int profession;
    public uint weaponId;
    public uint skinId;
    public uint horcruxId;
    public int effectLvl;
    public bool createrole = false;
    public System.Action<BelraVex.UEEntityMessageParam> loadedCallBack;
}

public class UEDemoPlayer : UEPlayer
{
    public UEDemoPlayer( UEPlayerMan manager ) : base( manager )
    {
    }

    public void Init( DemoPlayerInfo info, bool isLoadModel = true ) 
    {
        CID = info.pid;
        Profession = info.profession;
        Gender = info.gender;
        HorcruxId = info.horcruxId;
        SetNewSkin( info.skinId );
        mIsCreateDemo = info.createrole;
        loadedCallBack = info.loadedCallBack;
        // Mask value 1 flags only bit 0 as changed, while the weapon id is written to the slot
        // indexed by BODY_PART_WEAPON.
        mNewEquipMask = 1;
        mNewEquips[(int)(BODY_PART_TYPE.BODY_PART_WEAPON)] = info.weaponId;
        SetServerEffectLv(info.effectLvl);
        if (ObjTransform != null)
        {
            ObjTransform.gameObject.name = "DemoPlayer_" + Profession + "_" + Gender + "_" + CID;
        }

        // When the model is not loaded, the callback still runs with a fresh empty parameter, so
        // callers get their callback in both branches.
        if ( isLoadModel )
            LoadPlayerModel();
        else if( loadedCallBack != null )
        {
            loadedCallBack( new BelraVex.UEEntityMessageParam() );
        }
    }

    protected override void OnPlayerModelLoaded( BelraVex.UEEntityMessageParam param )
    {
        base.OnPlayerModelLoaded( param );

        // Only a finished ENTITY load with a live GameObject is renamed and animated, but every
        // load result, including other types, still reaches the callback below.
        if( param.LoadType == BelraVex.UEMODEL_TYPE.ENTITY && PlayerEntity != null &&
            PlayerEntity.GameObject != null )
        {
            ObjTransform.gameObject.name = "DemoPlayer_" + Profession + "_" + Gender + "_" + CID;

            if( mIsCreateDemo )
            {
                PlayAction( UEPlayerDef.PLAYER_ACTION.ACT_CREATE_SHOW, false, false );
            }
            else
            {
                PlayStandAction( true, false );
            }
        }

        if( loadedCallBack != null )
        {
            loadedCallBack( param );
        }
    }

    public bool IsResComplete()
    {
        if( PlayerEntity == null || PlayerEntity.GameObject == null )
        {
            return false;
        }
        return true;
    }

    public void UpdateEquipment( uint[] equips, int effectLvl )
    {
        // The effect level is applied even when equips is null; in that case the mask and the
        // slots stay untouched.
        SetServerEffectLv(effectLvl);
        if( equips == null )
        {
            return;
        }

        mNewEquipMask = 0;
        mNewEquips = new uint[equips.Length];
        for( int i = 0; i < equips.Length; ++i )
        {
            if( Equips[i] != equips[i] )
            {
                // Each slot whose id differs from Equips sets bit i, and i & 31 keeps the shift
                // inside 32 bits, so slot 33 would set bit 1. For example, old {5,7} and new {5,9}
                // give a mask of 2.
                mNewEquipMask = mNewEquipMask | ( 1u << ( i & 31 ) );
            }
            mNewEquips[i] = equips[i];
        }
    }

    public override void Release()
    {
        base.Release();
        // Clearing the callback after the base release means OnPlayerModelLoaded will not invoke
        // it afterward.
        loadedCallBack = null;
    }

    protected bool mIsCreateDemo;
    protected System.Action<BelraVex.UEEntityMessageParam> loadedCallBack;
}

public class DemoPlayerID
{
    public const long INVALID = 0;

    /// <summary>
    /// Ids 1 to 10 pair each creation profession with a male id and a female id.
    /// </summary>
    public const long CREATE_WARRIOR_MALE = 1;
    public const long CREATE_WARRIOR_FEMALE = 2;
    public const long CREATE_DEMON_MALE = 3;
    public const long CREATE_DEMON_FEMALE = 4;
    public const long CREATE_MAGE_MALE = 5;
    public const long CREATE_MAGE_FEMALE = 6;
    public const long CREATE_DANCER_MALE = 7;
    public const long CREATE_DANCER_FEMALE = 8;
    public const long CREATE_ARCHER_MALE = 9;
    public const long CREATE_ARCHER_FEMALE = 10;

    public const long LOGIN_SELECT_1 = 11;
    public const long LOGIN_SELECT_2 = 12;
    public const long LOGIN_SELECT_3 = 13;

    public const long FULLSCREEN_TALK = 20;

    public const long NORMAL_TALK = 21;

    public const long EQUIP_SHOW_DEMO = 22;

    public const long SKIN_PREVIEW_MALE = 23;

    public const long SKIN_PREVIEW_FEMALE = 24;

    public const long SKILL_UI_PLAYER = 25;
    public const long SKILL_UI_TARGET = 26;

    public const long SWITCH_PROF_LEFT = 27;
    public const long SWITCH_PROF_RIGHT = 28;

    public const long OBSERVE_SHOW_DEMO = 29;
}
