/*
 * Keeps derived data in step with a model by applying batches of modifications. In
 * DerivedDataSegment, Update does nothing and DoHighEffortUpdate returns false unless overridden.
 * LazyDerivedDataSegment defers the work: Update only merges incoming modifications into one
 * pending batch with OrderedMerge, and Get loads the segment and applies that batch once before
 * returning it.
 */
using Obtevia.MicroIfc;
using System.Threading.Tasks;
using System;

namespace Obtevia
{
    public abstract class DerivedDataSegment
    {
        public virtual bool DoHighEffortUpdate()
        {
            return false;
        }

        public async virtual Task Update(Model model, BidirectionalModification bidirectionalModification)
        {
        }
    }

    class LazyDerivedDataSegment<T> where T : DerivedDataSegment
    {
        private Model _model;
        private IAsyncValue<T> _derivedDataSegment;
        private BidirectionalModification _bidirectionalModification;

        public LazyDerivedDataSegment(Model model, IAsyncValue<T> derivedDataSegment)
        {
            _model = model;
            _derivedDataSegment = derivedDataSegment;
        }

        public async Task Update(BidirectionalModification bidirectionalModification, bool highEffort = false)
        {
            _bidirectionalModification = await BidirectionalModification.OrderedMerge(_bidirectionalModification, bidirectionalModification);
        }

        public async Task<T> Get()
        {
            var dds = await _derivedDataSegment.Get();
            if (_bidirectionalModification != null)
            {
                var pending = _bidirectionalModification;
                // Cleared before applying so the same changes are not applied again.
                _bidirectionalModification = null;
                await dds.Update(_model, pending);
            }
            return dds;
        }

        /// <summary>
        /// Returns whatever the underlying async value already holds, without applying pending
        /// modifications.
        /// </summary>
        public bool TryGetReadyValue(out T value)
        {
            return _derivedDataSegment.TryGetReadyValue(out value);
        }
    }
}
