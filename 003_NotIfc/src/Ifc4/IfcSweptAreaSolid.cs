/*
 * Stores the swept area and position references that swept solids share and lists them as outgoing
 * links.
 */
using System.Collections.Generic;
using static Obtevia.Messages;
using BinaryReader = System.IO.BinaryReader;
using Obtevia;
using Crc32 = Obtevia.Crc32;

// IfcSweptAreaSolid
namespace NotIfc.Ifc4
{
  public abstract class IfcSweptAreaSolid : IfcSolidModel
  {
    public readonly Entry<IfcId> SweptArea;
    public readonly Entry<IfcId> Position;

    protected IfcSweptAreaSolid(IfcDatabase database, IfcId id, 
      Entry<IfcId> sweptArea_1, 
      Entry<IfcId> position_2, 
      uint contentHash)
      : base(database, id, contentHash)
    {
      this.SweptArea = sweptArea_1;
      this.Position = position_2;
    }

    /// <summary>
    /// SweptArea comes before Position; either is left out when its entry is unset or its id is
    /// null, so the result may be empty.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (SweptArea.Data == DataEntry.Value)
      {
        var id = SweptArea.Value;  if (!id.IsNull) yield return SweptArea.Value;
      }
      if (Position.Data == DataEntry.Value)
      {
        var id = Position.Value;  if (!id.IsNull) yield return Position.Value;
      }
    }
  }
}
