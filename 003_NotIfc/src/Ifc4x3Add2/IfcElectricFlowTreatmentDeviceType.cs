/*
 * Holds one IFCELECTRICFLOWTREATMENTDEVICETYPE record in an IfcDatabase and moves it between STEP
 * text, memory and other databases. Spawn, STEP parsing and AddCopyTo all end in the public
 * constructor. That constructor hashes the content attributes, passes them to the base class
 * through the private constructor, and then registers the object with AddToDatabase. Only
 * PredefinedType is stored here; the other attributes are inherited base members. Equality has
 * three levels: SameContent, SameData, which adds GlobalId and OwnerHistory, and
 * DeepHash/DeepEquals, which follow references into the database and the add-on lists keyed by
 * IfcId.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Obtevia;

#nullable enable

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Type object for IFCELECTRICFLOWTREATMENTDEVICE.
	/// </summary>
	public sealed class IfcElectricFlowTreatmentDeviceType : IfcFlowTreatmentDeviceType
	{
		/// <summary>
		/// An Entry carries both a Data state and a Value, and the Value only takes part in hashing
		/// when Data is DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcElectricFlowTreatmentDeviceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcElectricFlowTreatmentDeviceType;
		}

		/// <summary>
		/// Computes the content hash from the raw attributes before the object exists and hands it
		/// down through the private constructor. AddToDatabase runs only after the base and the
		/// field are set, so the database is never handed a partly built object. Every caller,
		/// including parsing and copying, registers the object this way.
		/// </summary>
		public IfcElectricFlowTreatmentDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Only the public constructor calls this, passing the hash it computed from the same
		/// attributes, so the stored hash matches the content; this overload does not register the
		/// object.
		/// </summary>
		private IfcElectricFlowTreatmentDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Spawn a new IfcElectricFlowTreatmentDeviceType.
		/// </summary>
		public static IfcElectricFlowTreatmentDeviceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_10)
		{
			// A GlobalId already known to the database throws, so a second record with the same
			// guid is never created here.
			if (db.GetIfcIdForGuid(globalId_1) is not null)
			{
				throw new Exception("IfcElectricFlowTreatmentDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			// The new id is one above the current maximum: a database whose highest id is 41 gives
			// 42.
			return new IfcElectricFlowTreatmentDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Rebuilds the record from its split STEP attribute list. data[0] is not read here because
		/// the GlobalId arrives as globalId_1; data[1] to data[9] are read in schema order. A
		/// failed attribute is logged, replaced by a null entry and clears isGood, but parsing
		/// continues, so every bad attribute is reported.
		/// </summary>
		public static (bool, IfcBase) TryElectricFlowTreatmentDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool isGood = true;
			// An index past the end of a short list falls back to "$", the STEP unset marker; with
			// five items, attributes 5 to 9 are all read from "$".
			string dataA1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dataA1, out Entry<IfcId> ownerHistory_2))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA1);
				ownerHistory_2 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dataA2, out Entry<IfcId> name_3))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA2);
				name_3 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dataA3, out Entry<IfcId> description_4))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA3);
				description_4 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dataA4, out Entry<IfcId> applicableOccurrence_5))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA4);
				applicableOccurrence_5 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dataA5, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataA5);
				// Collection attributes fall back to the shared empty id collection rather than a
				// null collection.
				hasPropertySets_6 = new(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string dataA6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dataA6, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataA6);
				representationMaps_7 = new(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			string dataA7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dataA7, out Entry<IfcId> tag_8))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA7);
				tag_8 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(dataA8, out Entry<IfcId> elementType_9))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dataA8);
				elementType_9 = new(DataEntry.Null, IfcId.Null);
			}
			string dataA9 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(dataA9, out Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_10))
			{
				isGood = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowTreatmentDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElectricFlowTreatmentDeviceTypeEnum> from " + dataA9);
				// Enum attributes fall back to the enum's NULL member with a Null data state.
				predefinedType_10 = new(DataEntry.Null, IfcElectricFlowTreatmentDeviceTypeEnum.NULL);
			}
			
			// The object is built and registered even when isGood is false, so callers must check
			// the flag to learn whether any attribute was replaced.
			return (isGood, new IfcElectricFlowTreatmentDeviceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Writes one STEP instance line in the same attribute order the parser reads. Name,
		/// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
		/// the database. The guid, owner history, both collections and the enum use their own
		/// ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return
			ImportIO.ToIfcString(IfcId) +
			"= IFCELECTRICFLOWTREATMENTDEVICETYPE" +
			"(" + GlobalId.ToIfcString() +
			"," + OwnerHistory.ToIfcString() +
			"," + ImportIO.SelectToIfcString(Name, Database) +
			"," + ImportIO.SelectToIfcString(Description, Database) +
			"," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) +
			"," + HasPropertySets.ToIfcString() +
			"," + RepresentationMaps.ToIfcString() +
			"," + ImportIO.SelectToIfcString(Tag, Database) +
			"," + ImportIO.SelectToIfcString(ElementType, Database) +
			"," + PredefinedType.ToIfcString() +
			");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum and holds no id, so nothing is added to the base list.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Recreates this record in other, translating its own id and every id-valued attribute
		/// through map. GlobalId and PredefinedType are passed unchanged because they are not ids.
		/// The new object registers itself in other through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			var tag_8 = Tag.IfcIdCopy(map);
			var elementType_9 = ElementType.IfcIdCopy(map);
			_ = new IfcElectricFlowTreatmentDeviceType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		public override bool SameData(IIfcBase? item)
		{
			if (item is IfcElectricFlowTreatmentDeviceType other)
			{
				return (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory && SameContent(other));
			}

			return false;
		}

		public override bool SameContent(IIfcBase? item)
		{
			if (item is IfcElectricFlowTreatmentDeviceType other)
			{
				// GlobalId and OwnerHistory are left out, as in ComputeContentHash.
				// HasPropertySets uses the EXPRESS-set comparison and RepresentationMaps the plain
				// one, the same split the hash uses. Change both together so equal content keeps
				// an equal hash.
				return (Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType);
			}

			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElectricFlowTreatmentDeviceTypeEnum> predefinedType_10)
		{
			Crc32 crc = new();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The data state byte is always added and the value byte only for DataEntry.Value, so
			// an unset entry and a set one hash differently.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		#region deep comparison
		/// <summary>
		/// This entity attaches itself to no other record as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Covers the same attributes as ComputeContentHash, but each reference is hashed through
		/// what it points to in Database, so matching records in different databases can hash
		/// alike. It ends by hashing this record's add-on list, found under its IfcId.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{
			Crc32 crc = new();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// A null dictionary or a missing key both pass null as the list.
			List<IfcId>? hasAddOns = addOns is null
				? null
				: addOns.TryGetValue(IfcId, out var foundAddOns)
				? foundAddOns
				: null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hasAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks the same attributes as DeepHash, resolving each side's references in its own
		/// database with its own add-on dictionary, and returns false at the first mismatch.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item is null)
			{
				return false;
			}

			if (item is not IfcElectricFlowTreatmentDeviceType other)
			{
				return false;
			}

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
			{
				return false;
			}
			// The enum holds no reference, so the entries are compared directly.
			if (PredefinedType != other.PredefinedType)
			{
				return false;
			}

			// Each record's add-on list is looked up by its own IfcId in its own dictionary, since
			// ids need not agree between databases.
			List<IfcId>? thisHasAddOns = thisAddOns is null
				? null
				: thisAddOns.TryGetValue(IfcId, out var theseHasAddOns)
				? theseHasAddOns
				: null;
			List<IfcId>? itemHasAddOns = itemAddOns is null
				? null
				: itemAddOns.TryGetValue(other.IfcId, out var itemsHasAddOns)
				? itemsHasAddOns
				: null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisHasAddOns, thisAddOns, other.Database, itemHasAddOns, itemAddOns, true))
			{
				return false;
			}

			return true;
		}
		#endregion
	}
}
