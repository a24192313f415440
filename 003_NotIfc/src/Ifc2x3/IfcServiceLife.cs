/*
 * Represents an IfcServiceLife entity: a control object that adds a service life type enum and a
 * duration value to the inherited control attributes. Spawn creates new instances,
 * TryServiceLifeFromIfcString builds them during import, and AddCopyTo copies them into another
 * database; all three go through the public constructor. That constructor computes a content hash
 * from the attributes other than global id and owner history, and then registers the instance in
 * its database. ToString writes the instance back as an entity line. The equality and deep methods
 * compare or hash it either by raw ids or by following its references.
 */
using NotIfc;
using NotIfc.Ifc2x3;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Attributes of the IfcControl : <br />
    /// Entry&lt;IfcId&gt; OwnerHistory (→ IfcOwnerHistory) <br />
    /// Entry&lt;IfcId&gt; Name (→ SELECT (IfcIdentifier)) <br />
    /// Entry&lt;IfcId&gt; Description (→ SELECT (IfcText)) <br />
    /// Entry&lt;IfcId&gt; ObjectType (→ SELECT (IfcLabel)) <br />
    /// </summary>
    public sealed class IfcServiceLife : IfcControl
    {
        /// <summary>
        /// Kept together with its DataEntry state, so an unset value and a set enum stay distinct.
        /// Hashing reads that state before the enum value.
        /// </summary>
        public readonly Entry<IfcServiceLifeTypeEnum> ServiceLifeType;
        /// <summary>
        /// A plain number rather than a reference. It is hashed and compared directly, is never
        /// remapped when copying, and never appears in ReferencedIfcIds.
        /// </summary>
        public readonly Entry<double> ServiceLifeDuration;

        public override IfcClassId ClassId() { return IfcClassId.IfcServiceLife; }

        /// <summary>
        /// The hash must be computed before the base is built, because the base constructor takes
        /// it as an argument. Global id and owner history are left out of it, which matches the
        /// attributes SameContent compares.
        /// </summary>
        public IfcServiceLife(IfcDatabase database,
            IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcServiceLifeTypeEnum> serviceLifeType_6, Entry<double> serviceLifeDuration_7) :
          this(database,
            id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, serviceLifeType_6, serviceLifeDuration_7,
            ComputeContentHash(name_3, description_4, objectType_5, serviceLifeType_6, serviceLifeDuration_7))
        {
            // Registration happens here rather than in the private constructor, so every object
            // built through this constructor ends up in the given database, including parsed and
            // copied ones.
            this.AddToDatabase();
        }
        /// <summary>
        /// Receives the precomputed hash and does not register the instance itself.
        /// </summary>
        private IfcServiceLife(IfcDatabase database,
            IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcServiceLifeTypeEnum> serviceLifeType_6, Entry<double> serviceLifeDuration_7,
          uint contentHash) :
          base(database,
            id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5,
            contentHash)
        {
            this.ServiceLifeType = serviceLifeType_6;
            this.ServiceLifeDuration = serviceLifeDuration_7;
        }

        /// <summary>
        /// Creates a brand-new instance with the next free id. For example, if the database's
        /// highest id is 41, the new entity gets id 42.
        /// </summary>
        public static IfcServiceLife Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcServiceLifeTypeEnum> serviceLifeType_6, Entry<double> serviceLifeDuration_7)
        {
            var existingId = db.GetIfcIdForGuid(globalId_1);
            // A guid may appear only once per database. A duplicate throws before any id is
            // allocated or any object is built.
            if (existingId != null)
                throw new Exception("IfcServiceLife.Spawn : database already contains guid " + globalId_1.IfcGuid);

            var id = new IfcId(db.MaxIfcId() + 1);
            return new IfcServiceLife(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, serviceLifeType_6, serviceLifeDuration_7);
        }
        /// <summary>
        /// Builds an instance from the attribute strings of one entity line. Element 0 is not read,
        /// because the global id arrives already parsed. A list shorter than seven elements is
        /// padded with "$", so missing trailing attributes parse as unset. Each failed attribute
        /// logs an error, becomes a Null entry and clears success, but parsing continues. The
        /// object is still constructed and added to the database, so callers must check success
        /// rather than the returned object.
        /// </summary>
        public static (bool success, IfcBase ifc) TryServiceLifeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var success = true;
            var index = 0;


            index = 1;
            var str_2 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_2, out Entry<IfcId> r_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLife " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_2);
                r_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 2;
            var str_3 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_3, out Entry<IfcId> r_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLife " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_3);
                r_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 3;
            var str_4 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_4, out Entry<IfcId> r_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLife " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_4);
                r_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 4;
            var str_5 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_5, out Entry<IfcId> r_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLife " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_5);
                r_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            index = 5;
            var str_6 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_6, out Entry<IfcServiceLifeTypeEnum> r_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLife " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcServiceLifeTypeEnum> from " + str_6);
                r_6 = new Entry<IfcServiceLifeTypeEnum>(DataEntry.Null, IfcServiceLifeTypeEnum.NULL);
            }
            index = 6;
            var str_7 = (index < data.Count) ? data[index] : "$";
            if (!ImportIO.TryFromIfcString(str_7, out Entry<double> r_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcServiceLife " + id.ToIfcString() + " : Cannot parse Entry<double> from " + str_7);
                // A failed duration falls back to the Null state with 0, so that zero carries no
                // meaning.
                r_7 = new Entry<double>(DataEntry.Null, 0);
            }

            return (success, new IfcServiceLife(database, id, globalId_1, r_2, r_3, r_4, r_5, r_6, r_7));
        }
        /// <summary>
        /// Writes the entity as a single STEP-style line. Name, Description and ObjectType are
        /// rendered through SelectToIfcString with the database, while the enum and the number are
        /// written directly. The attribute order matches the parse indexes.
        /// </summary>
        public override string ToString()
        {
            return this.IfcId.ToIfcString() + "= IFCSERVICELIFE(" +
              GlobalId.ToIfcString() + "," +
              OwnerHistory.ToIfcString() + "," +
              Name.SelectToIfcString(Database) + "," +
              Description.SelectToIfcString(Database) + "," +
              ObjectType.SelectToIfcString(Database) + "," +
              ServiceLifeType.ToIfcString() + "," +
              ServiceLifeDuration.ToIfcString() + ");";
        }

        /// <summary>
        /// Only the inherited references are returned, because the service life type and the
        /// duration hold values, not ids.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds())
                yield return item;
        }

        /// <summary>
        /// Copies into other, translating this id and every id-valued attribute through map. The
        /// global id, enum and duration are reused as they are. The new object registers itself in
        /// other through the public constructor, so nothing needs to be returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            new IfcServiceLife(other,
                id,
                GlobalId,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                ServiceLifeType,
                ServiceLifeDuration);
        }

        // Equality methods
        public override bool SameData(IIfcBase item)
        {
            if (item is null)
                return false;
            // Full equality checks global id and owner history first, then runs the attribute
            // comparison in SameContent. An object of any other type is never equal.
            if (item is IfcServiceLife ifcServiceLife)
            {
                if (GlobalId != ifcServiceLife.GlobalId) return false;
                if (OwnerHistory != ifcServiceLife.OwnerHistory) return false;
                return SameContent(ifcServiceLife);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Compares the same attributes that feed ComputeContentHash, using their ids and values
        /// directly rather than what they point to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null)
                return false;
            if (item is IfcServiceLife ifcServiceLife)
            {
                if (Name != ifcServiceLife.Name) return false;
                if (Description != ifcServiceLife.Description) return false;
                if (ObjectType != ifcServiceLife.ObjectType) return false;
                if (ServiceLifeType != ifcServiceLife.ServiceLifeType) return false;
                if (ServiceLifeDuration != ifcServiceLife.ServiceLifeDuration) return false;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The enum is hashed as its state byte, followed by its value byte only when the state is
        /// Value. An unset entry therefore contributes one byte regardless of the enum value it
        /// holds, and a set entry contributes two.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcServiceLifeTypeEnum> serviceLifeType_6, Entry<double> serviceLifeDuration_7)
        {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add((byte)serviceLifeType_6.Data);
            if (serviceLifeType_6.Data == DataEntry.Value)
                crc.Add((byte)serviceLifeType_6.Value);
            crc.Add(serviceLifeDuration_7);
            return crc.Inverse;
        }

        // Deep methods
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Works like the content hash, except that Name, Description and ObjectType are hashed
        /// through the database by following what they point to. The hash of this object's add-on
        /// set is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.Add((byte)ServiceLifeType.Data);
            if (ServiceLifeType.Data == DataEntry.Value)
                crc.Add((byte)ServiceLifeType.Value);
            crc.Add(ServiceLifeDuration);

            // A null dictionary or a missing key yields a null list. That list is still passed to
            // DeepHashExpressSet rather than skipped, so the add-on contribution is part of every
            // deep hash.
            var addOnThis = (addOns is not null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnThis, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Structural equality across two databases. Referenced attributes are followed into their
        /// own databases with the matching add-on dictionaries, and the enum and duration are
        /// compared directly. The two add-on sets are compared last, and the first mismatch returns
        /// false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (item is not IfcServiceLife ifcServiceLife)
                return false;

            if (!Database.DeepEquals(Name, thisAddOns, ifcServiceLife.Database, ifcServiceLife.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, ifcServiceLife.Database, ifcServiceLife.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, ifcServiceLife.Database, ifcServiceLife.ObjectType, itemAddOns))
                return false;
            if (ServiceLifeType != ifcServiceLife.ServiceLifeType)
                return false;
            if (ServiceLifeDuration != ifcServiceLife.ServiceLifeDuration)
                return false;

            // Each side looks up its own id in its own dictionary, since the two objects may
            // belong to different databases with different ids.
            var addOnThis = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var list)) ? list : null;
            var addOnItem = (itemAddOns is not null && itemAddOns.TryGetValue(ifcServiceLife.IfcId, out var list2)) ? list2 : null;
            if (!Database.DeepEqualsExpressSet(addOnThis, thisAddOns, ifcServiceLife.Database, addOnItem, itemAddOns, true))
                return false;

            return true;
        }
    }
}
