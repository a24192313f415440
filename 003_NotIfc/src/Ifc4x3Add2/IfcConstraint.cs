/*
 * Abstract base that holds the seven attributes shared by constraint objects: six reference other
 * objects by id, and ConstraintGrade is an enum entry. It reports the ids it references. It also
 * computes two inverse relations by scanning the database for relationship objects that point back
 * at this object's id.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public abstract class IfcConstraint : IfcBase, IIfcResourceObjectSelect
    {
        public readonly Entry<IfcId> Name;
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcConstraintEnum> ConstraintGrade;
        public readonly Entry<IfcId> ConstraintSource;
        public readonly Entry<IfcId> CreatingActor;
        public readonly Entry<IfcId> CreationTime;
        public readonly Entry<IfcId> UserDefinedGrade;

        /// <summary>
        /// Stores the fields and passes the ready-made content hash to the base unchanged; it does
        /// not call AddToDatabase itself.
        /// </summary>
        protected IfcConstraint(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcConstraintEnum> constraintGrade_3, Entry<IfcId> constraintSource_4, Entry<IfcId> creatingActor_5, Entry<IfcId> creationTime_6, Entry<IfcId> userDefinedGrade_7, uint contentHash) : base(database, id, contentHash)
        {
            Name = name_1;
            Description = description_2;
            ConstraintGrade = constraintGrade_3;
            ConstraintSource = constraintSource_4;
            CreatingActor = creatingActor_5;
            CreationTime = creationTime_6;
            UserDefinedGrade = userDefinedGrade_7;
        }

        /// <summary>
        /// Yields each id-valued field in the Value state with a non-null id, in declaration order;
        /// ConstraintGrade is left out because it holds an enum, not an id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if (!id.IsNull) yield return Name.Value;
            }
            if (Description.Data == DataEntry.Value)
            {
                var id = Description.Value;
                if (!id.IsNull) yield return Description.Value;
            }
            if (ConstraintSource.Data == DataEntry.Value)
            {
                var id = ConstraintSource.Value;
                if (!id.IsNull) yield return ConstraintSource.Value;
            }
            if (CreatingActor.Data == DataEntry.Value)
            {
                var id = CreatingActor.Value;
                if (!id.IsNull) yield return CreatingActor.Value;
            }
            if (CreationTime.Data == DataEntry.Value)
            {
                var id = CreationTime.Value;
                if (!id.IsNull) yield return CreationTime.Value;
            }
            if (UserDefinedGrade.Data == DataEntry.Value)
            {
                var id = UserDefinedGrade.Value;
                if (!id.IsNull) yield return UserDefinedGrade.Value;
            }
        }

        /// <summary>
        /// Re-evaluated on each enumeration by scanning every IfcExternalReferenceRelationship and
        /// keeping those whose related list is set, not null and contains this id; if none match,
        /// the result is empty.
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => 
                x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));

        /// <summary>
        /// Uses the same full scan over IfcResourceConstraintRelationship objects, keeping those
        /// whose RelatingConstraint is set and equals this id.
        /// </summary>
        public IEnumerable<IfcResourceConstraintRelationship> PropertiesForConstraint =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcResourceConstraintRelationship).Select(x => (IfcResourceConstraintRelationship)x).Where(x =>
                x.RelatingConstraint.Data == DataEntry.Value && x.RelatingConstraint.Value == IfcId);
    }
}
