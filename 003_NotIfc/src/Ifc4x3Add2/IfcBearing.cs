/*
 * Represents one bearing element record in an IfcDatabase and handles its creation, parsing from
 * attribute strings, export, copying and comparison. Spawn, the parser and AddCopyTo all build
 * through the public constructor. That constructor computes a CRC content hash over every
 * attribute except GlobalId and OwnerHistory, then calls AddToDatabase. ToString writes the
 * attributes in the same order the parser reads them. SameContent, the content hash, DeepHash and
 * DeepEquals all cover the same attribute set, so a new attribute has to be added to each of them.
 */
#pragma warning disable 0105 // Ignore the duplicate usings for the following .IFC
using Obtevia;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcBearing : IfcBuiltElement
	{
		/// <summary>
		/// This is the only attribute this class adds to its base. It is part of the content hash,
		/// DeepHash and both equality checks, but not of ReferencedIfcIds, because an enum entry
		/// holds no id.
		/// </summary>
		public readonly Entry<IfcBearingTypeEnum> PredefinedType;

		public override IfcClassId ClassId ()
		{
			return IfcClassId.IfcBearing;
		}

		// Constructor
		public IfcBearing(IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcBearingTypeEnum> predefinedType_9)
			: this (database, id,			
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			objectPlacement_6,
			representation_7,
			tag_8,
			predefinedType_9,
			ComputeContentHash (name_3,
			description_4,
			objectType_5,
			objectPlacement_6,
			representation_7,
			tag_8,
			predefinedType_9))
		{
			// This runs only on the public path, after the private constructor has stored
			// PredefinedType, so the object is complete when it is registered. The private
			// constructor on its own never registers.
			AddToDatabase();
		}

		/// <summary>
		/// Takes the precomputed hash, so ComputeContentHash runs on the arguments before the base
		/// constructor receives them. The hash covers Name through PredefinedType but not the GUID
		/// or owner history.
		/// </summary>
		private IfcBearing (IfcDatabase database, IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcBearingTypeEnum> predefinedType_9,
			uint contentHash)
			: base (database, id,			
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			objectPlacement_6,
			representation_7,
			tag_8,
			contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// The GUID check comes first, so a duplicate throws before any object is built. The new id
		/// is one above MaxIfcId: if the highest id in db is 41, the bearing gets 42.
		/// </summary>
		public static IfcBearing Spawn (IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcBearingTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid (globalId_1).HasValue)
			{
				throw new Exception ("IfcBearing.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			else
			{
				return new IfcBearing (db, new IfcId (db.MaxIfcId() + 1),				
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				predefinedType_9);
			}
		}

#region Ifc5 stuff

		/// <summary>
		/// Reads data[1] to data[8] as owner history through predefined type; data[0] is not read,
		/// because the GUID arrives as globalId_1. A missing trailing item is treated as "$", the
		/// STEP unset marker, so a list of 5 items leaves indices 5 to 8 unset instead of throwing.
		/// Each field that fails to parse logs a warning, clears parseOk and is replaced by a Null
		/// entry. Parsing continues to the last field, so every bad field is reported.
		/// </summary>
		public static (bool parseOk, IfcBase ifcBase) TryBearingFromIfcString (IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string itemString;
			bool parseOk = true;
			
			itemString = 1 < data.Count ? data [1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString (itemString, out ownerHistory_2))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 2 < data.Count ? data [2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString (itemString, out name_3))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 3 < data.Count ? data [3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString (itemString, out description_4))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 4 < data.Count ? data [4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString (itemString, out objectType_5))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 5 < data.Count ? data [5] : "$";
			Entry<IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString (itemString, out objectPlacement_6))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 6 < data.Count ? data [6] : "$";
			Entry<IfcId> representation_7;
			if (!ImportIO.TryFromIfcString (itemString, out representation_7))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 7 < data.Count ? data [7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString (itemString, out tag_8))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<IfcId> from " + itemString);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			itemString = 8 < data.Count ? data [8] : "$";
			Entry<Ifc4x3Add2.IfcBearingTypeEnum> predefinedType_9;
			if (!ImportIO.TryFromIfcString (itemString, out predefinedType_9))
			{
				parseOk = false;
				Messages.Handle (Messages.Type.Warning, "IfcBearing " + id.ToIfcString () + " : Cannot parse Entry<Ifc4x3Add2.IfcBearingTypeEnum> from " + itemString);
				// The enum fallback pairs the Null marker with the enum's NULL member instead of
				// IfcId.Null.
				predefinedType_9 = new Entry<IfcBearingTypeEnum>(DataEntry.Null, IfcBearingTypeEnum.NULL);
			}
		
			// Uses the public constructor, so the object is hashed and added to database even when
			// parseOk is false.
			return (parseOk, new IfcBearing (database, id,			
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				predefinedType_9));
		}

#endregion // Ifc5 stuff
		
		
#region IFC export

		/// <summary>
		/// Name, Description, ObjectType and Tag go through SelectToIfcString with Database, while
		/// the other entries format themselves without it.
		/// </summary>
		public override string ToString ()
		{
			return IfcId.ToIfcString() + "= IFCBEARING("
						+ GlobalId.ToIfcString() + ","
						+ OwnerHistory.ToIfcString() + ","
						+ Name.SelectToIfcString(Database) + ","
						+ Description.SelectToIfcString(Database) + ","
						+ ObjectType.SelectToIfcString(Database) + ","
						+ ObjectPlacement.ToIfcString() + ","
						+ Representation.ToIfcString() + ","
						+ Tag.SelectToIfcString(Database) + ","
						+ PredefinedType.ToIfcString() + ");";

		}
#endregion // IFC export

#region SameData, SameContent and DeepComparison

		/// <summary>
		/// PredefinedType holds no id, so the base list is complete for this class.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates its own id and every id-valued entry through map with IfcIdCopy. GlobalId and
		/// PredefinedType pass over unchanged, so the copy keeps the same GUID. The public
		/// constructor recomputes the hash and registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ownId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			var copy = new IfcBearing (other, ownId,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				tag_8,
				PredefinedType);
		}

		/// <summary>
		/// GUID and owner history are checked here because they are the only fields SameContent
		/// leaves out.
		/// </summary>
		public override bool SameData (IIfcBase item)
		{
			if (item == null)
				return false;

			var entity = item as IfcBearing;
			if ((object)entity == null)
				return false;

			if (GlobalId != entity.GlobalId) return false;

			if (OwnerHistory != entity.OwnerHistory) return false;

			return SameContent (entity);
		}

		/// <summary>
		/// Compares exactly the fields ComputeContentHash covers, each with the entry's !=
		/// operator. DeepEquals compares through the database instead.
		/// </summary>
		public override bool SameContent (IIfcBase item)
		{
			if (item == null)
				return false;

			var entity = item as IfcBearing;
			if ((object)entity == null)
				return false;

			if (Name != entity.Name) return false;

			if (Description != entity.Description) return false;

			if (ObjectType != entity.ObjectType) return false;

			if (ObjectPlacement != entity.ObjectPlacement) return false;

			if (Representation != entity.Representation) return false;

			if (Tag != entity.Tag) return false;

			if (PredefinedType != entity.PredefinedType) return false;

			return true;
		}

		/// <summary>
		/// The CRC is fed in a fixed field order, so reordering these calls changes every hash. The
		/// enum always adds its Data byte, and adds its value byte only when Data is Value: an
		/// unset entry adds one byte whatever its Value holds, while a set one adds two.
		/// </summary>
		static uint ComputeContentHash (
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcBearingTypeEnum> predefinedType_9)
		{
			var crc = new Crc32 ();
#pragma warning disable 0162
			ImportIO.Add (crc, name_3);


			ImportIO.Add (crc, description_4);


			ImportIO.Add (crc, objectType_5);


			ImportIO.Add (crc, objectPlacement_6);


			ImportIO.Add (crc, representation_7);


			ImportIO.Add (crc, tag_8);


			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);

#pragma warning restore 0162
			return crc.Inverse;
		}
		/// <summary>
		/// A bearing is never an add-on of another item, so it supplies no targets.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo () => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Covers the same fields in the same order as DeepEquals, but hashes reference fields
		/// through Database and addOns instead of by id. The add-on list stored under this item's
		/// own IfcId is folded in last. If addOns is null or lacks the key, a null list is passed
		/// on.
		/// </summary>
		public override uint DeepHash (Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32 ();
#pragma warning disable 0162
			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, Name, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, Description, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, ObjectType, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, ObjectPlacement, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, Representation, addOns);

			ImportDeepComparison.AddDeepHash (crc, (IfcDataStorage)Database, Tag, addOns);

			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			List<IfcId> addon_;
			var addon = addOns != null && addOns.TryGetValue (IfcId, out addon_) ? addon_ : null;

			crc.Add (SharedDeepComparison.DeepHashExpressSet (Database, addon, addOns, true));
#pragma warning restore 0162

			return crc.Inverse;
		}

		/// <summary>
		/// Returns at the first mismatch, checking fields in DeepHash's order. Each side looks up
		/// its add-ons in its own dictionary under its own IfcId, so the two items may sit in
		/// different databases with different ids.
		/// </summary>
		public override bool DeepEquals (Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{ 
			if (item == null)
				return false;

			var entity = item as IfcBearing;
			if ((object)entity == null)
				return false;

#pragma warning disable 0162
			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)entity.Database, entity.Name, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)entity.Database, entity.Description, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)entity.Database, entity.ObjectType, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)entity.Database, entity.ObjectPlacement, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)entity.Database, entity.Representation, itemAddOns)) return false;

			if (!ImportDeepComparison.DeepEquals ((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)entity.Database, entity.Tag, itemAddOns)) return false;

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
