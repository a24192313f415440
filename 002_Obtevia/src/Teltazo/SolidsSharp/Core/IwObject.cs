using System.Diagnostics;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// The root of the kernel's object model. Every object can be cloned, knows the type it is
    /// stored under, and writes and reads its own fields; reading is in two steps, fields first
    /// and references (OnInitReferences) once every object of the stream exists.
    /// </summary>
    public abstract partial class IwObject
    {
        /// <summary>
        /// A deep copy as CloneImpl makes it.
        /// </summary>
        public virtual IwObject Clone(CloneUtils.CloneOpts? opts = null)
        {
            return CloneImpl(opts);
        }

        /// <summary>
        /// Makes the copy. An object that can't be copied member by member returns a shallow copy,
        /// which a class with owned sub-objects overrides.
        /// </summary>
        protected virtual IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            return (IwObject)MemberwiseClone();
        }

        /// <summary>
        /// The type the object is stored under; each stored class overrides it.
        /// </summary>
        public virtual SerializationType ObjectType()
        {
            throw new IwException("object type is not serializable: " + GetType().Name);
        }

        /// <summary>
        /// Writes the object's own fields; subclasses call base first and add theirs.
        /// </summary>
        public virtual void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
        }

        /// <summary>
        /// Called once every object of a stream is read and its references are set; returns
        /// false when the object can't be completed, which fails the load.
        /// </summary>
        public virtual bool OnInitReferences()
        {
            return OnInitFields();
        }

        /// <summary>
        /// Rebuilds what depends on the fields alone (caches, derived values).
        /// </summary>
        public virtual bool OnInitFields()
        {
            return true;
        }

        /// <summary>
        /// A description for debugging; mode selects how much detail a subclass gives.
        /// </summary>
        public virtual string ToStringDetailed(int mode)
        {
            return ToString();
        }

        /// <summary>
        /// Writes the detailed description to the debug output.
        /// </summary>
        public virtual void Dump()
        {
            Debug.WriteLine(ToStringDetailed(0));
        }
    }
}
