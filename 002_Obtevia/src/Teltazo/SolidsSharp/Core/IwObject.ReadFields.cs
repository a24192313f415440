namespace Teltazo.SolidsSharp.Core
{
    public abstract partial class IwObject
    {
        /// <summary>
        /// Reads what WriteFields wrote, in the same order; references are filled later by the
        /// reader.
        /// </summary>
        public virtual void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
        }

        /// <summary>
        /// Fills a newly created object from the reader (the static Read factories call it) and
        /// returns it; OnInitReferences completes it once the whole stream is read.
        /// </summary>
        public IwObject Init(IwObjectsReader reader, in SerializationOpts opts)
        {
            ReadFields(reader, in opts);
            return this;
        }
    }
}
