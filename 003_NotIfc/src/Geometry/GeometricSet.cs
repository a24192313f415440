/*
 * Wraps a geometric set for three schema versions as an immutable version tag, an IfcId and a list
 * of element ids. The constructors copy Elements from an existing schema entity and store null
 * when it is absent. Spawn creates a new entity in the database picked by db.Version and wraps its
 * id with the list passed in. GeometricCurveSet derives from it and reuses the protected
 * constructor.
 */
using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;

namespace NotIfc.Geometry
{
    public class GeometricSet : GeometricRepresentationItem
    {
        #region Fields

        /// <summary>
        /// Null when the attribute was absent. The reference passed to the constructor is stored
        /// directly.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> Elements;

        #endregion

        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.GeometricSet;
        public GeometricSet(IfcGeometricSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Elements.HasValue ? item.Elements.Value : null) { }
        public GeometricSet(Ifc4.IfcGeometricSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Elements.HasValue ? item.Elements.Value : null) { }
        public GeometricSet(Ifc4x3Add2.IfcGeometricSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Elements.HasValue ? item.Elements.Value : null) { }

        /// <summary>
        /// Protected so that GeometricCurveSet can pass its own version and id through.
        /// </summary>
        protected GeometricSet(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> elements)
            : base(version, ifcId)
        {
            Elements = elements;
        }

        #endregion

        #region Spawn

        /// <summary>
        /// A null list becomes a Null entry and a non-null one a Value entry, so an empty list
        /// stays distinct from a missing one. The returned wrapper is always a plain GeometricSet,
        /// never the curve-set subclass.
        /// </summary>
        public static GeometricSet Spawn(Database db, ReadOnlyCollection<IfcId> elements)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var ifc2x3 = IfcGeometricSet.Spawn(db.Database2x3, elements == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, elements));
                    return new GeometricSet(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, elements);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var ifc4 = Ifc4.IfcGeometricSet.Spawn(db.Database4, elements == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, elements));
                    return new GeometricSet(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, elements);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var ifc4x3Add2 = Ifc4x3Add2.IfcGeometricSet.Spawn(db.Database4x3Add2, elements == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, elements));
                    return new GeometricSet(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, elements);
                // Unknown versions throw NotImplementedException naming the version.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
