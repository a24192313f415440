/*
 * Builds and serializes boiler entities, whose attributes apart from the globally unique id are
 * held as Entry values, most of them references to other entities by IfcId. The public constructor
 * computes a content hash over every attribute except GlobalId and OwnerHistory and then registers
 * the finished object with its database. The private constructor does neither of these, so callers
 * can build an unregistered probe object. Spawn creates a new entity with the next free id.
 * TryBoilerFromIfcString rebuilds one from the attribute strings of a parsed line. ToString writes
 * it back in the same "#id= IFCBOILER(...);" form.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed partial class IfcBoiler : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Set once, in the private constructor. It is held by value rather than as a reference, so
        /// copying and comparing take it over unchanged.
        /// </summary>
        public readonly Entry<IfcBoilerTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcBoiler; }

        /// <summary>
        /// The content hash is computed before the base constructor runs, because it has to be
        /// passed down through the constructor chain.
        /// </summary>
        public IfcBoiler(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9)
         : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // This runs only after the base and private constructors have finished, so the
            // database receives a fully initialized object. Every public construction, including
            // parsing, geometry updates and AddCopyTo, therefore adds an entity as a side effect.
            AddToDatabase();
        }

        /// <summary>
        /// This constructor is not registered in any database. SpawnDeepCopyTo uses it both for a
        /// lookup probe with a null database and for the real copy, which it then registers
        /// explicitly.
        /// </summary>
        IfcBoiler(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9, uint contentHash)
         : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        public static IfcBoiler Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcBoilerTypeEnum> predefinedType_9)
        {
            // A GUID may belong to only one entity per database, so a second Spawn with the same
            // GUID throws instead of creating a duplicate.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                { throw new System.Exception("IfcBoiler.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The new id is one past the current maximum. For example, with ids up to #120 in use,
            // the boiler becomes #121.
            return new IfcBoiler(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }


        /// <summary>
        /// data[0] is not read here, because the GUID arrives already parsed as globalId_1; the
        /// attributes are read from indices 1 to 8 in declaration order.
        /// </summary>
        public static (bool, IfcBase) TryBoilerFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // ok only ever goes from true to false, so a single bad attribute marks the whole
            // result as failed while parsing of the rest continues.
            string s; bool ok = true;
            // Any index past the end of data is read as "$". For example, a list of 6 strings
            // leaves tag and predefined type read from "$" rather than indexing out of range.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 8 < data.Count ? data[8] : "$";
            // A failed enum parse falls back to a null entry holding IfcBoilerTypeEnum.NULL,
            // matching the null-id fallback used for the reference attributes.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcBoilerTypeEnum> predefinedType_9))
                { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.WARNING, "IfcBoiler " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcBoilerTypeEnum> from " + s); predefinedType_9 = new Entry<IfcBoilerTypeEnum>(DataEntry.Null, IfcBoilerTypeEnum.NULL); }

            // The entity is constructed, and so added to the database, even when ok is false.
            // Callers have to check the flag themselves.
            return (ok, new IfcBoiler(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Name, Description, ObjectType and Tag are written through SelectToIfcString together
        /// with the database, whereas the other references are written from their entries alone.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCBOILER(" +
                   global::ImportIO.ToIfcString(GlobalId) + "," +
                   ImportIO.ToIfcString(OwnerHistory) + "," +
                   ImportIO.SelectToIfcString(Name, Database) + "," +
                   ImportIO.SelectToIfcString(Description, Database) + "," +
                   ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                   ImportIO.ToIfcString(ObjectPlacement) + "," +
                   ImportIO.ToIfcString(Representation) + "," +
                   ImportIO.SelectToIfcString(Tag, Database) + "," +
                   ImportIO.ToIfcString(PredefinedType) + ");";
        }
    }
}
