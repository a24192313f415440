/*
 * Copies a fixed float array into a larger tensor at a given offset and returns the offset just
 * past it; the method completes without awaiting anything.
 */
using System.Threading.Tasks;

namespace Obtevia.AI
{
    public class ConstantTensorGenerator : TensorGenerator
    {
        public readonly float[] Values;

        public ConstantTensorGenerator(float[] values)
        {
            Values = values;
        }

        public override int Length => Values.Length;

        public async Task<int> WriteTensor(float[] writeTo, int startIndex)
        {
            for (int i = 0; i < Length; i++)
            {
                writeTo[startIndex + i] = Values[i];
            }
            return startIndex + Length;
        }
    }
}
