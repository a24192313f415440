/*
 * Abstract base for address entities that holds Purpose, Description and UserDefinedPurpose, and
 * finds the persons and organizations that list an address.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using NotIfc;
#nullable enable

namespace NotIfc.Ifc4x3Add2 {
  ///<summary>IfcAddress (ABSTRACT).</summary>
  public abstract class IfcAddress : IfcBase, IIfcObjectReferenceSelect {
    public readonly Entry<IfcAddressTypeEnum> Purpose;
    public readonly Entry<IfcId> Description;
    public readonly Entry<IfcId> UserDefinedPurpose;
    protected IfcAddress(IfcDatabase database, IfcId id, Entry<IfcAddressTypeEnum> purpose_1, Entry<IfcId> description_2, Entry<IfcId> userDefinedPurpose_3, uint contentHash) : base(database, id, contentHash) {
      this.Purpose = purpose_1;
      this.Description = description_2;
      this.UserDefinedPurpose = userDefinedPurpose_3;
    }

    /// <summary>
    /// Yields an id attribute only when it is set and not null; Purpose is an enum and yields
    /// nothing.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      if (this.Description.Data == DataEntry.Value && !this.Description.Value.IsNull)
        yield return this.Description.Value;
      if (this.UserDefinedPurpose.Data == DataEntry.Value && !this.UserDefinedPurpose.Value.IsNull)
        yield return this.UserDefinedPurpose.Value;
    }

    /// <summary>
    /// Recomputed on every enumeration: scans all persons for an Addresses list containing this id,
    /// so cost grows with their number. OfOrganization does the same over organizations.
    /// </summary>
    public IEnumerable<IfcPerson> OfPerson => Database.GetAllEntitiesOfType(IfcClassId.IfcPerson).Select(x => (IfcPerson)x).Where(x => x.Addresses.Data == DataEntry.Value && x.Addresses.Value != null && x.Addresses.Value.Contains(this.IfcId));

    public IEnumerable<IfcOrganization> OfOrganization => Database.GetAllEntitiesOfType(IfcClassId.IfcOrganization).Select(x => (IfcOrganization)x).Where(x => x.Addresses.Data == DataEntry.Value && x.Addresses.Value != null && x.Addresses.Value.Contains(this.IfcId));
  }
}
