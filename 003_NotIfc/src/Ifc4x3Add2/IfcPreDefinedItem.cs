using System;
using System.Collections.Generic;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// <para>
    /// IfcPreDefinedItem defines a particular, predefined item not to be further specified.
    /// </para>
    /// <para>
    /// HISTORY New in Schema IFC2x2
    /// </para>
    /// </summary>
    public abstract class IfcPreDefinedItem : IfcPresentationItem
    {
        /// <summary>
        /// <para>
        /// Name of the predefined item.
        /// </para>
        /// <para>
        /// HISTORY Attribute Name will be retyped in future release as IfcIdentifier
        /// </para>
        /// </summary>
        public readonly Entry<IfcId> Name;
        /// <summary>
        /// Stores the name and passes the content hash through unchanged. Subclasses must include
        /// the name when they compute that hash.
        /// </summary>
        protected IfcPreDefinedItem(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
            uint contentHash) : base(database, id, contentHash) => Name = name_1;
        /// <summary>
        /// The name is the only reference this base type adds. It is yielded only when it is set
        /// and not the null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
        }
    }// IfcPreDefinedItem
}
