/*
 * Models a link between an approval, an actor and an optional role as three entry references, with
 * the same import, export, copy and comparison hooks as the approval entity. Unlike the approval,
 * it declares itself attached to the approval it names: AddOnTo returns that id. When callAsAddOn
 * is set, DeepHash and DeepEquals leave the Approval field out. IfcApproval.Actors finds these
 * links by scanning for a matching Approval field.
 */
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    using IfcApprovalSelect = Entry<IfcId>;

    [System.Diagnostics.DebuggerDisplay("IfcApprovalActorRelationship {IfcId}, {Actor}, {Approval}, {Role}")]
    public sealed class IfcApprovalActorRelationship : IfcBase
    {
        /// <summary>
        /// Actor is parsed through the select parser with the database; Approval and Role use the
        /// plain id parser.
        /// </summary>
        public readonly IfcApprovalSelect Actor;
        public readonly IfcApprovalSelect Approval;
        public readonly IfcApprovalSelect Role;

        public override IfcClassId ClassId() { return IfcClassId.IfcApprovalActorRelationship; }

        /// <summary>
        /// Registers itself with AddToDatabase after the private constructor sets the fields, as
        /// IfcApproval does.
        /// </summary>
        public IfcApprovalActorRelationship(IfcDatabase database, IfcId id, IfcApprovalSelect actor_1, IfcApprovalSelect approval_2, IfcApprovalSelect role_3)
            : this(database, id, actor_1, approval_2, role_3, ComputeContentHash(actor_1, approval_2, role_3))
        {
            AddToDatabase();
        }

        private IfcApprovalActorRelationship(IfcDatabase database, IfcId id, IfcApprovalSelect actor_1, IfcApprovalSelect approval_2, IfcApprovalSelect role_3, uint contentHash)
            : base(database, id, contentHash)
        {
            Actor = actor_1;
            Approval = approval_2;
            Role = role_3;
        }

        /// <summary>
        /// Get-or-create by content, as in IfcApproval.Spawn. An equal existing link is returned,
        /// the one with the smallest matching id. Otherwise a new link gets MaxIfcId()+1 and is
        /// registered once.
        /// </summary>
        public static IfcApprovalActorRelationship Spawn(IfcDatabase db, IfcApprovalSelect actor_1, IfcApprovalSelect approval_2, IfcApprovalSelect role_3)
        {
            uint contentHash = ComputeContentHash(actor_1, approval_2, role_3);
            var cs = db.ExistingIfcId(new IfcApprovalActorRelationship(null, IfcId.Null, actor_1, approval_2, role_3, contentHash));
            if (cs is object)
                return (IfcApprovalActorRelationship)db.GetObject(new IfcId(cs.Select(x => x.Id).Min()));
            var ini = new IfcApprovalActorRelationship(db, new IfcId(db.MaxIfcId() + 1), actor_1, approval_2, role_3, contentHash);
            ini.AddToDatabase();
            return ini;
        }

        /// <summary>
        /// Missing positions are read as "$". Each parse failure is logged, nulls that field and
        /// sets the flag to false, but the link is still built and registered by the public
        /// constructor.
        /// </summary>
        public static (bool, IfcBase) TryApprovalActorRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
            var ok = true;
            var s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TrySelectFromIfcString(s, database, out IfcApprovalSelect actor_1))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApprovalActorRelationship " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                actor_1 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect approval_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApprovalActorRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                approval_2 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out IfcApprovalSelect role_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcApprovalActorRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                role_3 = new IfcApprovalSelect(DataEntry.Null, IfcId.Null);
            }
            return (ok, new IfcApprovalActorRelationship(database, id, actor_1, approval_2, role_3));
        }

        /// <summary>
        /// Writes the id, "= IFCAPPROVALACTORRELATIONSHIP(", then Actor through the select writer
        /// with the database, and Approval and Role through the plain writer. This matches how each
        /// field is parsed on import.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCAPPROVALACTORRELATIONSHIP(" +
                Actor.SelectToIfcString(Database) + "," +
                Approval.ToIfcString() + "," +
                Role.ToIfcString() + ");";
        }

        /// <summary>
        /// Yields up to three ids, one for each present non-null field, in the order Actor,
        /// Approval, Role.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Actor.Data == DataEntry.Value)
            {
                var id = Actor.Value;
                if (!id.IsNull)
                    yield return Actor.Value;
            }
            if (Approval.Data == DataEntry.Value)
            {
                var id = Approval.Value;
                if (!id.IsNull)
                    yield return Approval.Value;
            }
            if (Role.Data == DataEntry.Value)
            {
                var id = Role.Value;
                if (!id.IsNull)
                    yield return Role.Value;
            }
        }

        /// <summary>
        /// Copies the link into other with every id translated through map; the public constructor
        /// registers the copy there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var i = this.IfcId.IfcIdCopy(map);
            var a = ImportExtensions.IfcIdCopy(Actor, map);
            var b = ImportExtensions.IfcIdCopy(Approval, map);
            var c = ImportExtensions.IfcIdCopy(Role, map);
            new IfcApprovalActorRelationship(other, i, a, b, c);
        }

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares the three stored entries with == and does not follow the referenced entities.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return (item is object) && (item is IfcApprovalActorRelationship p) &&
                Actor == p.Actor &&
                Approval == p.Approval &&
                Role == p.Role;
        }
        /// <summary>
        /// CRC-32 over Actor, Approval and Role in that order. The result goes to the base
        /// constructor as the content hash that Spawn's probe also carries.
        /// </summary>
        private static uint ComputeContentHash(IfcApprovalSelect actor_1, IfcApprovalSelect approval_2, IfcApprovalSelect role_3)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(actor_1);
            crc32.Add(approval_2);
            crc32.Add(role_3);
            return crc32.Inverse;
        }

        /// <summary>
        /// Names the approval this link belongs to, or nothing when Approval is absent or null. The
        /// deep comparison below treats this field specially.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (Approval.Data == DataEntry.Value)
            {
                var i = Approval.Value;
                if (!i.IsNull)
                    return new[] { Approval.Value };
            }
            return System.Array.Empty<IfcId>().AsEnumerable();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Actor, addOns);
            // When the link is hashed as an add-on, the owning approval is left out, so the hash
            // depends on Actor, Role and the add-ons only. For example, links on two different
            // approvals with the same actor, role and add-ons hash alike in that mode.
            if (!callAsAddOn)
                ImportDeepComparison.AddDeepHash(crc32, Database, Approval, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Role, addOns);
            // Add-ons recorded under this link's own id are hashed as one set, passing null when
            // there are none.
            var adds = (addOns is object) && addOns.TryGetValue(this.IfcId, out var s) ? s : null;
            crc32.Add(Database.DeepHashExpressSet(adds, addOns, true));
            return crc32.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            var i = item as IfcApprovalActorRelationship;
            if (i is null)
                return false;
            if (!Database.DeepEquals(Actor, thisAddOns, i.Database, i.Actor, itemAddOns))
                return false;
            // In add-on mode the Approval comparison is skipped, the same field DeepHash leaves
            // out in that mode.
            if (!callAsAddOn)
                if (!Database.DeepEquals(Approval, thisAddOns, i.Database, i.Approval, itemAddOns))
                    return false;
            if (!Database.DeepEquals(Role, thisAddOns, i.Database, i.Role, itemAddOns))
                return false;
            // Each entity's add-on list is looked up under its own id in its own dictionary before
            // the two sets are compared.
            var adds = (thisAddOns is object) && thisAddOns.TryGetValue(this.IfcId, out var s) ? s : null;
            var adds2 = (itemAddOns is object) && itemAddOns.TryGetValue(i.IfcId, out var s2) ? s2 : null;
            return Database.DeepEqualsExpressSet(adds, thisAddOns, i.Database, adds2, itemAddOns, true);
        }
    }
}
