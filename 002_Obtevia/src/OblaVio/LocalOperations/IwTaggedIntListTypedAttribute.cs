/*
 * Extends the tagged integer-list attribute with a DiffType. Static helpers find or remove
 * attributes on an object only when both the tag and the DiffType match.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.CloneUtils;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// A version of <see cref="IwTaggedIntListAttribute"/> with a type field.
    /// </summary>
    public class IwTaggedIntListTypedAttribute : IwTaggedIntListAttribute
    {
        private DiffType _type;

        public IwTaggedIntListTypedAttribute(List<int> data, DiffType type, string tag) : base(data, tag)
        {
            _type = type;
        }

        public DiffType Type => _type;

        protected override IwObject CloneImpl(CloneOpts? opts = null)
        {
            // The base constructor copies the values, so the clone's list is separate from this
            // one.
            return new IwTaggedIntListTypedAttribute(this.Data, this.Type, this.Tag);
        }

        /// <summary>
        /// Returns null for a null user, or when no attribute of type T has both the given tag and
        /// type. Tags are compared with ordinal string equality.
        /// </summary>
        public static T? FindFirstAttribute<T>(IwAObject? user, DiffType type, string tag) where T : IwTaggedIntListTypedAttribute
        {
            if (user == null) return null;
            return user.GetFirstAttributeOfType<T>(
                attr => attr.Tag == tag && attr.Type == type
            );
        }

        /// <summary>
        /// A null user does nothing. The filter uses the base type, so matching attributes of any
        /// derived type are removed as well.
        /// </summary>
        public static void RemoveAll(IwAObject? user, DiffType type, string tag)
        {
            user?.RemoveAttributes<IwTaggedIntListTypedAttribute>(
                attr => attr.Tag == tag && attr.Type == type
            );
        }

        private IwTaggedIntListTypedAttribute() { }
    }
}
