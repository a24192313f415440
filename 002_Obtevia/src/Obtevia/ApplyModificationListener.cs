/*
 * Folds each modification the model reports as applied into one running forward/backward pair. The
 * handler is subscribed in the constructor, and Dispose removes that same handler.
 */
using System;
using System.Threading.Tasks;

namespace Obtevia
{
    public class ApplyModificationListener : IDisposable
    {
        public readonly Model Model;
        public BidirectionalModification MergedModification;

        public ApplyModificationListener(Model model)
        {
            Model = model;
            Model.ModificationAppliedEvent.Add(ModificationApplied);
        }

        private async Task ModificationApplied(BidirectionalModification bidirectionalModification)
        {
            // The first call finds MergedModification null, so the incoming modification is stored
            // as is; each later one is merged after the accumulated pair.
            MergedModification = await BidirectionalModification.OrderedMerge(MergedModification, bidirectionalModification);
        }

        public void Dispose()
        {
            Model.ModificationAppliedEvent.Remove(ModificationApplied);
        }
    }
}
