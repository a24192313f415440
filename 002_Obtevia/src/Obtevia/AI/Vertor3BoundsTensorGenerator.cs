/*
 * Derives small feature blocks from axis-aligned bounds. The relative position generator writes
 * four slots describing where a box's top and bottom lie along Z within a reference box. The size
 * generator writes seven slots of raw and compressed size measures. Both return the index just
 * after their block for chaining.
 */
using Obtevia.SystemNumericsExtensions;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.AI
{
    public class Vertor3BoundsRelativePositionTensorGenerator: TensorGenerator
    {
        public static Vertor3BoundsRelativePositionTensorGenerator Create()
        {
            return new Vertor3BoundsRelativePositionTensorGenerator();
        }

        private Vertor3BoundsRelativePositionTensorGenerator()
        {
        }

        public override int Length => 4;

        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Vector3Bounds bounds, Vector3Bounds relativeTo)
        {
            await WriteTopBottomDistances(writeTo, startIndex, bounds, relativeTo);
            return startIndex + Length;
        }

        public async Task WriteTopBottomDistances(float[] writeTo, int startIndex, Vector3Bounds bounds, Vector3Bounds relativeTo)
        {
            // For example, a reference spanning Z 0 to 10 and a box spanning Z 2 to 7 give a top
            // offset of 3 and a bottom offset of 2, then ratios of 0.3 and 0.2. The offsets stay
            // in bound units and may be negative, while the ratios are clamped to 0..1.
            var relativeToHeight = relativeTo.MaxZ - relativeTo.MinZ;
            var topOffset = relativeTo.MaxZ - bounds.MaxZ;
            var bottomOffset = bounds.MinZ - relativeTo.MinZ;
            writeTo[startIndex] = (float)topOffset;
            writeTo[startIndex + 1] = (float)bottomOffset;
            if (relativeToHeight > 0)
            {
                writeTo[startIndex + 2] = (float)Math.Min(1, Math.Max(0, topOffset / relativeToHeight));
                writeTo[startIndex + 3] = (float)Math.Min(1, Math.Max(0, bottomOffset / relativeToHeight));
            }
            else
            {
                // With a reference of zero or negative height no ratio can be formed. Slot 2
                // becomes 1 when the box top reaches the reference top, and slot 3 becomes 1 only
                // when the box bottom lies strictly above the reference bottom.
                if (bounds.MaxZ >= relativeTo.MaxZ)
                    writeTo[startIndex + 2] = 1;
                else
                    writeTo[startIndex + 2] = 0;

                if (relativeTo.MinZ >= bounds.MinZ)
                    writeTo[startIndex + 3] = 0;
                else
                    writeTo[startIndex + 3] = 1;
            }
        }
    }

    public class Vertor3BoundsSizeTensorGenerator : TensorGenerator
    {
        public static Vertor3BoundsSizeTensorGenerator Create()
        {
            return new Vertor3BoundsSizeTensorGenerator();
        }

        private Vertor3BoundsSizeTensorGenerator()
        {
        }

        public override int Length => 7;

        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Vector3Bounds bounds)
        {
            // For example, a size of (3, 4, 12) gives length 13, height 12 and plan diagonal 5.
            // Their compressed values are about 0.929, 0.923 and 0.833, and the ratio 12 / 5 = 2.4
            // compresses to about 0.706.
            var length = (float)bounds.Size.Length();
            var height = (float)bounds.Size.Z;
            var planDiagonal = (float)Math.Sqrt(Math.Pow(bounds.Size.X, 2) + Math.Pow(bounds.Size.Y, 2));

            writeTo[startIndex] = length;
            writeTo[startIndex + 1] = TensorTools.Compress(length);
            writeTo[startIndex + 2] = height;
            writeTo[startIndex + 3] = TensorTools.Compress(height);
            writeTo[startIndex + 4] = planDiagonal;
            writeTo[startIndex + 5] = TensorTools.Compress(planDiagonal);
            // A zero plan diagonal gets 1, which avoids dividing by zero.
            if (planDiagonal == 0)
                writeTo[startIndex + 6] = 1;
            else
                writeTo[startIndex + 6] = TensorTools.Compress(height / planDiagonal);
            return startIndex + Length;
        }
    }
}
