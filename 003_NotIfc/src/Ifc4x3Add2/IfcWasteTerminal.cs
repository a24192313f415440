/*
 * Represents a waste terminal record in an IfcDatabase. It covers parsing from positional
 * attribute strings, creating a record with the next free id, writing it back as a STEP-style
 * line, copying it into another database with ids remapped, and comparing two records. Each
 * construction in this class passes through the public constructor, which hashes the attributes
 * other than GlobalId and OwnerHistory and registers the record with AddToDatabase. The deep
 * methods hash and compare the referenced data, plus the add-on list that the given dictionary
 * holds under this record's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so ClassId and the comparison overrides cover one record kind only.
    /// </summary>
    public sealed class IfcWasteTerminal : IfcFlowTerminal
    {

        /// <summary>
        /// An enum attribute, so it is never remapped by AddCopyTo and adds nothing to
        /// ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcWasteTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcWasteTerminal; }
        /// <summary>
        /// The content hash is built from attributes 3 to 9 before the private constructor runs.
        /// Registration follows once PredefinedType is set.
        /// </summary>
        public IfcWasteTerminal(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWasteTerminalTypeEnum>  predefinedType_9) 
		: this(database,  id,  globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9,ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9))        {
            AddToDatabase();
        }

        /// <summary>
        /// Skips registration; it is reached only by chaining from the public constructor.
        /// </summary>
        private IfcWasteTerminal(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWasteTerminalTypeEnum>  predefinedType_9, uint contentHash)
            : base(database, id,  globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Refuses a guid the database already maps, throwing Exception. The new id is one above
        /// the database's current maximum id: a maximum of 7 yields 8.
        /// </summary>
        public static IfcWasteTerminal Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWasteTerminalTypeEnum>  predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcWasteTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcWasteTerminal(db, new IfcId(db.MaxIfcId() + 1), globalId_1,  ownerHistory_2,  name_3,  description_4,  objectType_5,  objectPlacement_6,  representation_7,  tag_8,  predefinedType_9);
        }

        /// <summary>
        /// Reads positions 1 to 8 of data; position 0 is covered by globalId_1. A short list makes
        /// the remaining positions "$". A bad attribute is logged, replaced by a Null entry and
        /// marks the result unsuccessful, while the rest are still parsed.
        /// </summary>
        public static (bool success, IfcBase ifc) TryWasteTerminalFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {			

            bool success_ = true;
			string s;
			
			// Each attribute uses this same read-or-default step, so a list of 4 items leaves
			// positions 4 to 8 as "$".
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcWasteTerminalTypeEnum> predefinedType_9)) {
				success_ = false;
				Messages.Handle(Messages.Type.Error,"IfcWasteTerminal " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWasteTerminalTypeEnum> from " + s);
                // The fallback is the enum's NULL member in the Null state.
                predefinedType_9 = new Entry<IfcWasteTerminalTypeEnum>(DataEntry.Null, IfcWasteTerminalTypeEnum.NULL);
			}
			
			// Construction happens even after failures, so the database gains the record with the
			// substituted Null entries.
			return (success_, new IfcWasteTerminal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

        /// <summary>
        /// The attribute order matches the parse order. Name, Description, ObjectType and Tag are
        /// written with SelectToIfcString and the database; ObjectPlacement and Representation use
        /// ToIfcString directly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCWASTETERMINAL(" + global::ImportIO.ToIfcString(GlobalId) + "," 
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
        /// The base set already covers every id attribute here.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id, including the record's own, is translated through map before the copy is built
        /// in other and registered there. The copy is not returned to the caller.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId ifcId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> OwnerHistory_ = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> Name_ = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> Description_ = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> ObjectType_ = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> ObjectPlacement_ = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> Representation_ = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> Tag_ = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcWasteTerminal(other, ifcId, GlobalId, OwnerHistory_, Name_, Description_, ObjectType_, ObjectPlacement_, Representation_, Tag_, PredefinedType);
        }

        /// <summary>
        /// Needs equal GlobalId and OwnerHistory first, then defers to SameContent. Null or a
        /// different class gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcWasteTerminal other)
                {
                    if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                    {
                        return SameContent(other);
                    }
                }
            }
            return false;
        }

		/// <summary>
		/// All attributes here are single entries, so plain equality is used throughout, and
		/// ComputeContentHash likewise uses only ImportIO.Add.
		/// </summary>
		public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcWasteTerminal other)
                {
                    if ( Name == other.Name 
					&& Description == other.Description 
					&& ObjectType == other.ObjectType 
					&& ObjectPlacement == other.ObjectPlacement 
					&& Representation == other.Representation 
					&& Tag == other.Tag 
					&& PredefinedType == other.PredefinedType ) 
					{ return true; }
                }
            }
            return false;
        }


        /// <summary>
        /// The order of the Add calls fixes the hash value, so changing it changes the hash of
        /// every record.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcWasteTerminalTypeEnum>  predefinedType_9)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            // The enum contributes its state byte and, only when a value is set, the value byte as
            // well.
            crc.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Yields nothing, so no ids are named through AddOnTo.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash but resolves each reference in the database with addOns. It
        /// then adds one value for the set of add-ons stored under this IfcId, with null used when
        /// there is no list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            List<IfcId> addOns_ = (addOns is not null && addOns.TryGetValue(IfcId, out List<IfcId> addOns__)) ? addOns__ : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// The attribute order matches DeepHash, and the method returns false at the first
        /// difference. PredefinedType is compared directly since it holds no reference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (item is not IfcWasteTerminal typed) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typed.Database, typed.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typed.Database, typed.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, typed.Database, typed.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, typed.Database, typed.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typed.Database, typed.Tag, itemAddOns)) { return false; }
            if (PredefinedType != typed.PredefinedType) { return false; }
            List<IfcId> addOns_ = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns__)) ? addOns__ : null;
            // Each record looks up its own add-on list by its own id in its own dictionary before
            // the two lists are compared as sets.
            List<IfcId> typedAddOns_ = (itemAddOns is not null && itemAddOns.TryGetValue(typed.IfcId, out List<IfcId> typedAddOns__)) ? typedAddOns__ : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns_, thisAddOns, typed.Database, typedAddOns_, itemAddOns, true);
        }
    }
}
