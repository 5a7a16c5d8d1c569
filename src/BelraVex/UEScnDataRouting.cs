/*
 * A routing point in the scene: the base UEScnData record followed by one Vector3 position, which
 * CloneData, Load and Save each handle after the base part.
 */
namespace BelraVex
{
    public class UEScnDataRouting : UEScnData
    {
        public UEScnDataRouting()
            : base(ScnDataType.SDT_ROUTING)
        {
        }

        public UnityEngine.Vector3 Position { get; set; }

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            UEScnDataRouting routingData = data as UEScnDataRouting;
            if (routingData != null)
            {
                this.Position = routingData.Position;
            }
        }

        /// <summary>
        /// The base fields are read first, matching the order Save writes them. If the base read
        /// fails, Load stops before reading the position.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
                return false;

            this.Position = EditSLBinary.LoadVector3(fs);
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
                return false;

            EditSLBinary.SaveVector3(fs, this.Position);
            return true;
        }
    }
}
