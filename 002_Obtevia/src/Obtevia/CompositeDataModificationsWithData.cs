/*
 * Extends the composite modification layout with one optional payload written after all children.
 * It writes a boolean presence flag, then the payload's own async serialization when the payload
 * is present.
 */
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    public abstract class CompositeDataModificationsWithData<DataType> : CompositeDataModifications where DataType : IAsyncBinarySerializable
    {
        public readonly DataType ModificationData;

        public CompositeDataModificationsWithData(DataType modificationData)
        {
            this.ModificationData = modificationData;
        }

        public override async Task Serialize(BinaryWriter writer)
        {
            await base.Serialize(writer);
            if(ModificationData == null)
            {
                // A false flag tells the reader that no payload bytes follow.
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                await ModificationData.SerializeAsync(writer);
            }
        }
    }
}
