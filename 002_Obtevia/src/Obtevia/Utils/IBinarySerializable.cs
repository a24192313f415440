/*
 * Defines the contract for types that write themselves to a BinaryWriter.
 */
using System.IO;

namespace Obtevia.Utils
{
	public interface IBinarySerializable
	{
		void Serialize(BinaryWriter writer);
	}
}
