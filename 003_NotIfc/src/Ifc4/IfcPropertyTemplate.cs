/*
 * Abstract base for property templates that forwards its attributes to
 * IfcPropertyTemplateDefinition. It adds inverse lookups for which complex templates and property
 * set templates list this template's id in HasPropertyTemplates.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4 {

#nullable enable

  public abstract class IfcPropertyTemplate : IfcPropertyTemplateDefinition {

    protected IfcPropertyTemplate(
      IfcDatabase database, IfcId id,
      QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4
      , uint contentHash
      ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) { }
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Recomputed on each enumeration by scanning every IfcComplexPropertyTemplate in the database.
    /// Templates whose list is absent or null are skipped.
    /// </summary>
    public IEnumerable<IfcComplexPropertyTemplate> PartOfComplexTemplate=> Database.GetAllEntitiesOfType(IfcClassId.IfcComplexPropertyTemplate).Select(x =>(IfcComplexPropertyTemplate)x).Where(x => x.HasPropertyTemplates.Data == DataEntry.Value && x.HasPropertyTemplates.Value != null && x.HasPropertyTemplates.Value.Contains(IfcId));
    /// <summary>
    /// Runs the same scan over property set templates.
    /// </summary>
    public IEnumerable<IfcPropertySetTemplate> PartOfPsetTemplate=> Database.GetAllEntitiesOfType(IfcClassId.IfcPropertySetTemplate).Select(x =>(IfcPropertySetTemplate)x).Where(x => x.HasPropertyTemplates.Data == DataEntry.Value && x.HasPropertyTemplates.Value != null && x.HasPropertyTemplates.Value.Contains(IfcId));
  }
}
