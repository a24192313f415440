/*
 * Abstract addition feature element that forwards construction to IfcFeatureElement and adds an
 * inverse lookup. ProjectsElements filters every IfcRelProjectsElement in the database, keeping
 * those whose RelatedFeatureElement holds a value equal to this element's IfcId. Nothing is
 * cached, so each read filters all relations of that type again.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
  public abstract class IfcFeatureElementAddition :
    IfcFeatureElement
  {
    protected IfcFeatureElementAddition(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      return base.ReferencedIfcIds();
    }

    public IEnumerable<IfcRelProjectsElement> ProjectsElements
    {
      get
      {
        return Database.GetAllEntitiesOfType(IfcClassId.IfcRelProjectsElement).Select(x => (IfcRelProjectsElement)x).Where(x => (x.RelatedFeatureElement.Data == DataEntry.Value) && (x.RelatedFeatureElement.Value == IfcId));
      }
    }
  }
}
