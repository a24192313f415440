/*
 * Abstract base for named properties: it holds Name and an optional Specification as entries that
 * point at other entities, and it reports those ids as references. Each inverse property
 * (PartOfPset, the two dependency lists, PartOfComplex, HasConstraints, HasApprovals) enumerates
 * every entity of one relationship class and keeps those whose attribute points at or lists this
 * property's IfcId. The results are lazy, so every enumeration repeats the full scan of that
 * class.
 */
using System.Collections.Generic;
using System.Linq;
using System;


namespace NotIfc.Ifc4x3Add2
{

  public abstract class IfcProperty: IfcPropertyAbstraction,
    IProperty
  {

/**  attribute Name : IfcIdentifier; */
    public readonly Entry<IfcId> Name;

/**  attribute Specification : OPTIONAL IfcText; */
    public readonly Entry<IfcId> Specification;


    public string PropertyName
    {
      get
      {
        // Name holds the id of a stored string entity; when the entry is not a set value no lookup
        // is made and null is returned.
        if (Name.Data != DataEntry.Value) return null;
        return Database.GetString(Name.Value);
      }
    }


  // Constructor

    protected IfcProperty(IfcDatabase database, IfcId id,
      Entry<IfcId> name_1, Entry<IfcId> specification_2, uint contentHash):
          base(database, id, contentHash)
    {
      Name = name_1;
      Specification = specification_2;
    }


    /// <summary>
    /// Yields Name then Specification, skipping entries that are unset or hold a null id; it does
    /// not chain to the base, which yields nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value)
      {
        var id = Name.Value;
        if (!id.IsNull) yield return Name.Value;
      }
      if (Specification.Data == DataEntry.Value)
      {
        var id = Specification.Value;
        if (!id.IsNull) yield return Specification.Value;
      }
    }


    public IEnumerable<IfcPropertySet> PartOfPset
    {
      // The cast assumes every entity returned for the IfcPropertySet class id is an
      // IfcPropertySet; a null list is skipped before Contains is called.
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcPropertySet).Select(x => (IfcPropertySet)x).
        Where(x => x.HasProperties.Data == DataEntry.Value && x.HasProperties.Value != null &&
          x.HasProperties.Value.Contains(this.IfcId)); }
    }


    public IEnumerable<IfcPropertyDependencyRelationship> PropertyForDependance
    {
      // Matches relationships whose DependingProperty is this property; PropertyDependsOn below
      // differs only in testing DependantProperty instead.
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcPropertyDependencyRelationship).
        Select(x => (IfcPropertyDependencyRelationship)x).
        Where(x => x.DependingProperty.Data == DataEntry.Value &&
          x.DependingProperty.Value == this.IfcId); }
    }


    public IEnumerable<IfcPropertyDependencyRelationship> PropertyDependsOn
    {
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcPropertyDependencyRelationship).
        Select(x => (IfcPropertyDependencyRelationship)x).
        Where(x => x.DependantProperty.Data == DataEntry.Value &&
          x.DependantProperty.Value == this.IfcId); }
    }


    public IEnumerable<IfcComplexProperty> PartOfComplex
    {
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcComplexProperty).Select(x => (IfcComplexProperty)x).
        Where(x => x.HasProperties.Data == DataEntry.Value && x.HasProperties.Value != null &&
          x.HasProperties.Value.Contains(this.IfcId)); }
    }


    public IEnumerable<IfcResourceConstraintRelationship> HasConstraints
    {
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcResourceConstraintRelationship).
        Select(x => (IfcResourceConstraintRelationship)x).
        Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null
          && x.RelatedResourceObjects.Value.Contains(this.IfcId)); }
    }


    public IEnumerable<IfcResourceApprovalRelationship> HasApprovals
    {
      get { return Database.GetAllEntitiesOfType(IfcClassId.IfcResourceApprovalRelationship).
        Select(x => (IfcResourceApprovalRelationship)x).
        Where(x => x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null
          && x.RelatedResourceObjects.Value.Contains(this.IfcId)); }
    }


  } // class



} // namespace
