using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
  /*
   * IFC SCHEMA:
   * ENTITY IfcExternalInformation
   * 	SUPERTYPE OF ((ONEOF (IfcClassification, IfcClassificationReference, IfcDocumentInformation, IfcDocumentReference, IfcLibraryInformation, IfcLibraryReference) ANDOR IfcDocumentInformationRelationship))
   * 	SUBTYPE OF (IfcResourceObjectSelect);
   * END_ENTITY;
   */

  public abstract class IfcExternalInformation : IfcBase, IIfcResourceObjectSelect
  {
    // constructor

    protected IfcExternalInformation(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) { }

    // referenced ifc_ids

    public override IEnumerable<IfcId> ReferencedIfcIds() { return Enumerable.Empty<IfcId>(); }
  }
}
