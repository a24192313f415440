/*
 * Holds one alignment segment entity in an IfcDatabase: the seven attributes stored by the base
 * class plus a DesignParameters reference. New instances come from Spawn, from
 * TryAlignmentSegmentFromIfcString when reading an IFC text line, or from AddCopyTo when copying
 * into another database. All three go through the public constructor, which computes a content
 * hash and then registers the object. ToString writes the attributes back in the order they are
 * parsed. SameContent and the content hash compare ids directly, while DeepHash and DeepEquals
 * follow references through the database, so entities in differently numbered databases can still
 * be compared.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcAlignmentSegment : IfcLinearElement
    {
        public static IfcAlignmentSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> designParameters_8)
        {
            // A guid already in the database is rejected with an exception before any id is
            // allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAlignmentSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // New ids are one past the current maximum, so a database whose highest id is 41 gives
            // 42; lower unused ids are never filled.
            var ifcId = new IfcId(db.MaxIfcId() + 1);
            return new IfcAlignmentSegment(db, ifcId, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, designParameters_8);
        }

        /// <summary>
        /// Index 0 of data is the guid, already passed in as globalId_1, so parsing starts at index
        /// 1; indices 1 to 7 map in order to owner history through design parameters.
        /// </summary>
        public static (bool success, IfcBase ifcAlignmentSegment) TryAlignmentSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string str;
            var success = true;
            // A short list is read as if each missing value were "$": with 5 items, indices 5, 6
            // and 7 (objectPlacement, representation, designParameters) are all parsed from "$".
            str = 1 < data.Count ? data[1] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!str.TryFromIfcString(out Entry<IfcId> designParameters_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcAlignmentSegment " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                designParameters_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built and registered even when success is false, so the caller gets a
            // partial entity together with the flag.
            return (success, new IfcAlignmentSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, designParameters_8));
        }

        public override string ToString()
        {
            // Output follows the same attribute order that TryAlignmentSegmentFromIfcString reads,
            // so positions line up between printing and parsing.
            var s = this.IfcId.ToIfcString() + "= IFCALIGNMENTSEGMENT(";
            s = s + GlobalId.ToIfcString() + ",";
            s = s + OwnerHistory.ToIfcString() + ",";
            // Name, Description and ObjectType are rendered with the database, unlike the other
            // entries, which print from the entry alone.
            s = s + Name.SelectToIfcString(Database) + ",";
            s = s + Description.SelectToIfcString(Database) + ",";
            s = s + ObjectType.SelectToIfcString(Database) + ",";
            s = s + ObjectPlacement.ToIfcString() + ",";
            s = s + Representation.ToIfcString() + ",";
            s = s + DesignParameters.ToIfcString() + ");";
            return s;
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var r in base.ReferencedIfcIds()) yield return r;
            // Only a present, non-null design parameters reference is added; an unset or null
            // entry leaves the base list unchanged.
            if (DesignParameters.Data == DataEntry.Value && DesignParameters.Value.IsNull == false) yield return DesignParameters.Value;
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, this entity's own included, is translated through map so references point
            // at their counterparts in other; the guid is kept unchanged.
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var designParameters_8 = DesignParameters.IfcIdCopy(map);
            // Construction registers the copy in other, so nothing more is done with the new
            // object here.
            var newItem = new IfcAlignmentSegment(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, designParameters_8);

        }

        public override bool SameData(IIfcBase item)
        {
            var _item = item as IfcAlignmentSegment;
            // Equal guid and owner history are required first; SameContent on its own ignores
            // both.
            if (_item != null && GlobalId == _item.GlobalId && OwnerHistory == _item.OwnerHistory) return SameContent(_item);
            else return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            var _item = item as IfcAlignmentSegment;
            if (_item == null) return false;
            // These are the same six attributes fed into ComputeContentHash, so objects equal here
            // also get equal content hashes.
            if (Name != _item.Name) return false;
            if (Description != _item.Description) return false;
            if (ObjectType != _item.ObjectType) return false;
            if (ObjectPlacement != _item.ObjectPlacement) return false;
            if (Representation != _item.Representation) return false;
            if (DesignParameters != _item.DesignParameters) return false;
            return true;
        }

        /// <summary>
        /// Static because it runs in the constructor chain before the object exists; it hashes the
        /// six content attributes in a fixed order and leaves guid and owner history out.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> designParameters_8)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(designParameters_8);
            return crc.Inverse;
        }
        public override IEnumerable< IfcId > AddOnTo()
        {
            // An empty sequence means this entity attaches to no other entity as an add-on.
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var res = new Crc32();
            // Each attribute contributes a hash of what it refers to rather than its raw id, so
            // the result does not depend on id numbering.
            res.AddDeepHash(Database, Name, addOns);
            res.AddDeepHash(Database, Description, addOns);
            res.AddDeepHash(Database, ObjectType, addOns);
            res.AddDeepHash(Database, ObjectPlacement, addOns);
            res.AddDeepHash(Database, Representation, addOns);
            res.AddDeepHash(Database, DesignParameters, addOns);
            // Add-ons registered under this entity's id are hashed as a set; with a null map or no
            // entry, null is passed instead.
            var myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out var val) ? val : null;
            res.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return res.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var other = item as IfcAlignmentSegment; if (other == null) return false;
            // Each attribute is compared by following references into each side's own database, so
            // the two entities may sit in different databases with different ids.
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(DesignParameters, thisAddOns, other.Database, other.DesignParameters, itemAddOns)) return false;
            // Each side's add-on list is looked up by that side's own id in its own map, and the
            // two lists are then compared as sets.
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var val) ? val : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var val2) ? val2 : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }

        #region Attributes

        /// <summary>
        /// The only attribute beyond those stored by the base class; it takes part in the content
        /// hash, both equality checks, copying and output.
        /// </summary>
        public readonly Entry<IfcId> DesignParameters;
        #endregion

        #region Constructors

        public override IfcClassId ClassId() { return IfcClassId.IfcAlignmentSegment; }

        /// <summary>
        /// The content hash must exist before base construction, so it is computed from the
        /// arguments and passed through the private constructor.
        /// </summary>
        public IfcAlignmentSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> designParameters_8) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, designParameters_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, designParameters_8))
        {
            // Runs after the private constructor has set DesignParameters, so the object is
            // complete when it is registered.
            AddToDatabase();
        }

        IfcAlignmentSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> designParameters_8, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            DesignParameters = designParameters_8;

        }

        #endregion
    }
}
