/*
 * Collects merge conflicts between two sets of model modifications, with one sub-collection per
 * table: geometry, geometry metadata, classifications, materials, declarations, relations and
 * properties. Get asks each table for conflicts between its two modification sets, and Read
 * rebuilds an instance from a binary stream. NonEmptyConflicts reports the populated
 * sub-collections, each with an integer tag taken from SubConflicts. Read switches on those same
 * tags, so the enum's numeric values tie the two together. Every field is assigned once, in the
 * constructor.
 */
using Obtevia.MicroIfc;
using Obtevia.Library;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia
{
    public class ModelMergeConflicts : CompositeConflicts
    {
        /// <summary>
        /// Values are implicit, 0 through 6 in declaration order. Read casts stored integers
        /// straight to this enum, so reordering or inserting members changes how saved data is
        /// read.
        /// </summary>
        public enum SubConflicts
        {
            DeclarationConflicts,
            RelationConflicts,
            PropertyConflicts,
            GeometryConflicts,
            GeometryMetaDataConflicts,
            ClassificationConflicts,
            MaterialConflicts
        }

        /// <summary>
        /// The two geometry sub-collections use table-specific types; the rest use the generic
        /// Conflicts type, keyed by the type each table uses.
        /// </summary>
        public readonly GeometryTable.GeometryConflicts GeometryConflicts;
        public readonly GeometryMetaDataTable.GeometryMetaDataConflicts GeometryMetaDataConflicts;
        public readonly Conflicts<QGuid> ClassificationConflicts;
        public readonly Conflicts<QGuid> MaterialConflicts;
        public readonly Conflicts<QGuid> DeclarationConflicts;
        public readonly Conflicts<RelationTable.RelationKey> RelationConflicts;
        /// <summary>
        /// Each property conflict is keyed by the entity and the full path of the property within
        /// it.
        /// </summary>
        public readonly Conflicts<(QGuid ifcEntity, FullPropertyPathId path)> PropertyConflicts;

        /// <summary>
        /// Every sub-collection is empty, so NonEmptyConflicts yields nothing.
        /// </summary>
        public static ModelMergeConflicts Empty()
        {
            return new ModelMergeConflicts(
                GeometryTable.GeometryConflicts.Empty(),
                GeometryMetaDataTable.GeometryMetaDataConflicts.Empty(),
                Conflicts<QGuid>.Empty(),
                Conflicts<QGuid>.Empty(),
                Conflicts<QGuid>.Empty(),
                Conflicts<RelationTable.RelationKey>.Empty(),
                Conflicts<(QGuid, FullPropertyPathId)>.Empty());
        }

        public ModelMergeConflicts(
            GeometryTable.GeometryConflicts geometryConflicts,
            GeometryMetaDataTable.GeometryMetaDataConflicts geometryMetaDataConflicts, // this is sometimes null due to an unknown circumstance
            Conflicts<QGuid> classificationConflicts,
            Conflicts<QGuid> materialConflicts,
            Conflicts<QGuid> declarationConflicts,
            Conflicts<RelationTable.RelationKey> relationConflicts,
            Conflicts<(QGuid ifcEntity, FullPropertyPathId path)> propertyConflicts)
        {
            GeometryConflicts = geometryConflicts;
            // A null argument becomes an empty collection, so NonEmptyConflicts can read Any
            // without a null check; Read relies on this because it starts this value at null.
            GeometryMetaDataConflicts = geometryMetaDataConflicts == null ? GeometryMetaDataTable.GeometryMetaDataConflicts.Empty() : geometryMetaDataConflicts;
            ClassificationConflicts = classificationConflicts;
            MaterialConflicts = materialConflicts;
            DeclarationConflicts = declarationConflicts;
            RelationConflicts = relationConflicts;
            PropertyConflicts = propertyConflicts;
        }

        /// <summary>
        /// Geometry conflicts are awaited, while metadata, classification and material conflicts
        /// are returned directly. Declarations, relations and properties first report whether any
        /// conflict exists and hand the list back separately.
        /// </summary>
        public static async Task<ModelMergeConflicts> Get(ModelModifications modifications1, ModelMaster leafId1, ModelModifications modifications2, ModelMaster leafId2)
        {
            var geometryConflicts = await GeometryTable.GetConflicts(
                modifications1.GeometryTableModifications,
                modifications2.GeometryTableModifications);

            var geometryMetaDataConflicts = GeometryMetaDataTable.GetConflicts(
                modifications1.GeometryMetaDataModifications,
                modifications2.GeometryMetaDataModifications);

            var classificationConflicts = ClassificationTable.GetConflicts(
                modifications1.ClassificationModifications,
                modifications2.ClassificationModifications
                );

            var materialConflicts = MaterialTable.GetConflicts(
                modifications1.MaterialModifications,
                modifications2.MaterialModifications);

            // Stays empty unless the declaration check reports conflicts, in which case the
            // returned list is wrapped.
            var declarationConflicts = Conflicts<QGuid>.Empty();
            if (DeclarationTable.DeclarationTableModifications.HasMergeConflicts(
                modifications1.DeclarationTableModifications, modifications2.DeclarationTableModifications,
                out var declarationConflictsList))
            {
                declarationConflicts = new Conflicts<QGuid>(declarationConflictsList);
            }

            var relationConflicts = Conflicts<RelationTable.RelationKey>.Empty();
            if (RelationTable.RelationTableModifications.HasMergeConflicts(
                modifications1.RelationTableModifications, modifications2.RelationTableModifications,
                out var relationConflictsList))
            {
                relationConflicts = new Conflicts<RelationTable.RelationKey>(relationConflictsList);
            }

            var propertyConflicts = Conflicts<(QGuid ifcEntity, FullPropertyPathId path)>.Empty();
            // Unlike the checks above, the property check fills a list passed in by the caller
            // instead of returning one through an out parameter.
            var propertyConflictsList = new List<(QGuid ifcEntity, FullPropertyPathId path)>();
            if (PropertyTable.PropertyTableModifications.HasMergeConflicts(
                modifications1.PropertyTableModifications,
                modifications2.PropertyTableModifications,
                propertyConflictsList
                ))
            {
                propertyConflicts = new Conflicts<(QGuid, FullPropertyPathId)>(propertyConflictsList);
            }

            return new ModelMergeConflicts(
                geometryConflicts,
                geometryMetaDataConflicts,
                classificationConflicts,
                materialConflicts,
                declarationConflicts,
                relationConflicts,
                propertyConflicts
                );
        }

        /// <summary>
        /// Expects an Int32 count, then that many entries, each an Int32 SubConflicts tag followed
        /// by that sub-collection's own data. A tag that never appears leaves its sub-collection
        /// empty, and a tag seen twice keeps the later data. Entries are matched by tag, so they
        /// may come in any order.
        /// </summary>
        public static ModelMergeConflicts Read(BinaryReader reader)
        {
            var geometryConflicts = GeometryTable.GeometryConflicts.Empty();
            // Left null rather than empty; the constructor turns a missing value into an empty
            // collection.
            GeometryMetaDataTable.GeometryMetaDataConflicts geometryMetaDataConflicts = null;
            var classificationConflicts = Conflicts<QGuid>.Empty();
            var materialConflicts = Conflicts<QGuid>.Empty();
            var declarationConflicts = Conflicts<QGuid>.Empty();
            var relationConflicts = Conflicts<RelationTable.RelationKey>.Empty();
            var propertyConflicts = Conflicts<(QGuid, FullPropertyPathId)>.Empty();

            var nrConflicts = reader.ReadInt32();
            for (int i = 0; i < nrConflicts; i++)
            {
                var type = (SubConflicts)reader.ReadInt32();
                switch (type)
                {
                    case SubConflicts.DeclarationConflicts:
                        declarationConflicts = Conflicts<QGuid>.Read(reader, QGuidSerializer.Instance);
                        break;

                    case SubConflicts.RelationConflicts:
                        relationConflicts = Conflicts<RelationTable.RelationKey>.Read(reader, RelationTable.RelationKeySerializer.Instance);
                        break;

                    case SubConflicts.PropertyConflicts:
                        propertyConflicts = Conflicts<(QGuid, FullPropertyPathId)>.Read(reader, PropertyTable.PropertySerializer.Instance);
                        break;

                    case SubConflicts.GeometryConflicts:
                        geometryConflicts = GeometryTable.GeometryConflicts.Read(reader);
                        break;

                    case SubConflicts.GeometryMetaDataConflicts:
                        geometryMetaDataConflicts = GeometryMetaDataTable.GeometryMetaDataConflicts.Read(reader);
                        break;

                    case SubConflicts.ClassificationConflicts:
                        classificationConflicts = Conflicts<QGuid>.Read(reader, QGuidSerializer.Instance);
                        break;

                    case SubConflicts.MaterialConflicts:
                        materialConflicts = Conflicts<QGuid>.Read(reader, QGuidSerializer.Instance);
                        break;
                }
            }
            return new ModelMergeConflicts(geometryConflicts, geometryMetaDataConflicts, classificationConflicts, materialConflicts, declarationConflicts, relationConflicts, propertyConflicts);
        }

        /// <summary>
        /// Yields a tag and sub-collection only for those with any conflicts, so an instance with
        /// none yields an empty sequence.
        /// </summary>
        public override IEnumerable<(int, IConflicts)> NonEmptyConflicts()
        {
            if (GeometryConflicts.Any) yield return ((int)SubConflicts.GeometryConflicts, GeometryConflicts);
            if (GeometryMetaDataConflicts.Any) yield return ((int)SubConflicts.GeometryMetaDataConflicts, GeometryMetaDataConflicts);
            if (ClassificationConflicts.Any) yield return ((int)SubConflicts.ClassificationConflicts, ClassificationConflicts);
            if (MaterialConflicts.Any) yield return ((int)SubConflicts.MaterialConflicts, MaterialConflicts);
            if (DeclarationConflicts.Any) yield return ((int)SubConflicts.DeclarationConflicts, DeclarationConflicts);
            if (RelationConflicts.Any) yield return ((int)SubConflicts.RelationConflicts, RelationConflicts);
            if (PropertyConflicts.Any) yield return ((int)SubConflicts.PropertyConflicts, PropertyConflicts);
        }
    }
}
