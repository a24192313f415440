/*
 * Pairs a forward change set with the backward set that reverses it, and merges two consecutive
 * pairs into one.
 */
using System.Threading.Tasks;

namespace Obtevia
{
    public class BidirectionalModification
    {
        public readonly ModelModifications Forward;
        public readonly ModelModifications Backward;

        /// <summary>
        /// m1 is the earlier step and m2 the later one; when m1 is null, m2 is returned unchanged.
        /// </summary>
        public static async Task<BidirectionalModification> OrderedMerge(BidirectionalModification m1, BidirectionalModification m2)
        {
            if (m1 == null)
            {
                return m2;
            }
            ModelModifications mergedForward = await ModelModifications.OrderedMerge(m1.Forward, m2.Forward);
            // The operands are swapped here because undoing m1 then m2 means undoing m2 first, so
            // m2.Backward precedes m1.Backward.
            ModelModifications mergedBackward = await ModelModifications.OrderedMerge(m2.Backward, m1.Backward);
            return new BidirectionalModification(mergedForward, mergedBackward);
        }

        public BidirectionalModification(ModelModifications forward, ModelModifications backward)
        {
            Forward = forward;
            Backward = backward;
        }
    }
}
