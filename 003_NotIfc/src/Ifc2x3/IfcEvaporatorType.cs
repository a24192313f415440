/*
 * Represents an evaporator type entity inside an IfcDatabase. It covers reading the entity from
 * its argument strings, writing it back as one line, copying it into another database, and both
 * shallow and deep comparison. Every object is built through the public constructor, which
 * computes a CRC32 content hash of all attributes except GlobalId and OwnerHistory and then
 * registers the object with AddToDatabase. Spawn and the parser both end in that constructor;
 * Spawn first checks that the GUID is unused and picks the next free id. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals walk the same attributes in the same order, so a
 * change to one must be mirrored in the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
	public sealed class IfcEvaporatorType: IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The one attribute this class adds to the inherited ones, and the only one held as an
		/// enum value rather than an IfcId.
		/// </summary>
		public readonly Entry<IfcEvaporatorTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcEvaporatorType; }

		/// <summary>
		/// Hashes the content before chaining so the private constructor can hand the hash to the
		/// base, then registers the finished object; AddToDatabase is called here and not in the
		/// private constructor.
		/// </summary>
		public IfcEvaporatorType(IfcDatabase database, IfcId id,
			QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10)
			:this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
			ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Receives the hash already computed by the public constructor and passes it to the base
		/// together with the inherited attributes.
		/// </summary>
		private IfcEvaporatorType(IfcDatabase database, IfcId id,
						QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, 
						Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
						Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
        PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new evaporator type in db with an id one above the current maximum; if
		/// db.MaxIfcId() is 41, the new object gets id 42. A GUID that is already present is an
		/// error here rather than a reason to reuse the existing object.
		/// </summary>
		public static IfcEvaporatorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10)
		{
			// A GUID that already maps to an id throws, so the database cannot hold two objects
			// under one GlobalId through this path.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new System.Exception("IfcEvaporatorType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcEvaporatorType(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
			hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Builds an evaporator type from the split argument strings of one entity. Slot 0 holds
		/// the GlobalId, which the caller passes in already parsed as globalId_1, so reading starts
		/// at slot 1. A slot that fails to parse is logged, replaced by a null entry and clears
		/// status, but the object is still built and registered, so callers must check the returned
		/// bool.
		/// </summary>
		public static (bool, IfcBase) TryEvaporatorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool status = true;
			// Slots past the end of data read as "$", the exchange-format marker for an unset
			// value; with data.Count of 5, slots 5 to 9 all fall back to "$".
			string s = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// Set-valued slots fall back to a null entry that holds an empty collection, not a
				// null reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcEvaporatorTypeEnum> predefinedType_10))
			{
				status = false;
				Messages.Handle(Messages.Type.Error, "IfcEvaporatorType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcEvaporatorTypeEnum> from " + s);
				predefinedType_10 = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Null, IfcEvaporatorTypeEnum.NULL);
			}
			// Goes through the public constructor, so the object joins the database even when
			// status is false.
			return (status, new IfcEvaporatorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}


		/// <summary>
		/// Writes the attributes in schema order, the same order the parser reads them. Name,
		/// Description, ApplicableOccurrence, Tag and ElementType are written through
		/// SelectToIfcString with the database; the other attributes are written directly.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCEVAPORATORTYPE(" +
					GlobalId.ToIfcString() +"," +
					OwnerHistory.ToIfcString() +"," +
					Name.SelectToIfcString(Database) +"," +
					Description.SelectToIfcString(Database) +"," +
					ApplicableOccurrence.SelectToIfcString(Database) +"," +
					HasPropertySets.ToIfcString() +"," +
					RepresentationMaps.ToIfcString() +"," +
					Tag.SelectToIfcString(Database) +"," +
					ElementType.SelectToIfcString(Database) +"," +
					PredefinedType.ToIfcString() +");";
		}

		/// <summary>
		/// PredefinedType holds no id, so only the ids from the base listing are returned.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
		}


		/// <summary>
		/// Recreates this object in other under its mapped id, with every id-valued attribute
		/// translated through map. GlobalId and PredefinedType are copied unchanged, and the public
		/// constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id =  IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcEvaporatorType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5,
			hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);

		}


		/// <summary>
		/// Full equality also requires matching GlobalId and OwnerHistory, the two attributes that
		/// SameContent and the content hash leave out.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcEvaporatorType A && 
			GlobalId == A.GlobalId && OwnerHistory == A.OwnerHistory)
			{
				return SameContent(A);
			}
			return false;
		}
		/// <summary>
		/// Compares exactly the attributes that feed ComputeContentHash. HasPropertySets uses the
		/// ExpressSet comparison and RepresentationMaps the plain one, which mirrors how each is
		/// hashed.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcEvaporatorType A && 
			Name == A.Name && Description == A.Description && ApplicableOccurrence == A.ApplicableOccurrence && 
			HasPropertySets.ContentEqualsExpressSet(A.HasPropertySets) && RepresentationMaps.ContentEquals(A.RepresentationMaps) && Tag == A.Tag && ElementType == A.ElementType && 
			PredefinedType == A.PredefinedType)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// CRC32 over the content attributes in schema order. The pairing of AddExpressSet for
		/// HasPropertySets and Add for RepresentationMaps must match SameContent, or objects judged
		/// equal could hash differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcEvaporatorTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The enum contributes its Data tag, and its value byte only when a value is present,
			// so an unset entry hashes the same whatever its Value field holds.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
		return crc.Inverse;
		}

		/// <summary>
		/// Evaporator types name no owner that they are an add-on of.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
				return Enumerable.Empty<IfcId>();
		}


		/// <summary>
		/// Hashes through the references into Database in the same attribute order as
		/// ComputeContentHash; callAsAddOn does not change the result for this type. The add-ons
		/// registered under this object's IfcId are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
				Crc32 crc = new Crc32();
				crc.AddDeepHash(Database, Name, addOns);
				crc.AddDeepHash(Database, Description, addOns);
				crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
				crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
				crc.AddDeepHash(Database, RepresentationMaps, addOns);
				crc.AddDeepHash(Database, Tag, addOns);
				crc.AddDeepHash(Database, ElementType, addOns);
				crc.Add((byte)PredefinedType.Data);
				if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
				// When addOns is null or has no entry for this id, null is passed on to
				// DeepHashExpressSet.
				List<IfcId> hashIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ids2)) ? ids2 : null;
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, hashIds, addOns, true));
			return crc.Inverse;
		}
		/// <summary>
		/// Compares against an object that may live in another database, following the same
		/// attribute order as DeepHash and returning false at the first mismatch. After the
		/// attributes, it compares the add-on lists of both objects, each looked up under its own
		/// id in its own map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) return false;
			if (!(item is IfcEvaporatorType B)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, Name                    , thisAddOns, B.Database, B.Name                    , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, Description             , thisAddOns, B.Database, B.Description             , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, ApplicableOccurrence    , thisAddOns, B.Database, B.ApplicableOccurrence    , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets            , thisAddOns, B.Database, B.HasPropertySets            , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, RepresentationMaps      , thisAddOns, B.Database, B.RepresentationMaps      , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, Tag                     , thisAddOns, B.Database, B.Tag                     , itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(               Database, ElementType             , thisAddOns, B.Database, B.ElementType             , itemAddOns)) return false;

			// PredefinedType carries no reference, so plain entry equality is enough.
			if (PredefinedType != B.PredefinedType) return false;

			List<IfcId> hashIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ids2)) ? ids2 : null;
			// The other object's add-ons are keyed by B.IfcId in itemAddOns, not by this object's
			// id.
			List<IfcId> bashIds = (itemAddOns != null && itemAddOns.TryGetValue(B.IfcId, out List<IfcId> ids3)) ? ids3 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, hashIds, thisAddOns, B.Database, bashIds, itemAddOns, true);
		}
	}
}
