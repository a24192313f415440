/*
 * Version-neutral surface model holding a collection of ids in FbsmFaces. Each public constructor
 * reads a schema-specific item and passes its collection, or null when absent, to the single
 * private constructor. Spawn dispatches on db.Version to the matching schema database and writes
 * the record. It returns a wrapper carrying the new id and the same collection reference the
 * caller supplied.
 */
using System;

namespace NotIfc.Geometry
{
    public sealed class FaceBasedSurfaceModel : GeometricRepresentationItem
    {
        /// <summary>
        /// Null when the source item has no value. The collection is stored by reference as
        /// received, not copied.
        /// </summary>
        public readonly System.Collections.ObjectModel.ReadOnlyCollection<IfcId> FbsmFaces;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.FaceBasedSurfaceModel;

        #region Constructors

        public FaceBasedSurfaceModel(NotIfc.Ifc2x3.IfcFaceBasedSurfaceModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.FbsmFaces.HasValue ? item.FbsmFaces.Value : null) { }
        public FaceBasedSurfaceModel(NotIfc.Ifc4.IfcFaceBasedSurfaceModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.FbsmFaces.HasValue ? item.FbsmFaces.Value : null) { }
        public FaceBasedSurfaceModel(NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.FbsmFaces.HasValue ? item.FbsmFaces.Value : null) { }

        /// <summary>
        /// Private because the class is sealed and every path leads here.
        /// GeometricRepresentationItem receives version and id.
        /// </summary>
        FaceBasedSurfaceModel(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> fbsmFaces) : base(version, ifcId)
        {
            FbsmFaces = fbsmFaces;
        }
        #endregion

        #region Spawn

        public static FaceBasedSurfaceModel Spawn(Database db, System.Collections.ObjectModel.ReadOnlyCollection<IfcId> fbsmFaces)
        {
            // Same null rule as Face.Spawn: only a null argument becomes a null entry, and an
            // empty collection is written as a value. Each case differs only in the schema
            // namespace and database used.
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    {
                        var item = NotIfc.Ifc2x3.IfcFaceBasedSurfaceModel.Spawn(db.Database2x3,
                            fbsmFaces == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, fbsmFaces));
                        return new FaceBasedSurfaceModel(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, fbsmFaces);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcFaceBasedSurfaceModel.Spawn(db.Database4,
                            fbsmFaces == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, fbsmFaces));
                        return new FaceBasedSurfaceModel(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, fbsmFaces);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    {
                        var item = NotIfc.Ifc4x3Add2.IfcFaceBasedSurfaceModel.Spawn(db.Database4x3Add2,
                            fbsmFaces == null ? new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Value, fbsmFaces));
                        return new FaceBasedSurfaceModel(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, fbsmFaces);
                    }
                // Unsupported versions throw with the version name, before any record is written.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
