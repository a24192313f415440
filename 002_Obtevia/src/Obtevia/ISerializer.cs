/*
 * Converts a T to and from both a binary stream and a Newtonsoft JToken, with each reading method
 * matched by a writing one.
 */
using Newtonsoft.Json.Linq;
using System.IO;

namespace Obtevia
{
    public interface ISerializer<T>
    {
        T FromBinary(BinaryReader reader);
        T FromJson(JToken token);
        void ToBinary(T value, BinaryWriter writer);
        JToken ToJson(T value);
    }
}
