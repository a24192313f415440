/*
 * Wraps IFC edge, edge-curve, edge-loop and elementary-surface entities from three schema versions
 * (2x3, 4, 4x3Add2) in single version-neutral classes. Each class has one public constructor per
 * schema that takes that schema's entity. These constructors pass its id and attributes to a
 * protected or private constructor, which records the matching version. The static Spawn methods
 * go the other way: they switch on the database's Version and create the entity in that version's
 * database. They then wrap the new entity's id together with the arguments they were given. A
 * version outside the three cases throws NotImplementedException.
 */
using Obtevia.MicroIfc;
using System;
using System.Collections.ObjectModel;

namespace NotIfc
{
    namespace Geometry
    {
        public class Edge : TopologicalRepresentationItem
        {
            /// <summary>
            /// The endpoints stay as Entry&lt;IfcId&gt; wrappers rather than plain ids, so whether
            /// each was set as a value or as null travels with it; the constructors and Spawn pass
            /// them through unchanged.
            /// </summary>
            public readonly Entry<IfcId> EdgeStart;
            public readonly Entry<IfcId> EdgeEnd;

            /// <summary>
            /// Tells callers which kind of representation item this is; EdgeCurve overrides it with
            /// its own value.
            /// </summary>
            public override RepresentationItemId RepresentationItemId => RepresentationItemId.Edge;

            /// <summary>
            /// Each schema-specific constructor supplies the version constant matching the
            /// namespace of its argument, so the wrapper always knows which database the id belongs
            /// to.
            /// </summary>
            public Edge(Ifc2x3.IfcEdge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd) { }
            public Edge(Ifc4.IfcEdge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd) { }
            public Edge(Ifc4x3Add2.IfcEdge item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.EdgeStart, item.EdgeEnd) { }

            /// <summary>
            /// Protected so that EdgeCurve can chain to it after doing its own attribute
            /// conversion.
            /// </summary>
            protected Edge(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, Entry<IfcId> edgeStart, Entry<IfcId> edgeEnd)
                : base(version, ifcId)
            {
                EdgeStart = edgeStart;
                EdgeEnd = edgeEnd;
            }

            /// <summary>
            /// Creates the entity in the database first, because the new IfcId is only known after
            /// that call; the wrapper is then built from that id and the same endpoint entries.
            /// </summary>
            public static Edge Spawn(Database db, Entry<IfcId> edgeStart, Entry<IfcId> edgeEnd)
            {
                switch (db.Version)
                {
                    case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                        Ifc2x3.IfcEdge ifc2x3 = Ifc2x3.IfcEdge.Spawn(db.Database2x3, edgeStart, edgeEnd);
                        return new Edge(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, edgeStart, edgeEnd);
                    case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                        Ifc4.IfcEdge ifc4 = Ifc4.IfcEdge.Spawn(db.Database4, edgeStart, edgeEnd);
                        return new Edge(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, edgeStart, edgeEnd);
                    case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                        Ifc4x3Add2.IfcEdge ifc4x3 = Ifc4x3Add2.IfcEdge.Spawn(db.Database4x3Add2, edgeStart, edgeEnd);
                        return new Edge(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3.IfcId, edgeStart, edgeEnd);
                    default:
                        // Any version without a case here fails loudly, with the version name as
                        // the message, instead of returning an edge that has no backing entity.
                        throw new NotImplementedException(db.Version.ToString());
                }
            }
        }

        public sealed class EdgeCurve : Edge
        {
            /// <summary>
            /// Holds IfcId.Null when the source entity had no geometry value; callers should check
            /// for it before resolving.
            /// </summary>
            public readonly IfcId EdgeGeometry;
            /// <summary>
            /// Null means the source entity left the flag unset; Spawn-created instances always
            /// have true or false.
            /// </summary>
            public readonly bool? SameSense;

            public override RepresentationItemId RepresentationItemId => RepresentationItemId.EdgeCurve;

            /// <summary>
            /// Unwraps the optional entries: a missing EdgeGeometry becomes IfcId.Null and a
            /// missing SameSense becomes null, so the wrapper uses no Entry type for these two
            /// fields.
            /// </summary>
            public EdgeCurve(Ifc2x3.IfcEdgeCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd, item.EdgeGeometry.HasValue ? item.EdgeGeometry.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
            public EdgeCurve(Ifc4.IfcEdgeCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.EdgeStart, item.EdgeEnd, item.EdgeGeometry.HasValue ? item.EdgeGeometry.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
            public EdgeCurve(Ifc4x3Add2.IfcEdgeCurve item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.EdgeStart, item.EdgeEnd, item.EdgeGeometry.HasValue ? item.EdgeGeometry.Value : IfcId.Null, item.SameSense.HasValue ? item.SameSense.Value : null) { }
            private EdgeCurve(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, Entry<IfcId> edgeStart, Entry<IfcId> edgeEnd, IfcId edgeGeometry, bool? sameSense)
                : base(version, ifcId, edgeStart, edgeEnd)
            {
                EdgeGeometry = edgeGeometry;
                SameSense = sameSense;
            }

            /// <summary>
            /// Converts the plain arguments back into entries. For example, passing IfcId.Null for
            /// edgeGeometry writes an entry marked DataEntry.Null, while any other id is written as
            /// DataEntry.Value. Since sameSense is a non-nullable bool, it is always written as a
            /// value.
            /// </summary>
            public static EdgeCurve Spawn(Database db, Entry<IfcId> edgeStart, Entry<IfcId> edgeEnd, IfcId edgeGeometry, bool sameSense)
            {
                switch (db.Version)
                {
                    case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                        Ifc2x3.IfcEdgeCurve ifc2x3 = Ifc2x3.IfcEdgeCurve.Spawn(db.Database2x3, edgeStart, edgeEnd, 
                            edgeGeometry.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, edgeGeometry),
                            new Entry<bool>(DataEntry.Value, sameSense));
                        // The wrapper keeps the caller's plain arguments, not values read back
                        // from the database, so EdgeGeometry may be IfcId.Null and SameSense is
                        // never null here.
                        return new EdgeCurve(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, edgeStart, edgeEnd, edgeGeometry, sameSense);
                    case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                        Ifc4.IfcEdgeCurve ifc4 = Ifc4.IfcEdgeCurve.Spawn(db.Database4, edgeStart, edgeEnd,
                            edgeGeometry.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, edgeGeometry),
                            new Entry<bool>(DataEntry.Value, sameSense));
                        return new EdgeCurve(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, edgeStart, edgeEnd, edgeGeometry, sameSense);
                    case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                        Ifc4x3Add2.IfcEdgeCurve ifc4x3 = Ifc4x3Add2.IfcEdgeCurve.Spawn(db.Database4x3Add2, edgeStart, edgeEnd,
                            edgeGeometry.IsNull ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : new Entry<IfcId>(DataEntry.Value, edgeGeometry),
                            new Entry<bool>(DataEntry.Value, sameSense));
                        return new EdgeCurve(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3.IfcId, edgeStart, edgeEnd, edgeGeometry, sameSense);
                    default:
                        throw new NotImplementedException(db.Version.ToString());
                }
            }
        }

        public sealed class EdgeLoop : Loop
        {
            /// <summary>
            /// Null when the source entity had no list; an empty collection is a distinct case and
            /// is kept as given.
            /// </summary>
            public readonly ReadOnlyCollection<IfcId> EdgeList;

            public override RepresentationItemId RepresentationItemId => RepresentationItemId.EdgeLoop;
            /// <summary>
            /// A missing EdgeList entry becomes a null collection rather than an empty one.
            /// </summary>
            public EdgeLoop(Ifc2x3.IfcEdgeLoop item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.EdgeList.HasValue ? item.EdgeList.Value : null) { }
            public EdgeLoop(Ifc4.IfcEdgeLoop item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.EdgeList.HasValue ? item.EdgeList.Value : null) { }
            public EdgeLoop(Ifc4x3Add2.IfcEdgeLoop item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.EdgeList.HasValue ? item.EdgeList.Value : null) { }

            private EdgeLoop(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, ReadOnlyCollection<IfcId> edgeList)
                : base(version, ifcId)
            {
                EdgeList = edgeList;
            }

            /// <summary>
            /// A null edgeList is written as a DataEntry.Null entry; any non-null list, even an
            /// empty one, is written as a value. The wrapper stores the same reference that was
            /// passed in.
            /// </summary>
            public static EdgeLoop Spawn(Database db, ReadOnlyCollection<IfcId> edgeList)
            {
                switch (db.Version)
                {
                    case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                        Ifc2x3.IfcEdgeLoop ifc2x3 = Ifc2x3.IfcEdgeLoop.Spawn(db.Database2x3, edgeList == null ?
                            new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, edgeList));
                        return new EdgeLoop(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, ifc2x3.IfcId, edgeList);
                    case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                        Ifc4.IfcEdgeLoop ifc4 = Ifc4.IfcEdgeLoop.Spawn(db.Database4, edgeList == null ?
                            new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, edgeList));
                        return new EdgeLoop(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, ifc4.IfcId, edgeList);
                    case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                        Ifc4x3Add2.IfcEdgeLoop ifc4x3 = Ifc4x3Add2.IfcEdgeLoop.Spawn(db.Database4x3Add2, edgeList == null ?
                            new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, null) : new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, edgeList));
                        return new EdgeLoop(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, ifc4x3.IfcId, edgeList);
                    default:
                        throw new NotImplementedException(db.Version.ToString());
                }
            }
        }

        public abstract class ElementarySurface : Surface
        {
            /// <summary>
            /// IfcId.Null when the source entity had no Position value.
            /// </summary>
            public readonly IfcId Position;

            public override RepresentationItemId RepresentationItemId => RepresentationItemId.ElementarySurface;

            /// <summary>
            /// These constructors are public, but because the class is abstract they can only run
            /// through a constructor chain from a derived class.
            /// </summary>
            public ElementarySurface(Ifc2x3.IfcElementarySurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null) { }
            public ElementarySurface(Ifc4.IfcElementarySurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null) { }
            public ElementarySurface(Ifc4x3Add2.IfcElementarySurface item) : this(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId, item.Position.HasValue ? item.Position.Value : IfcId.Null) { }

            /// <summary>
            /// The derived-class entry point, which takes an already-unwrapped position.
            /// </summary>
            protected ElementarySurface(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, IfcId position)
                : base(version, ifcId)
            {
                Position = position;
            }

            /// <summary>
            /// Never returns: for each of the three known versions it throws Exception, because the
            /// entity is abstract in that schema, and any other version throws
            /// NotImplementedException. Callers must spawn a concrete surface type instead.
            /// </summary>
            public static ElementarySurface Spawn(Database db, IfcId position)
            {
                switch (db.Version)
                {
                    case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
                        throw new Exception("Ifc2x3Tc1.IfcElementarySurface is abstract.");
                    case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
                        throw new Exception("Ifc4Add2Tc1.IfcElementarySurface is abstract.");
                    case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
                        throw new Exception("Ifc4x3Add2.IfcElementarySurface is abstract.");
                    default:
                        throw new NotImplementedException(db.Version.ToString());
                }
            }
        }
    }
}
