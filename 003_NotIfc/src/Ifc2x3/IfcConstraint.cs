/*
 * Holds the shared attributes of the abstract constraint entity and exposes its inverse
 * relationships as queries over the database. Derived classes pass in the content hash. This
 * constructor only stores the seven entries and does not call AddToDatabase. ReferencedIfcIds
 * reports the id-valued attributes. Each inverse property scans every entity of one relationship
 * class and keeps those that point back to this constraint's IfcId, either through a single
 * reference or through membership in a reference set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    public abstract class IfcConstraint : IfcBase
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        /// <summary>
        /// The grade is the only enum-valued field. All the other attributes hold ids, which is why
        /// the grade is absent from ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcConstraintEnum> ConstraintGrade;
        public readonly Entry<IfcId> ConstraintSource;
        public readonly Entry<IfcId> CreatingActor;
        public readonly Entry<IfcId> CreationTime;
        public readonly Entry<IfcId> UserDefinedGrade;
        /// <summary>
        /// Synthesis of the IFC declaration
        ///  ENTITY IfcConstraint
        ///      (ABSTRACT SUPERTYPE OF (ONEOF (IfcMetric, IfcObjective)))
        ///  WR31 : EXISTS (Name)
        ///  INVERSE
        /// | ClassifiedAs : SET[0:?] OF IfcConstraintClassificationRelationship FROM Ifc2x3 (ClassifiedConstraint); («See IfcConstraintClassificationRelationship.ClassifiedConstraint »)
        /// | RelatesConstraints : SET[0:?] OF IfcConstraintRelationship FROM Ifc2x3 (RelatingConstraint); («See IfcConstraintRelationship.RelatingConstraint »)
        /// | IsRelatedWith : SET[0:?] OF IfcConstraintRelationship FROM Ifc2x3 (RelatedConstraints); («See IfcConstraintRelationship.RelatedConstraints »)
        /// | PropertiesForConstraint : SET[0:?] OF IfcPropertyConstraintRelationship FROM Ifc2x3 (RelatingConstraint); («See IfcPropertyConstraintRelationship.RelatingConstraint »)
        /// | Aggregates : SET[0:1] OF IfcConstraintAggregationRelationship FROM Ifc2x3 (RelatingConstraint); («See IfcConstraintAggregationRelationship.RelatingConstraint »)
        /// | IsAggregatedIn : SET[0:?] OF IfcConstraintAggregationRelationship FROM Ifc2x3 (RelatedConstraints); («See IfcConstraintAggregationRelationship.RelatedConstraints »)
        ///  WHERE
        ///      WR31 (S1713): EXISTS(SELF.Name )
        ///  For detail, see usage in derived classes
        /// </summary>
        protected IfcConstraint(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1,
            Entry<IfcId> description_2,
            Entry<IfcConstraintEnum> constraintGrade_3,
            Entry<IfcId> constraintSource_4,
            Entry<IfcId> creatingActor_5,
            Entry<IfcId> creationTime_6,
            Entry<IfcId> userDefinedGrade_7,
            uint contentHash) : base(database, id, contentHash)
        {
            // Only assigns the fields. The content hash arrives ready-made from the derived class,
            // which must build it from the same values.
            Name = name_1;
            Description = description_2;
            ConstraintGrade = constraintGrade_3;
            ConstraintSource = constraintSource_4;
            CreatingActor = creatingActor_5;
            CreationTime = creationTime_6;
            UserDefinedGrade = userDefinedGrade_7;
        }
        /// <summary>
        /// Yields the six id-valued attributes that hold a non-null value, in declaration order,
        /// and skips ConstraintGrade.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var entId = Name.Value;
                if (!entId.IsNull)
                {
                    yield return Name.Value;
                }
            }
            if (Description.Data == DataEntry.Value)
            {
                var entId = Description.Value;
                if (!entId.IsNull)
                {
                    yield return Description.Value;
                }
            }
            if (ConstraintSource.Data == DataEntry.Value)
            {
                var entId = ConstraintSource.Value;
                if (!entId.IsNull)
                {
                    yield return ConstraintSource.Value;
                }
            }
            if (CreatingActor.Data == DataEntry.Value)
            {
                var entId = CreatingActor.Value;
                if (!entId.IsNull)
                {
                    yield return CreatingActor.Value;
                }
            }
            if (CreationTime.Data == DataEntry.Value)
            {
                var entId = CreationTime.Value;
                if (!entId.IsNull)
                {
                    yield return CreationTime.Value;
                }
            }
            if (UserDefinedGrade.Data == DataEntry.Value)
            {
                var entId = UserDefinedGrade.Value;
                if (!entId.IsNull)
                {
                    yield return UserDefinedGrade.Value;
                }
            }
        }


        /// <summary>
        /// Each inverse property is a deferred LINQ query, so every enumeration rescans all
        /// entities of the relationship class. A relationship added later shows up on the next
        /// enumeration. Cache the result with ToList if it is enumerated repeatedly.
        /// </summary>
        public IEnumerable<IfcConstraintClassificationRelationship> ClassifiedAs
        {
            get {
                // The cast assumes GetAllEntitiesOfType returns only instances of the requested
                // class. A match needs a value-holding entry equal to this IfcId.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcConstraintClassificationRelationship)
                .Select(x=>(IfcConstraintClassificationRelationship)x)
                .Where(x=>x.ClassifiedConstraint.Data==DataEntry.Value && x.ClassifiedConstraint.Value==this.IfcId);
            }
        }
        public IEnumerable<IfcConstraintRelationship> RelatesConstraints
        {
            get {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcConstraintRelationship)
                .Select(x=>(IfcConstraintRelationship)x)
                .Where(x=>x.RelatingConstraint.Data==DataEntry.Value && x.RelatingConstraint.Value==this.IfcId);
            }
        }
        /// <summary>
        /// For set-valued links the collection is checked for null before Contains, so a value
        /// entry with no collection is skipped rather than throwing.
        /// </summary>
        public IEnumerable<IfcConstraintRelationship> IsRelatedWith
        {
            get {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcConstraintRelationship)
                .Select(x=>(IfcConstraintRelationship)x)
                .Where(x=>x.RelatedConstraints.Data==DataEntry.Value && x.RelatedConstraints.Value!=null && x.RelatedConstraints.Value.Contains(this.IfcId));
            }
        }
        public IEnumerable<IfcPropertyConstraintRelationship> PropertiesForConstraint
        {
            get {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcPropertyConstraintRelationship)
                .Select(x=>(IfcPropertyConstraintRelationship)x)
                .Where(x=>x.RelatingConstraint.Data==DataEntry.Value && x.RelatingConstraint.Value==this.IfcId);
            }
        }
        /// <summary>
        /// Matches on the single RelatingConstraint reference, so it finds the aggregation
        /// relationships in which this constraint is the parent.
        /// </summary>
        public IEnumerable<IfcConstraintAggregationRelationship> Aggregates
        {
            get {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcConstraintAggregationRelationship)
                .Select(x=>(IfcConstraintAggregationRelationship)x)
                .Where(x=>x.RelatingConstraint.Data==DataEntry.Value && x.RelatingConstraint.Value==this.IfcId);
            }
        }
        /// <summary>
        /// Matches relationships whose RelatedConstraints set contains this IfcId, so it finds the
        /// aggregations in which this constraint is one of the members.
        /// </summary>
        public IEnumerable<IfcConstraintAggregationRelationship> IsAggregatedIn
        {
            get {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcConstraintAggregationRelationship)
                .Select(x=>(IfcConstraintAggregationRelationship)x)
                .Where(x=>x.RelatedConstraints.Data==DataEntry.Value && x.RelatedConstraints.Value!=null && x.RelatedConstraints.Value.Contains(this.IfcId));
            }
        }
    }

}
