/*
 * Represents one bearing type record in an IfcDatabase and handles its creation, parsing from
 * attribute strings, export, copying and comparison. Spawn, the parser and AddCopyTo all go
 * through the public constructor. That constructor hashes every attribute except GlobalId and
 * OwnerHistory, then calls AddToDatabase. Two attributes are id collections: HasPropertySets is
 * hashed and compared with the ExpressSet variants, and RepresentationMaps with the plain ones.
 * The content hash, SameContent, DeepHash and DeepEquals must keep making that same choice for
 * each field. ToString writes the attributes in the order the parser reads them from data[1]
 * through data[9].
 */
#pragma warning disable 0105 // Ignore the duplicate usings for the following .IFC
using Obtevia;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcBearingType : IfcBuiltElementType
	{
		/// <summary>
		/// This enum attribute is added on top of the base type's attributes. It is hashed as a
		/// Data byte plus, when set, a value byte.
		/// </summary>
		public readonly Entry<IfcBearingTypeEnum> PredefinedType;

		public override IfcClassId ClassId ()
		{
			return IfcClassId.IfcBearingType;
		}

		// Constructor
		public IfcBearingType(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcBearingTypeEnum> predefinedType_10)
			: this (database, id,			
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			applicableOccurrence_5,
			hasPropertySets_6,
			representationMaps_7,
			tag_8,
			elementType_9,
			predefinedType_10,
			ComputeContentHash (name_3,
			description_4,
			applicableOccurrence_5,
			hasPropertySets_6,
			representationMaps_7,
			tag_8,
			elementType_9,
			predefinedType_10))
		{
			// Runs after the private constructor has stored PredefinedType, so the object is
			// complete when registered. The private constructor alone never registers.
			AddToDatabase();
		}

		/// <summary>
		/// Receives the hash already computed from the same arguments before the base constructor
		/// sees them. The GUID and owner history are left out of that hash.
		/// </summary>
		private IfcBearingType (IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcBearingTypeEnum> predefinedType_10,
			uint contentHash)
			: base (database, id,			
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			applicableOccurrence_5,
			hasPropertySets_6,
			representationMaps_7,
			tag_8,
			elementType_9,
			contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Refuses a GUID the database already maps to an id, throwing before anything is created.
		/// Otherwise the new id is MaxIfcId plus one, so a current maximum of 107 yields 108.
		/// </summary>
		public static IfcBearingType Spawn (IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcBearingTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid (globalId_1).HasValue)
			{
				throw new Exception ("IfcBearingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			else
			{
				return new IfcBearingType (db, new IfcId (db.MaxIfcId() + 1),				
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10);
			}
		}

#region Ifc5 stuff

		/// <summary>
		/// Parses owner history through predefined type from data[1] to data[9]; data[0] is not
		/// read, because the GUID arrives as globalId_1. Indices past the end read as "$", the STEP
		/// unset marker, so a short record yields unset trailing fields instead of an exception.
		/// Each failure logs a warning, clears parseOk and substitutes a Null entry, and parsing
		/// continues to the last field.
		/// </summary>
		public static (bool parseOk, IfcBase ifcBase) TryBearingTypeFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string itemString;
			bool parseOk = true;
			
			itemString = 1 < data.Count ? data [1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString (itemString, out ownerHistory_2))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 2 < data.Count ? data [2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString (itemString, out name_3))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 3 < data.Count ? data [3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString (itemString, out description_4))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 4 < data.Count ? data [4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString (itemString, out applicableOccurrence_5))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 5 < data.Count ? data [5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString (itemString, out hasPropertySets_6))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + itemString);
				// A failed collection falls back to a Null entry holding EmptyIfcIdCollection, so
				// this path never leaves a null collection in the entry.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			itemString = 6 < data.Count ? data [6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString (itemString, out representationMaps_7))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + itemString);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			itemString = 7 < data.Count ? data [7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString (itemString, out tag_8))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 8 < data.Count ? data [8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString (itemString, out elementType_9))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// PredefinedType sits one index later than in the occurrence record, because
			// ElementType takes index 8.
			itemString = 9 < data.Count ? data [9] : "$";
			Entry<Ifc4x3Add2.IfcBearingTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString (itemString, out predefinedType_10))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearingType " + id.ToIfcString () + " : Cannot parse Entry<Ifc4x3Add2.IfcBearingTypeEnum> from " + itemString);
				predefinedType_10 = new Entry<IfcBearingTypeEnum>(DataEntry.Null, IfcBearingTypeEnum.NULL);
			}
		
			// The object is built and registered whatever parseOk says; the flag only reports that
			// some field fell back to Null.
			return (parseOk, new IfcBearingType (database, id,			
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				predefinedType_10));
		}

#endregion // Ifc5 stuff
		
		
#region IFC export

		/// <summary>
		/// ApplicableOccurrence and ElementType join Name, Description and Tag in the
		/// Database-aware SelectToIfcString. The two collections and the remaining entries format
		/// without Database.
		/// </summary>
		public override string ToString ()
		{
			return IfcId.ToIfcString() + "= IFCBEARINGTYPE("
						+ GlobalId.ToIfcString() + ","
						+ OwnerHistory.ToIfcString() + ","
						+ Name.SelectToIfcString(Database) + ","
						+ Description.SelectToIfcString(Database) + ","
						+ ApplicableOccurrence.SelectToIfcString(Database) + ","
						+ HasPropertySets.ToIfcString() + ","
						+ RepresentationMaps.ToIfcString() + ","
						+ Tag.SelectToIfcString(Database) + ","
						+ ElementType.SelectToIfcString(Database) + ","
						+ PredefinedType.ToIfcString() + ");";

		}
#endregion // IFC export

#region SameData, SameContent and DeepComparison

		/// <summary>
		/// PredefinedType carries no id, so nothing is added to the base list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps its own id and every id entry, including both collections, through map. GlobalId
		/// and PredefinedType are reused as they are. The public constructor hashes the copy and
		/// adds it to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ownId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			var copy = new IfcBearingType (other, ownId,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				applicableOccurrence_5,
				hasPropertySets_6,
				representationMaps_7,
				tag_8,
				elementType_9,
				PredefinedType);
		}

		/// <summary>
		/// Checks the two fields SameContent skips, the GUID and owner history, before comparing
		/// content.
		/// </summary>
		public override bool SameData (IIfcBase item)
		{
			if (item == null)
				return false;

			var entity = item as IfcBearingType;
			if ((object)entity == null)
				return false;

			if (GlobalId != entity.GlobalId) return false;

			if (OwnerHistory != entity.OwnerHistory) return false;

			return SameContent (entity);
		}

		/// <summary>
		/// Matches ComputeContentHash field for field. HasPropertySets uses
		/// ContentEqualsExpressSet, paired with AddExpressSet in the hash, and RepresentationMaps
		/// uses ContentEquals, paired with plain Add. Keep each pairing if either side changes.
		/// </summary>
		public override bool SameContent (IIfcBase item)
		{
			if (item == null)
				return false;

			var entity = item as IfcBearingType;
			if ((object)entity == null)
				return false;

			if (Name != entity.Name) return false;

			if (Description != entity.Description) return false;

			if (ApplicableOccurrence != entity.ApplicableOccurrence) return false;

			if (!HasPropertySets.ContentEqualsExpressSet (entity.HasPropertySets)) return false;

			if (!RepresentationMaps.ContentEquals (entity.RepresentationMaps)) return false;

			if (Tag != entity.Tag) return false;

			if (ElementType != entity.ElementType) return false;

			if (PredefinedType != entity.PredefinedType) return false;

			return true;
		}

		/// <summary>
		/// The order of the Add calls is fixed and is part of every hash. The enum always
		/// contributes its Data byte and adds its value byte only when Data is Value, so two unset
		/// entries hash alike even if their Value members differ.
		/// </summary>
		static uint ComputeContentHash (
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
			Entry<IfcId> tag_8,
			Entry<IfcId> elementType_9,
			Entry<IfcBearingTypeEnum> predefinedType_10)
		{
			var crc = new Crc32 ();
#pragma warning disable 0162
			ImportIO.Add (crc, name_3);


			ImportIO.Add (crc, description_4);


			ImportIO.Add (crc, applicableOccurrence_5);


			ImportExtensions.AddExpressSet (crc, hasPropertySets_6);


			ImportExtensions.Add (crc, representationMaps_7);


			ImportIO.Add (crc, tag_8);


			ImportIO.Add (crc, elementType_9);


			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);

#pragma warning restore 0162
			return crc.Inverse;
		}
		/// <summary>
		/// A bearing type is not an add-on of any other item.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo () => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Mirrors DeepEquals field for field, resolving references through Database and addOns,
		/// with HasPropertySets in its ExpressSet form. The add-on list under this item's IfcId is
		/// hashed last; it is null when addOns is null or lacks the key.
		/// </summary>
		public override uint DeepHash (Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32 ();
#pragma warning disable 0162
			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, Name, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, Description, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, ApplicableOccurrence, addOns);

			ImportDeepComparison.AddDeepHashExpressSet (crc, Database, HasPropertySets, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, RepresentationMaps, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, Tag, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, ElementType, addOns);

			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			List<IfcId> addon_;
			var addon = addOns != null && addOns.TryGetValue (IfcId, out addon_) ? addon_ : null;

			crc.Add (SharedDeepComparison.DeepHashExpressSet (Database, addon, addOns, true));
#pragma warning restore 0162

			return crc.Inverse;
		}

		/// <summary>
		/// Stops at the first differing field, in the same order as DeepHash, and compares the enum
		/// directly. Add-on lists are looked up on each side under that item's own IfcId, so items
		/// in two databases with different ids can still match.
		/// </summary>
		public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{ 
			if (item == null)
				return false;

			var entity = item as IfcBearingType;
			if ((object)entity == null)
				return false;

#pragma warning disable 0162
			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)entity.Database, entity.Name, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)entity.Database, entity.Description, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, ApplicableOccurrence, thisAddOns, (IfcDataStorage)entity.Database, entity.ApplicableOccurrence, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEqualsExpressSet (Database, HasPropertySets, thisAddOns, entity.Database, entity.HasPropertySets, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, RepresentationMaps, thisAddOns, (IfcDataStorage)entity.Database, entity.RepresentationMaps, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)entity.Database, entity.Tag, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, ElementType, thisAddOns, (IfcDataStorage)entity.Database, entity.ElementType, itemAddOns)) return false;

			if (PredefinedType != entity.PredefinedType) return false;
			List<IfcId> addon_, otherAddon_;

			var addon = thisAddOns != null && thisAddOns.TryGetValue (IfcId, out addon_) ? addon_ : null;
			var otherAddon = itemAddOns != null && itemAddOns.TryGetValue (entity.IfcId, out otherAddon_) ? otherAddon_ : null;

			if (!SharedDeepComparison.DeepEqualsExpressSet (Database, addon, thisAddOns, entity.Database, otherAddon, itemAddOns, true)) return false;
#pragma warning restore 0162

			return true;
		}
#endregion // SameData, SameContent and DeepComparison
	}
}
