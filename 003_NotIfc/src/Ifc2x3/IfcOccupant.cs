/*
 * Represents an occupant entity tied to an actor, with an optional predefined type, and moves it
 * between STEP text, an in-memory database and other databases. Objects enter a database through
 * the public constructor, which hashes the content fields and registers the object; Spawn, the
 * parser and AddCopyTo all build through it. SameData and SameContent compare fields directly,
 * while DeepHash and DeepEquals follow references through the database and also fold in the add-on
 * lists keyed by this entity's id. The content hash and SameContent cover the same five fields and
 * leave out GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ImportIO = NotIfc.ImportExtensions;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// IfcOccupant
    /// A person or organization fulfilling a particular role in relation to an asset.
    /// </summary>
    public sealed class IfcOccupant : IfcActor
	{
		/// <summary>
		/// Enumerated occupant type held with its own entry state; it is a plain value, not a
		/// reference, so ReferencedIfcIds never yields it and AddCopyTo copies it unchanged.
		/// </summary>
		public readonly Entry<IfcOccupantTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcOccupant; }

        /// <summary>
        /// IfcOccupant
        /// </summary>
        /// <param name="globalId_1">Unique global identifier of this business level object instance.</param>
        /// <param name="ownerHistory_2">Reference to the history and accountability of the overall entity. Refers to <see cref="IfcOwnerHistory" />.</param>
        /// <param name="name_3">Definition of the term "Name" as used within the schema: the word Name shall mean the term or designation by which the object is known. The name assigned to an entity is not necessarily unique.</param>
        /// <param name="description_4">A text description that further details this object instance.</param>
        /// <param name="objectType_5">Name of the type of object as established in the real world.</param>
        /// <param name="theActor_6">Reference to the actor. Refers to <see cref="IfcActorSelect" />.</param>
        /// <param name="predefinedType_7">Predefined occupant type.</param>
        public IfcOccupant(
			IfcDatabase database,
			IfcId id,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> theActor_6,
			Entry<IfcOccupantTypeEnum> predefinedType_7)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, theActor_6, predefinedType_7))
		{
		    // Registration happens here and not in the private constructor, so every object built
		    // through this constructor, including parser output and copies, is added to its
		    // database as soon as its fields are set.
		    AddToDatabase();
        }

		/// <summary>
		/// Stores the predefined type after the base has taken the inherited attributes and the
		/// precomputed hash; it does not register the object.
		/// </summary>
		private IfcOccupant(
			IfcDatabase database,
			IfcId id,
			Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> theActor_6,
			Entry<IfcOccupantTypeEnum> predefinedType_7,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, contentHash)
		{
			PredefinedType = predefinedType_7;
		}

        public static IfcOccupant Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> theActor_6,
            Entry<IfcOccupantTypeEnum> predefinedType_7)
        {
            // A GlobalId that already maps to an id makes Spawn throw rather than return the
            // existing entity; otherwise the new id is one above the current maximum, for example
            // 42 when the highest id is 41.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcOccupant.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else
                return new IfcOccupant(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7);
        }

        /// <summary>
        /// Builds an occupant from the split attribute strings of a STEP record and reports whether
        /// every attribute parsed. Index 0 holds the global id, which arrives already parsed in
        /// globalId_1, so parsing starts at index 1. A missing attribute is read as "$", the STEP
        /// placeholder for an unset value. A failed parse logs an error, clears valid and
        /// substitutes a Null entry, so an object is still built and registered under the given id
        /// even when the flag is false.
        /// </summary>
        public static (bool, IfcBase) TryOccupantFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string dataStr;
            bool valid = true;

            dataStr = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> ownerHistory_2))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOccupant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            dataStr = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> name_3))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOccupant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            dataStr = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> description_4))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOccupant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            dataStr = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> objectType_5))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOccupant " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataStr);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            dataStr = data.Count > 5 ? data[5] : "$";
            // TheActor is a SELECT attribute, so it is parsed with the database passed in, unlike
            // the plain references above.
            if (!ImportIO.TrySelectFromIfcString(dataStr, database, out Entry<IfcId> theActor_6))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOccupant " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + dataStr);
                theActor_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            dataStr = data.Count > 6 ? data[6] : "$";
            if ( !ImportIO.TryFromIfcString(dataStr, out Entry<IfcOccupantTypeEnum> predefinedType_7))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcOccupant " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcOccupantTypeEnum> from " + dataStr);
                predefinedType_7 = new Entry<IfcOccupantTypeEnum>(DataEntry.Null, IfcOccupantTypeEnum.NULL);
            }

            return
                (
                    valid,
                    new IfcOccupant(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7)
                );
        }

        /// <summary>
        /// Writes the attributes in record order; the four inherited fields after OwnerHistory go
        /// through SelectToIfcString with the database, the others through their own ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return
                IfcId.ToIfcString()
                 + "= IFCOCCUPANT("
                 + GlobalId.ToIfcString() + ","
                 + OwnerHistory.ToIfcString() + ","
                 + ImportIO.SelectToIfcString(Name, Database) + ","
                 + ImportIO.SelectToIfcString(Description, Database) + ","
                 + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                 + ImportIO.SelectToIfcString(TheActor, Database) + ","
                 + PredefinedType.ToIfcString() + ");";
        }
        /// <summary>
        /// Adds nothing to the base list, since the only field declared here is an enum value.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        
        /// <summary>
        /// Only the entity's own id and its reference fields are translated through map; GlobalId
        /// and PredefinedType are carried over as they are, and the public constructor registers
        /// the copy in other.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId _IfcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> theActor_6 = TheActor.IfcIdCopy(map);
            new IfcOccupant(other, _IfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, PredefinedType);
        }

        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match before the content fields are
        /// checked.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcOccupant typed)) return false;
            if (!(GlobalId == typed.GlobalId)) return false;
            if (!(OwnerHistory == typed.OwnerHistory)) return false;
            return SameContent(typed);
        }
        /// <summary>
        /// Compares the same five fields that ComputeContentHash covers, leaving out GlobalId and
        /// OwnerHistory.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcOccupant typed)) return false;
            if (!(Name == typed.Name)) return false;
            if (!(Description == typed.Description)) return false;
            if (!(ObjectType == typed.ObjectType)) return false;
            if (!(TheActor == typed.TheActor)) return false;
            if (!(PredefinedType == typed.PredefinedType)) return false;
            return true;
        }
        /// <summary>
        /// CRC32 over the content fields in a fixed order; changing the order of the Add calls
        /// changes every hash produced.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> theActor_6,
            Entry<IfcOccupantTypeEnum> predefinedType_7)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(theActor_6);
            // The enum adds its entry state byte, then its value byte only when a value is
            // present, so any two Null entries contribute the same single byte.
            crc32.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_7.Value);
            return crc32.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns nothing, so this occupant is not attached as an add-on to any other entity.
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike ComputeContentHash, each reference is passed with the database to AddDeepHash
        /// instead of being added as an entry; the enum is hashed the same way, and the hash of
        /// this entity's add-on list is added last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, base.Name, addOns);
            crc32.AddDeepHash(Database, base.Description, addOns);
            crc32.AddDeepHash(Database, base.ObjectType, addOns);
            crc32.AddDeepHash(Database, base.TheActor, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)PredefinedType.Value);
            // A null dictionary and a missing key both leave addOn null, which is then handed to
            // DeepHashExpressSet.
            if (!(addOns is null) && addOns.TryGetValue(IfcId, out List<IfcId> addOn)) { } else addOn = null;
            crc32.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return crc32.Inverse;
        }
        /// <summary>
        /// Compares across two databases: each reference pair is resolved in its own database, the
        /// enum is compared directly, and the add-on lists are looked up by each side's own id
        /// before DeepEqualsExpressSet compares them.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcOccupant typed)) return false;
            if (!Database.DeepEquals(base.Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(base.Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(base.ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(base.TheActor, thisAddOns, typed.Database, typed.TheActor, itemAddOns)) return false;
            if (!(PredefinedType == typed.PredefinedType)) return false;
            if (!(thisAddOns is null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOn)) { } else thisAddOn = null;
            if (!(itemAddOns is null) && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> itemAddOn)) { } else itemAddOn = null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, typed.Database, itemAddOn, itemAddOns, true);
        }
    }

}
