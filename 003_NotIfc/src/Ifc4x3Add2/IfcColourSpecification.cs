/*
 * Abstract base for colour records, holding the optional Name reference. ReferencedIfcIds reports
 * Name only when it holds a value whose id is not null, so an unset Name adds nothing.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System.Collections.Generic;
    using NotIfc;

    public abstract class IfcColourSpecification : IfcPresentationItem, IIfcColour, IIfcFillStyleSelect
    {
        public readonly Entry<IfcId> Name;

        protected IfcColourSpecification(IfcDatabase database, IfcId id, Entry<IfcId> name_1, uint contentHash) : base(database, id, contentHash)
        {
            this.Name = name_1;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                IfcId ifcId = Name.Value;
                if (!ifcId.IsNull)
                {
                    yield return Name.Value;
                }
            }

        }
    }
}
