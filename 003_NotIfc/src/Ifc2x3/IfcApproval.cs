/*
 * Models an approval as seven optional references to other entities held in an IfcDatabase, with
 * hooks to read, write, copy and compare it. An entity enters the database in one of two ways. The
 * public constructor registers it at once, while Spawn first looks for an entity with equal
 * content and reuses it. TryApprovalFromIfcString turns the seven raw text fields of an imported
 * record into an entity, and ToString writes them back in the same order; ReferencedIfcIds,
 * AddCopyTo, DeepHash and DeepEquals walk the fields in that order too. The inverse properties
 * find the relationship entities that point at this approval by scanning the database on every
 * read.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    using IfcApprovalSelect = Entry<IfcId>;

    [System.Diagnostics.DebuggerDisplay("IfcApproval {IfcId}, {Description}, {ApprovalDateTime}, {ApprovalStatus}, {ApprovalLevel}, {ApprovalQualifier}, {Name}, {Identifier}")]
    public sealed class IfcApproval : IfcBase
    {
        /// <summary>
        /// Every field is an Entry&lt;IfcId&gt;: Data says whether a value is present, and Value is
        /// an id to follow only when Data is DataEntry.Value. The fields are readonly, so the
        /// content hash computed from them at construction stays consistent with them.
        /// </summary>
        public readonly IfcApprovalSelect Description;
        public readonly IfcApprovalSelect ApprovalDateTime;
        public readonly IfcApprovalSelect ApprovalStatus;
        public readonly IfcApprovalSelect ApprovalLevel;
        public readonly IfcApprovalSelect ApprovalQualifier;
        public readonly IfcApprovalSelect Name;
        public readonly IfcApprovalSelect Identifier;

        public override IfcClassId ClassId() { return IfcClassId.IfcApproval; }

        /// <summary>
        /// Computes the content hash, lets the private constructor assign the fields, then
        /// registers the entity under the given id with AddToDatabase. Unlike Spawn, it does not
        /// itself look for an equal entity first.
        /// </summary>
        public IfcApproval(IfcDatabase database, IfcId id, IfcApprovalSelect description_1, IfcApprovalSelect approvalDateTime_2, IfcApprovalSelect approvalStatus_3, IfcApprovalSelect approvalLevel_4, IfcApprovalSelect approvalQualifier_5, IfcApprovalSelect name_6, IfcApprovalSelect identifier_7)
            : this(database, id, description_1, approvalDateTime_2, approvalStatus_3, approvalLevel_4, approvalQualifier_5, name_6, identifier_7, ComputeContentHash(description_1, approvalDateTime_2, approvalStatus_3, approvalLevel_4, approvalQualifier_5, name_6, identifier_7))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields and never registers. Spawn relies on this to build a probe, with a null
        /// database and IfcId.Null, that is never added.
        /// </summary>
        private IfcApproval(IfcDatabase database, IfcId id, IfcApprovalSelect description_1, IfcApprovalSelect approvalDateTime_2, IfcApprovalSelect approvalStatus_3, IfcApprovalSelect approvalLevel_4, IfcApprovalSelect approvalQualifier_5, IfcApprovalSelect name_6, IfcApprovalSelect identifier_7, uint contentHash)
            : base(database, id, contentHash)
        {
            Description = description_1;
            ApprovalDateTime = approvalDateTime_2;
            ApprovalStatus = approvalStatus_3;
            ApprovalLevel = approvalLevel_4;
            ApprovalQualifier = approvalQualifier_5;
            Name = name_6;
            Identifier = identifier_7;
        }

        /// <summary>
        /// Get-or-create by content: with the same arguments, a later call returns the entity an
        /// earlier call stored instead of adding another one.
        /// </summary>
        public static IfcApproval Spawn(IfcDatabase db, IfcApprovalSelect description_1, IfcApprovalSelect approvalDateTime_2, IfcApprovalSelect approvalStatus_3, IfcApprovalSelect approvalLevel_4, IfcApprovalSelect approvalQualifier_5, IfcApprovalSelect name_6, IfcApprovalSelect identifier_7)
        {
            uint contentHash = ComputeContentHash(description_1, approvalDateTime_2, approvalStatus_3, approvalLevel_4, approvalQualifier_5, name_6, identifier_7);
            // The probe carries the precomputed hash so ExistingIfcId can match on content; a null
            // result means no match was found.
            var cs = db.ExistingIfcId(new IfcApproval(null, IfcId.Null, description_1, approvalDateTime_2, approvalStatus_3, approvalLevel_4, approvalQualifier_5, name_6, identifier_7, contentHash));
            // When several entities match, the smallest id wins. For example, matches 17 and 9
            // return entity 9, whatever order they come back in.
            if (cs is object)
                return (IfcApproval)db.GetObject(new IfcId(cs.Select(x => x.Id).Min()));
            // A new id is one past the current maximum, so MaxIfcId 41 gives 42. The private
            // constructor reuses the hash already computed, and registration happens once,
            // explicitly, on the next line.
            var ini = new IfcApproval(db, new IfcId(db.MaxIfcId() + 1), description_1, approvalDateTime_2, approvalStatus_3, approvalLevel_4, approvalQualifier_5, name_6, identifier_7, contentHash);
            ini.AddToDatabase();
            return ini;
        }

        /// <summary>
        /// Builds an entity from the positional text fields of one imported record. A field that
        /// fails to parse is logged, replaced by a null entry and sets the returned flag to false.
        /// One bad field does not stop the entity from being created.
        /// </summary>
        public static (bool, IfcBase) TryApprovalFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            var ok = true;
            // A record with fewer than seven fields is padded with "$", the STEP marker for an
            // unset attribute. For example, five fields leave Name and Identifier to be parsed
            // from "$".
            var s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect description_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_1 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            // ApprovalDateTime is read through the select parser, which is given the database. The
            // other six fields use the plain id parser.
            if (!ImportIO.TrySelectFromIfcString(s, database, out IfcApprovalSelect approvalDateTime_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                approvalDateTime_2 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect approvalStatus_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                approvalStatus_3 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect approvalLevel_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                approvalLevel_4 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect approvalQualifier_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                approvalQualifier_5 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect name_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_6 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect identifier_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApproval " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                identifier_7 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            // The public constructor registers the result even when ok is false, so the caller
            // receives a stored, partly null entity together with the failure flag.
            return (ok, new IfcApproval(database, id, description_1, approvalDateTime_2, approvalStatus_3, approvalLevel_4, approvalQualifier_5, name_6, identifier_7));
        }

        /// <summary>
        /// Writes the record in the positional order the import reads: the id, "= IFCAPPROVAL(",
        /// the seven fields separated by commas, and ");". Each field goes through the select
        /// writer with the owning database.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCAPPROVAL(" +
                Description.SelectToIfcString(Database) + "," +
                ApprovalDateTime.SelectToIfcString(Database) + "," +
                ApprovalStatus.SelectToIfcString(Database) + "," +
                ApprovalLevel.SelectToIfcString(Database) + "," +
                ApprovalQualifier.SelectToIfcString(Database) + "," +
                Name.SelectToIfcString(Database) + "," +
                Identifier.SelectToIfcString(Database) + ");";
        }

        /// <summary>
        /// Yields the ids of present, non-null references in field order and skips the rest. The
        /// sequence holds zero to seven ids and can repeat an id when two fields name the same
        /// entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Description.Data == DataEntry.Value)
            {
                var id = Description.Value;
                if (!id.IsNull)
                    yield return Description.Value;
            }
            if (ApprovalDateTime.Data == DataEntry.Value)
            {
                var id = ApprovalDateTime.Value;
                if (!id.IsNull)
                    yield return ApprovalDateTime.Value;
            }
            if (ApprovalStatus.Data == DataEntry.Value)
            {
                var id = ApprovalStatus.Value;
                if (!id.IsNull)
                    yield return ApprovalStatus.Value;
            }
            if (ApprovalLevel.Data == DataEntry.Value)
            {
                var id = ApprovalLevel.Value;
                if (!id.IsNull)
                    yield return ApprovalLevel.Value;
            }
            if (ApprovalQualifier.Data == DataEntry.Value)
            {
                var id = ApprovalQualifier.Value;
                if (!id.IsNull)
                    yield return ApprovalQualifier.Value;
            }
            if (Name.Data == DataEntry.Value)
            {
                var id = Name.Value;
                if (!id.IsNull)
                    yield return Name.Value;
            }
            if (Identifier.Data == DataEntry.Value)
            {
                var id = Identifier.Value;
                if (!id.IsNull)
                    yield return Identifier.Value;
            }
        }

        /// <summary>
        /// Recreates this entity in another database, translating its own id and each referenced
        /// entry through map. The public constructor registers the copy in other as a side effect,
        /// so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var i = this.IfcId.IfcIdCopy(map);
            var d = ImportExtensions.IfcIdCopy(Description, map);
            var a = ImportExtensions.IfcIdCopy(ApprovalDateTime, map);
            var b = ImportExtensions.IfcIdCopy(ApprovalStatus, map);
            var c = ImportExtensions.IfcIdCopy(ApprovalLevel, map);
            var e = ImportExtensions.IfcIdCopy(ApprovalQualifier, map);
            var f = ImportExtensions.IfcIdCopy(Name, map);
            var g = ImportExtensions.IfcIdCopy(Identifier, map);
            new IfcApproval(other, i, d, a, b, c, e, f, g);
        }

        /// <summary>
        /// Delegates to SameContent, so both checks compare the same seven entries.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the stored entries with == and does not follow the references to the entities
        /// behind them; DeepEquals does that.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return (item is object) && (item is IfcApproval p) &&
                Description == p.Description &&
                ApprovalDateTime == p.ApprovalDateTime &&
                ApprovalStatus == p.ApprovalStatus &&
                ApprovalLevel == p.ApprovalLevel &&
                ApprovalQualifier == p.ApprovalQualifier &&
                Name == p.Name &&
                Identifier == p.Identifier;
        }
        /// <summary>
        /// Folds the seven entries into one CRC-32 in field order, so swapping two fields gives a
        /// different hash. Spawn and the public constructor both call this with the same argument
        /// order, so a Spawn probe and a stored entity with equal content carry equal hashes.
        /// </summary>
        private static uint ComputeContentHash(IfcApprovalSelect description_1, IfcApprovalSelect approvalDateTime_2, IfcApprovalSelect approvalStatus_3, IfcApprovalSelect approvalLevel_4, IfcApprovalSelect approvalQualifier_5, IfcApprovalSelect name_6, IfcApprovalSelect identifier_7)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(description_1);
            crc32.Add(approvalDateTime_2);
            crc32.Add(approvalStatus_3);
            crc32.Add(approvalLevel_4);
            crc32.Add(approvalQualifier_5);
            crc32.Add(name_6);
            crc32.Add(identifier_7);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: an approval names no entity it is attached to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Array.Empty<IfcId>().AsEnumerable();
        }

        /// <summary>
        /// Each field is handed, with the database and addOns, to AddDeepHash in field order.
        /// callAsAddOn is not consulted, so all seven fields are hashed in either mode.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApprovalDateTime, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApprovalStatus, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApprovalLevel, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ApprovalQualifier, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Identifier, addOns);
            // Entities recorded in addOns under this id are hashed as one set, with the add-on
            // flag passed as true. When the dictionary or the entry is missing, null is passed,
            // but a value is still added, so the number of parts folded into the hash does not
            // change.
            var adds = (addOns is object) && addOns.TryGetValue(this.IfcId, out var s) ? s : null;
            crc32.Add(Database.DeepHashExpressSet(adds, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash. Null or a different type is unequal. Otherwise the seven fields are
        /// compared through each side's own database, stopping at the first mismatch, and finally
        /// the two add-on sets are compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            var i = item as IfcApproval;
            if (i is null)
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApprovalDateTime, thisAddOns, i.Database, i.ApprovalDateTime, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApprovalStatus, thisAddOns, i.Database, i.ApprovalStatus, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApprovalLevel, thisAddOns, i.Database, i.ApprovalLevel, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApprovalQualifier, thisAddOns, i.Database, i.ApprovalQualifier, itemAddOns))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Identifier, thisAddOns, i.Database, i.Identifier, itemAddOns))
                return false;
            // Each side looks up its add-ons under its own id in its own dictionary, since the two
            // entities may sit in different databases with unrelated ids.
            var adds = (thisAddOns is object) && thisAddOns.TryGetValue(this.IfcId, out var s) ? s : null;
            var adds2 = (itemAddOns is object) && itemAddOns.TryGetValue(i.IfcId, out var s2) ? s2 : null;
            return Database.DeepEqualsExpressSet(adds, thisAddOns, i.Database, adds2, itemAddOns, true);
        }
        #region Inverse Properties

        /// <summary>
        /// No list is stored for these lookups: each read scans every entity of the relationship
        /// class in this database and keeps those whose reference is present and equals this id.
        /// The cost grows with the number of such entities.
        /// </summary>
        public IEnumerable<IfcApprovalActorRelationship> Actors
        {
            // Matches links whose Approval field names this approval, the same field
            // IfcApprovalActorRelationship reports from AddOnTo.
            get { return Database.GetAllEntitiesOfType(IfcClassId.IfcApprovalActorRelationship).Select(x => (IfcApprovalActorRelationship)x).Where(x => x.Approval.Data == DataEntry.Value && x.Approval.Value == IfcId); }
        }

        public IEnumerable<IfcApprovalRelationship> IsRelatedWith
        {
            // Keeps relationships whose RelatedApproval is present and equals this id.
            get { return Database.GetAllEntitiesOfType(IfcClassId.IfcApprovalRelationship).Select(x => (IfcApprovalRelationship)x).Where(x => x.RelatedApproval.Data == DataEntry.Value && x.RelatedApproval.Value == IfcId); }
        }

        public IEnumerable<IfcApprovalRelationship> Relates
        {
            // Keeps relationships whose RelatingApproval is present and equals this id, using the
            // same scan as IsRelatedWith but testing the other field.
            get { return Database.GetAllEntitiesOfType(IfcClassId.IfcApprovalRelationship).Select(x => (IfcApprovalRelationship)x).Where(x => x.RelatingApproval.Data == DataEntry.Value && x.RelatingApproval.Value == IfcId); }
        }
        #endregion
    }

}
