/*
 * Reads one horcrux definition in this order: an icon, five weapon_model blocks of four unsigned
 * ids each (16 bytes per block), an effect stage, two UnlockItem pairs, activeStage, the required
 * horcrux count, two UnlockTask triples, maxStage and 20 stage ids, 220 bytes in all. The nested
 * classes each parse their own fields from the shared reader, so the outer method only sets the
 * order. That order differs from the field declarations, and the read order is what fixes the
 * layout.
 */
using System.IO;
public class HORCRUX_CONFIG : DATA_CONFIG 
{
	public class UnlockItem
	{
        public uint unlock_req_item_tid;
        public uint unlock_req_item_num;

		public void load_data(BinaryReader br)
		{
            unlock_req_item_tid = br.ReadUInt32();
            unlock_req_item_num =br.ReadUInt32();
        }
	};
	public class UnlockTask
	{
        public uint unlock_taskId;
        public uint task_num;
        public uint task_desc_id;

		public void load_data(BinaryReader br)
		{
            unlock_taskId = br.ReadUInt32();
            task_num = br.ReadUInt32();
            task_desc_id = br.ReadUInt32();
        }
	};
	public class weapon_model
	{
       public uint					file_model_male;			//武器模型id
       public uint					file_model_female;			//武器模型id
       public uint					file_model_male_l;
       public uint					file_model_female_l;
            
		public void load_data(BinaryReader br)
		{
            file_model_male = br.ReadUInt32();
            file_model_female = br.ReadUInt32();
            file_model_male_l = br.ReadUInt32();
            file_model_female_l = br.ReadUInt32();
        }
	}
    public int 									file_icon;                  //魂器图标
   public weapon_model					warrior_weapon;			//武器信息1
   public weapon_model					demon_weapon;			//武器信息2
   public weapon_model					mage_weapon;			//武器信息3
   public weapon_model					dancer_weapon;			//武器信息4
   public weapon_model					archer_weapon;			//武器信息5
   public uint							activate_effect_stage;		//激活特效的阶段
   public int							activeStage;		//激活魂器阶段对应的阶段部件
   public int                           maxStage;           //魂器总共有多少个阶段
   public UnlockItem[]				unlockItems = new UnlockItem[2];
   public uint							unlock_req_horcrux_num;		//魂器解锁需要的魂器数量
   public UnlockTask[]				unlockTasks = new UnlockTask[2];                     //解锁任务组
   public uint[]					horcruxStageIds = new uint[20];  


	public override void load_data(BinaryReader br)
	{
        file_icon = br.ReadInt32();

        warrior_weapon = new weapon_model();
        warrior_weapon.load_data(br);

        // On the stream the mage block comes second and the demon block third, although
        // demon_weapon is declared before mage_weapon. Reordering these calls to match the
        // declarations would swap the two models.
        mage_weapon = new weapon_model();
        mage_weapon.load_data(br);

        demon_weapon = new weapon_model();
        demon_weapon.load_data(br);

        dancer_weapon = new weapon_model();
        dancer_weapon.load_data(br);

        archer_weapon = new weapon_model();
        archer_weapon.load_data(br);

        activate_effect_stage = br.ReadUInt32();

        for (int i = 0; i < unlockItems.Length; ++i)
        {
            unlockItems[i] = new UnlockItem();
            unlockItems[i].load_data(br);
        }

        // activeStage and maxStage are not adjacent on the stream: activeStage follows the unlock
        // items, and maxStage follows the unlock tasks.
        activeStage = br.ReadInt32();

        unlock_req_horcrux_num = br.ReadUInt32();

        for (int i = 0; i < unlockTasks.Length; ++i)
        {
            unlockTasks[i] = new UnlockTask();
            unlockTasks[i].load_data(br);
        }
        
        maxStage = br.ReadInt32();
        // Always reads 20 ids, whatever maxStage holds.
        for (int i = 0; i < horcruxStageIds.Length; ++i)
        {
            horcruxStageIds[i] = br.ReadUInt32();
        }
	}
}
