/*
 * Represents one IFC space entity in an in-memory database and covers its creation, parsing from
 * and writing to a STEP argument list, copying between databases, and three levels of comparison.
 * Spawn, the parser and AddCopyTo all create through the public constructor, which hashes the
 * content attributes, passes that hash to the base class and then registers the instance with
 * AddToDatabase. The content is every attribute except GlobalId and OwnerHistory.
 * ComputeContentHash and SameContent cover exactly that set, and SameData adds the two identity
 * attributes. DeepHash and DeepEquals extend the comparison through referenced entities and
 * through the add-on lists from the caller's maps. The two inverse properties at the end find
 * relationships that point at this space by scanning the database.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcSpace : IfcSpatialStructureElement, IIfcSpaceBoundarySelect
    {
        /// <summary>
        /// An Entry also records whether a value is present, so a Null entry still carries an enum
        /// value; ComputeContentHash and DeepHash skip that value byte when it is not present.
        /// </summary>
        public readonly Entry<IfcSpaceTypeEnum> PredefinedType;
        /// <summary>
        /// After a failed parse this is Null with 0 as its stored value.
        /// </summary>
        public readonly Entry<double> ElevationWithFlooring;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSpace;
        }

        /// <summary>
        /// The hash must be computed from the arguments before the base constructor runs, because
        /// the base receives it as a parameter. AddToDatabase runs last, after the private
        /// constructor has assigned both fields. The GUID is not checked here; only Spawn checks
        /// it.
        /// </summary>
        public IfcSpace(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, elevationWithFlooring_11, 
				ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, elevationWithFlooring_11))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Assigns state but does not register the object, so this constructor is only used behind
		/// the public one.
		/// </summary>
		private IfcSpace(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11,
			uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
		{
            PredefinedType = predefinedType_10;
			ElevationWithFlooring = elevationWithFlooring_11;
        }

        /// <summary>
        /// The new id is one above the current maximum: if MaxIfcId returns 41, the space gets 42
        /// and is registered by the constructor.
        /// </summary>
        public static IfcSpace Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11)
        {
            // A GUID already mapped to an id in db causes a throw rather than a second entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcSpace.Spawn : database already contains guid " + globalId_1.IfcGuid);
            var id = new IfcId(db.MaxIfcId() + 1);
			var _tmp = new IfcSpace(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, elevationWithFlooring_11);
            return _tmp;
        }

        /// <summary>
        /// Builds a space from one instance's split STEP arguments. data[0] is not read because the
        /// GlobalId arrives as globalId_1, and data[1] to data[10] map in order to OwnerHistory
        /// through ElevationWithFlooring. Each failed argument reports one error, becomes Null and
        /// clears the flag. The entity is still constructed and registered, so a caller learns of
        /// failures only from the flag and the messages.
        /// </summary>
        public static (bool, IfcBase) TrySpaceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            string sArg;
            // A short list is read as "$" from here on rather than indexed out of range: with 9
            // items, data[9] and data[10] both become "$".
            sArg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> ownerHistory))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                // This fallback keeps construction possible, and the same pattern repeats for
                // every argument below.
                ownerHistory = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> name))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> description))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> objectType))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                objectType = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> objectPlacement))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                objectPlacement = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> representation))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                representation = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcId> longName))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + sArg);
                longName = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            sArg = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcElementCompositionEnum> compositionType))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + sArg);
                compositionType = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            sArg = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<IfcSpaceTypeEnum> predefinedType))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSpaceTypeEnum> from " + sArg);
                predefinedType = new Entry<IfcSpaceTypeEnum>(DataEntry.Null, IfcSpaceTypeEnum.NULL);
            }
            sArg = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(sArg, out Entry<double> elevationWithFlooring))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcSpace " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + sArg);
                elevationWithFlooring = new Entry<double>(DataEntry.Null, 0d);
            }
            return (ok, new IfcSpace(database, id, globalId_1, ownerHistory, name, description, objectType, objectPlacement, representation, longName, compositionType, predefinedType, elevationWithFlooring));
        }

		/// <summary>
		/// Arguments are written in the same positions the parser reads them. Name, Description,
		/// ObjectType and LongName are written with SelectToIfcString and the database, while
		/// ObjectPlacement and Representation use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSPACE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(LongName, Database) + "," + ImportIO.ToIfcString(CompositionType) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(ElevationWithFlooring) + ");";
		}

		/// <summary>
		/// Adds nothing to the base list because this class's own attributes are an enum and a
		/// number, not entity ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id, this entity's own included, is translated through map, while GlobalId and the
		/// enum and double attributes are copied unchanged. The public constructor registers the
		/// copy in other, and nothing is returned.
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
			var id_longName_8 = LongName.IfcIdCopy(map);
			new IfcSpace(other, id, GlobalId, id_ownerHistory_2, id_name_3, id_description_4, id_objectType_5, id_objectPlacement_6, id_representation_7, id_longName_8, CompositionType, PredefinedType, ElevationWithFlooring);
		}

		/// <summary>
		/// The identity attributes are checked first, then the content attributes through
		/// SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcSpace other)) return false;
			if (GlobalId != other.GlobalId) return false;
			if (OwnerHistory != other.OwnerHistory) return false;
			return SameContent(other);
		}

		/// <summary>
		/// Lists exactly the attributes that ComputeContentHash covers, which keeps equal content
		/// giving equal hashes, so an attribute added to one must be added to the other. References
		/// are compared as stored entries; DeepEquals follows them instead.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcSpace other)) return false;
			if (Name != other.Name) return false;
			if (Description != other.Description) return false;
			if (ObjectType != other.ObjectType) return false;
			if (ObjectPlacement != other.ObjectPlacement) return false;
			if (Representation != other.Representation) return false;
			if (LongName != other.LongName) return false;
			if (CompositionType != other.CompositionType) return false;
			if (PredefinedType != other.PredefinedType) return false;
			if (ElevationWithFlooring != other.ElevationWithFlooring) return false;
			return true;
		}

		/// <summary>
		/// Feeds the content attributes into a CRC-32 in a fixed order, so reordering these steps
		/// changes the result. Each enum adds a presence byte and adds its value byte only when
		/// present.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, Entry<double> elevationWithFlooring_11)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, longName_8);
			crc.Add((byte)compositionType_9.Data);
			if (compositionType_9.Data == DataEntry.Value) crc.Add((byte)compositionType_9.Value);
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
			ImportIO.Add(crc, elevationWithFlooring_11);
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids: a space is not an add-on of any other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
				
		/// <summary>
		/// Unlike ComputeContentHash, this sends each reference through ImportDeepComparison with
		/// this Database and the add-on map, in the order DeepEquals checks them. It then adds the
		/// hash of this space's own add-on list, looked up by IfcId; with a null map or no key,
		/// null is passed on.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, LongName, addOns);
			crc.Add((byte)CompositionType.Data);
			if (CompositionType.Data == DataEntry.Value) crc.Add((byte)CompositionType.Value);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			ImportIO.Add(crc, ElevationWithFlooring);
			var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var lst) ? lst : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// The other space may live in another database, so each side resolves references through
		/// its own Database and add-on map. Enum and double attributes are compared directly. The
		/// add-on lists are looked up under each entity's own IfcId and decide last. A null item or
		/// any other type gives false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcSpace other)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, other.Database, other.LongName, itemAddOns)) return false;
			if (CompositionType != other.CompositionType) return false;
			if (PredefinedType != other.PredefinedType) return false;
			if (ElevationWithFlooring != other.ElevationWithFlooring) return false;
			var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var lst) ? lst : null;
			var oAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherLst) ? otherLst : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, other.Database, oAddOns, itemAddOns, true);
		}

		/// <summary>
		/// Computed anew on each enumeration by scanning every IfcRelCoversSpaces in the database
		/// and keeping those whose RelatingSpace is present and equals this id. Nothing is cached,
		/// so the cost grows with the number of such relationships.
		/// </summary>
		public IEnumerable<IfcRelCoversSpaces> HasCoverings => Database.GetAllEntitiesOfType(IfcClassId.IfcRelCoversSpaces).Select(x => (IfcRelCoversSpaces)x).Where(x => x.RelatingSpace.Data == DataEntry.Value && x.RelatingSpace.Value == IfcId);
		/// <summary>
		/// Same scan over IfcRelSpaceBoundary: a relationship whose RelatingSpace is Null is
		/// skipped even if its stored id matches.
		/// </summary>
		public IEnumerable<IfcRelSpaceBoundary> BoundedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelSpaceBoundary).Select(x => (IfcRelSpaceBoundary)x).Where(x => x.RelatingSpace.Data == DataEntry.Value && x.RelatingSpace.Value == IfcId);
	}
}
