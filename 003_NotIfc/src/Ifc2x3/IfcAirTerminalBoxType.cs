/*
 * Holds one air terminal box type record inside an IfcDatabase and converts it to and from its
 * text line form. A record is created in one of three ways: Spawn builds a new one,
 * TryAirTerminalBoxTypeFromIfcString builds one from already split text fields, and AddCopyTo
 * copies one into another database. All three go through the public constructor, which computes a
 * CRC content hash and then calls AddToDatabase. The hash covers the same fields that SameContent
 * compares, and SameData also checks GlobalId and OwnerHistory. DeepHash and DeepEquals follow the
 * referenced ids through the database and the add-on map.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Boolean = System.Boolean;
using Byte   = System.Byte;
using Int32  = System.Int32;
using Int64  = System.Int64;
using UInt32 = System.UInt32;
using String = System.String;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcAirTerminalBoxType : IfcFlowControllerType
	{
		/// <summary>
		/// Set once in the constructor. Its stored Value only counts when Data is DataEntry.Value;
		/// the hash and the text output both rely on that.
		/// </summary>
		public readonly Entry<IfcAirTerminalBoxTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcAirTerminalBoxType;
		}

		/// <summary>
		/// The chained call computes the hash before the private constructor assigns
		/// PredefinedType, and the body runs after that, so AddToDatabase only ever sees a fully
		/// set object.
		/// </summary>
		public IfcAirTerminalBoxType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes an already computed hash and only stores fields. It does not call AddToDatabase,
		/// so on its own it registers nothing.
		/// </summary>
		private IfcAirTerminalBoxType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10, UInt32 contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcAirTerminalBoxType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10)
		{
			// A guid already in the database is rejected before any id is used.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAirTerminalBoxType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one more than the current maximum; for example, a maximum of 41 gives
			// 42.
			return new IfcAirTerminalBoxType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// data[0] is never read because the guid arrives already parsed as globalId_1. Fields 1 to
		/// 9 map in order to OwnerHistory through PredefinedType. A field that fails to parse is
		/// logged, clears ok and is replaced with a Null entry, and parsing goes on, so every bad
		/// field is reported in one pass.
		/// </summary>
		public static(Boolean, IfcBase) TryAirTerminalBoxTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
		{
			String s;
			Boolean ok = true;

			// A short list is padded with "$". For example, with data.Count of 5, indexes 5 to 9
			// all parse "$".
			s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s, out description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 5 < data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// Failed collections fall back to the shared empty collection rather than null, so
				// later code can still walk them.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if (!ImportIO.TryFromIfcString(s, out representationMaps_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if (!ImportIO.TryFromIfcString(s, out tag_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if (!ImportIO.TryFromIfcString(s, out elementType_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s = 9 < data.Count ? data[9] : "$";
			Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10;
			if (!ImportIO.TryFromIfcString(s, out predefinedType_10))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcAirTerminalBoxType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcAirTerminalBoxTypeEnum> from " + s);
				predefinedType_10 = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Null, IfcAirTerminalBoxTypeEnum.NULL);
			}

			// The object is built, and therefore added to the database, even when ok is false. The
			// flag only tells the caller that at least one field was replaced.
			return (ok, new IfcAirTerminalBoxType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// The field order must match the parse indexes in TryAirTerminalBoxTypeFromIfcString, with
		/// GlobalId first. The five single-id attributes go through SelectToIfcString with the
		/// database; OwnerHistory and the collections do not.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId)
				+ "= IFCAIRTERMINALBOXTYPE(" + global::ImportIO.ToIfcString(GlobalId)
				+ "," + ImportIO.ToIfcString(OwnerHistory)
				+ "," + ImportIO.SelectToIfcString(Name, Database)
				+ "," + ImportIO.SelectToIfcString(Description, Database)
				+ "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database)
				+ "," + ImportIO.ToIfcString(HasPropertySets)
				+ "," + ImportIO.ToIfcString(RepresentationMaps)
				+ "," + ImportIO.SelectToIfcString(Tag, Database)
				+ "," + ImportIO.SelectToIfcString(ElementType, Database)
				+ "," + ImportIO.ToIfcString(PredefinedType)
			+ ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum rather than an id, so this type adds no references of its
			// own.
			return base.ReferencedIfcIds();
			
		}

		/// <summary>
		/// Every id is translated through map. GlobalId and PredefinedType are copied as they are.
		/// The public constructor registers the copy in other and recomputes its hash there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId Id_1 = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> OwnerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> Name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> Description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> ApplicableOccurrence_5 = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			Entry<ReadOnlyCollection<IfcId>> HasPropertySets_6 = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			Entry<ReadOnlyCollection<IfcId>> RepresentationMaps_7 = ImportExtensions.IfcIdCopy(RepresentationMaps, map);
			Entry<IfcId> Tag_8 = ImportExtensions.IfcIdCopy(Tag, map);
			Entry<IfcId> ElementType_9 = ImportExtensions.IfcIdCopy(ElementType, map);
			new IfcAirTerminalBoxType(other, Id_1, GlobalId, OwnerHistory_2, Name_3, Description_4, ApplicableOccurrence_5, HasPropertySets_6, RepresentationMaps_7, Tag_8, ElementType_9, PredefinedType);
		}

		public override Boolean SameData(IIfcBase item)
		{
			IfcAirTerminalBoxType o = item as IfcAirTerminalBoxType;
			// Identity fields are checked first; SameContent then handles everything else.
			if (o != null && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory)
			{
				return SameContent(o);
			}
			return false;
		}

		public override Boolean SameContent(IIfcBase item)
		{
			IfcAirTerminalBoxType o = item as IfcAirTerminalBoxType;
			// HasPropertySets uses the ExpressSet comparison while RepresentationMaps uses the
			// plain one. ComputeContentHash pairs its helpers the same way, so the two must be
			// changed together.
			if (o != null && Name == o.Name && Description == o.Description && ApplicableOccurrence == o.ApplicableOccurrence && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, o.HasPropertySets) && ImportExtensions.ContentEquals(RepresentationMaps, o.RepresentationMaps) && Tag == o.Tag && ElementType == o.ElementType && PredefinedType == o.PredefinedType)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// GlobalId and OwnerHistory are left out, so records that differ only in those two fields
		/// get the same hash, matching SameContent.
		/// </summary>
		private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// The Data state byte is always added, but the enum byte only when Data is Value. Two
			// Null entries therefore hash alike whatever placeholder value they carry.
			crc.Add((Byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((Byte)predefinedType_10.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			// This entity is never attached to another one as an add-on.
			return Enumerable.Empty<IfcId>();
		}

		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
		{
			Crc32 crc = new Crc32();
			// Each referenced id is resolved in Database and hashed by the content it points to,
			// not by its id number, with add-ons passed along.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			// Same state-then-value rule as in ComputeContentHash.
			crc.Add((Byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((Byte)PredefinedType.Value);
			// Reads the ids attached to this entity. The result is null when addOns is null or has
			// no entry for this IfcId, and that null is passed on to DeepHashExpressSet as it is.
			List<IfcId> assiged = addOns != null && addOns.TryGetValue(IfcId, out assiged) ? assiged : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, assiged, addOns, true));
			return crc.Inverse;
		}

		public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
		{
			// A null or differently typed item can never be deep-equal.
			if (item == null)
				return false;
			IfcAirTerminalBoxType o = item as IfcAirTerminalBoxType;
			if (o == null)
				return false;
			// Fields are checked in the same order DeepHash uses, and the method returns at the
			// first mismatch. References are resolved in each object's own database, so the two
			// records may come from different databases.
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, o.Database, o.RepresentationMaps, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, o.Database, o.Tag, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, o.Database, o.ElementType, itemAddOns))
				return false;
			// PredefinedType holds no references, so a direct comparison is enough here.
			if (PredefinedType != o.PredefinedType)
				return false;
			// Each side looks up its attached ids in its own map. A missing map or missing entry
			// gives null, and both sides are then compared with the same ExpressSet helper that
			// DeepHash uses.
			List<IfcId> thisAssigned = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAssigned) ? thisAssigned : null;
			List<IfcId> itemAssigned = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out itemAssigned) ? itemAssigned : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAssigned, thisAddOns, o.Database, itemAssigned, itemAddOns, true);
		}
	}
}
