/*
 * Models an oriented edge as an edge plus a reference to another edge element and a boolean
 * orientation, held in an IfcDatabase. Instances come from three paths: parsing positional
 * attribute strings, Spawn (which reuses an equal existing instance before creating one), and
 * AddCopyTo (which rebuilds the entity in another database with remapped ids). A CRC content hash
 * over the four attributes is computed before the base constructor runs and is handed to it, and
 * SameContent compares the same four attributes. DeepHash and DeepEquals follow referenced entries
 * and recorded add-ons instead of comparing bare ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcOrientedEdge : IfcEdge
    {
        /// <summary>
        /// Reference to another edge entity; ReferencedIfcIds reports it only when the entry holds
        /// a value whose id is not null.
        /// </summary>
        public readonly Entry<IfcId> EdgeElement;

        /// <summary>
        /// Plain flag rather than a reference, so AddCopyTo passes it through unchanged and
        /// DeepHash adds it directly instead of following it.
        /// </summary>
        public readonly Entry<bool> Orientation;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcOrientedEdge;
        }

        /// <summary>
        /// Registering constructor: it computes the content hash from the four attributes, then
        /// adds the entity to the database. Every call therefore leaves a registered object,
        /// including calls from the parser and from AddCopyTo.
        /// </summary>
        public IfcOrientedEdge(IfcDatabase database,
                               IfcId id,
                               Entry<IfcId> edgeStart_1,
                               Entry<IfcId> edgeEnd_2,
                               Entry<IfcId> edgeElement_3,
                               Entry<bool> orientation_4)
            : this(database, id, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, 
                   ComputeContentHash(edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Non-registering constructor that takes an already computed hash. Spawn uses it both for
        /// the lookup probe and for the new instance, so the hash is computed only once.
        /// </summary>
        private IfcOrientedEdge(IfcDatabase database,
                                IfcId id,
                                Entry<IfcId> edgeStart_1,
                                Entry<IfcId> edgeEnd_2,
                                Entry<IfcId> edgeElement_3,
                                Entry<bool> orientation_4,
                                uint contentHash)
            : base(database, id, edgeStart_1, edgeEnd_2, contentHash)
        {
            EdgeElement = edgeElement_3;
            Orientation = orientation_4;
        }

        /// <summary>
        /// Returns an entity whose content equals the arguments, creating and registering one only
        /// when the database has no match.
        /// </summary>
        public static IfcOrientedEdge Spawn(IfcDatabase db,
                                            Entry<IfcId> edgeStart_1,
                                            Entry<IfcId> edgeEnd_2,
                                            Entry<IfcId> edgeElement_3,
                                            Entry<bool> orientation_4)
        {
            var newContentHash = ComputeContentHash(edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4);

            // The probe has a null database and IfcId.Null, so only its attributes and hash drive
            // the lookup. A non-null result is the collection of matching entries.
            var existings = db.ExistingIfcId(new IfcOrientedEdge(null, IfcId.Null,
                                                                 edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4, newContentHash));
            if (existings != null)
                return (IfcOrientedEdge)db.GetObject(new IfcId(existings.Select(x => x.Id).Min()));

            // A new id is one above the current maximum, for example 57 when the highest is 56.
            // AddToDatabase must follow because the private constructor does not register.
            var res = new IfcOrientedEdge(db, new IfcId(db.MaxIfcId() + 1),
                                          edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4,
                                          newContentHash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Builds an edge from positional strings; the guid argument is not used. Each failed field
        /// is logged, replaced by a null entry and clears the success flag. An object is still
        /// created and registered, so callers must check the first tuple item.
        /// </summary>
        public static (bool, IfcBase) TryOrientedEdgeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid __, List<string> data)
        {
            var s = "";
            var resOk = true;

            // A missing position is read as "$". For example, a list of two strings still yields
            // four parse attempts, the last two on "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeStart_1))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeEnd_2))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeElement_3))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                edgeElement_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> orientation_4))
            {
                resOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                                          "IfcOrientedEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                orientation_4 = new Entry<bool>(DataEntry.Null, false);
            }

            return (resOk, new IfcOrientedEdge(database, id, edgeStart_1, edgeEnd_2, edgeElement_3, orientation_4));
        }

        public override string ToString()
        {
            // Attributes are written in the same order the parser reads them: start, end, edge
            // element, orientation.
            return ImportIO.ToIfcString(IfcId) +
                   "= IFCORIENTEDEDGE(" +
                   ImportIO.ToIfcString(EdgeStart) + "," +
                   ImportIO.ToIfcString(EdgeEnd) + "," +
                   ImportIO.ToIfcString(EdgeElement) + "," +
                   ImportIO.ToIfcString(Orientation) +
                   ");"
                ;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            // Unset or null edge elements contribute no id.
            if (EdgeElement.Data == DataEntry.Value)
            {
                var id = EdgeElement.Value;
                if (!id.IsNull) yield return EdgeElement.Value;
            }
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The entity's own id and every reference are translated through map. The new object
            // registers itself in other through the public constructor.
            var id__ = IfcId.IfcIdCopy(map);
            var edgeStart_1__ = EdgeStart.IfcIdCopy(map);
            var edgeEnd_2__ = EdgeEnd.IfcIdCopy(map);
            var edgeElement_3__ = EdgeElement.IfcIdCopy(map);
            new IfcOrientedEdge(other, id__, edgeStart_1__, edgeEnd_2__, edgeElement_3__, Orientation);
        }

        /// <summary>
        /// Data equality is content equality here, because every attribute of this entity is part
        /// of the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcOrientedEdge it)) return false;
            // Referenced entries are compared as ids without following them; DeepEquals follows
            // them.
            if (EdgeStart != it.EdgeStart) return false;
            if (EdgeEnd != it.EdgeEnd) return false;
            if (EdgeElement != it.EdgeElement) return false;
            if (Orientation != it.Orientation) return false;
            return true;
        }

        private static uint ComputeContentHash(Entry<IfcId> edgeStart_1,
                                               Entry<IfcId> edgeEnd_2,
                                               Entry<IfcId> edgeElement_3,
                                               Entry<bool> orientation_4
        )
        {
            // Attributes are fed in declaration order. Swapping two calls gives a different hash
            // for the same data.
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, edgeStart_1);
            ImportIO.Add(crc, edgeEnd_2);
            ImportIO.Add(crc, edgeElement_3);
            ImportIO.Add(crc, orientation_4);
            return crc.Inverse;
        }

        /// <summary>
        /// An oriented edge is never attached to another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
           return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // The three references are hashed through AddDeepHash with the add-on map rather than
            // as raw ids, while the orientation flag is hashed directly.
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, EdgeStart, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, EdgeEnd, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, EdgeElement, addOns);
            ImportIO.Add(crc, Orientation);
            // Add-ons recorded under this entity's id are folded in last. A null map or a missing
            // key passes null.
            var thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same attributes and add-ons as DeepHash, so equal results must give equal
        /// hashes. Each side is resolved in its own database, and the comparison stops at the first
        /// difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcOrientedEdge __it)) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, EdgeStart, thisAddOns, __it.Database, __it.EdgeStart, itemAddOns))) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, EdgeEnd, thisAddOns, __it.Database, __it.EdgeEnd, itemAddOns))) return false;
            if (!(ImportDeepComparison.DeepEquals(Database, EdgeElement, thisAddOns, __it.Database, __it.EdgeElement, itemAddOns))) return false;
            if (!(Orientation == __it.Orientation)) return false;
            var __thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            var __itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(__it.IfcId, out List<IfcId> k)) ? k : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database,
                                                             __thisAddOns, thisAddOns,
                                                             __it.Database,
                                                             __itemAddOns, itemAddOns,
                                                             true);
        }
    }
}
