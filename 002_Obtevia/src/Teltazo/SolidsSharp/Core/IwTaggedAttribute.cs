/*
 * Attaches a string tag to an attribute, with static helpers that find or remove tagged attributes
 * on an owner by exact tag match and treat a null owner as having none. Equality, cloning and
 * serialization add the tag on top of the base attribute's handling, and the tag is written after
 * the base fields, so reading must follow the same order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Core
{
    public class IwTaggedAttribute : IwAttribute
    {
        private string _tag;
        public string Tag
        {
            get { return _tag; }
        }
        public IwTaggedAttribute(string tag) : base()
        { _tag = tag; }

        /// <summary>
        /// Returns null when the owner is null or no attribute of type T has a matching tag.
        /// </summary>
        public static T FindFirstAttribute<T>(IwAObject user, string tag) where T : IwTaggedAttribute
        {
            return user != null ?
                user.GetFirstAttributeOfType<T>(attr => attr.Tag == tag) : null;
        }
        public static IEnumerable<T> FindAttributes<T>(IwAObject user, string tag) where T : IwTaggedAttribute
        {
            // A null owner gives an empty sequence rather than null.
            return user?.EnumerateAttributes<T>().Where(attr => attr.Tag == tag) ?? Enumerable.Empty<T>();
        }

        public static void RemoveAll(IwAObject user, string tag)
        {
            // Removes matching attributes of any IwTaggedAttribute subtype.
            user?.RemoveAttributes<IwTaggedAttribute>(attr => attr.Tag == tag);
        }

        public override bool SameData(IwAttribute attribute)
        {
            if (!(attribute is IwTaggedAttribute nm))
                return false;
            return base.SameData(attribute) && nm.Tag == _tag;
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            // The clone is built from the tag alone and ignores opts.
            return new IwTaggedAttribute(Tag);
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            writer.Write(_tag);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);
            // Read after the base fields to mirror the order used by WriteFields.
            _tag = reader.ReadString();
        }
        public override SerializationType ObjectType()
        {
            return SerializationType.eTaggedAttribute;
        }

        /// <summary>
        /// Leaves the tag null until Read fills the instance from the stream.
        /// </summary>
        protected IwTaggedAttribute() : base() { }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwTaggedAttribute().Init(reader, opts);
        }
    }
}
