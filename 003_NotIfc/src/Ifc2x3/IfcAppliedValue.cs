/*
 * Abstract base for applied-value entities in the IFC database: it holds six id entries, lists the
 * non-null ids among them, and finds the document and relationship entities that point back at it.
 * A subclass passes its own content hash up through the protected constructor, and the base stores
 * the database, id and hash before these fields are set. The three back-reference properties run
 * no cache; each scans the database again every time it is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public abstract class IfcAppliedValue : IfcBase, IIfcObjectReferenceSelect, IIfcBase, IEquatable<IIfcBase>
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> AppliedValue;
        public readonly Entry<IfcId> UnitBasis;
        public readonly Entry<IfcId> ApplicableDate;
        public readonly Entry<IfcId> FixedUntilDate;

        /// <summary>
        /// Only stores the entries; it computes no hash and does not call AddToDatabase, so the
        /// subclass must do both.
        /// </summary>
        protected IfcAppliedValue(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> appliedValue_3, Entry<IfcId> unitBasis_4, Entry<IfcId> applicableDate_5, Entry<IfcId> fixedUntilDate_6, uint contentHash) : base(database, id, contentHash)
        {
            this.Name = name_1;
            this.Description = description_2;
            this.AppliedValue = appliedValue_3;
            this.UnitBasis = unitBasis_4;
            this.ApplicableDate = applicableDate_5;
            this.FixedUntilDate = fixedUntilDate_6;
        }

        /// <summary>
        /// Lazy iterator that yields ids in field order Name, Description, AppliedValue, UnitBasis,
        /// ApplicableDate, FixedUntilDate, skipping any entry whose Data is not Value or whose id
        /// IsNull; for example, with only Name and UnitBasis set to real ids it yields exactly
        /// those two.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            IfcId ifcId;

            if (this.Name.Data == DataEntry.Value)
            {
                ifcId = this.Name.Value;

                if (!ifcId.IsNull)
                {
                    yield return this.Name.Value;
                }
            }

            if (this.Description.Data == DataEntry.Value)
            {
                ifcId = this.Description.Value;

                if (!ifcId.IsNull)
                {
                    yield return this.Description.Value;
                }
            }

            if (this.AppliedValue.Data == DataEntry.Value)
            {
                ifcId = this.AppliedValue.Value;

                if (!ifcId.IsNull)
                {
                    yield return this.AppliedValue.Value;
                }
            }

            if (this.UnitBasis.Data == DataEntry.Value)
            {
                ifcId = this.UnitBasis.Value;

                if (!ifcId.IsNull)
                {
                    yield return this.UnitBasis.Value;
                }
            }

            if (this.ApplicableDate.Data == DataEntry.Value)
            {
                ifcId = this.ApplicableDate.Value;

                if (!ifcId.IsNull)
                {
                    yield return this.ApplicableDate.Value;
                }
            }

            if (this.FixedUntilDate.Data == DataEntry.Value)
            {
                ifcId = this.FixedUntilDate.Value;

                if (!ifcId.IsNull)
                {
                    yield return this.FixedUntilDate.Value;
                }
            }
        }

        /// <summary>
        /// Keeps each IfcReferencesValueDocument whose ReferencingValues is set to a non-null list
        /// that contains this id.
        /// </summary>
        public IEnumerable<IfcReferencesValueDocument> ValuesReferenced => this.Database.GetAllEntitiesOfType(IfcClassId.IfcReferencesValueDocument).Select(x => (IfcReferencesValueDocument)x).Where(x => x.ReferencingValues.Data == DataEntry.Value && x.ReferencingValues.Value != null && x.ReferencingValues.Value.Contains(this.IfcId));

        /// <summary>
        /// Matches on the single ComponentOfTotal id, which makes this value the total that the
        /// relationship breaks into parts.
        /// </summary>
        public IEnumerable<IfcAppliedValueRelationship> ValueOfComponents => this.Database.GetAllEntitiesOfType(IfcClassId.IfcAppliedValueRelationship).Select(x => (IfcAppliedValueRelationship)x).Where(x => x.ComponentOfTotal.Data == DataEntry.Value && x.ComponentOfTotal.Value == this.IfcId);

        /// <summary>
        /// Matches on membership in the Components list instead, which makes this value one of the
        /// parts; a relationship whose list is null is skipped.
        /// </summary>
        public IEnumerable<IfcAppliedValueRelationship> IsComponentIn => this.Database.GetAllEntitiesOfType(IfcClassId.IfcAppliedValueRelationship).Select(x => (IfcAppliedValueRelationship)x).Where(x => x.Components.Data == DataEntry.Value && x.Components.Value != null && x.Components.Value.Contains(this.IfcId));
    }
}
