using System.Collections.Generic;

namespace BelraVex
{
    /// <summary>
    /// The scene's entities: those waiting to load (the add list) and the loaded ones by GUID.
    /// </summary>
    public class UEScnEntityMan
    {
        private List<UEEntity> mAddLst = new List<UEEntity>();
        private Dictionary<long, UEEntity> mEntityDic = new Dictionary<long, UEEntity>();

        public List<UEEntity> GetAddlst()
        {
            return mAddLst;
        }

        public Dictionary<long, UEEntity> GetEntityDic()
        {
            return mEntityDic;
        }
    }
}
