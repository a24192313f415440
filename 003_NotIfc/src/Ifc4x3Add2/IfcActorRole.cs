/*
 * Models an actor-role record and keeps each instance registered in an IfcDatabase under an IfcId;
 * each of its three attributes is wrapped in an Entry that carries a DataEntry flag. Instances
 * come from three places: parsing through TryActorRoleFromIfcString, Spawn (which reuses an
 * existing equal record), or AddCopyTo into another database. The public constructor registers the
 * instance itself and the private one does not. A content hash computed once at construction,
 * SameContent and ToString give shallow identity and output, while DeepHash and DeepEquals follow
 * referenced ids through the database and an add-on map. HasExternalReference derives the inverse
 * link by scanning relationships.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;

    public sealed class IfcActorRole : IfcBase, IIfcResourceObjectSelect, IIfcBase, IEquatable<IIfcBase>
    {
        /// <summary>
        /// Enumerated role that holds no reference, so it is left out of ReferencedIfcIds and is
        /// not remapped by AddCopyTo.
        /// </summary>
        public readonly Entry<IfcRoleEnum> Role;

        /// <summary>
        /// An id reference that ReferencedIfcIds lists and AddCopyTo translates through its map.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedRole;

        public readonly Entry<IfcId> Description;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcActorRole;
        }

        /// <summary>
        /// Registering constructor: computes the content hash from the three attributes, delegates
        /// to the private constructor, then adds the instance to the database, so every call
        /// inserts a record.
        /// </summary>
        public IfcActorRole(IfcDatabase database, IfcId id, Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2, Entry<IfcId> description_3) : this(database, id, role_1, userDefinedRole_2, description_3, ComputeContentHash(role_1, userDefinedRole_2, description_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Non-registering constructor; Spawn uses it both for a detached probe (null database,
        /// null id) and for the new instance it registers itself.
        /// </summary>
        private IfcActorRole(IfcDatabase database, IfcId id, Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2, Entry<IfcId> description_3, uint contentHash) : base(database, id, contentHash)
        {
            Role = role_1;
            UserDefinedRole = userDefinedRole_2;
            Description = description_3;
        }

        /// <summary>
        /// Returns an existing record with equal content when the database has one, otherwise
        /// creates it. Example: if records 7 and 12 match, the one with id 7 is returned; if none
        /// match and the highest id is 40, the new record gets id 41.
        /// </summary>
        public static IfcActorRole Spawn(IfcDatabase db, Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2, Entry<IfcId> description_3)
        {
            uint num = ComputeContentHash(role_1, userDefinedRole_2, description_3);
            // The probe is built with the private constructor so that the lookup does not insert
            // it into db.
            IEnumerable<IfcId> enumerable = db.ExistingIfcId(new IfcActorRole(null, IfcId.Null, role_1, userDefinedRole_2, description_3, num));
            if (enumerable != null)
            {
                return (IfcActorRole)db.GetObject(new IfcId(enumerable.Select((IfcId x) => x.Id).Min()));
            }
            IfcActorRole ifcActorRole = new IfcActorRole(db, new IfcId(db.MaxIfcId() + 1), role_1, userDefinedRole_2, description_3, num);
            ifcActorRole.AddToDatabase();
            return ifcActorRole;
        }

        /// <summary>
        /// Parses the three positional attributes, reading a missing position as "$". Each failure
        /// logs a warning, clears the success flag and stores a Null entry, so an object is still
        /// built and registered even when the flag is false.
        /// </summary>
        public static (bool, IfcBase) TryActorRoleFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            string text;
            bool item = true;
            text = ((0 < data.Count) ? data[0] : "$");
            Entry<IfcRoleEnum> entry;
            if (!ImportIO.TryFromIfcString(text, out entry))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActorRole " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRoleEnum> from " + text);
                entry = new Entry<IfcRoleEnum>(DataEntry.Null, IfcRoleEnum.NULL);
            }
            text = ((1 < data.Count) ? data[1] : "$");
            Entry<IfcId> entry2;
            if (!ImportIO.TryFromIfcString(text, out entry2))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActorRole " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            text = ((2 < data.Count) ? data[2] : "$");
            Entry<IfcId> entry3;
            if (!ImportIO.TryFromIfcString(text, out entry3))
            {
                item = false;
                Messages.Handle(Messages.Type.Warning, "IfcActorRole " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                entry3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (item, new IfcActorRole(database, id, entry, entry2, entry3));
        }

        public override string ToString()
        {
            // Writes the record as "<id>= IFCACTORROLE(role,userDefinedRole,description);",
            // passing the two id attributes through SelectToIfcString with the database.
            return ImportIO.ToIfcString(IfcId) + "= IFCACTORROLE(" + ImportIO.ToIfcString(Role) + "," + ImportIO.SelectToIfcString(UserDefinedRole, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + ");";
        }

        /// <summary>
        /// Yields zero to two ids, UserDefinedRole before Description, skipping an attribute that
        /// is not set to a value or holds the null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (UserDefinedRole.Data == DataEntry.Value)
            {
                IfcId value = UserDefinedRole.Value;
                if (!value.IsNull)
                {
                    yield return UserDefinedRole.Value;
                }
            }
            if (Description.Data != DataEntry.Value)
            {
                yield break;
            }
            IfcId value2 = Description.Value;
            if (!value2.IsNull)
            {
                yield return Description.Value;
            }
        }

        /// <summary>
        /// Copies into other with this record's id and both references translated through map; Role
        /// is taken as is, and the registering constructor inserts the copy into other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> entry = UserDefinedRole.IfcIdCopy(map);
            Entry<IfcId> entry2 = Description.IfcIdCopy(map);
            new IfcActorRole(other, id, Role, entry, entry2);
        }

        /// <summary>
        /// Delegates to SameContent because the record has no identity attributes beyond its
        /// content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcActorRole ifcActorRole && Role == ifcActorRole.Role && UserDefinedRole == ifcActorRole.UserDefinedRole)
            {
                return Description == ifcActorRole.Description;
            }
            return false;
        }

        /// <summary>
        /// The DataEntry flag byte is always hashed and the enum byte only when a value is present,
        /// so two Null roles hash alike whatever their Value field holds.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcRoleEnum> role_1, Entry<IfcId> userDefinedRole_2, Entry<IfcId> description_3)
        {
            Crc32 crc = new Crc32();
            crc.Add((byte)role_1.Data);
            if (role_1.Data == DataEntry.Value)
            {
                crc.Add((byte)role_1.Value);
            }
            ImportIO.Add(crc, userDefinedRole_2);
            ImportIO.Add(crc, description_3);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Uses the same layout as the content hash, but each reference is hashed through its
        /// target in Database and addOns, and the hash of this id's add-on list (null when none is
        /// mapped) is appended last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.Add((byte)Role.Data);
            if (Role.Data == DataEntry.Value)
            {
                crc.Add((byte)Role.Value);
            }
            ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedRole, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, (addOns != null && addOns.TryGetValue(IfcId, out var value)) ? value : null, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the type, then Role, then each reference deeply against the other record's
        /// database, and finally the add-on lists mapped to the two ids, stopping at the first
        /// difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (!(item is IfcActorRole ifcActorRole))
            {
                return false;
            }
            if (Role != ifcActorRole.Role)
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedRole, thisAddOns, ifcActorRole.Database, ifcActorRole.UserDefinedRole, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcActorRole.Database, ifcActorRole.Description, itemAddOns))
            {
                return false;
            }
            List<IfcId> value;
            List<IfcId> thisReferences = ((thisAddOns != null && thisAddOns.TryGetValue(IfcId, out value)) ? value : null);
            List<IfcId> value2;
            List<IfcId> thatReferences = ((itemAddOns != null && itemAddOns.TryGetValue(ifcActorRole.IfcId, out value2)) ? value2 : null);
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisReferences, thisAddOns, ifcActorRole.Database, thatReferences, itemAddOns, true);
        }

        /// <summary>
        /// Inverse link rebuilt on each read by scanning every relationship of that class in
        /// Database and keeping those whose set value contains this id; the query is lazy, so the
        /// scan runs only when the result is enumerated.
        /// </summary>
        public IEnumerable<IfcExternalReferenceRelationship> HasExternalReference
        {
            get
            {
                return from x in Database.GetAllEntitiesOfType(IfcClassId.IfcExternalReferenceRelationship).Select((IfcBase x) => (IfcExternalReferenceRelationship)x)
                    where x.RelatedResourceObjects.Data == DataEntry.Value && x.RelatedResourceObjects.Value != null && x.RelatedResourceObjects.Value.Contains(IfcId)
                    select x;
            }
        }
    }
}
