/*
 * Models an IFC space heater entity: construction and registration, parsing from and writing to a
 * STEP argument list, copying into another database, and shallow, full and deep comparison. The
 * public constructor hashes the content attributes (all except GlobalId and OwnerHistory), hands
 * that hash to the IfcFlowTerminal base and then registers the object. Spawn, the parser and
 * AddCopyTo each create through it. SameContent and ComputeContentHash cover the same attributes,
 * while DeepHash and DeepEquals follow references through ImportDeepComparison and include add-on
 * lists from the caller's maps.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcSpaceHeater : IfcFlowTerminal
    {
        /// <summary>
        /// The only attribute this class adds beyond the base. A failed parse leaves it Null
        /// holding IfcSpaceHeaterTypeEnum.NULL, and the hashes skip the value byte whenever the
        /// entry is not present.
        /// </summary>
        public readonly Entry<IfcSpaceHeaterTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSpaceHeater;
        }

        /// <summary>
        /// Order matters here. The hash is computed from the arguments before the base constructor
        /// runs, PredefinedType is set in the private constructor, and only then does AddToDatabase
        /// register the finished object.
        /// </summary>
        public IfcSpaceHeater(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSpaceHeaterTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Sets state without registering; the public constructor adds the registration afterwards.
		/// </summary>
		private IfcSpaceHeater(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSpaceHeaterTypeEnum> predefinedType_9,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// The id is one above db.MaxIfcId(), so with a maximum of 7 the heater becomes id 8. A
        /// GUID already present in db throws instead of creating a duplicate.
        /// </summary>
        public static IfcSpaceHeater Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSpaceHeaterTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcSpaceHeater.Spawn : database already contains guid " + globalId_1.IfcGuid);
            var id = new IfcId(db.MaxIfcId() + 1);
			var _tmp = new IfcSpaceHeater(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
            return _tmp;
        }

        /// <summary>
        /// Reads data[1] through data[8] as OwnerHistory, Name, Description, ObjectType,
        /// ObjectPlacement, Representation, Tag and PredefinedType. data[0] is skipped because the
        /// GlobalId is passed in separately, and missing trailing items are read as "$". A failed
        /// argument reports an error, becomes Null and clears the flag, but the heater is still
        /// built and registered.
        /// </summary>
        public static (bool, IfcBase) TrySpaceHeaterFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            string sArg;
            sArg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> ownerHistory))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                ownerHistory = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> name))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> description))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> objectType))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                objectType = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> objectPlacement))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                objectPlacement = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> representation))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                representation = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> tag))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                tag = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcSpaceHeaterTypeEnum> predefinedType))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpaceHeater " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSpaceHeaterTypeEnum> from " + sArg);
                predefinedType = new Entry<IfcSpaceHeaterTypeEnum>(DataEntry.Null, IfcSpaceHeaterTypeEnum.NULL);
            }
            return (ok, new IfcSpaceHeater(database, id, globalId_1, ownerHistory, name, description, objectType, objectPlacement, representation, tag, predefinedType));
        }

		/// <summary>
		/// Argument positions match the parser's data indices. Name, Description, ObjectType and
		/// Tag use SelectToIfcString with the database; placement and representation use plain
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSPACEHEATER(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// No extra references: PredefinedType is an enum, so the base list is complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates every id, this heater's own included, through map and builds the copy in
		/// other, where the public constructor registers it. GlobalId and PredefinedType carry over
		/// unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var id_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var id_name_3 = Name.IfcIdCopy(map);
			var id_description_4 = Description.IfcIdCopy(map);
			var id_objectType_5 = ObjectType.IfcIdCopy(map);
			var id_objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var id_representation_7 = Representation.IfcIdCopy(map);
			var id_tag_8 = Tag.IfcIdCopy(map);
			new IfcSpaceHeater(other, id, GlobalId, id_ownerHistory_2, id_name_3, id_description_4, id_objectType_5, id_objectPlacement_6, id_representation_7, id_tag_8, PredefinedType);
		}

		/// <summary>
		/// Adds the identity attributes to the SameContent check, so two heaters with equal content
		/// but different GlobalId or OwnerHistory are not equal here.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcSpaceHeater other)) return false;
			if (GlobalId != other.GlobalId) return false;
			if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Must list the same attributes as ComputeContentHash so that heaters with equal content
		/// share a content hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcSpaceHeater other)) return false;
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (ObjectType != other.ObjectType) return false;
			if (ObjectPlacement != other.ObjectPlacement) return false;
			if (Representation != other.Representation) return false;
			if (Tag != other.Tag) return false;
			if (PredefinedType != other.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// A CRC-32 over the content attributes in declaration order. PredefinedType adds its
		/// presence byte, and adds its value byte only when present, so two Null entries hash
		/// alike.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSpaceHeaterTypeEnum> predefinedType_9)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids: a heater is not attached as an add-on to anything.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
				
		/// <summary>
		/// Mirrors DeepEquals field by field. References are hashed through ImportDeepComparison
		/// against Database and the add-on map. The method then folds in the hash of this heater's
		/// add-on list, looked up by IfcId; a null map or missing key passes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var lst) ? lst : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Each side uses its own Database and add-on map, so the two heaters may belong to
		/// different databases. PredefinedType is compared directly, and the add-on lists, looked
		/// up under each heater's own IfcId, decide last. A null item or any other type gives
		/// false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcSpaceHeater other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var lst) ? lst : null;
			var oAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherLst) ? otherLst : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, oAddOns, itemAddOns, true);
		}

	}
}
