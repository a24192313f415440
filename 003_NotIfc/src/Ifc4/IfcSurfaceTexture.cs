/*
 * Holds the attributes that all surface textures share and derives both their forward and reverse
 * links. Forward links come from ReferencedIfcIds. Reverse links come from the two properties at
 * the end, which scan the owning database for entities whose id lists contain this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using BinaryReader = System.IO.BinaryReader;
using Obtevia;
using Crc32 = Obtevia.Crc32;

// IfcSurfaceTexture
namespace NotIfc.Ifc4
{
  public abstract class IfcSurfaceTexture : IfcPresentationItem
  {
    public readonly Entry<bool> RepeatS;
    public readonly Entry<bool> RepeatT;
    public readonly Entry<IfcId> Mode;
    public readonly Entry<IfcId> TextureTransform;
    public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Parameter;

    protected IfcSurfaceTexture(IfcDatabase database, IfcId id, 
      Entry<bool> repeatS_1, 
      Entry<bool> repeatT_2, 
      Entry<IfcId> mode_3, 
      Entry<IfcId> textureTransform_4, 
      Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> parameter_5, 
      uint contentHash)
      : base(database, id, contentHash)
    {
      this.RepeatS = repeatS_1;
      this.RepeatT = repeatT_2;
      this.Mode = mode_3;
      this.TextureTransform = textureTransform_4;
      this.Parameter = parameter_5;
    }


    /// <summary>
    /// Yields only entries that are set and whose ids are not null: Mode and TextureTransform once
    /// each, then each Parameter member in list order. RepeatS and RepeatT hold booleans and add no
    /// links.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Mode.Data == DataEntry.Value)
      {
        var id = Mode.Value;  if (!id.IsNull) yield return Mode.Value;
      }
      if (TextureTransform.Data == DataEntry.Value)
      {
        var id = TextureTransform.Value;  if (!id.IsNull) yield return TextureTransform.Value;
      }
      if (Parameter.Data == DataEntry.Value && Parameter.Value != null)
      {
        // Exclude null members
        foreach (var id in Parameter.Value.Where(id => !id.IsNull))
          yield return id;
      }
    }


    /// <summary>
    /// Recomputed on every enumeration by scanning every texture coordinate in the database, so the
    /// cost grows with that count; one whose Maps is unset or null is skipped.
    /// </summary>
    public IEnumerable<IfcTextureCoordinate>      IsMappedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcTextureCoordinate).Select(x => (IfcTextureCoordinate) x).Where(x => x.Maps.Data == DataEntry.Value && x.Maps.Value != null && x.Maps.Value.Contains(IfcId));
    public IEnumerable<IfcSurfaceStyleWithTextures> UsedInStyles => Database.GetAllEntitiesOfType(IfcClassId.IfcSurfaceStyleWithTextures).Select(x => (IfcSurfaceStyleWithTextures) x).Where(x => x.Textures.Data == DataEntry.Value && x.Textures.Value != null && x.Textures.Value.Contains(IfcId));
  }
}
