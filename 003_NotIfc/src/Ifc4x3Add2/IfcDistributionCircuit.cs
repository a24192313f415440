/*
 * Models one distribution circuit held in an IfcDatabase, with all its attributes passed up to
 * IfcDistributionSystem. Spawn, the string parser and AddCopyTo all end in the public constructor,
 * which computes a content hash and then registers the object with AddToDatabase. ToString writes
 * the object back as an entity line. SameData, SameContent, DeepHash and DeepEquals compare it at
 * increasing depth, and the last two also follow referenced entries and the add-on lists in the
 * caller's maps.
 */
using NotIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia; // Crc32, Messages

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Sealed and declares no fields; every attribute it reads is held by the base class.
	/// </summary>
	public sealed class IfcDistributionCircuit : IfcDistributionSystem
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDistributionCircuit;
		}
		/// <summary>
		/// Chains to the private constructor with a hash from ComputeContentHash, which leaves out
		/// GlobalId and OwnerHistory, so two circuits that differ only in those share a content
		/// hash, matching what SameContent compares.
		/// </summary>
		public IfcDistributionCircuit(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> longName_6,
			Entry<IfcDistributionSystemEnum> predefinedType_7) :
		this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, longName_6, predefinedType_7)) {
			// Runs only after every chained constructor body has finished, so the object is fully
			// initialized before AddToDatabase receives it.
			AddToDatabase();
		}

		private IfcDistributionCircuit(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> longName_6,
			Entry<IfcDistributionSystemEnum> predefinedType_7,
			uint contentHash) :
		base(database,id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7, contentHash) {
		}
		public static IfcDistributionCircuit Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> longName_6,
			Entry<IfcDistributionSystemEnum> predefinedType_7) {

			// A non-null lookup means the guid is already taken, so the method throws rather than
			// create a second object with that guid.
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcDistributionCircuit.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The id is one above the current maximum, for example 42 when MaxIfcId returns 41;
			// the constructor adds the object to db itself, so the returned circuit is already
			// stored.
			return new IfcDistributionCircuit(
				db, 
				new IfcId(db.MaxIfcId() + 1),
 				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				longName_6,
				predefinedType_7);
		}
		/// <summary>
		/// Builds a circuit from the attribute strings of one entity line; data[0] holds the
		/// GlobalId, which the caller has already parsed into globalId_1, so reading starts at
		/// index 1. Each attribute that fails to parse is logged, replaced by a null entry and
		/// makes the returned bool false, but parsing continues.
		/// </summary>
		public static (bool,IfcBase) TryDistributionCircuitFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool result = true;
			string d;

			// An index past the end reads as the unset token "$" instead of throwing, so with
			// data.Count == 4 only OwnerHistory, Name and Description come from data and the other
			// three get "$".
			d = (1 < data.Count) ? data[1] : "$"; // OwnerHistory
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(d, out ownerHistory_2)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				ownerHistory_2 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (2 < data.Count) ? data[2] : "$"; // Name
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(d, out name_3)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				name_3 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (3 < data.Count) ? data[3] : "$"; // Description
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(d, out description_4)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				description_4 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (4 < data.Count) ? data[4] : "$"; // ObjectType
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(d, out objectType_5)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				objectType_5 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (5 < data.Count) ? data[5] : "$"; // LongName
			Entry<IfcId> longName_6;
			if (!ImportIO.TryFromIfcString(d, out longName_6)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
				longName_6 = new(DataEntry.Null, NotIfc.IfcId.Null);
			}

			d = (6 < data.Count) ? data[6] : "$"; // PredefinedType
			Entry<IfcDistributionSystemEnum> predefinedType_7;
			if (!ImportIO.TryFromIfcString(d, out predefinedType_7)) {
				result = false;
				Messages.Handle(Messages.Type.Error, "IfcDistributionCircuit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDistributionSystemEnum> from " + d);
				predefinedType_7 = new(DataEntry.Null, IfcDistributionSystemEnum.NULL);
			}
			// Even when result is false the object is constructed, and with it added to database,
			// carrying null entries wherever parsing failed.
			return (result, new IfcDistributionCircuit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7));
		}
		/// <summary>
		/// The four text attributes are held as Entry&lt;IfcId&gt;, so they go through
		/// SelectToIfcString together with Database, while GlobalId, OwnerHistory and
		/// PredefinedType are written from their entries alone.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId)
			+ "= IFCDISTRIBUTIONCIRCUIT("
			+ global::ImportIO.ToIfcString(GlobalId) + ","
			+ ImportIO.ToIfcString(OwnerHistory) + "," // Entry<Ifc4x3Add2.IfcOwnerHistory>
			+ ImportIO.SelectToIfcString(Name, Database) + "," // Entry<System.String>
			+ ImportIO.SelectToIfcString(Description, Database) + "," // Entry<System.String>
			+ ImportIO.SelectToIfcString(ObjectType, Database) + "," // Entry<System.String>
			+ ImportIO.SelectToIfcString(LongName, Database) + "," // Entry<System.String>
			+ ImportIO.ToIfcString(PredefinedType) // Entry<Ifc4x3Add2.IfcDistributionSystemEnum>
			+");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Rebuilds this circuit in other, translating its own id and each id-valued attribute
		/// through map. GlobalId is kept, and PredefinedType is copied unchanged because it is an
		/// enum value rather than an id. The copy is not returned; it reaches other only through
		/// AddToDatabase in the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId ifcId = IfcId.IfcIdCopy(map);
		// Entry<IfcOwnerHistory>
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
		// Entry<System.String>
			Entry<IfcId> longName_6 = LongName.IfcIdCopy(map);
		// Entry<IfcDistributionSystemEnum>
			Entry<IfcDistributionSystemEnum> predefinedType_7 = PredefinedType;
			new IfcDistributionCircuit(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, longName_6, predefinedType_7);
		}
		public override bool SameData(IIfcBase item) {
			if (item is null)
				return false;
			// compare data
			return (((item is IfcDistributionCircuit)
				&& (GlobalId == ((IfcDistributionCircuit)item).GlobalId)
				&& (OwnerHistory == ((IfcDistributionCircuit)item).OwnerHistory)
				// all data are equal
				&& SameContent((IfcDistributionCircuit)item)
			));
		}
		/// <summary>
		/// Compares the same five attributes that ComputeContentHash uses; the is test alone
		/// settles the type because the class is sealed.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is null)
				return false;
			return ((item is IfcDistributionCircuit)
				&& (Name == ((IfcDistributionCircuit)item).Name)
				&& (Description == ((IfcDistributionCircuit)item).Description)
				&& (ObjectType == ((IfcDistributionCircuit)item).ObjectType)
				&& (LongName == ((IfcDistributionCircuit)item).LongName)
				&& (PredefinedType == ((IfcDistributionCircuit)item).PredefinedType)
				// all data is equal

			);
		}
		/// <summary>
		/// Feeds the content attributes into a CRC-32 in a fixed order and returns its Inverse; any
		/// change to the order or the set of attributes changes every circuit's hash and must stay
		/// in step with SameContent.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> longName_6,
			Entry<IfcDistributionSystemEnum> predefinedType_7) {
			Crc32 add = new Crc32();
			ImportIO.Add(add, name_3);
			ImportIO.Add(add, description_4);
			ImportIO.Add(add, objectType_5);
			ImportIO.Add(add, longName_6);
			// The enum adds its Data tag first and its value byte only when Data is Value, so an
			// unset PredefinedType feeds different bytes than any set one.
			add.Add((byte)predefinedType_7.Data);
			if (predefinedType_7.Data == DataEntry.Value)
				add.Add((byte)predefinedType_7.Value);
			return add.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Unlike ComputeContentHash, this follows each id-valued attribute into Database through
		/// AddDeepHash, so referenced content affects the result. It then mixes in a hash of the
		/// add-ons listed for this IfcId; a null map or a missing key passes null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 add = new Crc32();
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, Name, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, Description, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, ObjectType, addOns );
			ImportDeepComparison.AddDeepHash(add, (IfcDataStorage)Database, LongName, addOns );
			add.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) add.Add((byte)PredefinedType.Value);

			List<IfcId> thisAddOns = ((addOns != null) && addOns.TryGetValue(IfcId, out var tAddOns)) ? tAddOns : null;
			add.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
		
			return add.Inverse;
		}
		/// <summary>
		/// Checks the attributes in the same order as DeepHash and returns false at the first
		/// difference. Text attributes are resolved in each side's own Database and PredefinedType
		/// is compared directly. Finally, the add-on lists of both ids are compared through
		/// DeepEqualsExpressSet.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null || !(item is IfcDistributionCircuit))
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, ((IfcDistributionCircuit)item).Database, ((IfcDistributionCircuit)item).Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, ((IfcDistributionCircuit)item).Database, ((IfcDistributionCircuit)item).Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, ((IfcDistributionCircuit)item).Database, ((IfcDistributionCircuit)item).ObjectType, itemAddOns))
				return false;
			if (!Database.DeepEquals(LongName, thisAddOns, ((IfcDistributionCircuit)item).Database, ((IfcDistributionCircuit)item).LongName, itemAddOns))
				return false;
			if (PredefinedType != ((IfcDistributionCircuit)item).PredefinedType)
				return false;
					
			List<IfcId> thisIfcIdAddOns = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var tAddOns)) ? tAddOns : null;
			List<IfcId> itemIfcIdAddOns = ((itemAddOns != null) && itemAddOns.TryGetValue(((IfcDistributionCircuit)item).IfcId, out var iAddOns)) ? iAddOns : null;
			if (Database.DeepEqualsExpressSet(thisIfcIdAddOns, thisAddOns, ((IfcDistributionCircuit)item).Database, itemIfcIdAddOns, itemAddOns, true) == false)
				return false;
		
			return true;
		}
	} // ENTITY IfcDistributionCircuit
}// NAMESPACE Ifc4x3Add2
