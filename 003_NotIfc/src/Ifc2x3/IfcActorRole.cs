/*
 * Models an actor role record made of a role enum and two optional references to other entities,
 * and moves it in and out of the database. Entities come from three paths. The public constructor
 * always registers. Spawn first looks for an equal entity and reuses it. The parse method builds
 * from positional argument strings. ComputeContentHash supplies the hash passed to the base on
 * every construction, while DeepHash and DeepEquals extend comparison through referenced entities
 * and registered add-ons, walking the attributes in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Ifc2x3 : IfcActorRole
    /// </summary>
    public sealed class IfcActorRole : IfcBase
    {
        /// <summary>
        /// Enum attribute kept by value, so it is never yielded by ReferencedIfcIds and AddCopyTo
        /// passes it over unchanged.
        /// </summary>
        public readonly Entry<IfcRoleEnum> Role;
        /// <summary>
        /// Reference by id; it counts as a reference only when its Data is Value and the id is not
        /// null.
        /// </summary>
        public readonly Entry<IfcId /*IfcLabel*/> UserDefinedRole;
        public readonly Entry<IfcId /*IfcText*/> Description;
        public override IfcClassId ClassId() => IfcClassId.IfcActorRole;
        /// <summary>
        /// Computes the content hash from all three attributes and then calls AddToDatabase, so
        /// every caller of this constructor, parsing and copying included, adds the entity to the
        /// database.
        /// </summary>
        public IfcActorRole( IfcDatabase database, IfcId id, Entry<IfcRoleEnum> role_1, Entry<IfcId /*IfcLabel*/> userDefinedRole_2, Entry<IfcId /*IfcText*/> description_3  ) : this(database, id, role_1, userDefinedRole_2, description_3,ComputeContentHash(role_1, userDefinedRole_2, description_3)) { AddToDatabase(); }
        /// <summary>
        /// Builds without registering; Spawn uses it both for a detached probe with a null database
        /// and IfcId.Null, and for the final entity, which it then registers itself.
        /// </summary>
        private IfcActorRole( IfcDatabase database, IfcId id, Entry<IfcRoleEnum> role_1, Entry<IfcId /*IfcLabel*/> userDefinedRole_2, Entry<IfcId /*IfcText*/> description_3, uint contentHash ) : base(database, id, contentHash)
        {
            Role = role_1;
            UserDefinedRole = userDefinedRole_2;
            Description = description_3;
        }
        /// <summary>
        /// Returns an equal entity if the database already holds one, otherwise creates and
        /// registers a new one.
        /// </summary>
        public static IfcActorRole Spawn( IfcDatabase db, Entry<IfcRoleEnum> role_1, Entry<IfcId /*IfcLabel*/> userDefinedRole_2, Entry<IfcId /*IfcText*/> description_3  )
        {
            uint contentHash = ComputeContentHash(role_1, userDefinedRole_2, description_3);
            // The probe is never added to the database; it only carries the attributes and the
            // precomputed hash into the duplicate lookup.
            var allDuplicates = db.ExistingIfcId(new IfcActorRole(null, IfcId.Null, role_1, userDefinedRole_2, description_3, contentHash) );
            if (allDuplicates != null)
            {
                // When several duplicates exist the one with the smallest Id wins, so repeated
                // calls with the same values return the same object.
                return (IfcActorRole)db.GetObject(new IfcId(allDuplicates.Min(x => x.Id)));
            }
            // The new id is one past the current maximum, e.g. a maximum of 41 gives 42;
            // AddToDatabase is called on the next line because the private constructor does not
            // register.
            var result = new IfcActorRole(db, new IfcId(db.MaxIfcId()+1), role_1, userDefinedRole_2, description_3, contentHash);
            result.AddToDatabase();
            return result;
        }

        // parse
        public static ValueTuple<bool,IfcBase> TryActorRoleFromIfcString( IfcDatabase database, IfcId id, QGuid c , List<string> data)
   {
			// Each attribute is read from its position in data; a failure logs a warning,
			// substitutes a null entry and clears success, and parsing carries on with the next
			// attribute.
			bool success = true;
            // A position beyond the end of data is read as "$", e.g. with a single string
            // positions 1 and 2 both use it.
            String p = ((0 < data.Count) ? data[0] : "$");
            if (!p.TryFromIfcString(out Entry<IfcRoleEnum> role_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActorRole " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcRoleEnum> from " + p );
                role_1 = new Entry<IfcRoleEnum>(DataEntry.Null, IfcRoleEnum.NULL);
            }
            p = ((1 < data.Count) ? data[1] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcLabel*/> userDefinedRole_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActorRole " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                userDefinedRole_2 = new Entry<IfcId /*IfcLabel*/>(DataEntry.Null, IfcId.Null);
            }
            p = ((2 < data.Count) ? data[2] : "$");
            if (!p.TryFromIfcString(out Entry<IfcId /*IfcText*/> description_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcActorRole " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + p );
                description_3 = new Entry<IfcId /*IfcText*/>(DataEntry.Null, IfcId.Null);
            }
            // Built through the public constructor, so the entity is registered even when success
            // is false and some attributes were replaced by null entries.
            var result = new IfcActorRole( database, id,  role_1,  userDefinedRole_2,  description_3 );
            return new ValueTuple<bool, IfcBase>( success, result );
        }
        // export
        /// <summary>convert to string</summary>
        public override string ToString() => IfcId.ToIfcString() + "= IFCACTORROLE(" +
                                                Role.ToIfcString() + "," +
                                                UserDefinedRole.SelectToIfcString(Database) + "," +
                                                Description.SelectToIfcString(Database) +
                                            ");"; 
        /// <summary>
        /// Yields UserDefinedRole and then Description, each only when present and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if ( UserDefinedRole.Data == DataEntry.Value )
            {
                var test = UserDefinedRole.Value;
                if (test.IsNull == false)
                {
                    yield return (UserDefinedRole.Value);
                }
            }
            if ( Description.Data == DataEntry.Value )
            {
                var test = Description.Value;
                if (test.IsNull == false)
                {
                    yield return (Description.Value);
                }
            }
            yield break;
        }
        /// <summary>
        /// Recreates this entity in other with its own id and both references translated through
        /// map; the public constructor registers the copy there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var userDefinedRole_2 = UserDefinedRole.IfcIdCopy(map);
            var description_3 = Description.IfcIdCopy(map);
            var result = new IfcActorRole( other, id,  Role,  userDefinedRole_2,  description_3 );
        }
        /// <summary>
        /// This entity has no attributes outside its content, so data equality and content equality
        /// are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                IfcActorRole x = item as IfcActorRole;
                if (x != null)
                {
                    return (( Role == x.Role) &&
                            (UserDefinedRole == x.UserDefinedRole) &&
                            (Description == x.Description));
                }
            }
            return false;
        }
        /// <summary>
        /// The enum adds its Data byte and, only when Data is Value, its value byte as well, so an
        /// unset role adds one byte and a set role two; both references then go in through the
        /// Entry overload of Add.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcRoleEnum> role_1, Entry<IfcId /*IfcLabel*/> userDefinedRole_2, Entry<IfcId /*IfcText*/> description_3)
        {
            var result = new Crc32();
            result.Add((byte)role_1.Data);
            if (role_1.Data == DataEntry.Value)
            {
                result.Add((byte)role_1.Value);
            }
            result.Add( userDefinedRole_2 );
            result.Add( description_3 );
            return result.Inverse;
        }

        /// <summary>
        /// This entity attaches to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>();}
        /// <summary>
        /// Same order as ComputeContentHash, but references are hashed through the database with
        /// the add-on map, and the add-on list stored under this IfcId is folded in last, or null
        /// when addOns is null or has no entry.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.Add((Byte)  Role.Data);
            if (Role.Data == DataEntry.Value)
            {
                hash.Add((Byte)  Role.Value);
            }
            hash.AddDeepHash(Database, UserDefinedRole, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            List<IfcId> c, c2;
            c = addOns != null && addOns.TryGetValue(IfcId, out c2) ? c2 : null;
            hash.Add(Database.DeepHashExpressSet(c, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Compares in the same order as DeepHash: the role by value, both references across the
        /// two databases, then the add-on lists fetched under each side's own IfcId; the first
        /// mismatch returns false.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null) { return false; }
            IfcActorRole obj = item as IfcActorRole;
            if (obj == null) { return false; }
            if (this.Role != obj.Role) { return false; }
            if (this.Database.DeepEquals(this.UserDefinedRole, thisAddOns, obj.Database, obj.UserDefinedRole, itemAddOns) == false) { return false; }
            if (this.Database.DeepEquals(this.Description, thisAddOns, obj.Database, obj.Description, itemAddOns) == false) { return false; }
            List<IfcId> aa, bb;
            aa = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId,out bb) ? bb : null);
            List<IfcId> cc, dd;
            cc = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out dd)) ? dd : null;
            if (this.Database.DeepEqualsExpressSet(aa, thisAddOns, obj.Database, cc, itemAddOns, true) == false) { return false; }
            return true;
        }
    } // class
} // ns
