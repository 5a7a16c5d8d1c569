// 玩家之间的决斗过程
using SvrSS2C;


/// <summary>
/// Holds the duel reward values, which can be read from outside but set only inside this class, and
/// the enum of duel phases.
/// </summary>
public class UEHostDuel {
    private UECounter mCntPrepare = new UECounter();

    // 决斗胜利的时候，增加的奖励
    public int CashAdd { get; private set; }

    public int VipGiftReceived { get; private set; }


    public enum DUEL_STATE
    {

        /** 没有决斗 **/
        DUEL_STATE_NONE = 0,
        /** 决斗准备中 **/
        DUEL_STATE_PREPARE = 1, // 决斗在准备阶段， 玩家的info是无色的
        /** 决斗已开始 **/
        DUEL_STATE_FIGHTING = 2,// 决斗开始

    };

    public UEHostDuel()
    {
    }

    public void Tick(uint deltime)
    {
    }
}
