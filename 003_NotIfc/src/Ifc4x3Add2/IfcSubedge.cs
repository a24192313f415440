/*
 * Represents one IFCSUBEDGE record, made of the EdgeStart and EdgeEnd references inherited from
 * IfcEdge plus a ParentEdge reference. It has no guid, so identity rests on content alone: Spawn
 * reuses an existing record with the same three references, and SameData equals SameContent.
 * Import and AddCopyTo go through the public constructor and register the object without a
 * duplicate check. ComputeContentHash, DeepHash and DeepEquals cover the three references in the
 * same order.
 */
namespace NotIfc.Ifc4x3Add2
{
    using Obtevia;
    using System.Collections.Generic;
    using System;
    using System.Linq;
    public sealed class
    IfcSubedge : IfcEdge
    {
        /// <summary>
        /// Third reference, stored after the two inherited ones. ReferencedIfcIds reports it and
        /// AddCopyTo remaps it.
        /// </summary>
        public readonly Entry<IfcId> ParentEdge;

        //--------------------------------------------------
        #region IfcBase methods
        public override IfcClassId ClassId() { return IfcClassId.IfcSubedge; }
        #endregion

        //--------------------------------------------------
        #region Constructors
        public
        IfcSubedge(
          IfcDatabase database
        , IfcId id
        , Entry<IfcId> edgeStart_1
        , Entry<IfcId> edgeEnd_2
        , Entry<IfcId> parentEdge_3
        ) : this(database, id, edgeStart_1, edgeEnd_2, parentEdge_3
        , ComputeContentHash(
        edgeStart_1, edgeEnd_2, parentEdge_3))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns fields without calling AddToDatabase. Spawn uses it both for a probe object with
        /// a null database and for the new instance that it then registers itself.
        /// </summary>
        private IfcSubedge(
            IfcDatabase database
          , IfcId id
          , Entry<IfcId> edgeStart_1
          , Entry<IfcId> edgeEnd_2
          , Entry<IfcId> parentEdge_3
          , uint contentHash)
            : base(database, id, edgeStart_1, edgeEnd_2, contentHash)
        {
            ParentEdge = parentEdge_3;
        }

        /// <summary>
        /// Returns an existing record with equal content when there is one. Otherwise it creates a
        /// record with id MaxIfcId() + 1 and registers it explicitly.
        /// </summary>
        public static IfcSubedge
        Spawn(
          IfcDatabase db
        , Entry<IfcId> edgeStart_1
        , Entry<IfcId> edgeEnd_2
        , Entry<IfcId> parentEdge_3
        )
        {
            // The hash is computed once and shared by the probe and any new instance.
            var hash = ComputeContentHash(
            edgeStart_1, edgeEnd_2, parentEdge_3);
            // The probe has a null database and IfcId.Null and is never registered; it exists only
            // so ExistingIfcId can look for matching content.
            var existingIds = db.ExistingIfcId(
              new IfcSubedge(
              null, IfcId.Null, edgeStart_1, edgeEnd_2, parentEdge_3
              , hash));
            if (existingIds != null)
            {
                // When several records match, the smallest id wins: matches with ids 12 and 40
                // return record 12.
                return (IfcSubedge)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
            }
            var inst = new IfcSubedge(
            db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, parentEdge_3
            , hash);
            // This call is needed because the private constructor, unlike the public one, does not
            // register the object.
            inst.AddToDatabase();
            return inst;
        }

        /// <summary>
        /// Parsing starts at data[0], since this record type has no guid, and the QGuid argument is
        /// ignored. Missing positions read as "$", and unparsable ones become Null entries with an
        /// error logged. The object is created and registered in every case, and the flag reports
        /// whether all attributes parsed.
        /// </summary>
        public static (bool, IfcBase)
        TrySubedgeFromIfcString(
          IfcDatabase database
        , IfcId id, QGuid _, List<string> data)
        {
            var isValid = true;

            var data0 = (0 < data.Count ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(data0, out Entry<IfcId> edgeStart_1))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubedge " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data0));
                edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data1 = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> edgeEnd_2))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubedge " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data1));
                edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data2 = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> parentEdge_3))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubedge " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data2));
                parentEdge_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            // Uses the public constructor, so unlike Spawn it does not check whether an equal
            // record already exists.
            return (isValid, new IfcSubedge(
              database, id, edgeStart_1, edgeEnd_2, parentEdge_3));
        }

        #endregion

        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) +
                "= IFCSUBEDGE(" +
                ImportIO.ToIfcString(EdgeStart) + "," +
                ImportIO.ToIfcString(EdgeEnd) + "," +
                ImportIO.ToIfcString(ParentEdge) +
                ");";
        }


        /// <summary>
        /// Yields the base references first, then ParentEdge only when it holds a value whose id is
        /// not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var i in base.ReferencedIfcIds()) { yield return i; }

            if (ParentEdge.Data == DataEntry.Value)
            {
                var valid_0 = ParentEdge.Value;
                if (!valid_0.IsNull) { yield return ParentEdge.Value; }
            }
        }

        /// <summary>
        /// Copies this record into other with its own id and all three references remapped through
        /// map. The public constructor registers the copy.
        /// </summary>
        public override void
        AddCopyTo(
          Dictionary<IfcId, IfcId> map
        , IfcDatabase other
        )
        {
            var ifcId = IfcId.IfcIdCopy(map);
            var EdgeStart_0 = EdgeStart.IfcIdCopy(map);
            var EdgeEnd_1 = EdgeEnd.IfcIdCopy(map);
            var ParentEdge_2 = ParentEdge.IfcIdCopy(map);
            _ = new IfcSubedge(
              other, ifcId, EdgeStart_0, EdgeEnd_1, ParentEdge_2);
        }

        /// <summary>
        /// With no guid or owner history, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcSubedge i)
            {
                return
                    EdgeStart == i.EdgeStart &&
                    EdgeEnd == i.EdgeEnd &&
                    ParentEdge == i.ParentEdge;
            }
            return false;
        }

        /// <summary>
        /// CRC32 of the three references in constructor order, matching the fields that SameContent
        /// compares.
        /// </summary>
        private static uint ComputeContentHash(
          Entry<IfcId> edgeStart_1
        , Entry<IfcId> edgeEnd_2
        , Entry<IfcId> parentEdge_3
        )
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, edgeStart_1);
            ImportIO.Add(crc32, edgeEnd_2);
            ImportIO.Add(crc32, parentEdge_3);
            return crc32.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes the three references through AddDeepHash with addOns, then the add-on list found
        /// for this IfcId, or null when addOns is null or has no entry for it.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, EdgeStart, addOns);
            crc32.AddDeepHash(Database, EdgeEnd, addOns);
            crc32.AddDeepHash(Database, ParentEdge, addOns);
            List<IfcId> AddOns;
            AddOns = addOns != null && addOns.TryGetValue(this.IfcId, out AddOns) ? AddOns : null;
            crc32.Add(Database.DeepHashExpressSet(AddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares the three references through Database.DeepEquals and stops at the first
        /// difference, then compares the add-on lists that each side looks up by its own id.
        /// </summary>
        public override bool DeepEquals(
          Dictionary<IfcId, List<IfcId>> thisAddOns
        , IIfcBase item
        , Dictionary<IfcId, List<IfcId>> itemAddOns
        , bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcSubedge))
            {
                return false;
            }
            var other = item as IfcSubedge;
            if (!Database.DeepEquals(EdgeStart, thisAddOns, other.Database, other.EdgeStart, itemAddOns)) { return false; }
            if (!Database.DeepEquals(EdgeEnd, thisAddOns, other.Database, other.EdgeEnd, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ParentEdge, thisAddOns, other.Database, other.ParentEdge, itemAddOns)) { return false; }
            List<IfcId> AddOns;
            AddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out AddOns) ? AddOns : null;
            List<IfcId> OthersAddOns;
            OthersAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out OthersAddOns) ? OthersAddOns : null;
            return Database.DeepEqualsExpressSet(AddOns, thisAddOns, other.Database, OthersAddOns, itemAddOns, true);
        }
    }
}
