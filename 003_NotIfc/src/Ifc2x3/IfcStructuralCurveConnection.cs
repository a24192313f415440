/*
 * Models a concrete structural curve connection that adds no attributes of its own to
 * IfcStructuralConnection. Every instance is created through the public constructor, which hashes
 * the six content attributes with CRC32 and then registers the object in its database. Spawn, the
 * positional string importer and AddCopyTo all route through that constructor. ToString writes the
 * same field order the importer reads. The comparison methods offer shallow equality, which
 * ignores GlobalId and OwnerHistory unless SameData is used, and deep equality through the
 * database and an add-on map.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    // Entity
    public sealed class IfcStructuralCurveConnection : IfcStructuralConnection
    {
        // Class id
        public override IfcClassId ClassId()
        {
            // Every instance returns this same constant.
            return IfcClassId.IfcStructuralCurveConnection;
        }

        // Standard constructor
        public IfcStructuralCurveConnection(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8,
                  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8))
        {
            // Registration happens only after every attribute and the hash are set; the import and
            // copy paths also end up here.
            AddToDatabase();
        }

        // Parameters constructor
        // Not to be used for database Add
        IfcStructuralCurveConnection(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, uint contentHash)
            : base(database, id,
                  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, contentHash)
        {
        }

        // Spawn
        public static IfcStructuralCurveConnection Spawn(IfcDatabase db,
                        QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
        {
            // Spawn args check
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcStructuralCurveConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Spawn
            return new IfcStructuralCurveConnection(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8);
        }

        // Import
        public static (bool, IfcBase) TryStructuralCurveConnectionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // data is positional: index k maps to attribute k+1, index 0 is skipped because
            // GlobalId comes in pre-parsed, and any absent index reads as "$". For example, with 5
            // entries, ObjectPlacement, Representation and AppliedCondition are all parsed from
            // "$".
            string str;
            // Any failed field sets this to false, but the instance is still created using Null
            // fallbacks.
            bool complete = true;
            // Attribute 2 : ownerHistory_2
            str = 1 < data.Count ? data[1] : "$";
            // Each attribute repeats the same pattern: parse, and on failure log an error naming
            // this entity's id and the raw text, then substitute a Null entry.
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveConnection " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                // A Null entry with IfcId.Null is skipped by ReferencedIfcIds, so a broken field
                // adds no dependency.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 3 : name_3
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveConnection " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 4 : description_4
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveConnection " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 5 : objectType_5
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveConnection " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 6 : objectPlacement_6
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveConnection " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 7 : representation_7
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveConnection " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Attribute 8 : appliedCondition_8
            str = 7 < data.Count ? data[7] : "$";
            // AppliedCondition uses the same fallback as the other references, so a failure here
            // leaves the base class's dependency list unchanged.
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> appliedCondition_8))
            {
                complete = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveConnection " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // Create instance
            return (complete, new IfcStructuralCurveConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8));
        }

        // Export
        public override string ToString()
        {
            // Fields are written in importer index order, with GlobalId first after the "#n="
            // prefix. Only Name, Description and ObjectType are written through SelectToIfcString
            // with the Database.
            return IfcId.ToIfcString() + "= IFCSTRUCTURALCURVECONNECTION(" + global::ImportIO.ToIfcString(GlobalId) + ","
                                        + ImportIO.ToIfcString(OwnerHistory) + ","
                                        + ImportIO.SelectToIfcString(Name, Database) + ","
                                        + ImportIO.SelectToIfcString(Description, Database) + ","
                                        + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                                        + ImportIO.ToIfcString(ObjectPlacement) + ","
                                        + ImportIO.ToIfcString(Representation) + ","
                                        + ImportIO.ToIfcString(AppliedCondition) + ");";
        }

        // Dependency
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing to the base, which already yields AppliedCondition and the inherited
            // references.
            foreach (IfcId id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            yield break;
        }

        // Copy to another database
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All references, including this entity's own id, are translated through map into the
            // target database's numbering, while GlobalId is kept as is.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            Entry<IfcId> description = Description.IfcIdCopy(map);
            Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation = Representation.IfcIdCopy(map);
            Entry<IfcId> appliedCondition = AppliedCondition.IfcIdCopy(map);
            // The object is not kept, because the public constructor has already added it to
            // other.
            new IfcStructuralCurveConnection(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, appliedCondition);
        }

        // Comparison with another model
        public override bool SameData(IIfcBase item)
        {
            // SameData checks GlobalId and OwnerHistory, then delegates the rest to SameContent.
            if (!(item is IfcStructuralCurveConnection m) || GlobalId != m.GlobalId || OwnerHistory != m.OwnerHistory)
                return false;
            return SameContent(m);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Every attribute here is a single reference entry, so no set comparison is needed;
            // the fields match the ones fed into ComputeContentHash, in the same order.
            if (!(item is IfcStructuralCurveConnection m) || Name != m.Name || Description != m.Description || ObjectType != m.ObjectType || ObjectPlacement != m.ObjectPlacement || Representation != m.Representation || AppliedCondition != m.AppliedCondition)
                return false;
            return true;
        }

        /* Content Hash */
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
        {
            // Static because it runs inside the constructor chain before the base constructor,
            // using only the arguments.
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, appliedCondition_8);
            return crc.Inverse;
        }

        // Add ons
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This entity reports no entities that it is an add-on to.
            return Enumerable.Empty<IfcId>();
        }

        // Deep comparison
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Content
            Crc32 crc = new Crc32();
            // References are hashed through AddDeepHash with the owning Database and the add-on
            // map rather than as bare entries, in the same order DeepEquals checks them.
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, AppliedCondition, addOns);
            // Looks up the add-on list stored under this entity's IfcId. It is null when addOns is
            // null or lacks this id, and it is hashed as a set and mixed in last.
            List<IfcId> addOnsReferencedFromThis = (null != addOns && addOns.TryGetValue(IfcId, out var l) ? l : null);
            crc.Add(Database.DeepHashExpressSet(addOnsReferencedFromThis, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // A null item or an item of a different class is never deep-equal.
            if (null == item)
                return false;
            if (!(item is IfcStructuralCurveConnection entity))
                return false;
            // Each reference is compared through the two databases with their own add-on maps,
            // returning false at the first mismatch.
            if (!Database.DeepEquals(Name, thisAddOns, entity.Database, entity.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, entity.Database, entity.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, entity.Database, entity.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, entity.Database, entity.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, entity.Database, entity.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(AppliedCondition, thisAddOns, entity.Database, entity.AppliedCondition, itemAddOns))
                return false;
            // This add-ons
            List<IfcId> thisAddOnsReferencedFromThis = (null != thisAddOns && thisAddOns.TryGetValue(IfcId, out var l) ? l : null);
            // The other entity's add-ons are looked up under its own IfcId in its own map, since
            // the ids of the two entities can differ.
            List<IfcId> itemAddOnsReferencedFromThis = (null != itemAddOns && itemAddOns.TryGetValue(entity.IfcId, out var se) ? se : null);
            // Both add-on lists, either possibly null, are compared as sets, with the final
            // argument true as in DeepHash.
            if (!Database.DeepEqualsExpressSet(thisAddOnsReferencedFromThis, thisAddOns, entity.Database, itemAddOnsReferencedFromThis, itemAddOns, true))
                return false;

            // Reached only when every attribute and both add-on lists match.
            return true;
        }
    }
}
