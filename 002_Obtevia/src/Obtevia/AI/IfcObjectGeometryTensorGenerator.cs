/*
 * Writes the geometric features of one object: the size of its cached bounds, followed by their
 * position relative to the whole model's bounds. Both parts are delegated to dedicated
 * sub-generators.
 */
using static Obtevia.MicroIfc.DeclarationTable;
using Obtevia.SystemNumericsExtensions;
using System.Threading.Tasks;

namespace Obtevia.AI
{
    public class IfcObjectGeometryTensorGenerator : TensorGenerator
    {
        public static IfcObjectGeometryTensorGenerator Create()
        {
            return new IfcObjectGeometryTensorGenerator();
        }

        private Vertor3BoundsSizeTensorGenerator _vertor3BoundSizeTensorGenerator = Vertor3BoundsSizeTensorGenerator.Create();
        private Vertor3BoundsRelativePositionTensorGenerator _vertor3RelativePositionTensorGenerator = Vertor3BoundsRelativePositionTensorGenerator.Create();

        private IfcObjectGeometryTensorGenerator()
        {
        }

        public override int Length =>
            _vertor3BoundSizeTensorGenerator.Length +
            _vertor3RelativePositionTensorGenerator.Length;

        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Model model, QGuid guid, CachedTensorData cachedTensorData)
        {
            var bounds = await cachedTensorData.ObjectBounds(guid);
            // Objects without bounds leave the block untouched but still advance by the full
            // Length, so every following segment keeps its offset.
            if (bounds.IsEmpty)
            {
                return startIndex + Length;
            }

            startIndex = await _vertor3BoundSizeTensorGenerator.WriteTensor(writeTo, startIndex, bounds);
            // Model bounds are requested only for objects that have bounds, either their own or
            // through their children.
            startIndex = await _vertor3RelativePositionTensorGenerator.WriteTensor(writeTo, startIndex, bounds, await cachedTensorData.ModelBounds());

            return startIndex;
        }
    }
}
