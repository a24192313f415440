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
    }
}
