/*
 * Defines the IFC2x3 space-type entity, a spatial-structure element type with one extra attribute,
 * PredefinedType. Instances come from three routes: TrySpaceTypeFromIfcString parses a split STEP
 * parameter list, Spawn creates a new object with a fresh id, and AddCopyTo clones into another
 * database. All three end in the public constructor, which hashes the non-identity attributes and
 * registers the object through AddToDatabase. ToString writes attributes back in the order the
 * parser reads them, and the equality, content-hash and deep-hash methods walk the same attributes
 * in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
	using Obtevia;
	using Messages = Obtevia.Messages;

	public sealed class IfcSpaceType : IfcSpatialStructureElementType
	{
		/// <summary>
		/// Optional enumeration: when its Data is not Value, the stored enum value is left out of
		/// hashing.
		/// </summary>
		public readonly Entry<IfcSpaceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSpaceType;
		}
		/// <summary>
		/// Public constructor used by parsing, copying and Spawn. It computes the content hash
		/// first, chains to the private constructor, then registers the finished object, so callers
		/// must not call AddToDatabase again.
		/// </summary>
		public IfcSpaceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores PredefinedType after the base chain has stored the inherited attributes and the
		/// hash. Registration is left to the public constructor.
		/// </summary>
		IfcSpaceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Creates a new space type whose id is one above the database's current maximum. The guid
		/// check runs first, so a duplicate GlobalId throws before any object is built. No existing
		/// object is looked up or reused by content.
		/// </summary>
		public static IfcSpaceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
				throw new Exception("IfcSpaceType.Spawn : database already contains guid " + globalId_1.IfcGuid);

			return new IfcSpaceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Builds a space type from the split STEP parameters of one instance. Index 0 is not read
		/// here; the global id arrives already parsed as globalId_1, and indices 1 to 9 map to the
		/// remaining attributes in declaration order. A parameter that fails to parse is logged,
		/// replaced by a null entry, and clears success. Parsing still continues, so every bad
		/// attribute is reported.
		/// </summary>
		public static (bool, IfcBase) TrySpaceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string step_param;
            bool success = true;
			// A missing index reads as "$", the STEP unset marker, rather than indexing past the
			// end. With a 5-element list, indices 5 to 9 all take that path.
			step_param = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step_param);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			step_param = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step_param);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			step_param = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step_param);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			step_param = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcId> applicableOccurrence_5))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step_param);
				applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			step_param = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + step_param);
				// Collection attributes fall back to an empty collection rather than a null
				// reference.
				hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			step_param = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + step_param);
				representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			step_param = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcId> tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step_param);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			step_param = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcId> elementType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step_param);
				elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			step_param = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcSpaceTypeEnum> predefinedType_10))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSpaceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcSpaceTypeEnum> from " + step_param);
				predefinedType_10 = new Entry<IfcSpaceTypeEnum>(DataEntry.Null, Ifc2x3.IfcSpaceTypeEnum.NULL);
			}

			// The object is constructed and registered even when success is false; the flag only
			// tells the caller that some attributes were replaced.
			return (success, new IfcSpaceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Serialises as one STEP instance line, with attributes in the same index order the parser
		/// reads. Name, Description, ApplicableOccurrence, Tag and ElementType go through
		/// SelectToIfcString, which is given the database. The other entries use ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSPACETYPE("
				 + global::ImportIO.ToIfcString(GlobalId) + ","
				 + ImportIO.ToIfcString(OwnerHistory) + ","
				 + ImportIO.SelectToIfcString(Name, Database) + ","
				 + ImportIO.SelectToIfcString(Description, Database) + ","
				 + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
				 + ImportIO.ToIfcString(HasPropertySets) + ","
				 + ImportIO.ToIfcString(RepresentationMaps) + ","
				 + ImportIO.SelectToIfcString(Tag, Database) + ","
				 + ImportIO.SelectToIfcString(ElementType, Database) + ","
				 + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// PredefinedType is an enum and holds no ids, so the referenced ids are exactly the
		/// inherited ones.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		/// <summary>
		/// Clones into other, translating every id-valued attribute through map via IfcIdCopy.
		/// GlobalId and PredefinedType are copied unchanged. The public constructor registers the
		/// clone in other, so the instance itself is discarded.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var _id = this.IfcId.IfcIdCopy(map);
			var _OwnerHistory = OwnerHistory.IfcIdCopy(map);
			var _Name = Name.IfcIdCopy(map);
			var _Description = Description.IfcIdCopy(map);
			var _ApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
			var _HasPropertySets = HasPropertySets.IfcIdCopy(map);
			var _RepresentationMaps = RepresentationMaps.IfcIdCopy(map);
			var _Tag = Tag.IfcIdCopy(map);
			var _ElementType = ElementType.IfcIdCopy(map);
			_ = new IfcSpaceType(other, _id, GlobalId, _OwnerHistory, _Name, _Description, _ApplicableOccurrence, _HasPropertySets, _RepresentationMaps, _Tag, _ElementType, this.PredefinedType);
		}

		/// <summary>
		/// GlobalId and OwnerHistory must match before the content check runs, since SameContent
		/// excludes them.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				var _item = item as IfcSpaceType;
				if (_item != null)
				{
					if (GlobalId == _item.GlobalId)
					{
						if (OwnerHistory == _item.OwnerHistory)
						{
							return SameContent(_item);
						}
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Compares every attribute except GlobalId and OwnerHistory. HasPropertySets uses the
		/// set-style comparer and RepresentationMaps the plain one, matching the helpers used for
		/// each in ComputeContentHash and DeepHash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var _item = item as IfcSpaceType;
				if (_item != null)
				{
					if (Name == _item.Name)
					{
						if (Description == _item.Description)
						{
							if (ApplicableOccurrence == _item.ApplicableOccurrence)
							{
								if (HasPropertySets.ContentEqualsExpressSet(_item.HasPropertySets))
								{
									if (RepresentationMaps.ContentEquals(_item.RepresentationMaps))
									{
										if (Tag == _item.Tag)
										{
											if (ElementType == _item.ElementType)
											{
												if (this.PredefinedType == _item.PredefinedType)
												{
													return true;
												}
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
		/// CRC-32 over the same attributes SameContent compares, leaving out GlobalId and
		/// OwnerHistory. Two space types with different guids but equal content therefore get the
		/// same hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSpaceTypeEnum> predefinedType_10)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			ImportIO.Add(crc, tag_8);
			ImportIO.Add(crc, elementType_9);
			// When Data is not Value, only the flag byte is added; otherwise the flag byte is
			// followed by the enum value cast to a byte. This keeps an unset entry from hashing
			// like a set one.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_10.Value);

			return crc.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence: this type names no entity it adds onto.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Each reference attribute is passed with the database to AddDeepHash rather than hashed
		/// as a raw id, and PredefinedType is hashed exactly as in ComputeContentHash. Last, the
		/// add-ons listed under this IfcId are hashed as a set and folded in. There are none when
		/// addOns is null or has no entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc.Add((byte)PredefinedType.Value);
			List<IfcId> look;
			List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out look) ? look : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Structural counterpart of DeepHash: it checks the same attributes in the same order and
		/// returns false at the first difference. Each side resolves references in its own database
		/// with its own add-on map, while PredefinedType is compared directly. Finally the add-on
		/// lists found under each object's own IfcId are compared as sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			if (item == null)
				return false;
			var _item = item as IfcSpaceType;
			if (_item == null)
				return false;
			if (!Database.DeepEquals(Name, thisAddOns, _item.Database, _item.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, _item.Database, _item.Description, itemAddOns))
				return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, _item.Database, _item.ApplicableOccurrence, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, _item.Database, _item.HasPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, _item.Database, _item.RepresentationMaps, itemAddOns))
				return false;
			if (!Database.DeepEquals(Tag, thisAddOns, _item.Database, _item.Tag, itemAddOns))
				return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, _item.Database, _item.ElementType, itemAddOns))
				return false;
			if (this.PredefinedType != _item.PredefinedType)
				return false;
			List<IfcId> look;
			List<IfcId> thisAddOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out look) ? look : null;
			List<IfcId> itemAddOnsOfThis = itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out look) ? look : null;
			if (!Database.DeepEqualsExpressSet(thisAddOnsOfThis, thisAddOns, _item.Database, itemAddOnsOfThis, itemAddOns, true))
				return false;
			return true;
		}
	}
}
