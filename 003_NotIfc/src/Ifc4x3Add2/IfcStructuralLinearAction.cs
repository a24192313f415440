/*
 * Represents a structural linear action entity of the Ifc4x3Add2 schema inside an IfcDatabase and
 * carries it through import, export, copying and comparison. Objects are built by parsing STEP
 * attribute strings, by Spawn with a fresh id, or by AddCopyTo into another database. In each case
 * the public constructor hashes the content attributes and then registers the object with its
 * database. ToString writes the object back as a STEP instance line. Equality comes in three
 * strengths: SameContent compares every attribute except GlobalId and OwnerHistory, SameData adds
 * those two, and DeepHash/DeepEquals follow references and add-on lists through the databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static NotIfc.ImportDeepComparison;
using static ImportIO;
using static NotIfc.SharedDeepComparison;
using static NotIfc.SharedExtensions;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Declares no attributes of its own: every field lives in the base type, so the methods below
    /// restate the full attribute list in STEP record order.
    /// </summary>
    public sealed class IfcStructuralLinearAction : IfcStructuralCurveAction
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcStructuralLinearAction;
        }

        /// <summary>
        /// Public path for new objects. It computes the CRC of the content attributes before
        /// delegating, so the private constructor receives a finished hash. GlobalId and
        /// OwnerHistory are left out of the hash, matching what SameContent compares.
        /// </summary>
        public IfcStructuralLinearAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12 )
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12,
                  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12))
        {
            // Registration runs after the chained constructors have stored every field, so the
            // database only ever receives a fully built object.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object; in this class only the public
        /// constructor calls it.
        /// </summary>
        private IfcStructuralLinearAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12, contentHash)
        {
        }

        /// <summary>
        /// Creates an object whose id is one above the database's current maximum; for example,
        /// with ids up to 57 the new object gets 58. The GUID must not already be in db, or this
        /// throws before anything is created.
        /// </summary>
        public static IfcStructuralLinearAction Spawn( IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12 )
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcStructuralLinearAction.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcStructuralLinearAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12);
        }

        /// <summary>
        /// Builds the object from the split attribute strings of one STEP record. data[0] is not
        /// read here because the GUID arrives already parsed as globalId_1. Each attribute that
        /// fails to parse is logged as an error and replaced by a Null entry, and the returned flag
        /// becomes false.
        /// </summary>
        public static (bool, IfcBase) TryStructuralLinearActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool goodRead = true;
            // A record shorter than expected is read as '$', the STEP unset token, at every
            // missing position; with data.Count == 5, for example, indices 5 to 11 all become '$'.
            s = 1 >= data.Count ? "$" : data[1];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The Null fallback keeps the object constructible, so one bad attribute does not
                // stop the remaining ones from being read.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 >= data.Count ? "$" : data[2];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 >= data.Count ? "$" : data[3];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 >= data.Count ? "$" : data[4];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 >= data.Count ? "$" : data[5];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 >= data.Count ? "$" : data[6];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 >= data.Count ? "$" : data[7];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> appliedLoad_8))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 >= data.Count ? "$" : data[8];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + s);
                // Enum fallbacks pair DataEntry.Null with the enum's NULL member.
                globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
            }
            s = 9 >= data.Count ? "$" : data[9];
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> destabilizingLoad_10))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                // Here false is only a filler; the Null state is what marks the attribute as
                // unset.
                destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
            }
            s = 10 >= data.Count ? "$" : data[10];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProjectedOrTrueLengthEnum> from " + s);
                projectedOrTrue_11 = new Entry<IfcProjectedOrTrueLengthEnum>(DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL);
            }
            s = 11 >= data.Count ? "$" : data[11];
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12))
            {
                goodRead = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralLinearAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum> from " + s);
                predefinedType_12 = new Entry<IfcStructuralCurveActivityTypeEnum>(DataEntry.Null, IfcStructuralCurveActivityTypeEnum.NULL);
            }
            // This goes through the public constructor, so even a partly failed read is hashed and
            // added to the database; callers must check the returned flag to detect that.
            return (goodRead, new IfcStructuralLinearAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, projectedOrTrue_11, predefinedType_12));
        }

        /// <summary>
        /// Writes attributes in the same order that parsing reads them. Name, Description and
        /// ObjectType are written through SelectToIfcString with the database, while the other
        /// references are written from their entries alone.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLINEARACTION(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.ToIfcString(AppliedLoad) + "," + ImportIO.ToIfcString(GlobalOrLocal) + "," + ImportIO.ToIfcString(DestabilizingLoad) + "," + ImportIO.ToIfcString(ProjectedOrTrue) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        /// <summary>
        /// Adds no references beyond those the base type reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Re-creates this object in other with every IfcId-valued attribute, including its own id,
        /// translated through map. GlobalId and the enum and bool values are carried over
        /// unchanged. The new object registers itself with other through the public constructor,
        /// which is why nothing is returned.
        /// </summary>
        public override void AddCopyTo( Dictionary<IfcId, IfcId> map, IfcDatabase other )
        {
            IfcId idCopy = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistoryCopy = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> nameCopy = Name.IfcIdCopy(map);
            Entry<IfcId> descriptionCopy = Description.IfcIdCopy(map);
            Entry<IfcId> objectTypeCopy = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacementCopy = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representationCopy = Representation.IfcIdCopy(map);
            Entry<IfcId> appliedLoadCopy = AppliedLoad.IfcIdCopy(map);
            new IfcStructuralLinearAction(other, idCopy, GlobalId, ownerHistoryCopy, nameCopy, descriptionCopy, objectTypeCopy, objectPlacementCopy, representationCopy, appliedLoadCopy, GlobalOrLocal, DestabilizingLoad, ProjectedOrTrue, PredefinedType);
        }

        /// <summary>
        /// The full comparison: GlobalId and OwnerHistory must match in addition to every content
        /// attribute. References are compared as entries and are not followed.
        /// </summary>
        public override bool SameData( IIfcBase item )
        {
            if (item == null)
                return false;
            // Because the class is sealed, this test accepts only objects of exactly this type.
            if (!(item is IfcStructuralLinearAction x))
                return false;
            if (GlobalId != x.GlobalId)
                return false;
            if (OwnerHistory != x.OwnerHistory)
                return false;
            return SameContent(x);
        }

        /// <summary>
        /// Compares the same ten attributes that ComputeContentHash covers, so objects that are
        /// equal here also get equal content hashes. References compare by id, so two objects that
        /// point to distinct but equivalent entities differ here; DeepEquals instead compares them
        /// through their databases.
        /// </summary>
        public override bool SameContent( IIfcBase item )
        {
            if (item == null)
                return false;
            if (!(item is IfcStructuralLinearAction x))
                return false;
            if (Name != x.Name)
                return false;
            if (Description != x.Description)
                return false;
            if (ObjectType != x.ObjectType)
                return false;
            if (ObjectPlacement != x.ObjectPlacement)
                return false;
            if (Representation != x.Representation)
                return false;
            if (AppliedLoad != x.AppliedLoad)
                return false;
            if (GlobalOrLocal != x.GlobalOrLocal)
                return false;
            if (DestabilizingLoad != x.DestabilizingLoad)
                return false;
            if (ProjectedOrTrue != x.ProjectedOrTrue)
                return false;
            if (PredefinedType != x.PredefinedType)
                return false;
            return true;
        }

        /// <summary>
        /// Builds a CRC32 over the content attributes, in the same order that SameContent checks
        /// them. Reference and bool entries go through ImportIO.Add, while enum entries are hashed
        /// inline.
        /// </summary>
        static private uint ComputeContentHash( Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11, Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12 )
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, appliedLoad_8);
            // The state byte goes in first and the value byte is added only for a set value. As a
            // result an unset GlobalOrLocal adds one byte whatever value it stores, and a set one
            // adds two.
            crc.Add((byte)globalOrLocal_9.Data);
            if (globalOrLocal_9.Data == DataEntry.Value)
                crc.Add((byte)globalOrLocal_9.Value);
            ImportIO.Add(crc, destabilizingLoad_10);
            crc.Add((byte)projectedOrTrue_11.Data);
            if (projectedOrTrue_11.Data == DataEntry.Value)
                crc.Add((byte)projectedOrTrue_11.Value);
            crc.Add((byte)predefinedType_12.Data);
            if (predefinedType_12.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_12.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids: this entity is not an add-on to any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Reference attributes are hashed by following them in Database via AddDeepHash rather
        /// than by hashing the ids themselves. The enum and bool parts use the same encoding as
        /// ComputeContentHash.
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn )
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, AppliedLoad, addOns);
            crc.Add((byte)GlobalOrLocal.Data);
            if (GlobalOrLocal.Data == DataEntry.Value)
                crc.Add((byte)GlobalOrLocal.Value);
            ImportIO.Add(crc, DestabilizingLoad);
            crc.Add((byte)ProjectedOrTrue.Data);
            if (ProjectedOrTrue.Data == DataEntry.Value)
                crc.Add((byte)ProjectedOrTrue.Value);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // The add-ons registered for this id are folded in as a set; a null map or a missing
            // entry passes null to DeepHashExpressSet.
            List<IfcId> thisAddOnsList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> thisAOList)) ? thisAOList : null;
            crc.Add(Database.DeepHashExpressSet(thisAddOnsList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks attributes in the same order and by the same means as DeepHash: references
        /// through both databases, enums and the bool directly, then the add-on sets. Each side's
        /// add-on list is looked up in its own map under its own id, because the two objects may
        /// sit in different databases with different ids.
        /// </summary>
        public override bool DeepEquals( Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn )
        {
            if (item == null) return false;
            if (!(item is IfcStructuralLinearAction c)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, c.Database, c.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, c.Database, c.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, c.Database, c.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, c.Database, c.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, c.Database, c.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(AppliedLoad, thisAddOns, c.Database, c.AppliedLoad, itemAddOns))
                return false;
            if (GlobalOrLocal != c.GlobalOrLocal)
                return false;
            if (DestabilizingLoad != c.DestabilizingLoad)
                return false;
            if (ProjectedOrTrue != c.ProjectedOrTrue)
                return false;
            if (PredefinedType != c.PredefinedType)
                return false;
            List<IfcId> thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList)) ? thisList : null;
            List<IfcId> itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out List<IfcId> itemList)) ? itemList : null;
            if (!Database.DeepEqualsExpressSet(thisAddOnsList, thisAddOns, c.Database, itemAddOnsList, itemAddOns, true))
                return false;
            return true;
        }

    }
}
