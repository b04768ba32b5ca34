using System.IO;

namespace FOMS_commons.Interfaces
{
    /// <summary>
    /// An item that FileStreamList stores: ReadBinary must read back exactly what WriteBinary wrote.
    /// </summary>
    public interface IBinaryStored
    {
        void WriteBinary(BinaryWriter writer);
        void ReadBinary(BinaryReader reader);
    }
}
