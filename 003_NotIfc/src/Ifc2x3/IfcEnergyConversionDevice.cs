/*
 * Holds an energy conversion device entity in an IfcDatabase, made of a global id, an owner
 * history and six optional references. It adds no fields of its own. The content hash,
 * SameContent, DeepHash and DeepEquals all leave out GlobalId and OwnerHistory, so two devices
 * that differ only in those still count as equal content. SameData adds those two fields on top.
 * Spawn never reuses an entity, because each device has its own guid, and it throws when the guid
 * is already present. Parsing reads the fields after the first, takes the guid as an argument and
 * registers the entity through the public constructor.
 */
namespace NotIfc.Ifc2x3
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;
	using NotIfc;

	// IFC2X3 EXPRESS Schema - IfcEnergyConversionDevice

	/// <summary>
	/// IFC2X3 EXPRESS Schema - IfcEnergyConversionDevice
	/// </summary>
	public sealed class IfcEnergyConversionDevice : IfcDistributionFlowElement
	{
		/// <summary>
		/// ClassId is the type tag for this entity.
		/// </summary>
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEnergyConversionDevice;
		}

		// Constructor
		public IfcEnergyConversionDevice(IfcDatabase database, IfcId id,
			Obtevia.QGuid globalId_1, // (IfcGloballyUniqueId)
			Entry<IfcId> ownerHistory_2, // (OPTIONAL IfcOwnerHistory*)
			Entry<IfcId> name_3, // (OPTIONAL IfcLabel)
			Entry<IfcId> description_4, // (OPTIONAL IfcText)
			Entry<IfcId> objectType_5, // (OPTIONAL IfcLabel)
			Entry<IfcId> objectPlacement_6, // (OPTIONAL IfcObjectPlacement*)
			Entry<IfcId> representation_7, // (OPTIONAL IfcProductRepresentation*)
			Entry<IfcId> tag_8) // (OPTIONAL IfcIdentifier)
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
		{
			// The public constructor always registers the entity, so callers such as the parser,
			// Spawn and AddCopyTo do not call AddToDatabase again.
			AddToDatabase();
		}

		// Private constructor cascade (for performance) directly called by Spawn(), to avoid parameter validation
		// The contentHash parameter must be the one computed by ComputeContentHash() on the same parameters.
		private IfcEnergyConversionDevice(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
		}

		// Spawn function that either returns an existing matching entity or creates a new one
		// It always returns an entity with the lowest possible IfcId among existing matching entities
		// or the new one if there is none.
		public static IfcEnergyConversionDevice Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			// A non-null result means the guid already maps to an entity. Spawn then throws
			// instead of returning that entity, unlike the content-matching Spawn of IfcEllipse,
			// and otherwise creates the device at MaxIfcId()+1.
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				// Hash collision or double spawn
				throw new Exception("IfcEnergyConversionDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			// GlobalId should be random so not much interest to test for matching entities.

			return new IfcEnergyConversionDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}

		// Parsing function
		public static (bool, IfcBase) TryEnergyConversionDeviceFromIfcString(
			IfcDatabase database, IfcId id, Obtevia.QGuid g, List<string> data)
		{
			// Field 0 is never read below; the guid arrives already parsed as g.
			string s;
			bool IFC_valid = true;

			// Parsing starts at index 1, and any index past the end of the list is read as "$",
			// the STEP unset marker.
			s = data.Count > 1 ? data[1] : "$"; // (OPTIONAL IfcOwnerHistory*)
			Entry<IfcId> ownerHistory_2; //Select*
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				// Each failure marks the record invalid, logs the field text and stores a Null
				// entry, so the remaining fields are still read.
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$"; // (OPTIONAL IfcLabel)
			Entry<IfcId> name_3; //STRING
			if (!ImportIO.TryFromIfcString(s, out name_3))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$"; // (OPTIONAL IfcText)
			Entry<IfcId> description_4; //STRING
			if (!ImportIO.TryFromIfcString(s, out description_4))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 4 ? data[4] : "$"; // (OPTIONAL IfcLabel)
			Entry<IfcId> objectType_5; //STRING
			if (!ImportIO.TryFromIfcString(s, out objectType_5))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 5 ? data[5] : "$"; // (OPTIONAL IfcObjectPlacement*)
			Entry<IfcId> objectPlacement_6; //Select*
			if (!ImportIO.TryFromIfcString(s, out objectPlacement_6))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 6 ? data[6] : "$"; // (OPTIONAL IfcProductRepresentation*)
			Entry<IfcId> representation_7; //Select*
			if (!ImportIO.TryFromIfcString(s, out representation_7))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = data.Count > 7 ? data[7] : "$"; // (OPTIONAL IfcIdentifier)
			Entry<IfcId> tag_8; //STRING
			if (!ImportIO.TryFromIfcString(s, out tag_8))
			{
				IFC_valid = false;
				Messages.Handle(Messages.Type.Error, "IfcEnergyConversionDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// The device is built and registered with g as its GlobalId even when some fields
			// failed; the flag reports whether all of them parsed.
			return (IFC_valid, new IfcEnergyConversionDevice(database, id, g, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
		}

		public override string ToString()
		{
			// Writes GlobalId first and then the seven entries in parse order. The string-valued
			// fields go through SelectToIfcString with the database, while owner history,
			// placement and representation are written directly.
			return
				ImportIO.ToIfcString(IfcId) + "= IFCENERGYCONVERSIONDEVICE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.ToIfcString(ObjectPlacement) + "," +
				ImportIO.ToIfcString(Representation) + "," +
				ImportIO.SelectToIfcString(Tag, Database) + ");";
		}

		// Collect the IfcIds of all IfcBase objects
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields only the base ids; this class adds no references.
			foreach (var id in base.ReferencedIfcIds()) yield return id;
		}

		// Called by IfcDatabase.Copy()
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, including OwnerHistory, is remapped through the map, while GlobalId
			// is kept, so the copy in the other database carries the same guid.
			var ifcId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var representation_7 = Representation.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			new IfcEnergyConversionDevice(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
		}

		/// <summary><c>true</c> if arguments have the same constructor parameters (excluding potential entity references with different Ids)</summary>
		public override bool SameData(IIfcBase item)
		{
			// Data equality requires the same GlobalId and the same OwnerHistory entry, and then
			// the content test.
			if(item is IfcEnergyConversionDevice t)
			{
				if(
					GlobalId == t.GlobalId &&
					OwnerHistory == t.OwnerHistory &&
					SameContent(t))
				{
					return true;
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcEnergyConversionDevice t)
			{
				// The six content fields are compared as stored entries; GlobalId and OwnerHistory
				// are left out.
				if(
					Name == t.Name &&
					Description == t.Description &&
					ObjectType == t.ObjectType &&
					ObjectPlacement == t.ObjectPlacement &&
					Representation == t.Representation &&
					Tag == t.Tag)
				{
					return true;
				}
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
		{
			// Hashes only the six content fields, in constructor order, matching what SameContent
			// compares.
			Obtevia.Crc32 r = new Obtevia.Crc32();
			ImportIO.Add(r, name_3);
			ImportIO.Add(r, description_4);
			ImportIO.Add(r, objectType_5);
			ImportIO.Add(r, objectPlacement_6);
			ImportIO.Add(r, representation_7);
			ImportIO.Add(r, tag_8);
			return r.Inverse;
		}
		#region Code gen for Deep compare and hash

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			// Each reference is hashed through AddDeepHash with the database and add-on map, so
			// the result depends on referenced content rather than on raw ids.
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, Tag, addOns);

			// Add implicit addOns
			List<IfcId> thisAddOns;
			// Null when there is no map or no entry for this device's id.
			thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out thisAddOns)) ? thisAddOns : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

			return hash.Inverse;
		}

		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var objectItem = item as IfcEnergyConversionDevice;
			if (objectItem == null) return false;

			// The fields are checked in the same order as in DeepHash, each resolved in its own
			// side's database, and the method returns false at the first mismatch.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, objectItem.Database, objectItem.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, objectItem.Database, objectItem.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, objectItem.Database, objectItem.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, objectItem.Database, objectItem.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, objectItem.Database, objectItem.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, objectItem.Database, objectItem.Tag, itemAddOns)) return false;

			// Compare implicit addOns
			List<IfcId> thisImplicitAddOns, itemImplicitAddOns;
			thisImplicitAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisImplicitAddOns)) ? thisImplicitAddOns : null;
			itemImplicitAddOns = (itemAddOns != null && itemAddOns.TryGetValue(objectItem.IfcId, out itemImplicitAddOns)) ? itemImplicitAddOns : null;
			// Reached only after all six fields match; the implicit add-on lists of both sides
			// decide the result.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisImplicitAddOns, thisAddOns, objectItem.Database, itemImplicitAddOns, itemAddOns, true);
		}
		#endregion Code gen for Deep compare and hash
	}

}
