/*
 * Represents one transformer type record held in an IfcDatabase: the attributes its base type
 * holds plus a predefined-type enum. Instances come from Spawn for new records, from
 * TryTransformerTypeFromIfcString for parsed lines, or from AddCopyTo when cloning into another
 * database. All three paths end in the public constructor, which computes a content hash and
 * registers the object. ToString writes the fields back in the order the parser reads them.
 * SameData, SameContent and ComputeContentHash form a shallow comparison over the record's own
 * values, while DeepHash and DeepEquals follow references and add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Sealed, so the `as IfcTransformerType` checks in SameData, SameContent and DeepEquals match
	/// only exact instances of this type.
	/// </summary>
	public sealed class IfcTransformerType : IfcEnergyConversionDeviceType
	{
// attributes

		public readonly Entry<IfcTransformerTypeEnum> PredefinedType;


		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTransformerType;
		}

		/// <summary>
		/// Every construction path goes through here. The private overload receives the hash, and
		/// then AddToDatabase runs, so each instance built this way joins the given database,
		/// including records parsed with errors.
		/// </summary>
		public IfcTransformerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransformerTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Being private, it can only receive a hash that ComputeContentHash produced from the same
		/// arguments. It does not register the object itself.
		/// </summary>
		private IfcTransformerType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransformerTypeEnum> predefinedType_10, uint contentHash ) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash )
		{
			PredefinedType = predefinedType_10;
		}

		public static IfcTransformerType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransformerTypeEnum> predefinedType_10)
		{
			// A GUID already known to the database throws instead of producing a second record for
			// it.
			if(db.GetIfcIdForGuid(globalId_1)!=null) throw new Exception( "IfcTransformerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The id is one above the database's current maximum; a maximum of 41 gives 42. The
			// public constructor then registers the record.
			return new IfcTransformerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10 );
		}

		/// <summary>
		/// data holds raw attribute texts by position. Index 0 is never read because the GUID
		/// arrives already parsed as globalId_1. A field that fails to parse is logged as an error
		/// and replaced with a null entry, and parsing carries on. The returned flag is false if
		/// any field failed, but the object is still built and added to the database.
		/// </summary>
		public static (bool, IfcBase) TryTransformerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool noerrors = true;

			string s;
			// Any index past the end of data is read as "$", the STEP unset marker. A short list
			// therefore gives unset trailing attributes rather than an index exception.
			s = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if( ! ImportIO.TryFromIfcString(s, out ownerHistory_2))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if( ! ImportIO.TryFromIfcString(s, out name_3))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if( ! ImportIO.TryFromIfcString(s, out description_4))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> applicableOccurrence_5;
			if( ! ImportIO.TryFromIfcString(s, out applicableOccurrence_5))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$";
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			if( ! ImportIO.TryFromIfcString(s, out hasPropertySets_6))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
				// Collection fields fall back to a Null entry carrying
				// ImportIO.EmptyIfcIdCollection instead of IfcId.Null.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			if( ! ImportIO.TryFromIfcString(s, out representationMaps_7))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+s);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> tag_8;
			if( ! ImportIO.TryFromIfcString(s, out tag_8))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 8 < data.Count ? data[8] : "$";
			Entry<IfcId> elementType_9;
			if( ! ImportIO.TryFromIfcString(s, out elementType_9))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from "+s);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = 9 < data.Count ? data[9] : "$";
			Entry<IfcTransformerTypeEnum> predefinedType_10;
			if( ! ImportIO.TryFromIfcString(s, out predefinedType_10))
			{
				noerrors = false;
				Messages.Handle(Messages.Type.Error, "IfcTransformerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcTransformerTypeEnum> from "+s);
				// The enum fallback pairs the Null data state with the enum's NULL member.
				predefinedType_10 = new Entry<IfcTransformerTypeEnum>(DataEntry.Null, IfcTransformerTypeEnum.NULL);
			}
			// Uses the public constructor, so the record is hashed and added to database before
			// the tuple is returned.
			return (noerrors, new IfcTransformerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}


		/// <summary>
		/// Emits the attributes in the same positions TryTransformerTypeFromIfcString reads, from
		/// GlobalId through PredefinedType. The fields written with SelectToIfcString are given the
		/// Database; the others use plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCTRANSFORMERTYPE("
				+ GlobalId.ToIfcString()+","
				+ OwnerHistory.ToIfcString()+","
				+ Name.SelectToIfcString(Database)+","
				+ Description.SelectToIfcString(Database)+","
				+ ApplicableOccurrence.SelectToIfcString(Database)+","
				+ HasPropertySets.ToIfcString()+","
				+ RepresentationMaps.ToIfcString()+","
				+ Tag.SelectToIfcString(Database)+","
				+ ElementType.SelectToIfcString(Database)+","
				+ PredefinedType.ToIfcString()+");";
		}

		/// <summary>
		/// Adds nothing to the base list, because PredefinedType is an enum and holds no ids.
		/// </summary>
		public override  IEnumerable<IfcId> ReferencedIfcIds()
		{
	
			return base.ReferencedIfcIds()

				
;
		}

		/// <summary>
		/// The record's own id and each id-bearing attribute are remapped through map into the id
		/// space of other. GlobalId and PredefinedType pass unchanged. The public constructor
		/// rehashes the remapped values and registers the copy in other, so nothing needs to be
		/// returned.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_0 = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcTransformerType(other , id_0 , GlobalId , ownerHistory_2 , name_3 , description_4 , applicableOccurrence_5 , hasPropertySets_6 , representationMaps_7 , tag_8 , elementType_9 , PredefinedType  ) ;
		}

		/// <summary>
		/// Requires the exact type, an equal GlobalId and an equal OwnerHistory, then hands the
		/// remaining fields to SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item != null)
			{
			IfcTransformerType other = item as IfcTransformerType;
				if(other != null)
				{
					if(GlobalId ==  other.GlobalId)
					{
						if(OwnerHistory == other.OwnerHistory)
						{
							return SameContent(other);
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Compares every attribute except GlobalId and OwnerHistory, which is the same set
		/// ComputeContentHash covers. HasPropertySets uses the set comparison and
		/// RepresentationMaps the plain one, matching AddExpressSet and Add in the hash. Change
		/// these in pairs so equal content keeps hashing alike.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item != null)
			{
			IfcTransformerType other = item as IfcTransformerType;
				if(other != null)
				{
					if(Name ==  other.Name)
					{
						if(Description ==  other.Description)
						{
							if(ApplicableOccurrence ==  other.ApplicableOccurrence)
							{
								if(HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
								{
									if(RepresentationMaps.ContentEquals(other.RepresentationMaps))
									{
										if(Tag ==  other.Tag)
										{
											if(ElementType ==  other.ElementType)
											{
												return PredefinedType ==  other.PredefinedType;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Hashes the content fields in declaration order. The enum contributes its data-state
		/// byte, then its value byte only when the state is Value. A null entry feeds one byte and
		/// a valued one feeds two, so the two cases hash differently.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcTransformerTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportExtensions.Add(crc, representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			crc.Add((byte)predefinedType_10.Data);
			if( predefinedType_10.Data == DataEntry.Value )
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// This record is never attached as an add-on to another, so the sequence is empty.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Uses the field order of ComputeContentHash, but id-bearing fields are hashed by
		/// following their targets with the addOns map. The add-on list stored under this record's
		/// IfcId is then hashed as a set and folded in. That list is null when addOns is null or
		/// has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if( PredefinedType.Data == DataEntry.Value )
			{
				crc.Add((byte)PredefinedType.Value);
			}
			List<IfcId> addOn;
			addOn = addOns!=null && addOns.TryGetValue(IfcId, out addOn) ? addOn : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet( Database, addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks fields in the order DeepHash hashes them and returns false at the first mismatch.
		/// PredefinedType is compared directly. Each side then fetches its own add-on list from its
		/// own dictionary, and the two lists are compared as sets across the two databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if( item==null ) return false;
			IfcTransformerType other = item as IfcTransformerType;
			if( other==null ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Name, thisAddOns , other.Database , other.Name , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Description, thisAddOns , other.Database , other.Description , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, ApplicableOccurrence, thisAddOns , other.Database , other.ApplicableOccurrence , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEqualsExpressSet( Database , HasPropertySets, thisAddOns , other.Database, other.HasPropertySets , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, RepresentationMaps, thisAddOns , other.Database , other.RepresentationMaps , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, Tag, thisAddOns , other.Database , other.Tag , itemAddOns) ) return false;
			if( ! ImportDeepComparison.DeepEquals( Database, ElementType, thisAddOns , other.Database , other.ElementType , itemAddOns) ) return false;
			if( PredefinedType != other.PredefinedType  ) return false;
			List<IfcId> add1;
			add1 = thisAddOns!=null && thisAddOns.TryGetValue(IfcId, out add1) ? add1 : null;
			List<IfcId> add2;
			add2 = itemAddOns!=null && itemAddOns.TryGetValue(other.IfcId, out add2) ? add2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet( Database, add1, thisAddOns , other.Database, add2, itemAddOns, true);
		}

	}
}
