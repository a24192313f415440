/*
 * Base for feature blocks; each subclass reports its slot count through Length.
 */
using Obtevia.MicroIfc;

namespace Obtevia.AI
{
    public abstract class TensorGenerator
    {
        public abstract int Length { get; }
    }
}
