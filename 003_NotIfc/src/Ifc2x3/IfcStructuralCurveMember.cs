/*
 * Models a structural curve member that carries the inherited references (owner history, name,
 * description, object type, placement and representation) and a predefined curve type, and that
 * lives in an IfcDatabase. Spawn, the string parser and AddCopyTo all build through the public
 * constructor, which computes the content hash and registers the instance. The content hash,
 * SameContent, DeepHash and DeepEquals all leave out GlobalId and OwnerHistory, so two instances
 * that differ only in those fields still match. The deep forms also include the add-on entities
 * filed under this instance's id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc2x3
{
    public class IfcStructuralCurveMember : IfcStructuralMember
    {
        /// <summary>
        /// Readonly, so it is fixed once the protected constructor sets it. The hashing code reads
        /// its Value only when its Data flag is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcStructuralCurveTypeEnum> PredefinedType;

        /// <summary>
        /// The Varying subclass overrides this. That lets SameContent and DeepEquals reject a
        /// subclass instance, which would otherwise pass the `is IfcStructuralCurveMember` test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralCurveMember;
        }

        /// <summary>
        /// constructor for a single new instance to be added to a database
        /// </summary>
        public IfcStructuralCurveMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveTypeEnum> predefinedType_8)
            : this(
                  database: database,
                  id: id,
                  globalId_1: globalId_1,
                  ownerHistory_2: ownerHistory_2,
                  name_3: name_3,
                  description_4: description_4,
                  objectType_5: objectType_5,
                  objectPlacement_6: objectPlacement_6,
                  representation_7: representation_7,
                  predefinedType_8: predefinedType_8,
                  contentHash: ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8))
        {
            // Registration happens only here, after the whole constructor chain has run, so the
            // database never receives a half-built instance. The protected constructor skips this
            // step, so a subclass can build through it and register itself once from its own
            // public constructor.
            AddToDatabase();
        }

        /// <summary>
        /// constructor for copy on save or copy with contentHash precomputed
        /// </summary>
        protected IfcStructuralCurveMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveTypeEnum> predefinedType_8, uint contentHash)
            : base(
                  database: database, 
                  id: id, 
                  globalId_1: globalId_1, 
                  ownerHistory_2: ownerHistory_2, 
                  name_3: name_3, 
                  description_4: description_4, 
                  objectType_5: objectType_5, 
                  objectPlacement_6: objectPlacement_6, 
                  representation_7: representation_7,
                  contentHash: contentHash)
        {
            PredefinedType = predefinedType_8;
        }

        /// <summary>
        /// constructs an attached instance
        /// </summary>
        public static IfcStructuralCurveMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveTypeEnum> predefinedType_8)
        {
            // A GUID that the database already maps to an id throws before any id is taken or
            // object built, so a duplicate never reaches the database.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcStructuralCurve" + "Member.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, e.g. a database whose highest id is 41
            // gives 42.
            return new IfcStructuralCurveMember(
                db,
                id: new IfcId(db.MaxIfcId() + 1),
                globalId_1: globalId_1,
                ownerHistory_2: ownerHistory_2,
                name_3: name_3,
                description_4: description_4,
                objectType_5: objectType_5,
                objectPlacement_6: objectPlacement_6,
                representation_7: representation_7,
                predefinedType_8: predefinedType_8
            );
        }

        /// <summary>
        /// Builds an instance from the attribute strings of one record. data[0] is not read,
        /// data[1] to data[6] fill the six reference slots from owner history through
        /// representation in order, and data[7] is the predefined type. The instance is built and
        /// registered even when success comes back false.
        /// </summary>
        public static (bool success, IfcBase result) TryStructuralCurveMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string ifc;
            bool success = true;
            // An index past the end of a short list yields "$", so missing trailing fields are
            // parsed as that token instead of throwing.
            ifc = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> parseName_1 = default;
            // Each field is parsed on its own. A failure logs an error naming this entity and its
            // id, clears success and puts a Null entry in the slot, so the other fields are still
            // parsed.
            if (!ImportIO.TryFromIfcString(ifc, out parseName_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
                parseName_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifc = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> parseDescription_2 = default;
            if (!ImportIO.TryFromIfcString(ifc, out parseDescription_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
                parseDescription_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifc = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> parseObjectType_3 = default;
            if (!ImportIO.TryFromIfcString(ifc, out parseObjectType_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
                parseObjectType_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifc = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> parseObjectPlacement_4 = default;
            if (!ImportIO.TryFromIfcString(ifc, out parseObjectPlacement_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
                parseObjectPlacement_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifc = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId> parseRepresentation_5 = default;
            if (!ImportIO.TryFromIfcString(ifc, out parseRepresentation_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
                parseRepresentation_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifc = (6 < data.Count) ? data[6] : "$";
            Entry<IfcId> parseTag_6 = default;
            if (!ImportIO.TryFromIfcString(ifc, out parseTag_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
                parseTag_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifc = (7 < data.Count) ? data[7] : "$";
            Entry<IfcStructuralCurveTypeEnum> parsePredefinedType_7 = default;
            // The enum fallback pairs a Null flag with the NULL member, so ComputeContentHash adds
            // only the flag byte for it.
            if (!ImportIO.TryFromIfcString(ifc, out parsePredefinedType_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralCurveMember " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcStructuralCurveTypeEnum> from " + ifc);
                parsePredefinedType_7 = new Entry<IfcStructuralCurveTypeEnum>(DataEntry.Null, IfcStructuralCurveTypeEnum.NULL);
            }

            // The arguments are positional, so their order decides which parsed string lands in
            // which attribute. success is false if any field fell back, not only the last one.
            return (success, new IfcStructuralCurveMember(database, id, globalId_1, parseName_1, parseDescription_2, parseObjectType_3, parseObjectPlacement_4, parseRepresentation_5, parseTag_6, parsePredefinedType_7));
        }

        /// <summary>
        /// Outputs as IFC string in id form
        /// </summary>
        public override string ToString()
        {
            // Writes the id, the entity keyword, then GlobalId, OwnerHistory, Name, Description,
            // ObjectType, ObjectPlacement, Representation and PredefinedType, comma separated and
            // closed with ");". Name, Description and ObjectType go through SelectToIfcString
            // together with the database.
            return ImportIO.ToIfcString(IfcId) + @"= IFCSTRUCTURALCURVEMEMBER(" + global::ImportIO.ToIfcString(GlobalId) + @"," + ImportIO.ToIfcString(OwnerHistory) + @"," + ImportIO.SelectToIfcString(Name, Database) + @"," + ImportIO.SelectToIfcString(Description, Database) + @"," + ImportIO.SelectToIfcString(ObjectType, Database) + @"," + ImportIO.ToIfcString(ObjectPlacement) + @"," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, not a reference, so this class adds no ids to those the
            // base reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies to other which is a IfcDatabase
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The instance's own id and each reference are translated through map, so the copy
            // points at entities in other rather than at ids of this database.
            IfcId copyIfcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> copyOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> copyName = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> copyDescription = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> copyObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> copyObjectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> copyRepresentation = ImportExtensions.IfcIdCopy(Representation, map);
            // GlobalId and the enum are passed unchanged because neither is an id here. The new
            // object is not kept in a variable because the public constructor registers it in
            // other and recomputes its hash from the mapped ids.
            new IfcStructuralCurveMember(other, copyIfcId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, PredefinedType);
        }

        /// <summary>
        /// Checks data equality which means the IIfcBase items must have same data as this and
        /// their references to IfcBase items must be same as this
        /// </summary>
        public override bool SameData(IIfcBase item) =>
            item is IfcStructuralCurveMember
            && GlobalId == ((IfcStructuralCurveMember)item).GlobalId
            && OwnerHistory == ((IfcStructuralCurveMember)item).OwnerHistory
            && SameContent(((IfcStructuralCurveMember)item));

        /// <summary>
        /// Checks content equality which means the IIfcBase items must have same data as this except for GlobalId properties and
        /// the references to IfcBase items must also be same as this except for OwnerHistory properties
        /// </summary>
        public override bool SameContent(IIfcBase item) =>
            item is IfcStructuralCurveMember
            && IfcClassId.IfcStructuralCurveMember == ((IfcStructuralCurveMember)item).ClassId()
            && Name == ((IfcStructuralCurveMember)item).Name
            && Description == ((IfcStructuralCurveMember)item).Description
            && ObjectType == ((IfcStructuralCurveMember)item).ObjectType
            && ObjectPlacement == ((IfcStructuralCurveMember)item).ObjectPlacement
            && Representation == ((IfcStructuralCurveMember)item).Representation
            && PredefinedType == ((IfcStructuralCurveMember)item).PredefinedType;

        /// <summary>
        /// A CRC-32 over the five content references, then the type's flag byte. The type's Value
        /// byte is added only when the flag is DataEntry.Value, so two unset entries hash alike
        /// even if their stored Values differ. Changing the order of these steps changes every
        /// computed hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcStructuralCurveTypeEnum> predefinedType_8)
        {
            Crc32 sum = new Crc32();
            ImportIO.Add(sum, name_3);
            ImportIO.Add(sum, description_4);
            ImportIO.Add(sum, objectType_5);
            ImportIO.Add(sum, objectPlacement_6);
            ImportIO.Add(sum, representation_7);
            sum.Add((byte)(predefinedType_8.Data));
            if (predefinedType_8.Data == DataEntry.Value)
            {
                sum.Add((byte)(predefinedType_8.Value));
            }
            return sum.Inverse;
        }

        /// <summary>
        /// This entity is an add-on of no other entity. DeepHash and DeepEquals still look up the
        /// add-ons filed under it.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Each reference is hashed by what it points to through AddDeepHash, not by its raw id,
        /// then the enum is added as in ComputeContentHash. Last comes the hash of the add-on list
        /// filed under this id, or of null when addOns is null or has no entry for it.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 sum = new Crc32();
            sum.AddDeepHash(Database, Name, addOns);
            sum.AddDeepHash(Database, Description, addOns);
            sum.AddDeepHash(Database, ObjectType, addOns);
            sum.AddDeepHash(Database, ObjectPlacement, addOns);
            sum.AddDeepHash(Database, Representation, addOns);
            sum.Add((byte)(PredefinedType.Data));
            if (PredefinedType.Data == DataEntry.Value)
            {
                sum.Add((byte)(PredefinedType.Value));
            }
            List<IfcId> itemAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsFound)) ? addOnsFound : null;
            sum.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            return sum.Inverse;
        }

#nullable enable

        /// <summary>
        /// Returns false for a null item or another class, and stops at the first difference.
        /// References are compared by their targets across both databases, PredefinedType directly,
        /// and the add-on sets last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralCurveMember otherC)) return false;
            // A Varying instance also passes the type test above, and this check keeps it from
            // deep-matching a plain member.
            if (IfcClassId.IfcStructuralCurveMember != otherC.ClassId()) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, otherC.Database, otherC.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, otherC.Database, otherC.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, otherC.Database, otherC.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, otherC.Database, otherC.ObjectPlacement, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, otherC.Database, otherC.Representation, itemAddOns)) return false;
            if (this.PredefinedType != otherC.PredefinedType) return false;
            // Each side looks up its add-ons by its own id in its own dictionary, since the two
            // databases may number entities differently. A missing dictionary or entry gives null.
            List<IfcId>? thisAddOnsAtt = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnsPot1)) ? thisAddOnsPot1 : null;
            List<IfcId>? itemAddOnsAtt = (itemAddOns != null && itemAddOns.TryGetValue(otherC.IfcId, out List<IfcId> itemAddOnsPot1)) ? itemAddOnsPot1 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOnsAtt, thisAddOns, otherC.Database, itemAddOnsAtt, itemAddOns, true);
        }
    }
}
