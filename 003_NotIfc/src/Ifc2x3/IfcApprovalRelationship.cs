/*
 * Holds one record that links two approval references and also carries a description reference and
 * a name reference, each an Entry of an id. Parsing, Spawn and AddCopyTo all create instances: the
 * public constructor registers the object with its database, the private one only stores fields,
 * which lets Spawn build an unregistered probe to look for a stored duplicate. A CRC over the four
 * attributes forms the content hash passed to the base class. Shallow equality compares the four
 * entries directly, while DeepHash and DeepEquals resolve them through the database and add in the
 * add-ons recorded for the object's id. RelatedApproval is the only attribute AddOnTo reports, and
 * it is dropped from deep work when the object is processed as an add-on.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcApprovalRelationship : IfcBase
    {
        public readonly Entry<IfcId> RelatedApproval;
        public readonly Entry<IfcId> RelatingApproval;
        /// <summary>
        /// Written through SelectToIfcString with the database, as is Name, while the two approval
        /// references are written as plain references.
        /// </summary>
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> Name;
        public override IfcClassId ClassId() => IfcClassId.IfcApprovalRelationship;
        /// <summary>
        /// Hashes the four attributes and registers the object in database right away; parsing and
        /// AddCopyTo both build through here.
        /// </summary>
        public IfcApprovalRelationship(IfcDatabase database,
                       IfcId id,
                      Entry<IfcId> relatedApproval_1, Entry<IfcId> relatingApproval_2, Entry<IfcId> description_3, Entry<IfcId> name_4)
                      : this(database, id, relatedApproval_1, relatingApproval_2, description_3, name_4, ComputeContentHash(relatedApproval_1, relatingApproval_2, description_3, name_4)) {  AddToDatabase(); }
        /// <summary>
        /// Plain field assignment with no registration, used by Spawn for both the probe and the
        /// object it then adds itself.
        /// </summary>
        private IfcApprovalRelationship(IfcDatabase database,
                       IfcId id,
                      Entry<IfcId> relatedApproval_1, Entry<IfcId> relatingApproval_2, Entry<IfcId> description_3, Entry<IfcId> name_4, uint contentHash)
                      : base(database, id, contentHash)
        {
            this.RelatedApproval = relatedApproval_1;
            this.RelatingApproval = relatingApproval_2;
            this.Description = description_3;
            this.Name = name_4;
        }
        /// <summary>
        /// Returns a stored object with the same content when ExistingIfcId finds one, otherwise
        /// creates and registers a new one.
        /// </summary>
        public static IfcApprovalRelationship Spawn(IfcDatabase db ,
                      Entry<IfcId> relatedApproval_1, Entry<IfcId> relatingApproval_2, Entry<IfcId> description_3, Entry<IfcId> name_4)
        {
            var contentHash = ComputeContentHash(relatedApproval_1, relatingApproval_2, description_3, name_4);
            // The probe carries a null database and a null id and is never added to db; it only
            // gives ExistingIfcId the content and hash to match against.
            var existing = db.ExistingIfcId(new IfcApprovalRelationship(null, IfcId.Null, relatedApproval_1, relatingApproval_2, description_3, name_4, contentHash));
            // Among several matches the smallest id is taken, e.g. ids 15, 9 and 30 return object
            // 9.
            if (existing != null) return (IfcApprovalRelationship)(db.GetObject(new IfcId(existing.Min(x => x.Id))));
            // The new id is one past the current maximum, e.g. a maximum of 99 yields 100.
            var newObject = new IfcApprovalRelationship(db, new IfcId(db.MaxIfcId() + 1), relatedApproval_1, relatingApproval_2, description_3, name_4, contentHash);
            newObject.AddToDatabase();
            return newObject;
        } 
        /// <summary>
        /// Takes the four attributes by position, reading "$", the STEP unset token, for any that
        /// are missing, e.g. a two-item list leaves Description and Name unset. Each failed parse
        /// logs an error, falls back to a Null entry and clears the flag, yet the object is still
        /// built and registered under id.
        /// </summary>
        public static (bool, IfcBase) TryApprovalRelationshipFromIfcString(IfcDatabase database
                 , IfcId id, QGuid cId,List<string> data)
        {
            bool result = true;
            string s = "";
            if (0 < data.Count) { s = data[0]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatedApproval_1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcApprovalRelationship)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                relatedApproval_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            if (1 < data.Count) { s = data[1]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingApproval_2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcApprovalRelationship)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                relatingApproval_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            if (2 < data.Count) { s = data[2]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcApprovalRelationship)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            if (3 < data.Count) { s = data[3]; } else s = "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcApprovalRelationship)} { ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
                name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (result, new IfcApprovalRelationship(database,
                id, relatedApproval_1, relatingApproval_2, description_3, name_4));
        }
        public override string ToString()
        => ImportIO.ToIfcString(this.IfcId) + "= IFCAPPROVALRELATIONSHIP(" +
             ImportIO.ToIfcString(RelatedApproval) +
                 "," + ImportIO.ToIfcString(RelatingApproval) +
                 "," + ImportIO.SelectToIfcString(Description, Database) +
                 "," + ImportIO.SelectToIfcString(Name, Database) + ");";
        /// <summary>
        /// Yields up to four ids in attribute order, skipping entries without a value and null ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (RelatedApproval.Data == DataEntry.Value)
            {
                var id = RelatedApproval.Value;
                if (!id.IsNull) yield return RelatedApproval.Value;
            }
            if (RelatingApproval.Data == DataEntry.Value)
            {
                var id = RelatingApproval.Value;
                if (!id.IsNull) yield return RelatingApproval.Value;
            }
            if (Description.Data == DataEntry.Value)
            {
                var id = Description.Value;
                if (!id.IsNull) yield return Description.Value;
            }
            if (Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if (!id.IsNull) yield return Name.Value;
            }
        }
        /// <summary>
        /// Every id, including this object's own, is translated through map, and the public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(
    Dictionary<IfcId, IfcId> map
    , IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> relatedApproval_1 = this.RelatedApproval.IfcIdCopy(map);
            Entry<IfcId> relatingApproval_2 = this.RelatingApproval.IfcIdCopy(map);
            Entry<IfcId> description_3 = this.Description.IfcIdCopy(map);
            Entry<IfcId> name_4 = this.Name.IfcIdCopy(map);
            new IfcApprovalRelationship(other, id, relatedApproval_1, relatingApproval_2, description_3, name_4);
        }
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <summary>
        /// Compares all four entries with == and does not look into the objects they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
      => item is IfcApprovalRelationship typedItem
      ? this.RelatedApproval == typedItem.RelatedApproval &&
       this.RelatingApproval == typedItem.RelatingApproval &&
       this.Description == typedItem.Description &&
         this.Name == typedItem.Name
      : false;

        /// <summary>
        /// Feeds the four attributes into the CRC in declaration order; changing the order or the
        /// set of inputs changes every content hash and what Spawn can match.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> relatedApproval_1, Entry<IfcId> relatingApproval_2, Entry<IfcId> description_3, Entry<IfcId> name_4)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, relatedApproval_1);
            ImportIO.Add(crc, relatingApproval_2);
            ImportIO.Add(crc, description_3);
            ImportIO.Add(crc, name_4);
            return crc.Inverse;
        }
        /// <summary>
        /// Returns RelatedApproval as the one object this record is attached to, or an empty
        /// sequence when it has no value or is null.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedApproval.Data == DataEntry.Value)
            {
                var id = RelatedApproval.Value;
                if (!id.IsNull) return new[] { RelatedApproval.Value };
            }
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Skips RelatedApproval when callAsAddOn is true, so hashing this object as an add-on does
        /// not reach back into the approval it is attached to.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns,
                            bool callAsAddOn)
        {
            var crc32 = new Crc32();
            if (!callAsAddOn) crc32.AddDeepHash(this.Database, RelatedApproval, addOns);
            crc32.AddDeepHash(this.Database, RelatingApproval, addOns);
            crc32.AddDeepHash(this.Database, Description, addOns);
            crc32.AddDeepHash(this.Database, Name, addOns);
            List<IfcId> idList;
            // Looks up the add-ons stored under this object's id, null when the map is null or has
            // no list; their deep hash is then mixed in with true as last argument.
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out idList) ? idList : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(
                this.Database, thisAddOns, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Fails on null or a different type, then compares RelatedApproval unless called as an
        /// add-on, then RelatingApproval, Description and Name through both databases, stopping at
        /// the first mismatch.
        /// </summary>
        public override bool DeepEquals(
    Dictionary<IfcId, List<IfcId>> thisAddOns,
    IIfcBase item,
    Dictionary<IfcId, List<IfcId>> itemAddOns,
    bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcApprovalRelationship typed)) return false;
            
            if (!callAsAddOn && !this.Database.DeepEquals(
                this.RelatedApproval, thisAddOns, typed.Database, typed.RelatedApproval, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(
                this.RelatingApproval, thisAddOns, typed.Database, typed.RelatingApproval, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(
                this.Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(
                this.Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
            {
                return false;
            }
            List<IfcId> idList;
            // The two add-on lists are looked up under each object's own id, since the two objects
            // may sit in different databases and carry different ids.
            List<IfcId> lhsAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out idList) ? idList : null;
            List<IfcId> rhsAddOns = itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out idList) ? idList : null;

            return SharedDeepComparison.DeepEqualsExpressSet(
                this.Database, lhsAddOns, thisAddOns, typed.Database, rhsAddOns, itemAddOns, true);
        }
    }
}
