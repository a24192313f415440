/*
 * Wraps a connected face set, which holds a list of face ids, for the three schema versions. The
 * constructors take the face list from an existing version-specific entity. Spawn writes a new
 * entity into the sub-database picked by db.Version and wraps it with the id that database
 * assigned.
 */
using NotIfc.Ifc2x3;
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc.Geometry {
    public class ConnectedFaceSet : TopologicalRepresentationItem {

        /// <summary>
        /// Null when the source had no face list or Spawn was given null, even though the field
        /// type is not nullable, so check it before enumerating.
        /// </summary>
        public readonly ReadOnlyCollection<IfcId> CfsFaces;

        public override RepresentationItemId RepresentationItemId => RepresentationItemId.ConnectedFaceSet;

        public ConnectedFaceSet(IfcConnectedFaceSet item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1,
                  item.IfcId,
                  item.CfsFaces.HasValue?item.CfsFaces!.Value:null) {
        }

        public ConnectedFaceSet(NotIfc.Ifc4.IfcConnectedFaceSet item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1,
                  item.IfcId,
                  item.CfsFaces.HasValue?item.CfsFaces!.Value:null) {
        }

        public ConnectedFaceSet(NotIfc.Ifc4x3Add2.IfcConnectedFaceSet item)
            : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2,
                  item.IfcId,
                  item.CfsFaces.HasValue?item.CfsFaces!.Value:null) {
        }

        /// <summary>
        /// Protected so subclasses can reuse it. The null-forgiving operator lets a null list be
        /// stored in the non-nullable field.
        /// </summary>
        protected ConnectedFaceSet(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId,
                ReadOnlyCollection<IfcId>? cfsFaces)
            : base(version, ifcId) {
            CfsFaces = cfsFaces!;
        }

        public static ConnectedFaceSet Spawn(Database db,
                    ReadOnlyCollection<IfcId>? cfsFaces) {
            switch (db.Version) {
                case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1: {
                        // A null list is sent as DataEntry.Null with a null payload. Any other
                        // list, including an empty one, is sent as DataEntry.Value.
                        var item = IfcConnectedFaceSet.Spawn(db.Database2x3,
                            cfsFaces==null?new(DataEntry.Null, null!):new(DataEntry.Value, cfsFaces));
                        return new(db.Version, item.IfcId, cfsFaces);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                    {
                        var item = NotIfc.Ifc4.IfcConnectedFaceSet.Spawn(db.Database4,
                            cfsFaces==null?new(DataEntry.Null, null!):new(DataEntry.Value, cfsFaces));
                        return new(db.Version, item.IfcId, cfsFaces);
                    }
                case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2: {
                        var item = NotIfc.Ifc4x3Add2.IfcConnectedFaceSet.Spawn(db.Database4x3Add2,
                            cfsFaces==null?new(DataEntry.Null, null!):new(DataEntry.Value, cfsFaces));
                        return new(db.Version, item.IfcId, cfsFaces);
                    }
                default:
                    throw new NotImplementedException(db.Version.ToString());
            }
        }
    }
}
