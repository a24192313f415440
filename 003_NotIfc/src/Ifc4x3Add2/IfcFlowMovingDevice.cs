/*
 * Represents a flow moving device occurrence in an IfcDatabase, with object placement,
 * representation and tag attributes. It follows the same construct-hash-register, parse,
 * serialise, copy and compare pattern as the type classes. The class is not sealed, so its
 * equality methods also check ClassId to keep derived instances from matching a plain device.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	public class IfcFlowMovingDevice : IfcDistributionFlowElement
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcFlowMovingDevice; }

		/// <summary>
		/// The content hash covers name through tag and excludes GlobalId and OwnerHistory.
		/// Registration in the database runs only after the whole constructor chain has finished.
		/// </summary>
		public IfcFlowMovingDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		 : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			AddToDatabase();
		}
		/// <summary>
		/// This constructor is protected and does not register the object, so a derived class can
		/// pass its own content hash and control when registration happens.
		/// </summary>
		protected IfcFlowMovingDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
		 : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{		}

		public static IfcFlowMovingDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			// Spawn throws if the GlobalId is already known to the database, so a guid is not
			// registered twice.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new System.Exception("IfcFlowMovingDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is the database maximum plus one, for example 41 becomes #42.
			return new IfcFlowMovingDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}

		/// <summary>
		/// Reads data[1] to data[7]. Each failed field is logged, set to Null and clears ok without
		/// stopping, and the object is still constructed and registered.
		/// </summary>
		public static (bool, IfcBase) TryFlowMovingDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;
			string ifc;
			// Positions beyond the end of data are parsed as "$" instead of throwing an index
			// error.
			ifc = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> name_3))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> description_4))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> objectType_5))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> objectPlacement_6))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> representation_7))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			ifc = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(ifc, out Entry<IfcId> tag_8))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFlowMovingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (ok, new IfcFlowMovingDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}

		public override string ToString()
		{
			// The order matches the parse indices 1 to 7 after the id and GlobalId.
			// ObjectPlacement and Representation are written without the database, while the other
			// reference fields go through SelectToIfcString.
			return
				ImportIO.ToIfcString(IfcId) + "= IFCFLOWMOVINGDEVICE(" +
				GlobalId.ToIfcString() + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(Tag, Database) +
				");";
		}

		/// <summary>
		/// No references are added beyond those of the base class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var idv in base.ReferencedIfcIds()) yield return idv;
		}

		/// <summary>
		/// Remaps this object's id and each reference through map. The copy registers itself in
		/// other, keeping the same GlobalId.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idc = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name = Name.IfcIdCopy(map);
			Entry<IfcId> description = Description.IfcIdCopy(map);
			Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation = Representation.IfcIdCopy(map);
			Entry<IfcId> tag = Tag.IfcIdCopy(map);
			new IfcFlowMovingDevice(other, idc, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag);
		}

		/// <summary>
		/// SameData requires a matching GlobalId and OwnerHistory before it defers to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
				if (item is IfcFlowMovingDevice it)
					if (GlobalId == it.GlobalId)
						if (OwnerHistory == it.OwnerHistory)
							return SameContent(item);
			return false;
		}

		/// <summary>
		/// The is test also accepts derived classes. The ClassId check then rejects any instance
		/// whose override reports a different class, so only exact IfcFlowMovingDevice objects
		/// compare equal.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
				if (item is IfcFlowMovingDevice it)
					if (IfcClassId.IfcFlowMovingDevice == it.ClassId())
						if (Name == it.Name)
							if (Description == it.Description)
								if (ObjectType == it.ObjectType)
									if (ObjectPlacement == it.ObjectPlacement)
										if (Representation == it.Representation)
											if (Tag == it.Tag)
												return true;
			return false;
		}

		/// <summary>
		/// The CRC is taken over the six content attributes in a fixed order, and that order must
		/// stay in step with SameContent.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// References are hashed by resolved content in DeepEquals order. The hash of the add-on
		/// list found under this id, or of a null list when there is none, is folded in at the end.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			var addOnList = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> hash)) ? hash : null;
			uint addOnHash = SharedDeepComparison.DeepHashExpressSet(Database, addOnList, addOns, true);
			crc.Add(addOnHash);
			return crc.Inverse;
		}

		/// <summary>
		/// This repeats the exact-class ClassId check, then compares each reference across the two
		/// databases. It finishes by requiring the add-on lists of both objects to be equal as
		/// sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) return false;
			if (!(item is IfcFlowMovingDevice typ)) return false;
			if (IfcClassId.IfcFlowMovingDevice != typ.ClassId()) return false;
			if (!Database.DeepEquals(Name, thisAddOns, typ.Database, typ.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, typ.Database, typ.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, typ.Database, typ.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, typ.Database, typ.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, typ.Database, typ.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, typ.Database, typ.Tag, itemAddOns)) return false;
			var thisAdded = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisHash)) ? thisHash : null;
			var thatAdded = (itemAddOns != null && itemAddOns.TryGetValue(typ.IfcId, out List<IfcId> thatHash)) ? thatHash : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAdded, thisAddOns, typ.Database, thatAdded, itemAddOns, true);
		}
	}
}
