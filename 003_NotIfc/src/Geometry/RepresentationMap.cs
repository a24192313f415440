/*
 * Wraps a representation-map entity from any of three schema versions in one version-neutral
 * object that holds the map's origin and mapped representation as ids. The three public
 * constructors read an existing entity and turn each absent attribute into IfcId.Null. Spawn goes
 * the other way: it writes a new entity into the database that matches db.Version and wraps the
 * new entity's id. Every path ends in the private constructor, so the two id fields mean the same
 * thing whatever the version.
 */
using Obtevia.MicroIfc;
using System;

namespace NotIfc.Geometry
{

    public sealed class RepresentationMap : GeometryBase
    {
        #region Fields and Properties

        /// <summary>Origin of the source mapping, typically an Axis 3D.</summary>
        public readonly IfcId MappingOrigin;

        /// <summary>The mapped representation.</summary>
        public readonly IfcId MappedRepresentation;

        #endregion

        #region Constructors

        /// <summary>
        /// Reads a 2x3 entity. An unset MappingOrigin or MappedRepresentation becomes IfcId.Null
        /// rather than an error, so callers test IsNull instead of HasValue.
        /// </summary>
        public RepresentationMap(NotIfc.Ifc2x3.IfcRepresentationMap item) : this(
           Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.MappingOrigin.HasValue ? item.MappingOrigin.Value : NotIfc.IfcId.Null, item.MappedRepresentation.HasValue ? item.MappedRepresentation.Value : NotIfc.IfcId.Null)
        { }

        public RepresentationMap(NotIfc.Ifc4.IfcRepresentationMap item) : this(
           Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.MappingOrigin.HasValue ? item.MappingOrigin.Value : NotIfc.IfcId.Null, item.MappedRepresentation.HasValue ? item.MappedRepresentation.Value : NotIfc.IfcId.Null)
        { }

        public RepresentationMap(NotIfc.Ifc4x3Add2.IfcRepresentationMap item) : this(
        Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.MappingOrigin.HasValue ? item.MappingOrigin.Value : NotIfc.IfcId.Null, item.MappedRepresentation.HasValue ? item.MappedRepresentation.Value : NotIfc.IfcId.Null)
        { }

        /// <summary>
        /// Shared by every constructor and by Spawn. It only stores the values, so any Null id
        /// passed in is kept as it is.
        /// </summary>
        private RepresentationMap(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId mappingOrigin, IfcId mappedRepresentation) : base(version, ifcId)
        {
            this.MappingOrigin = mappingOrigin;
            this.MappedRepresentation = mappedRepresentation;
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Creates the entity in the sub-database chosen by db.Version and returns a wrapper that
        /// carries the new entity's id and the ids that were passed in. A Null id is written as an
        /// unset attribute, which is the form the reading constructors map back to IfcId.Null.
        /// </summary>
        public static RepresentationMap Spawn(
           Database db, IfcId mappingOrigin, IfcId mappedRepresentation)
        {
            switch (db.Version)
            {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                    var i2x3 = NotIfc.Ifc2x3.IfcRepresentationMap.Spawn(db.Database2x3,
                       mappingOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingOrigin),
                       mappedRepresentation.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappedRepresentation)
                    );
                    return new RepresentationMap(
                       Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, i2x3.IfcId, mappingOrigin, mappedRepresentation);
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    var i4 = NotIfc.Ifc4.IfcRepresentationMap.Spawn(db.Database4,
                       mappingOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingOrigin),
                       mappedRepresentation.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappedRepresentation)
                    );
                    return new RepresentationMap(
                       Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, i4.IfcId, mappingOrigin, mappedRepresentation);
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                    var i4x3 = NotIfc.Ifc4x3Add2.IfcRepresentationMap.Spawn(db.Database4x3Add2,
                       mappingOrigin.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappingOrigin),
                       mappedRepresentation.IsNull ? new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null) : new Entry<IfcId>(DataEntry.Value, mappedRepresentation)
                    );
                    return new RepresentationMap(
                       Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, i4x3.IfcId, mappingOrigin, mappedRepresentation);
                // Any version other than the three handled ones throws, with the version's name as
                // the message, and nothing is written to the database.
                default:
                    throw new System.NotImplementedException(db.Version.ToString());
            }
        }

        #endregion

    }
}
