/*
 * Abstract base for physical quantities that holds the Name and Description entries. It reports
 * their ids as references when they hold a non-null value. It also derives two inverse relations
 * on demand by scanning the owning database for relationships and complex quantities that list
 * this entity's id.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {
  public abstract class IfcPhysicalQuantity : IfcBase, IIfcResourceObjectSelect {
    public readonly Entry<IfcId> Name;
    public readonly Entry<IfcId> Description;

    protected IfcPhysicalQuantity(
      IfcDatabase database,
      IfcId id,
      Entry<IfcId> name_1,
      Entry<IfcId> description_2,
      uint contentHash
      ) : base(
        database,
        id,
        contentHash) {
      Name = name_1;
      Description = description_2;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (Name.Data == DataEntry.Value && !Name.Value.IsNull) {
        yield return Name.Value;
      }
      if (Description.Data == DataEntry.Value && !Description.Value.IsNull) {
        yield return Description.Value;
      }
    }

    /// <summary>
    /// Computed lazily on each enumeration by scanning every external reference relationship in the
    /// database. The cost grows with the number of those entities, and nothing is cached.
    /// </summary>
    public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences =>
      Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship)
        .Select(x => (IfcExternalReferenceRelationship)x)
        .Where(x =>
          x.RelatedResourceObjects.Data == DataEntry.Value &&
          x.RelatedResourceObjects.Value != null &&
          x.RelatedResourceObjects.Value.Contains(IfcId));

    /// <summary>
    /// Inverse of IfcPhysicalComplexQuantity.HasQuantities. It yields each complex quantity whose
    /// HasQuantities holds a value that contains this id, and it rescans the database on every
    /// enumeration.
    /// </summary>
    public IEnumerable<IfcPhysicalComplexQuantity> PartOfComplex =>
      Database.GetAllEntitiesOfType(IfcClassId.IfcPhysicalComplexQuantity)
        .Select(x => (IfcPhysicalComplexQuantity)x)
        .Where(x =>
          x.HasQuantities.Data == DataEntry.Value &&
          x.HasQuantities.Value != null &&
          x.HasQuantities.Value.Contains(IfcId));
  }
}
