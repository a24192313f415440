using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    ///     This entity is defines a <b>actor role</b> that can act in the project. The interaction with the project
    ///     depends on the set roles and the actor role is to provide the possibilities to specify application or use case
    ///     specific domain specific roles.
    /// </summary>
    public sealed class IfcActorRole : IfcBase, IIfcResourceObjectSelect
    {
        /// <summary>
        /// Role as it performs within the project, assigned to it. Existing roles values are:
        /// 
        ///   .OWNER. - a person or organization that owns a product or process.
        ///   .DESIGNER. - a person or organization that constructs a design for use in the design or operation of a
        /// product or process.
        ///   .CONTRACTOR. - a person or organization re sponsible for performing work.
        ///   .ENGINEER. - a person or organization that applies technical and scientific principles in the design,
        /// construction, or operation of a product or process.
        ///   .SUBCONTRACTOR. - a person or organization that performs specialized tasks at the contractor's direction.
        ///   .CONSULTANT. - a person or organization that models, designs, or provides advice to the architect and/or
        /// engineer.
        ///   .SUPCONSULTANT. - a person or organization that provides specialized models, designs, or advice to the
        /// consultant.
        ///   .SUPPLIER. - a person or organization that furnishes the materials and equipment used in the creation or
        /// operation of a product or process.
        ///   .MANUFACTURER. - a person or organization that makes the material and equipment used in the creation or
        /// operation of a product or process.
        ///   .USERDEFINED. - a user-specified defined role.
        ///   .NOTDEFINED. - the role is unknown.
        /// </summary>
        public readonly Entry<IfcRoleEnum> Role;

        /// <summary>
        /// User defined role as it performs within the project, assigned to it.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedRole;

        /// <summary>
        /// Additional description of this actor role.
        /// </summary>
        public readonly Entry<IfcId> Description;

        /// <summary />
        public override IfcClassId ClassId()
        {
            // Each concrete entity reports its own class id, which is used, among other things, to
            // find every entity of one type through GetAllEntitiesOfType.
            return IfcClassId.IfcActorRole;
        }

        /// <param name="database">The database for this instance</param>
        /// <param name="id">The IfcId for this IfcActorRole</param>
        /// <param name="role_1">
        /// <see cref="Role" />
        /// </param>
        /// <param name="userDefinedRole_2">
        /// <see cref="UserDefinedRole" />
        /// </param>
        /// <param name="description_3">
        /// <see cref="Description" />
        /// </param>
        public IfcActorRole(IfcDatabase database, IfcId id, Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2,
            Entry<IfcId> description_3) : this(database, id, role_1, userDefinedRole_2, description_3,
            ComputeContentHash(role_1, userDefinedRole_2, description_3))
        {
            // The public constructor registers the new instance in its database at once, so every
            // call adds an entity under the given id. Use Spawn when a duplicate should be reused.
            AddToDatabase();
        }

        /// <summary>
        /// This constructor takes a precomputed hash and does not register the instance. Spawn and
        /// SpawnDeepCopyTo use it to build a probe with a null database and a null id for the
        /// duplicate lookup, and to build the final object before adding it explicitly.
        /// </summary>
        private IfcActorRole(IfcDatabase database, IfcId id, Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2,
            Entry<IfcId> description_3, uint contentHash) : base(database, id, contentHash)
        {
            Role = role_1;
            UserDefinedRole = userDefinedRole_2;
            Description = description_3;
        }

        /// <summary>
        /// Spawning of IfcActorRole
        /// </summary>
        /// <param name="db">The database for which to spawn</param>
        /// <param name="role_1">
        /// <see cref="Role" />
        /// </param>
        /// <param name="userDefinedRole_2">
        /// <see cref="UserDefinedRole" />
        /// </param>
        /// <param name="description_3">
        /// <see cref="Description" />
        /// </param>
        /// <returns>
        /// The item we spawned. If this is not added to a database, then do so using
        /// <see cref="AddToDatabase" />
        /// </returns>
        public static IfcActorRole Spawn(IfcDatabase db, Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2,
            Entry<IfcId> description_3)
        {
            // The hash is computed once and passed to both the probe and the real instance, so the
            // lookup key and the stored key cannot disagree.
            var hash = ComputeContentHash(role_1, userDefinedRole_2, description_3);
            // The probe never enters the database. It only carries the content and the hash that
            // ExistingIfcId matches against.
            var matching = db.ExistingIfcId(new IfcActorRole(null, IfcId.Null, role_1, userDefinedRole_2, description_3,
                hash));
            // When several stored entities share this content, the lowest id is returned, so
            // repeated spawns with the same values resolve to the same entity.
            if (matching != null)
                return (IfcActorRole) db.GetObject(new IfcId(matching.Select(x => x.Id).Min()));

            // A new id is one above the current maximum, so ids grow and never reuse a gap left by
            // a removed entity.
            var obj = new IfcActorRole(db, new IfcId(db.MaxIfcId() + 1), role_1, userDefinedRole_2, description_3,
                hash);
            obj.AddToDatabase();
            return obj;
        }

        /// <summary>
        /// Try parse an IfcActorRole from text
        /// </summary>
        /// <param name="database">The database for this instance</param>
        /// <param name="id">The IfcId for this IfcActorRole</param>
        /// <param name="c"> The global id to potentially parse and/or ignore</param>
        /// <param name="data"> The complete line that was read from the Ifc file</param>
        /// <returns>
        /// If true, the out IfcBase is an instance, otherwise it is just a set with default values
        /// </returns>
        public static (bool, IfcBase) TryActorRoleFromIfcString(IfcDatabase database, IfcId id, QGuid c,
            List<string> data)
        {
            // Parsing does not stop at the first bad attribute. Every field is tried, failures are
            // reported, and the entity is still built with null in the failed fields. Success is
            // only true if all three parse.
            var success = true;
            string datum;
            // Attributes missing from a short line are read as "$", the unset marker of the
            // exchange format, so a truncated line yields null fields instead of an index error.
            datum = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcRoleEnum> role_))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActorRole " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<Ifc4.IfcRoleEnum>" +
                    " from " + datum);
                // The fallback is a null entry, which leaves the field unset rather than holding a
                // default role.
                role_ = new Entry<IfcRoleEnum>(DataEntry.Null, IfcRoleEnum.NULL);
            }

            datum = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> userDefinedRole_))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActorRole " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                userDefinedRole_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            datum = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(datum, out Entry<IfcId> description_))
            {
                success = false;
                Messages.Handle(
                    Messages.Type.Error,
                    "IfcActorRole " + ImportIO.ToIfcString(id) + " : Cannot parse " + "Entry<IfcId>" + " from " +
                    datum);
                description_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // This uses the public constructor, so the parsed entity is added to the database even
            // when parsing failed.
            return (success, new IfcActorRole(database, id, role_, userDefinedRole_, description_));
        }

        /// <summary />
        public override string ToString()
        {
            // The role is an enumeration and is written directly. The other two attributes are
            // select values, so they are written through SelectToIfcString, which needs the
            // database to resolve what the id points to.
            return ImportIO.ToIfcString(IfcId) + "= IFCACTORROLE(" + ImportIO.ToIfcString(Role) + "," +
                   ImportIO.SelectToIfcString(UserDefinedRole, Database) + "," +
                   ImportIO.SelectToIfcString(Description, Database) + ");";
        }

        /// <summary />
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Only entries that hold a value with a non-null id count as references. Unset or null
            // entries yield nothing.
            if (UserDefinedRole.Data == DataEntry.Value && !UserDefinedRole.Value.IsNull)
                yield return UserDefinedRole.Value;

            if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
                yield return Description.Value;
        }

        /// <summary />
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this entity's own, is translated through the map. The map must
            // therefore already cover all referenced ids before the copy is made.
            var id = IfcId.IfcIdCopy(map);
            var userDefinedRole_ = UserDefinedRole.IfcIdCopy(map);
            var description_ = Description.IfcIdCopy(map);
            // The constructor's side effect adds the copy to the other database. The role
            // enumeration is copied as is because it holds no id.
            new IfcActorRole(other, id, Role, userDefinedRole_, description_);
        }

        /// <summary />
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // The map serves as a visited set. An entity that is already mapped, or one reached
            // again through another path, is copied only once.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned first so that their target ids are known before
                // this entity's hash and duplicate check are computed.
                var userDefinedRole_ = UserDefinedRole.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var hash = ComputeContentHash(Role, userDefinedRole_, description_);
                var matching = target.ExistingIfcId(new IfcActorRole(null, IfcId.Null, Role, userDefinedRole_,
                    description_, hash));
                // Candidates with an equal content hash are checked in ascending id order, and the
                // first deep-equal one is reused. The hash alone is not trusted because different
                // content can share a crc.
                if (matching != null)
                    foreach (var match in matching.OrderBy(x => x.Id).Select(id => (IfcActorRole) target.GetObject(id)))
                        if (DeepEquals(thisAddOns, match, targetAddOns, false))
                        {
                            map.Add(IfcId, match.IfcId);
                            return;
                        }

                var spawned = new IfcActorRole(target, new IfcId(target.MaxIfcId() + 1), Role, userDefinedRole_,
                    description_, hash);
                // The map entry is added only after the object is in the database. Add-ons are
                // spawned after that, so they can hook onto the new id.
                spawned.AddToDatabase();
                map.Add(IfcId, spawned.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var add) && add != null)
                    foreach (var x in add.Select(id => Database.GetObject(id)).Where(x => x != null))
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
            }
        }

        /// <summary />
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary />
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary />
        public override bool SameContent(IIfcBase item)
        {
            // For this entity, data and content are the same thing because it has no global id or
            // owner history. Entries are compared directly, so ids must come from the same
            // database.
            return item != null
                   && item is IfcActorRole x
                   && Role == x.Role
                   && UserDefinedRole == x.UserDefinedRole
                   && Description == x.Description;
        }

        private static uint ComputeContentHash(Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2,
            Entry<IfcId> description_3)
        {
            var crc = new Crc32();
            // The data state byte is hashed before the value, so an unset role and a role whose
            // enum value is zero give different hashes. The value byte is only added when a value
            // is present.
            crc.Add((byte) role_1.Data);
            if (role_1.Data == DataEntry.Value)
                crc.Add((byte) role_1.Value);

            crc.Add(userDefinedRole_2);
            crc.Add(description_3);
            // This must hash exactly the fields that SameContent compares. Otherwise, equal
            // entities could miss each other in ExistingIfcId.
            return crc.Inverse;
        }

        /// <summary />
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary />
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.Add((byte) Role.Data);
            if (Role.Data == DataEntry.Value)
                crc.Add((byte) Role.Value);

            // Referenced entities contribute their own deep hash rather than their id, so equal
            // structures in different databases hash equally.
            crc.AddDeepHash(Database, UserDefinedRole, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            var add = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;
            // The add-ons attached to this entity are hashed as a set, so their order does not
            // affect the result.
            crc.Add(Database.DeepHashExpressSet(add, addOns, true));
            return crc.Inverse;
        }

        /// <summary />
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcActorRole x)) return false;

            // The role holds no reference and is compared by value. The two id fields are compared
            // through the entities they point to.
            if (Role != x.Role) return false;

            if (!Database.DeepEquals(UserDefinedRole, thisAddOns, x.Database, x.UserDefinedRole, itemAddOns))
                return false;

            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;

            var thisAdd = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisFound) ? thisFound : null;
            var itemAdd = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var itemFound) ? itemFound : null;
            // Two entities are only deep-equal if their attached add-on sets are also deep-equal,
            // matching what DeepHash includes.
            return Database.DeepEqualsExpressSet(thisAdd, thisAddOns, x.Database, itemAdd, itemAddOns, true);
        }

        /// <summary>
        /// Retrieve the IfcExternalReferenceRelationship entities where category has been assigned during
        /// classification.
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference =>
            Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship)
                .Select(x => (IfcExternalReferenceRelationship) x)
                .Where(x => x.RelatedResourceObjects.Data == DataEntry.Value
                            && x.RelatedResourceObjects.Value != null
                            && x.RelatedResourceObjects.Value.Contains(IfcId));
    }
}
