/*
 * Base for material entities; it holds no references of its own and offers three inverse lookups.
 * Each lookup scans every entity of one relationship class in the database and keeps only those
 * whose field is set (Data is Value) and holds this entity's IfcId, so its cost grows with the
 * number of such relationships.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 
{
    public abstract class IfcMaterialDefinition : IfcBase, IIfcMaterialSelect, IMaterialSelect, IIfcObjectReferenceSelect, IIfcResourceObjectSelect
    {
        protected IfcMaterialDefinition(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash) { }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Empty, so a subclass listing its own references loses nothing by not calling it.
            return Enumerable.Empty<IfcId>();
        }

        public IEnumerable<IfcRelAssociatesMaterial> AssociatedTo { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesMaterial).Select(x => (IfcRelAssociatesMaterial)x).Where(x => (x.RelatingMaterial.Data == DataEntry.Value && x.RelatingMaterial.Value == IfcId)); } }

        // INVERSE

        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReferences { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select(x => (IfcExternalReferenceRelationship)x).Where(x => (x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId))); } }

        public IEnumerable<IfcMaterialProperties> HasProperties { get { return Database.GetAllEntitiesOfType(IfcClassId.IfcMaterialProperties).Select(x => (IfcMaterialProperties)x).Where(x => (x.Material.Data == DataEntry.Value && x.Material.Value == IfcId)); } }

    }
}
