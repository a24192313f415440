/*
 * Holds one approval-to-properties link record: a set of referenced property ids and one approval
 * id, each wrapped in an Entry that carries a DataEntry state such as Null or Value beside the
 * value. Objects come from parsing positional attribute strings, from Spawn, which reuses a
 * matching object already in the database, or from AddCopyTo into another database. The public
 * constructor registers the object with its database and the private one does not. A CRC content
 * hash made at construction is handed to the base class, while DeepHash and DeepEquals follow
 * references and the add-ons stored under this object's id. AddOnTo names the approved properties,
 * and that attribute is the one left out of deep hashing and comparison when the object is handled
 * as an add-on.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcApprovalPropertyRelationship : IfcBase
    {
        /// <summary>
        /// Compared and hashed through the ExpressSet helpers rather than with ==, unlike Approval.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> ApprovedProperties;
        public readonly Entry<IfcId> Approval;
        public override IfcClassId ClassId() => IfcClassId.IfcApprovalPropertyRelationship;
        /// <summary>
        /// Computes the content hash from the arguments and then registers the object through
        /// AddToDatabase, so everything built by parsing or by AddCopyTo ends up in its database.
        /// </summary>
        public IfcApprovalPropertyRelationship(IfcDatabase database,
                       IfcId id,
                      Entry<ReadOnlyCollection<IfcId>> approvedProperties_1, Entry<IfcId> approval_2)
                      : this(database, id, approvedProperties_1, approval_2, ComputeContentHash(approvedProperties_1, approval_2)) {  AddToDatabase(); }
        /// <summary>
        /// Stores the fields without registering; Spawn relies on this for its probe object and
        /// registers its new object itself.
        /// </summary>
        private IfcApprovalPropertyRelationship(IfcDatabase database,
                       IfcId id,
                      Entry<ReadOnlyCollection<IfcId>> approvedProperties_1, Entry<IfcId> approval_2, uint contentHash)
                      : base(database, id, contentHash)
        {
            this.ApprovedProperties = approvedProperties_1;
            this.Approval = approval_2;
        }
        public static IfcApprovalPropertyRelationship Spawn(IfcDatabase db ,
                      Entry<ReadOnlyCollection<IfcId>> approvedProperties_1, Entry<IfcId> approval_2)
        {
            var contentHash = ComputeContentHash(approvedProperties_1, approval_2);
            // The probe has no database and a null id and goes through the private constructor, so
            // it is never added to db; it only carries content and hash into ExistingIfcId.
            var existing = db.ExistingIfcId(new IfcApprovalPropertyRelationship(null, IfcId.Null, approvedProperties_1, approval_2, contentHash));
            // When several stored objects match, the one with the smallest id wins, e.g. matches 7
            // and 12 return object 7.
            if (existing != null) return (IfcApprovalPropertyRelationship)(db.GetObject(new IfcId(existing.Min(x => x.Id))));
            // A new object takes one above the current highest id, e.g. a maximum of 41 gives 42.
            var newObject = new IfcApprovalPropertyRelationship(db, new IfcId(db.MaxIfcId() + 1), approvedProperties_1, approval_2, contentHash);
            newObject.AddToDatabase();
            return newObject;
        } 
        /// <summary>
        /// Reads attributes by position, and a missing trailing one is read as "$", the STEP unset
        /// token. On a parse failure the error is logged, the attribute falls back to a Null entry
        /// and the flag turns false, but an object is still built and registered under id.
        /// </summary>
        public static (bool, IfcBase) TryApprovalPropertyRelationshipFromIfcString(IfcDatabase database
                 , IfcId id, QGuid cId,List<string> data)
        {
            bool result = true;
            string s = "";
            if (0 < data.Count) { s = data[0]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> approvedProperties_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcApprovalPropertyRelationship)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
                approvedProperties_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            if (1 < data.Count) { s = data[1]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> approval_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcApprovalPropertyRelationship)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                approval_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (result, new IfcApprovalPropertyRelationship(database,
                id, approvedProperties_1, approval_2));
        }
        public override string ToString()
        => ImportIO.ToIfcString(this.IfcId) + "= IFCAPPROVALPROPERTYRELATIONSHIP(" +
             ImportIO.ToIfcString(ApprovedProperties) +
                 "," + ImportIO.ToIfcString(Approval) + ");";
        /// <summary>
        /// Yields each non-null id of the set, then the approval id, each only when its entry holds
        /// a value; a null collection yields nothing for the set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (ApprovedProperties.Data == DataEntry.Value && ApprovedProperties.Value != null)
            {
                foreach (var item in ApprovedProperties.Value.Where(id => !id.IsNull)) yield return item;
            }
            if (Approval.Data == DataEntry.Value)
            {
                var id = Approval.Value;
                if (!id.IsNull) yield return Approval.Value;
            }
        }
        /// <summary>
        /// Maps this object's id and every referenced id through map and builds the copy in other
        /// with the public constructor, so the copy is registered there.
        /// </summary>
        public override void AddCopyTo(
    Dictionary<IfcId, IfcId> map
    , IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> approvedProperties_1 = this.ApprovedProperties.IfcIdCopy(map);
            Entry<IfcId> approval_2 = this.Approval.IfcIdCopy(map);
            new IfcApprovalPropertyRelationship(other, id, approvedProperties_1, approval_2);
        }
        /// <summary>
        /// Both forms compare the stored ids themselves and do not follow them into the database.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
      => item is IfcApprovalPropertyRelationship typedItem
      ? this.ApprovedProperties.ContentEqualsExpressSet(typedItem.ApprovedProperties) &&
         this.Approval == typedItem.Approval
      : false;

        /// <summary>
        /// Any change to what is fed in here, or to its order, changes the hash every instance
        /// carries and the hash the Spawn probe takes into ExistingIfcId.
        /// </summary>
        private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> approvedProperties_1, Entry<IfcId> approval_2)
        {
            Crc32 crc = new Crc32();
            crc.AddExpressSet(approvedProperties_1);
            ImportIO.Add(crc, approval_2);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (ApprovedProperties.Data == DataEntry.Value && ApprovedProperties.Value != null)
            {
                return ApprovedProperties.Value.Where(id => !id.IsNull);
            }
            else return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// When callAsAddOn is true the set that AddOnTo returns is skipped, so hashing as an
        /// add-on leaves out the objects this one is attached to.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,
                            bool callAsAddOn)
        {
            var crc32 = new Crc32();
            if (!callAsAddOn) crc32.AddDeepHashExpressSet(this.Database, ApprovedProperties, addOns);
            crc32.AddDeepHash(this.Database, Approval, addOns);
            List<IfcId> idList;
            // Null when the map is null or holds no list for this id; those add-ons are then
            // folded in with true as last argument, as DeepEquals does.
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out idList) ? idList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(
                this.Database, thisAddOns, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Checks type, then the set unless called as an add-on, then the approval, each resolved
        /// through both databases, and last the add-on lists of both ids, following the same
        /// attributes as DeepHash.
        /// </summary>
        public override bool DeepEquals(
    Dictionary<IfcId, List<IfcId>> thisAddOns,
    IIfcBase item,
    Dictionary<IfcId, List<IfcId>> itemAddOns,
    bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcApprovalPropertyRelationship typed)) return false;
            
            if (!callAsAddOn && !this.Database.DeepEqualsExpressSet(
                this.ApprovedProperties, thisAddOns, typed.Database, typed.ApprovedProperties, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(
                this.Approval, thisAddOns, typed.Database, typed.Approval, itemAddOns))
            {
                return false;
            }
            List<IfcId> idList;
            List<IfcId> lhsAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out idList) ? idList : null;
            List<IfcId> rhsAddOns = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out idList) ? idList : null;

            return SharedDeepComparison.DeepEqualsExpressSet(
                this.Database, lhsAddOns, thisAddOns, typed.Database, rhsAddOns, itemAddOns, true);
        }
    }
}
