/*
 * Wraps a cartesian point entity from any of three schema versions in one version-neutral object
 * that keeps the version, the entity's IfcId and its coordinate list. Reading goes through the
 * public constructors, which take a schema-specific item and pass its coordinates, or null when
 * the entry holds no value, to the private constructor. Writing goes through Spawn, which creates
 * the entity in the database for db.Version and then wraps the new id with the same coordinates.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry
{
    public sealed class CartesianPoint : Point, ITrimmingSelect
    {
        /// <summary>
        /// Null when the source entry held no value, so readers must check for null before counting
        /// or indexing.
        /// </summary>
        public readonly ReadOnlyCollection<double> Coordinates;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.CartesianPoint;

        public CartesianPoint(Ifc2x3.IfcCartesianPoint item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, 
            item.Coordinates.HasValue ? item.Coordinates.Value : null) { }

        public CartesianPoint(Ifc4.IfcCartesianPoint item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, 
            item.Coordinates.HasValue ? item.Coordinates.Value : null) { }

        public CartesianPoint(Ifc4x3Add2.IfcCartesianPoint item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, 
            item.Coordinates.HasValue ? item.Coordinates.Value : null) { }

        /// <summary>
        /// Stores its arguments as given, with no check on the coordinate count or on null.
        /// </summary>
        CartesianPoint(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<double> coordinates)
            : base(version, ifcId)
        {
            this.Coordinates = coordinates;
        }


        /// <summary>
        /// A null list is written as an entry tagged DataEntry.Null, and a non-null list as a Value
        /// entry. The returned object keeps the caller's list and only takes its id from the
        /// created item. Any version other than the three listed throws NotImplementedException
        /// with the version name.
        /// </summary>
        public static CartesianPoint Spawn(Database db, ReadOnlyCollection<double> coordinates)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: { var item = Ifc2x3.IfcCartesianPoint.Spawn(db.Database2x3, coordinates != null ?
                    new Entry<ReadOnlyCollection<double>>(DataEntry.Value, coordinates) :
                    new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null)); return new CartesianPoint(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, coordinates); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1: { var item = Ifc4.IfcCartesianPoint.Spawn(db.Database4, coordinates != null ?
                    new Entry<ReadOnlyCollection<double>>(DataEntry.Value, coordinates) :
                    new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null)); return new CartesianPoint(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, coordinates); }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: { var item = Ifc4x3Add2.IfcCartesianPoint.Spawn(db.Database4x3Add2, coordinates != null ?
                    new Entry<ReadOnlyCollection<double>>(DataEntry.Value, coordinates) :
                    new Entry<ReadOnlyCollection<double>>(DataEntry.Null, null)); return new CartesianPoint(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, coordinates); }
                default: throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
