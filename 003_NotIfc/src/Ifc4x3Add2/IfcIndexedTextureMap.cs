/*
 * Holds the two single references shared by both indexed texture maps and extends the
 * referenced-Id walk of IfcTextureCoordinate with them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;


namespace NotIfc.Ifc4x3Add2 {
  public abstract class IfcIndexedTextureMap : IfcTextureCoordinate {
    // Attributes
    public readonly Entry<IfcId> MappedTo;
    public readonly Entry<IfcId> TexCoords;

    // Constructor
    protected IfcIndexedTextureMap(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> maps_1, Entry<IfcId> mappedTo_2, Entry<IfcId> texCoords_3, UInt32 contentHash) : base(database, id, maps_1, contentHash) {
      MappedTo = mappedTo_2;
      TexCoords = texCoords_3;
    }

    // Cross referenced Ids
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (IfcId id in base.ReferencedIfcIds()) {yield return id;}

      // A reference is reported only when the entry holds a value and that Id is not null.
      if (MappedTo.Data == DataEntry.Value) { IfcId id = MappedTo.Value;  if (!id.IsNull) { yield return MappedTo.Value; } }
      if (TexCoords.Data == DataEntry.Value) { IfcId id = TexCoords.Value;  if (!id.IsNull) { yield return TexCoords.Value; } }
    }


  }
}
