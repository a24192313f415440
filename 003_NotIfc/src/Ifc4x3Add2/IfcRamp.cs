/*
 * Holds one IfcRamp record and moves it between a list of attribute strings, a text line, another
 * database and two kinds of comparison. Both constructors run as a pair: the public one computes a
 * content hash and, after the private one and the base have set the fields, calls AddToDatabase.
 * Every route to a new object (Spawn, parsing, AddCopyTo) goes through that public constructor.
 * SameContent and ComputeContentHash cover the same attributes and leave out GlobalId and
 * OwnerHistory. DeepHash and DeepEquals follow references into the database and also take in the
 * add-on set recorded for this id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /**
    <summary>The element IfcRamp refers to building [<em>IfcBuilding</em>] elements that provide the possibility of overcoming vertical height differences within an IfcSite by allowing for alternative transport along an inclined pathway. An IfcRamp is not limited of structural functions and can thus be applied for defining non-structural architectural elements.</summary>
    <remarks>
      An instance of IfcRamp is connected to another instance of IfcRamp, using IfcRelConnectsPathElements, to combine the paths of the ramp when it climbs up its height for more than 12 m, which is the maximum vertical distance allowed for ramps.
      
      
      
      <para> The axis of an individual instance of an IfcRamp that is part of a series of subsequent ramps is in this case an essential element of the geometry to allow for the IfcPath and IfcPathConnection to be established.</para>
      
      <para> The axis of the individual instance of an IfcRamp may also be used to establish the centre-line for architectural property sets.</para>
    </remarks>
  */
    public sealed class IfcRamp : IfcBuiltElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcRamp; }
        /// <summary>PredefinedType: an optional type with predefined value -> [AttributeDefinition( "IfcRampTypeEnum" )] IfcRampTypeEnum.</summary>
        public readonly Entry<IfcRampTypeEnum> PredefinedType;
        /// <summary>
        /// The hash is computed from every attribute except GlobalId and OwnerHistory before any
        /// field exists. AddToDatabase runs in the body, so it sees a fully set object.
        /// </summary>
        public IfcRamp(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }
        /// <summary>
        /// Takes a ready hash and does not register the object. Only the public constructor calls
        /// it.
        /// </summary>
        IfcRamp(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Creates a ramp in db under the next free id. For example, if MaxIfcId() returns 41 the
        /// new ramp gets id 42.
        /// </summary>
        static public IfcRamp Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9)
        {
            // A non-null id for this GUID means a record already holds it, so creation stops with
            // an exception before an id is used.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new System.Exception("IfcRamp.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRamp(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// Builds a ramp from attribute strings whose index 0 is skipped, because globalId arrives
        /// already parsed. Attribute n comes from data[n - 1]. A failed parse never aborts: it logs
        /// a warning, stores a null entry and clears success. The returned object is therefore
        /// always built and registered, even when the flag is false.
        /// </summary>
        static public (bool, IfcBase) TryRampFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // A list too short for this index yields "$", the null token. For example, with
            // data.Count of 5, indices 5 through 8 all become "$".
            string c_2 = 1 >= data.Count ? "$" : data[1];
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(c_2, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_2);
                // A failed reference becomes a null entry so the constructor can still run.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_3 = 2 >= data.Count ? "$" : data[2];
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(c_3, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_4 = 3 >= data.Count ? "$" : data[3];
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(c_4, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_5 = 4 >= data.Count ? "$" : data[4];
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(c_5, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_5);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_6 = 5 >= data.Count ? "$" : data[5];
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(c_6, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_6);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_7 = 6 >= data.Count ? "$" : data[6];
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(c_7, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_7);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            string c_8 = 7 >= data.Count ? "$" : data[7];
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(c_8, out tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + c_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The enum attribute falls back to the enum's own NULL member instead of IfcId.Null.
            string c_9 = 8 >= data.Count ? "$" : data[8];
            Entry<IfcRampTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(c_9, out predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcRamp " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRampTypeEnum> from " + c_9);
                predefinedType_9 = new Entry<IfcRampTypeEnum>(DataEntry.Null, IfcRampTypeEnum.NULL);
            }
            // The public constructor is used, so the parsed ramp is added to database here.
            return (success, new IfcRamp(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        /// <summary>
        /// Writes attributes in the same order the parser reads them. Name, Description, ObjectType
        /// and Tag pass through SelectToIfcString with Database, since their entries point at
        /// stored values. The other references are written as plain ids.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCRAMP("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ObjectType, Database) + ","
            + ImportIO.ToIfcString(ObjectPlacement) + ","
            + ImportIO.ToIfcString(Representation) + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ","
            + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// Adds nothing to the base list because PredefinedType is an enum and holds no reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var it in base.ReferencedIfcIds()) yield return it;
        }
        /// <summary>
        /// Rewrites every id through map, this ramp's own id included. GlobalId and PredefinedType
        /// carry no ids and are copied unchanged. Building through the public constructor registers
        /// the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId_3 = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcRamp(other, ifcId_3, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        /// <summary>
        /// Identity fields are checked first, and only if both match does the content comparison
        /// run.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcRamp ifcRamp_2 && GlobalId == ifcRamp_2.GlobalId && OwnerHistory == ifcRamp_2.OwnerHistory)
                return SameContent(ifcRamp_2);
            return false;
        }
        /// <summary>
        /// Entries are compared as stored, so two references match only when they hold the same id,
        /// not merely equal targets. GlobalId and OwnerHistory are left out, in step with the
        /// content hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcRamp ifcRamp_2 && Name == ifcRamp_2.Name && Description == ifcRamp_2.Description && ObjectType == ifcRamp_2.ObjectType && ObjectPlacement == ifcRamp_2.ObjectPlacement && Representation == ifcRamp_2.Representation && Tag == ifcRamp_2.Tag && PredefinedType == ifcRamp_2.PredefinedType)
                return true;
            return false;
        }
        /// <summary>
        /// Feeds the six reference entries into a CRC32 and then the enum. The enum's Data tag byte
        /// is always added, while its value byte is added only when Data is Value. This way an
        /// unset type and a set one cannot hash alike through the tag alone.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcRampTypeEnum> predefinedType_9)
        {
            global::Obtevia.Crc32 crc32_2 = new global::Obtevia.Crc32();
            ImportIO.Add(crc32_2, name_3);
            ImportIO.Add(crc32_2, description_4);
            ImportIO.Add(crc32_2, objectType_5);
            ImportIO.Add(crc32_2, objectPlacement_6);
            ImportIO.Add(crc32_2, representation_7);
            ImportIO.Add(crc32_2, tag_8);
            crc32_2.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc32_2.Add((byte)predefinedType_9.Value);
            return crc32_2.Inverse;
        }
        /// <summary>
        /// A ramp attaches to no other record, so it reports no ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, each reference is hashed by what it resolves to in Database
        /// rather than by its id. Copies with different ids but matching referenced content
        /// therefore hash alike. The enum is added the same way as in ComputeContentHash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            global::Obtevia.Crc32 crc32_2 = new global::Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32_2, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc32_2, Database, Tag, addOns);
            crc32_2.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32_2.Add((byte)PredefinedType.Value);
            // Falls back to null when there is no dictionary or no entry for this id, and the set
            // hash is still added.
            var addOns_2 = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> c_3) ? c_3 : null;
            crc32_2.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_2, addOns, true));
            return crc32_2.Inverse;
        }
        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false at the first mismatch.
        /// Each reference is resolved in its own object's database, so the two ramps may live in
        /// different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcRamp ifcRamp_2)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, ifcRamp_2.Database, ifcRamp_2.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, ifcRamp_2.Database, ifcRamp_2.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, ifcRamp_2.Database, ifcRamp_2.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, ifcRamp_2.Database, ifcRamp_2.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, ifcRamp_2.Database, ifcRamp_2.Representation, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, ifcRamp_2.Database, ifcRamp_2.Tag, itemAddOns)) return false;
            // The enum needs no resolving and is compared directly.
            if (PredefinedType != ifcRamp_2.PredefinedType) return false;
            // Each side looks up its own id in its own dictionary. This matters because the ids of
            // matching records may differ between databases.
            var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> c_4) ? c_4 : null;
            var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(ifcRamp_2.IfcId, out List<IfcId> c_5) ? c_5 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, ifcRamp_2.Database, itemAddOn, itemAddOns, true);
        }
    }
}
