/*
 * Records product creation and relation changes in pending modification sets, not in the model
 * itself. CreateIfcProduct draws a new QGuid, records its declaration with the given IFC type, and
 * optionally adds name and description as compact string properties. The relation helpers add or
 * remove relation keys for a product in a relation modification set.
 */
using System.Threading.Tasks;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.RelationTable;
using static Obtevia.MicroIfc.PropertyTable;

namespace Obtevia
{
    public static class IfcProductUtilities
    {
        public static async Task<QGuid> CreateIfcProduct(this ModelModifications modelDiff, IfcObjectDefinitionEnum ifcType, string name, string description, Model model, MT19937 twister = null)
        {
            // The id comes from the model's declaration table, given this diff's pending
            // declarations and the optional twister; the table is awaited first.
            var guid = (await model.GetDeclarationTable()).SpawnQGuid(modelDiff.DeclarationTableModifications, twister);
            modelDiff.DeclarationTableModifications.IncludeAddition(guid, new ObjectId(ifcType));
            // A null name or description adds no property, but an empty string still adds one.
            if (name != null)
            {
                modelDiff.PropertyTableModifications.CompactStringDiffs.InsertOrOverwrite(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcRootName), ModificationEnum.Addition, CompactStringProperty.Decompose(name));
            }

            if (description != null)
            {
                modelDiff.PropertyTableModifications.CompactStringDiffs.InsertOrOverwrite(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcRootDescription), ModificationEnum.Addition, CompactStringProperty.Decompose(description));
            }

            return guid;
        }

        public static void AddChild(this QGuid parentProduct, QGuid newChild, RelationTableModifications relationsDiff)
        {
            // In this key the parent is the whole and the new child the part.
            relationsDiff.IncludeAddition(new RelationKey(GuidRelationEnum.AggregatesWholeToPart, parentProduct, newChild));
        }

        public static void RemoveRelations(this QGuid product, GuidRelationEnum relationType, RelationTableModifications relationsDiff, RelationTableState relations)
        {
            // Each related product found in the current state becomes a removal key with product
            // first, the same order AddRelation uses. The state itself is left unchanged.
            foreach (QGuid relatedProduct in relations.GetEnumerator(product, relationType)) {
                relationsDiff.SetRemoval(new RelationKey(relationType, product, relatedProduct));
            }
        }

        public static void AddRelation(this QGuid product, QGuid otherProduct, GuidRelationEnum relationType, RelationTableModifications relationsDiff)
        {
            relationsDiff.IncludeAddition(new RelationKey(relationType, product, otherProduct));
        }
    }
}
