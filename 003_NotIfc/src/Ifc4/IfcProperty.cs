/*
 * Defines the abstract base for properties: a required name and an optional description, both held
 * as ids of stored strings. PropertyName resolves the name through the database. The inverse
 * relations, such as owning property sets, dependencies, constraints and approvals, are recomputed
 * on every access by scanning all entities of the matching type and filtering those whose
 * reference field is set and holds this id. ReferencedIfcIds reports only the name and description
 * ids.
 */
#nullable enable
// Generated on 2025-08-08 21:46:15 UTC
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NotIfc.Ifc4
{
    public abstract class IfcProperty : IfcPropertyAbstraction, IProperty
    {
        // declare explicit members
        public readonly Entry<IfcId> Name; // IfcIdentifier
        /// <summary>
        /// Optional, so Data may mark it as absent.
        /// </summary>
        public readonly Entry<IfcId> Description; // IfcText : OPTIONAL

        /// <summary>
        /// Returns null when Name is unset; the null-forgiving operators silence warnings but do
        /// not prevent a null result.
        /// </summary>
        public string PropertyName => Name.Data == DataEntry.Value ? Database.GetString(Name.Value)! : (null!);

        /// <summary>
        /// Protected, so only concrete property subclasses can be built, and each of them supplies
        /// its own content hash.
        /// </summary>
        protected IfcProperty(IfcDatabase database, IfcId id, Entry<IfcId> name_1 /*IfcIdentifier*/, Entry<IfcId> description_2 /*IfcText*/, uint contentHash)
            : base(database, id, contentHash)
        {
            // transfer constructor parameters to readonly public members (well, if necessary)
            Name = name_1;
            Description = description_2;
        }
        // Resolving Implicit relations
        /// <summary>
        /// IfcPropertySet.
        /// </summary>
        public IEnumerable<IfcPropertySet> PartOfPset =>Database.GetAllEntitiesOfType(IfcClassId.IfcPropertySet).Select(x=>(IfcPropertySet)x).Where(x=> x.HasProperties.Data == DataEntry.Value && x.HasProperties.Value != null && x.HasProperties.Value.Contains(IfcId));
        /// <summary>
        /// IfcPropertyDependencyRelationship.
        /// </summary>
        public IEnumerable<IfcPropertyDependencyRelationship> PropertyForDependance =>Database.GetAllEntitiesOfType(IfcClassId.IfcPropertyDependencyRelationship).Select(x=>(IfcPropertyDependencyRelationship)x).Where(x=> x.DependingProperty.Data == DataEntry.Value && x.DependingProperty.Value == IfcId);
        /// <summary>
        /// IfcPropertyDependencyRelationship.
        /// </summary>
        public IEnumerable<IfcPropertyDependencyRelationship> PropertyDependsOn =>Database.GetAllEntitiesOfType(IfcClassId.IfcPropertyDependencyRelationship).Select(x=>(IfcPropertyDependencyRelationship)x).Where(x=> x.DependantProperty.Data == DataEntry.Value && x.DependantProperty.Value == IfcId);
        /// <summary>
        /// IfcComplexProperty.
        /// </summary>
        public IEnumerable<IfcComplexProperty> PartOfComplex =>Database.GetAllEntitiesOfType(IfcClassId.IfcComplexProperty).Select(x=>(IfcComplexProperty)x).Where(x=> x.HasProperties.Data == DataEntry.Value && x.HasProperties.Value != null && x.HasProperties.Value.Contains(IfcId));
        /// <summary>
        /// IfcResourceConstraintRelationship.
        /// </summary>
        public IEnumerable<IfcResourceConstraintRelationship> HasConstraints =>Database.GetAllEntitiesOfType(IfcClassId.IfcResourceConstraintRelationship).Select(x=>(IfcResourceConstraintRelationship)x).Where(x=> x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));
        /// <summary>
        /// IfcResourceApprovalRelationship.
        /// </summary>
        public IEnumerable<IfcResourceApprovalRelationship> HasApprovals =>Database.GetAllEntitiesOfType(IfcClassId.IfcResourceApprovalRelationship).Select(x=>(IfcResourceApprovalRelationship)x).Where(x=> x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId));

        /// <summary>
        /// Does not call the base method, which in IfcPropertyAbstraction returns nothing, so only
        /// the set, non-null name and description ids are yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull) 
                yield return Name.Value;
            if (Description.Data == DataEntry.Value && !Description.Value.IsNull) 
                yield return Description.Value;
        }        
    }
}
