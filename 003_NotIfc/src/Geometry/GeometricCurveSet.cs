/*
 * Wraps a geometric curve set, a kind of GeometricSet that adds no fields. It changes only the
 * RepresentationItemId it reports and the schema entity it reads or creates. The constructors take
 * the Elements list from an existing entity, or null when it is absent. Spawn creates a curve-set
 * entity in the database for db.Version and wraps its id with the given list.
 */
using System;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;
using NotIfc.Ifc2x3;

namespace NotIfc.Geometry
{
    public sealed class GeometricCurveSet : GeometricSet
    {
        #region Constructors

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.GeometricCurveSet;
        /// <summary>
        /// A missing Elements attribute is stored as null, not as an empty collection, so readers
        /// of Elements see null for that case.
        /// </summary>
        public GeometricCurveSet(IfcGeometricCurveSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Elements.HasValue ? item.Elements.Value : null) { }
        public GeometricCurveSet(Ifc4.IfcGeometricCurveSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Elements.HasValue ? item.Elements.Value : null) { }
        public GeometricCurveSet(Ifc4x3Add2.IfcGeometricCurveSet item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Elements.HasValue ? item.Elements.Value : null) { }
        /// <summary>
        /// Forwards to the protected GeometricSet constructor, which stores the list.
        /// </summary>
        private GeometricCurveSet(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> elements) : base(version, ifcId, elements) { }

        #endregion

        #region Spawn

        /// <summary>
        /// Hides GeometricSet.Spawn, so calling Spawn through the GeometricSet type creates a plain
        /// set instead. A null list is written as a Null entry. An empty non-null list is written
        /// as a Value entry and kept as it is in the wrapper.
        /// </summary>
        public static new GeometricCurveSet Spawn(Database db, ReadOnlyCollection<IfcId> elements)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var ifc2x3 = IfcGeometricCurveSet.Spawn(db.Database2x3, elements == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, elements));
                    return new GeometricCurveSet(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, elements);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var ifc4 = Ifc4.IfcGeometricCurveSet.Spawn(db.Database4, elements == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, elements));
                    return new GeometricCurveSet(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, elements);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var ifc4x3Add2 = Ifc4x3Add2.IfcGeometricCurveSet.Spawn(db.Database4x3Add2, elements == null ? new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, elements));
                    return new GeometricCurveSet(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3Add2.IfcId, elements);
                // Unknown versions throw NotImplementedException naming the version.
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }

        #endregion
    }
}
