/*
 * Bundles the modifications of a model's seven tables into one composite that can be saved, loaded
 * and combined: geometry, geometry metadata, classification, material, declaration, relation and
 * property. Read turns a binary stream into these parts, and the constructor fills any absent part
 * with a fresh empty instance, so every field is set afterwards. The merge and prioritise
 * operations apply each part's matching operation pairwise and build a new composite from the
 * results. Geometry is the only part that is combined asynchronously. NonEmptyModifications
 * exposes just the parts that carry changes, each tagged with its SubModifications id.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;

namespace Obtevia
{
    public class ModelModifications: CompositeDataModifications
    {
        /// <summary>
        /// Read casts stored ids to these members, so they must keep their positions for existing
        /// data to read back correctly: DeclarationTable is 0 and Material is 6.
        /// </summary>
        public enum SubModifications
        {
            DeclarationTable,
            RelationTable,
            PropertyTable,
            GeometryTable,
            GeometryMetaData,
            Classification,
            Material,
        }
        
        /// <summary>
        /// Each part is readonly and set once in the constructor; the combining operations build
        /// new ModelModifications instead of changing these fields.
        /// </summary>
        public readonly GeometryTableModifications GeometryTableModifications;
        public readonly GeometryMetaDataModifications GeometryMetaDataModifications;
        public readonly ClassificationTableModifications ClassificationModifications;
        public readonly MaterialTableModifications MaterialModifications;
        public readonly DeclarationTableModifications DeclarationTableModifications;
        public readonly RelationTableModifications RelationTableModifications;
        public readonly PropertyTableModifications PropertyTableModifications;

        /// <summary>
        /// The whole composite is serialized into memory first and then handed to storage as one
        /// byte array. It is stored under the path derived from versionId, which is the same path
        /// Load reads from.
        /// </summary>
        public async Task StageSave(IDataStorage storage, string versionId)
        {
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            await Serialize(writer);
            storage.StageDataForWrite(StoragePaths.Modifications(versionId), stream.ToArray());
        }

        /// <summary>
        /// Returns the MemoryStream the composite was serialized into, and the caller owns it. The
        /// writer is not disposed, because disposing a BinaryWriter would also close the returned
        /// stream.
        /// </summary>
        public async Task<Stream> AsStream()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            await Serialize(writer);
            return stream;
        }
        
        /// <summary>
        /// The modifications themselves come from modificationsProvider. Brep data they refer to is
        /// resolved through the BrepDir sub-provider of dataProvider, which Read passes on to
        /// GeometryTableModifications.Read.
        /// </summary>
        public static async Task<ModelModifications> Load(IDataProvider dataProvider, IDataProvider modificationsProvider, string versionId)
        {
            using var stream = await modificationsProvider.GetData(StoragePaths.Modifications(versionId));
            using var reader = new BinaryReader(stream);
            
            return Read(reader, dataProvider.SubDataProvider(StoragePaths.BrepDir()));
        }

        /// <summary>
        /// Folds the sequence left to right, so for a, b, c the result is merge(merge(a, b), c). An
        /// empty sequence gives null, and a single element is returned as the same instance. The
        /// declaration, relation and property parts are combined with Concat rather than
        /// OrderedMerge.
        /// </summary>
        public static async Task<ModelModifications> OrderedMerge(IEnumerable<ModelModifications> m)
        {
            ModelModifications result = null;
            foreach (ModelModifications modelModification in m)
            {
                if (result == null)
                {
                    // The first element starts the fold unchanged.
                    result = modelModification;
                }
                else
                {
                    // Geometry is merged first and awaited because its merge is asynchronous; the
                    // other parts are combined synchronously while the new composite is built.
                    GeometryTableModifications geometryTableModifications =
                        await GeometryTableModifications.OrderedMerge(result.GeometryTableModifications, modelModification.GeometryTableModifications);
                    result = new ModelModifications(geometryTableModifications, GeometryMetaDataModifications.OrderedMerge(result.GeometryMetaDataModifications,modelModification.GeometryMetaDataModifications),
                        ClassificationTableModifications.OrderedMerge(result.ClassificationModifications, modelModification.ClassificationModifications),
                        MaterialTableModifications.OrderedMerge(result.MaterialModifications, modelModification.MaterialModifications),
                        DeclarationTableModifications.Concat(result.DeclarationTableModifications, modelModification.DeclarationTableModifications),
                        RelationTableModifications.Concat(result.RelationTableModifications, modelModification.RelationTableModifications),
                        PropertyTableModifications.Concat(result.PropertyTableModifications, modelModification.PropertyTableModifications));
                }
            }

            return result;
        }
        
        /// <summary>
        /// Forwards to the sequence overload; the cast selects that overload instead of recursing
        /// into this one.
        /// </summary>
        public static async Task<ModelModifications> OrderedMerge(params ModelModifications[] m)
        {
            return await OrderedMerge((IEnumerable<ModelModifications>) m);
        }

        /// <summary>
        /// Each part is combined by its own PrioritiseAlreadyDone, with the argument order
        /// alreadyDone, toBeDone kept for every part.
        /// </summary>
        public static async Task<ModelModifications> PrioritiseAlreadyDone(ModelModifications alreadyDone, ModelModifications toBeDone)
        {
            return new ModelModifications(
                await GeometryTableModifications.PrioritiseAlreadyDone(alreadyDone.GeometryTableModifications, toBeDone.GeometryTableModifications)
                , GeometryMetaDataModifications.PrioritiseAlreadyDone(alreadyDone.GeometryMetaDataModifications, toBeDone.GeometryMetaDataModifications)
                , ClassificationTableModifications.PrioritiseAlreadyDone(alreadyDone.ClassificationModifications, toBeDone.ClassificationModifications)
                , MaterialTableModifications.PrioritiseAlreadyDone(alreadyDone.MaterialModifications, toBeDone.MaterialModifications)
                , DeclarationTableModifications.PrioritiseAlreadyDone(alreadyDone.DeclarationTableModifications, toBeDone.DeclarationTableModifications)
                , RelationTableModifications.PrioritiseAlreadyDone(alreadyDone.RelationTableModifications, toBeDone.RelationTableModifications)
                , PropertyTableModifications.PrioritiseAlreadyDone(alreadyDone.PropertyTableModifications, toBeDone.PropertyTableModifications)
            );
        }

        /// <summary>
        /// Same as PrioritiseAlreadyDone, except that each part resolves conflicts with
        /// PrioritiseToBeDone.
        /// </summary>
        public static async Task<ModelModifications> PrioritiseToBeDone(ModelModifications alreadyDone, ModelModifications toBeDone)
        {
            return new ModelModifications(
                await GeometryTableModifications.PrioritiseToBeDone(alreadyDone.GeometryTableModifications, toBeDone.GeometryTableModifications)
                , GeometryMetaDataModifications.PrioritiseToBeDone(alreadyDone.GeometryMetaDataModifications, toBeDone.GeometryMetaDataModifications)
                , ClassificationTableModifications.PrioritiseToBeDone(alreadyDone.ClassificationModifications, toBeDone.ClassificationModifications)
                , MaterialTableModifications.PrioritiseToBeDone(alreadyDone.MaterialModifications, toBeDone.MaterialModifications)
                , DeclarationTableModifications.PrioritiseToBeDone(alreadyDone.DeclarationTableModifications, toBeDone.DeclarationTableModifications)
                , RelationTableModifications.PrioritiseToBeDone(alreadyDone.RelationTableModifications, toBeDone.RelationTableModifications)
                , PropertyTableModifications.PrioritiseToBeDone(alreadyDone.PropertyTableModifications, toBeDone.PropertyTableModifications)
            );
        }

        /// <summary>
        /// Expects an int count, followed by that many pairs of a SubModifications id and that
        /// part's payload. Parts absent from the stream stay null here, and the constructor
        /// replaces them with empty defaults.
        /// </summary>
        public static ModelModifications Read(BinaryReader reader, IDataProvider brepDataProvider)
        {
            GeometryTableModifications geometryTableModifications = null;
            GeometryMetaDataModifications geometryMetaDataModifications = null;
            ClassificationTableModifications classificationTableModifications = null;
            MaterialTableModifications materialTableModifications = null;
            DeclarationTableModifications declarationTableModifications = null;
            RelationTableModifications relationTableModifications = null;
            PropertyTableModifications propertyTableModifications = null;
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                var subModification = (ModelModifications.SubModifications)reader.ReadInt32();
                switch (subModification)
                {
                    case ModelModifications.SubModifications.GeometryTable:
                        // Only the geometry part needs brepDataProvider, to resolve the brep data
                        // it refers to.
                        geometryTableModifications = GeometryTableModifications.Read(reader, brepDataProvider);
                        break;
                    case ModelModifications.SubModifications.GeometryMetaData:
                        geometryMetaDataModifications = GeometryMetaDataModifications.Read(reader);
                        break;
                    case ModelModifications.SubModifications.Classification:
                        classificationTableModifications = ClassificationTableModifications.Read(reader);
                        break;
                    case ModelModifications.SubModifications.Material:
                        materialTableModifications = MaterialTableModifications.Read(reader);
                        break;
                    case ModelModifications.SubModifications.DeclarationTable:
                        declarationTableModifications = DeclarationTableModifications.Deserialize(reader);
                        break;
                    case ModelModifications.SubModifications.RelationTable:
                        relationTableModifications = RelationTableModifications.Deserialize(reader);
                        break;
                    case ModelModifications.SubModifications.PropertyTable:
                        propertyTableModifications = PropertyTableModifications.Deserialize(reader);
                        break;
                }
            }
            return new ModelModifications(
                geometryTableModifications,
                geometryMetaDataModifications,
                classificationTableModifications,
                materialTableModifications,
                declarationTableModifications,
                relationTableModifications,
                propertyTableModifications);
        }

        /// <summary>
        /// Unlike the constructor's defaults, every part here comes from its type's Empty factory.
        /// </summary>
        public static ModelModifications Empty()
        {
            return new ModelModifications(GeometryTableModifications.Empty(), GeometryMetaDataModifications.Empty(), ClassificationTableModifications.Empty()
                ,MaterialTableModifications.Empty(), DeclarationTableModifications.Empty(), RelationTableModifications.Empty(), PropertyTableModifications.Empty());
        }
        
        /// <summary>
        /// Every parameter is optional. A null part becomes a newly constructed empty instance, so
        /// none of the public fields is null afterwards.
        /// </summary>
        public ModelModifications(GeometryTableModifications geometryTableModifications = null,
            GeometryMetaDataModifications geometryMetaDataModifications = null,
            ClassificationTableModifications classificationTableModifications = null,
            MaterialTableModifications materialTableModifications = null,
            DeclarationTableModifications declarationTableModifications = null,
            RelationTableModifications relationTableModifications = null,
            PropertyTableModifications propertyTableModifications = null)
        {
            GeometryTableModifications = geometryTableModifications == null ? new GeometryTableModifications(null): geometryTableModifications;
            GeometryMetaDataModifications = geometryMetaDataModifications == null ? new GeometryMetaDataModifications(null, null, null) : geometryMetaDataModifications;
            ClassificationModifications = classificationTableModifications == null ? new ClassificationTableModifications() : classificationTableModifications;
            MaterialModifications = materialTableModifications == null ? new MaterialTableModifications(): materialTableModifications;
            DeclarationTableModifications = declarationTableModifications == null ? new DeclarationTableModifications() : declarationTableModifications;
            RelationTableModifications = relationTableModifications == null ? new RelationTableModifications() : relationTableModifications;
            PropertyTableModifications = propertyTableModifications == null ? new PropertyTableModifications() : propertyTableModifications;
        }

        /// <summary>
        /// The geometry part starts from the model's current geometry, which is awaited from the
        /// model. The geometry metadata, classification and material parts start new, and the
        /// declaration, relation and property parts start empty.
        /// </summary>
        public static async Task<ModelModifications> StartFrom(ModelMaster model)
        {
            return new ModelModifications(GeometryTableModifications.StartFrom(await model.GetGeometry()),
                GeometryMetaDataModifications.StartNew(), ClassificationTableModifications.StartNew(), MaterialTableModifications.StartNew()
                , DeclarationTableModifications.Empty(), RelationTableModifications.Empty(), PropertyTableModifications.Empty());
        }

        /// <summary>
        /// Yields the parts in a fixed order that differs from the enum's numeric order, with
        /// geometry first. Each entry pairs the part's enum value with the part, and empty parts
        /// are omitted.
        /// </summary>
        public override IEnumerable<(int, IDataModification)> NonEmptyModifications()
        {
            if(GeometryTableModifications.Any)
                yield return ((int) ModelModifications.SubModifications.GeometryTable, GeometryTableModifications);
            if(GeometryMetaDataModifications.Any)
                yield return ((int) ModelModifications.SubModifications.GeometryMetaData, GeometryMetaDataModifications);
            if (ClassificationModifications.Any)
                yield return ((int) ModelModifications.SubModifications.Classification, ClassificationModifications);
            if (MaterialModifications.Any)
                yield return ((int) ModelModifications.SubModifications.Material, MaterialModifications);
            if (DeclarationTableModifications.Any)
                yield return ((int) ModelModifications.SubModifications.DeclarationTable, DeclarationTableModifications);
            if (RelationTableModifications.Any)
                yield return ((int) ModelModifications.SubModifications.RelationTable, RelationTableModifications);
            if (PropertyTableModifications.Any)
                yield return ((int) ModelModifications.SubModifications.PropertyTable, PropertyTableModifications);
        }
    }
}
