/*
 * Represents one lamp type held in an IfcDatabase: the inherited flow-terminal type attributes,
 * including two id collections (HasPropertySets and RepresentationMaps), plus a PredefinedType
 * enum. Instances are built through the public constructor, which computes a CRC32 content hash
 * from every attribute except GlobalId and OwnerHistory and then calls AddToDatabase. There are
 * three entry points: Spawn for a new item with the next id, TryLampTypeFromIfcString for
 * attribute texts read in file order, and AddCopyTo for remapping ids into another database.
 * HasPropertySets goes through the ExpressSet variants of the comparison, hash and deep helpers,
 * while RepresentationMaps uses the plain variants, and each method keeps that pairing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using IfcLocalId = NotIfc.IfcId;
using ImportAttribute = System.Collections.Generic.KeyValuePair<string, string>;
using ImportAttributes = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>;
using IfcEntries = System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>>;
using IfcMap = System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>;
using IfcSelectMap = System.Collections.Generic.Dictionary<System.UInt64, System.Collections.Generic.List<NotIfc.IfcId>>;
using AddOns = System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>>;


namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// Sealed, so the `is IfcLampType` checks in the comparison methods match only this exact
	/// class.
	/// </summary>
	public sealed class IfcLampType : IfcFlowTerminalType // ENTITY
	{
		public override IfcClassId ClassId() { return global::NotIfc.Ifc4x3Add2.IfcClassId.IfcLampType; }

		/// <summary>
		/// Readonly and assigned only in the private constructor. It falls back to a Null entry
		/// with IfcLampTypeEnum.NULL when the text cannot be parsed.
		/// </summary>
		public readonly Entry<IfcLampTypeEnum> PredefinedType;




		/// <summary>
		/// The hash is computed in the initializer because the base constructor needs it before any
		/// body runs. The chained constructor sets PredefinedType first, so AddToDatabase sees a
		/// complete object.
		/// </summary>
		public IfcLampType(
			IfcDatabase database, IfcLocalId id, Obtevia.QGuid globalId_1, Entry<IfcLocalId> ownerHistory_2, Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcLocalId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcLocalId>> representationMaps_7, Entry<IfcLocalId> tag_8, Entry<IfcLocalId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10
			)
			: this(
				  database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
				  ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Reached only through the public constructor, which passes the hash of these same
		/// arguments and then calls AddToDatabase.
		/// </summary>
		IfcLampType(
			IfcDatabase database, IfcLocalId id, Obtevia.QGuid globalId_1, Entry<IfcLocalId> ownerHistory_2, Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcLocalId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcLocalId>> representationMaps_7, Entry<IfcLocalId> tag_8, Entry<IfcLocalId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10
			, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}


		/// <summary>
		/// The new item gets the id one above db.MaxIfcId(); for example, a maximum of 7 gives 8. A
		/// guid already known to db throws before any object is built.
		/// </summary>
		public static IfcLampType Spawn(
			IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcLocalId> ownerHistory_2, Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcLocalId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcLocalId>> representationMaps_7, Entry<IfcLocalId> tag_8, Entry<IfcLocalId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10
			)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcLampType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcLampType(
				db, new IfcLocalId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
				);
		}

		/// <summary>
		/// data[i] holds attribute i+1 for i from 1 to 9, and data[0] is skipped because the global
		/// id is already parsed. Missing positions are parsed from "$", so a list of 8 entries
		/// parses ElementType and PredefinedType from "$". Each failure is logged, replaced by a
		/// Null entry and clears the returned flag, but the object is still built and added to the
		/// database.
		/// </summary>
		public static (bool, IfcBase) TryLampTypeFromIfcString(
			IfcDatabase database, IfcLocalId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool allInitialized = true;


			Entry<IfcLocalId> ownerHistory_2;
			// Index 1 because position 0 is the global id. The bounds check makes absent trailing
			// attributes parse from "$" instead of throwing.
			var para2 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(para2, out ownerHistory_2))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para2);
				ownerHistory_2 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> name_3;
			var para3 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(para3, out name_3))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para3);
				name_3 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> description_4;
			var para4 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(para4, out description_4))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para4);
				description_4 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> applicableOccurrence_5;
			var para5 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(para5, out applicableOccurrence_5))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para5);
				applicableOccurrence_5 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<ReadOnlyCollection<IfcLocalId>> hasPropertySets_6;
			var para6 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(para6, out hasPropertySets_6))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + para6);
				// The collection fallback is a Null entry holding ImportIO.EmptyIfcIdCollection
				// rather than a null collection.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcLocalId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);;
			}


			Entry<ReadOnlyCollection<IfcLocalId>> representationMaps_7;
			var para7 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(para7, out representationMaps_7))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + para7);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcLocalId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);;
			}


			Entry<IfcLocalId> tag_8;
			var para8 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(para8, out tag_8))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para8);
				tag_8 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLocalId> elementType_9;
			var para9 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(para9, out elementType_9))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + para9);
				elementType_9 = new Entry<IfcLocalId>(DataEntry.Null, NotIfc.IfcId.Null);;
			}


			Entry<IfcLampTypeEnum> predefinedType_10;
			var para10 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(para10, out predefinedType_10))
			{
				allInitialized = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcLampType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcLampTypeEnum> from " + para10);
				// The enum fallback uses IfcLampTypeEnum.NULL, unlike the IfcId.Null used by the
				// single references.
				predefinedType_10 = new Entry<IfcLampTypeEnum>(DataEntry.Null, IfcLampTypeEnum.NULL);;
			}


			// Goes through the public constructor, so a partially parsed type is still hashed and
			// passed to AddToDatabase.
			return (allInitialized, new IfcLampType(
				   database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10
				));
		}

		/// <summary>
		/// Attribute order must match TryLampTypeFromIfcString. Name, Description,
		/// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with Database.
		/// OwnerHistory, the two collections and PredefinedType use ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCLAMPTYPE"
			+ "(" + global::ImportIO.ToIfcString(GlobalId)
			+ "," + OwnerHistory.ToIfcString()
			+ "," + Name.SelectToIfcString(Database)
			+ "," + Description.SelectToIfcString(Database)
			+ "," + ApplicableOccurrence.SelectToIfcString(Database)
			+ "," + HasPropertySets.ToIfcString()
			+ "," + RepresentationMaps.ToIfcString()
			+ "," + Tag.SelectToIfcString(Database)
			+ "," + ElementType.SelectToIfcString(Database)
			+ "," + PredefinedType.ToIfcString()

			+ ");";
		}
		public override IEnumerable<IfcLocalId> ReferencedIfcIds()
		{
			// PredefinedType holds no ids, so this class reports only what the base reports.
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id-carrying attribute, the two collections included, is translated through map
		/// along with this item's own id. GlobalId and PredefinedType are passed on unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcLocalId, IfcLocalId> map, IfcDatabase other)
		{
			var newIfcId = IfcId.IfcIdCopy(map);
			var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);

			var newName_3 = Name.IfcIdCopy(map);

			var newDescription_4 = Description.IfcIdCopy(map);

			var newApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);

			var newHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);

			var newRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);

			var newTag_8 = Tag.IfcIdCopy(map);

			var newElementType_9 = ElementType.IfcIdCopy(map);



			// The reference is discarded; the public constructor, given other as its database,
			// makes the AddToDatabase call.
			_ = new IfcLampType(
				  other,
				  newIfcId,
				  GlobalId,
				  newOwnerHistory_2,
				  newName_3,
				  newDescription_4,
				  newApplicableOccurrence_5,
				  newHasPropertySets_6,
				  newRepresentationMaps_7,
				  newTag_8,
				  newElementType_9,
				  PredefinedType);
		}

		/// <summary>
		/// x checks if globalId , references and partially content is equal
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			// OwnerHistory is checked only here and is absent from SameContent and the content
			// hash, so a change to it alone leaves the content equal.
			if (item is IfcLampType other
				&& GlobalId == other.GlobalId
				&& OwnerHistory == other.OwnerHistory
				)
				return SameContent(other);
			return false;
		}

		/// <summary>
		/// x checks only for the attributes that are not IfcAttributes
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			// HasPropertySets uses ContentEqualsExpressSet and RepresentationMaps uses
			// ContentEquals. These pair with AddExpressSet and Add in ComputeContentHash, so a
			// change in either helper needs the matching change in the other.
			if (item is IfcLampType other
				&& Name == other.Name && Description == other.Description && ApplicableOccurrence == other.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps) && Tag == other.Tag && ElementType == other.ElementType && PredefinedType == other.PredefinedType) return true;
			return false;
		}
		// For the ContentHash, it should include ALL data that returns false in SameContent(), because otherwise it will not detect changes to that data.

		private static UInt32 ComputeContentHash(
			Entry<IfcLocalId> name_3, Entry<IfcLocalId> description_4, Entry<IfcLocalId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcLocalId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcLocalId>> representationMaps_7, Entry<IfcLocalId> tag_8, Entry<IfcLocalId> elementType_9, Entry<IfcLampTypeEnum> predefinedType_10)
		{
			var crc32 = new Obtevia.Crc32();

			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, applicableOccurrence_5);
			// The ExpressSet variant is used for HasPropertySets here, as in SameContent, DeepHash
			// and DeepEquals.
			ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
			ImportExtensions.Add(crc32, representationMaps_7);
			ImportIO.Add(crc32, tag_8);
			ImportIO.Add(crc32, elementType_9);
			// The state byte is always added, and the value byte only when Data is Value. A Null
			// entry contributes one byte and a set entry two, so the two states cannot produce the
			// same input.
			crc32.Add((byte)predefinedType_10.Data); if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value); // This is an enum, the byte plus LeC will be unique.

			return crc32.Inverse;
		}

		public override IEnumerable<IfcLocalId> AddOnTo()
		{
			// A lamp type attaches itself to no other item, so the list is empty.
			return Enumerable.Empty<IfcLocalId>();
		}

		/// <summary>
		/// Follows every reference through Database instead of hashing local ids, leaving out
		/// GlobalId and OwnerHistory just as DeepEquals does. The attribute order matches
		/// DeepEquals.
		/// </summary>
		public override UInt32 DeepHash(IfcMap addOns, bool callAsAddOn)
		{
			var crc32 = new Obtevia.Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
			crc32.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value); // This is an enum, the byte plus LeC will be unique.

			List<IfcLocalId> itemAddOns;
			// Add-ons are found under this item's IfcId. A missing map or entry passes null to
			// DeepHashExpressSet.
			var add = (addOns != null && addOns.TryGetValue(IfcId, out itemAddOns)) ? itemAddOns : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));


			return crc32.Inverse;
		}

		/// <summary>
		/// Both SameData() and SameContent() must have first passed successfully
		/// returns true when references and contents are equal (so not neccessarely: the whole graph with both items as root is equal)
		/// but this can only be the case if exactly the same exporting process has been applied to this and item:
		/// both toplevel items are exported with same current settings and that they have not changed (SameData()) and that the current settings didnt influence export of other/referenced objects.
		/// </summary>
		public override bool DeepEquals(IfcMap thisAddOns, IIfcBase item, IfcMap itemAddOns, bool callAsAddOn)
		{
			// Returns false at the first differing attribute. Each side resolves its references in
			// its own Database with its own add-on map.
			if (item == null) return false;
			if (!(item is IfcLampType)) return false;
			var other = (IfcLampType)item;
			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns) == false) return false;
			// HasPropertySets is compared with the ExpressSet variant, matching
			// AddDeepHashExpressSet in DeepHash.
			if (ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns) == false) return false;
			if (ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns) == false) return false;
			if (PredefinedType != other.PredefinedType) return false;

			List<IfcLocalId> thisAdd;
			// Each side's add-on list is looked up under its own IfcId in its own map. A missing
			// map or entry becomes null before the set comparison.
			var add = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAdd)) ? thisAdd : null;
			List<IfcLocalId> otherAdd;
			var itemAdd = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherAdd)) ? otherAdd : null;
			if (SharedDeepComparison.DeepEqualsExpressSet(Database, add, thisAddOns, other.Database, itemAdd, itemAddOns, true) == false) return false;


			return true;
		}

	} // class LampType
} // end namespace Ifc4x3Add2
