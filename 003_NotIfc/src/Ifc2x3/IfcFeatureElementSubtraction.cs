/*
 * Abstract subtraction feature element that forwards construction to IfcFeatureElement and adds an
 * inverse lookup. VoidsElements filters every IfcRelVoidsElement in the database, keeping those
 * whose RelatedOpeningElement holds a value equal to this element's IfcId. Nothing is cached, so
 * each read filters all relations of that type again.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcFeatureElementSubtraction :
    IfcFeatureElement
  {
    protected IfcFeatureElementSubtraction(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    public IEnumerable<IfcRelVoidsElement> VoidsElements
    {
      get
      {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRelVoidsElement).Select(x => (IfcRelVoidsElement)x).Where(x => (x.RelatedOpeningElement.Data == DataEntry.Value) && (x.RelatedOpeningElement.Value == IfcId));
      }
    }
  }
}
