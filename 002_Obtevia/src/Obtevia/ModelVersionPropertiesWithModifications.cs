/*
 * Pairs version properties with model modifications and writes both to one BinaryWriter, awaiting
 * the modifications' asynchronous Serialize.
 */
using System.IO;
using System.Threading.Tasks;

namespace Obtevia
{
    public class ModelVersionPropertiesWithModifications : IAsyncBinarySerializable
    {
        public readonly ModelVersionProperties ModelVersionProperties;
        public readonly ModelModifications ModelModifications;

        public ModelVersionPropertiesWithModifications(ModelVersionProperties modelVersionProperties, ModelModifications modelModifications)
        {
            ModelVersionProperties = modelVersionProperties;
            ModelModifications = modelModifications;
        }

        public async Task SerializeAsync(BinaryWriter writer)
        {
            // The order matters to any reader: the properties' fixed layout comes before the
            // modification data.
            ModelVersionProperties.Serialize(writer);
            await ModelModifications.Serialize(writer);
        }
    }
}
