/*
 * Stores a duct silencer type record in an IfcDatabase, adding a predefined type enum to the
 * attributes that the base flow treatment device type holds. A record is made in one of four ways.
 * It can be parsed from a list of STEP attribute strings, or created by Spawn under the id one
 * above the database maximum. AddCopyTo copies it under a mapped id, and SpawnDeepCopyTo copies it
 * into another database, reusing a deep-equal record that already exists there. A CRC32 content
 * hash over every attribute except the GUID and owner history is computed before construction and
 * handed to the base. SameContent, DeepHash and DeepEquals work over that same attribute set.
 */
using ImportIO = NotIfc.ImportIO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcDuctSilencerType : IfcFlowTreatmentDeviceType
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcDuctSilencerType;
		}
		/// <summary>
		/// The one attribute this class adds; it is a plain enum rather than an id, so copying
		/// passes it through unchanged and no id mapping touches it.
		/// </summary>
		public readonly Entry<IfcDuctSilencerTypeEnum> PredefinedType;

		/// <summary>
		/// The public constructor derives the content hash from the attributes, then registers the
		/// finished object, so every call through it adds a record to the database.
		/// </summary>
		public IfcDuctSilencerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs only after the chained constructor has set PredefinedType, so the object is
			// complete when it is registered.
			this.AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. SpawnDeepCopyTo uses it for a lookup probe with a null
		/// database and for a new object that it registers itself once the id is fixed.
		/// </summary>
		private IfcDuctSilencerType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			this.PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Rejects a GUID that the database already maps to an id by throwing, so Spawn never
		/// creates a second record for one GUID; the new id is MaxIfcId() + 1, for example #42 when
		/// the highest id is 41.
		/// </summary>
		public static IfcDuctSilencerType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcDuctSilencerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcDuctSilencerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// The GUID arrives already parsed as globalId_1, so index 0 is not read here and owner
		/// history starts at index 1. Each attribute that fails to parse logs an error, clears ok
		/// and falls back to a Null entry, so an object is still built and registered when ok is
		/// false.
		/// </summary>
		public static (bool, IfcBase) TryDuctSilencerTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool ok = true;

			Entry<IfcId> ownerHistory_2;
			{
				// A list too short to hold this attribute is read as if it were written "$", so a
				// truncated record goes through the same parse as an explicitly unset one.
				string s = 1 < data.Count ? data[1] : "$";
				if (!ImportIO.TryFromIfcString(s, out ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			Entry<IfcId> name_3;
			{
				string s = 2 < data.Count ? data[2] : "$";
				if (!ImportIO.TryFromIfcString(s, out name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			Entry<IfcId> description_4;
			{
				string s = 3 < data.Count ? data[3] : "$";
				if (!ImportIO.TryFromIfcString(s, out description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			Entry<IfcId> applicableOccurrence_5;
			{
				string s = 4 < data.Count ? data[4] : "$";
				if (!ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
			{
				string s = 5 < data.Count ? data[5] : "$";
				// Collection attributes fall back to the shared empty id collection rather than a
				// null reference.
				if (!ImportIO.TryFromIfcString(s, out hasPropertySets_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			}

			Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
			{
				string s = 6 < data.Count ? data[6] : "$";
				if (!ImportIO.TryFromIfcString(s, out representationMaps_7)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			}

			Entry<IfcId> tag_8;
			{
				string s = 7 < data.Count ? data[7] : "$";
				if (!ImportIO.TryFromIfcString(s, out tag_8)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			Entry<IfcId> elementType_9;
			{
				string s = 8 < data.Count ? data[8] : "$";
				if (!ImportIO.TryFromIfcString(s, out elementType_9)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			Entry<IfcDuctSilencerTypeEnum> predefinedType_10;
			{
				string s = 9 < data.Count ? data[9] : "$";
				// The enum falls back to the NULL member with a Null entry, matching the two-part
				// form that ComputeContentHash expects.
				if (!ImportIO.TryFromIfcString(s, out predefinedType_10)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcDuctSilencerType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDuctSilencerTypeEnum> from " + s); predefinedType_10 = new Entry<IfcDuctSilencerTypeEnum>(DataEntry.Null, IfcDuctSilencerTypeEnum.NULL); }
			}

			// Built through the public constructor, so the parsed object enters the database even
			// when some attributes failed.
			return (ok, new IfcDuctSilencerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}

		/// <summary>
		/// Attributes come out in STEP order. The five reference attributes go through
		/// SelectToIfcString with the database, while the others use ToIfcString. The GUID uses
		/// global::ImportIO, which is the top-level type of that name, not the NotIfc alias.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId) + "= IFCDUCTSILENCERTYPE(" + global::ImportIO.ToIfcString(GlobalId) + ","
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
		/// The predefined type holds no id, so this type references exactly what the base reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Every id-bearing attribute is translated through map while the GUID and PredefinedType
		/// are kept as they are. The public constructor recomputes the hash from the mapped
		/// attributes and registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_x = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = this.Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = this.Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = this.Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = this.ElementType.IfcIdCopy(map);
			new IfcDuctSilencerType(other, id_x, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}

		/// <summary>
		/// An id already present in map was copied or matched earlier, so the whole body is
		/// skipped. That keeps shared references from being copied twice. Referenced objects are
		/// spawned first so that the hash below is computed from target-side ids.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				Entry<IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = this.HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = this.RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> tag_8 = this.Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> elementType_9 = this.ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A GUID already taken in the target is replaced by a fresh one, so the copy never
				// collides with an existing record's GUID.
				Obtevia.QGuid globalId_new = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
				{
					// The probe has a null database and a Null id and is never registered; it
					// exists only to ask the target for records whose content matches.
					var existingCandidates = target.ExistingIfcId(new IfcDuctSilencerType(null, NotIfc.IfcId.Null, globalId_new, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash));
					if (existingCandidates != null)
					{
						// Candidates are tried in ascending id order, so when several are
						// deep-equal the lowest id is reused and repeated runs give the same
						// mapping.
						foreach (IfcId existingCandidate in existingCandidates.OrderBy((x) => { return x.Id; }))
						{
							IfcDuctSilencerType existingObject = (IfcDuctSilencerType)target.GetObject(existingCandidate);
							// Passing false for callAsAddOn compares this object as a main record.
							// The add-on maps of both sides take part, so a candidate with
							// different add-ons is not reused.
							if (this.DeepEquals(thisAddOns, existingObject, targetAddOns, false))
							{
								map.Add(this.IfcId, existingCandidate);
								return;
							}
						}
					}
				}
				// No reusable match was found, so a new record gets MaxIfcId() + 1. The private
				// constructor is used because the hash is already known, which is why
				// AddToDatabase is called explicitly.
				IfcDuctSilencerType new_id = new IfcDuctSilencerType(target, new IfcId(target.MaxIfcId() + 1), globalId_new, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
				new_id.AddToDatabase();
				map.Add(this.IfcId, new_id.IfcId);
				// Add-ons are copied only for a newly created record; a reused record keeps the
				// add-ons it already has in the target. Ids that no longer resolve in the source
				// database are skipped by the null filter.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> xAddOns) && xAddOns != null)
				{
					foreach (IfcBase new_addId in xAddOns.Select((id) => { return Database.GetObject(id); }).Where((x) => { return x != null; }))
					{
						new_addId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, new_id.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing, which fits AddOnTo returning no hook ids: this type never attaches to
		/// another object as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Adds GUID and owner-history equality to SameContent, so two records can share content
		/// yet differ as data.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcDuctSilencerType typedItem))
			{
				return false;
			}
			if (GlobalId != typedItem.GlobalId)
			{
				return false;
			}
			if (OwnerHistory != typedItem.OwnerHistory)
			{
				return false;
			}
			return SameContent(typedItem);
		}

		/// <summary>
		/// The class is sealed, so the type test alone rules out subclasses. HasPropertySets uses
		/// the ExpressSet comparison and RepresentationMaps the plain one, the same pairing
		/// ComputeContentHash uses for those two attributes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcDuctSilencerType typedItem))
			{
				return false;
			}
			if (Name != typedItem.Name)
			{
				return false;
			}
			if (Description != typedItem.Description)
			{
				return false;
			}
			if (ApplicableOccurrence != typedItem.ApplicableOccurrence)
			{
				return false;
			}
			if (!HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets))
			{
				return false;
			}
			if (!RepresentationMaps.ContentEquals(typedItem.RepresentationMaps))
			{
				return false;
			}
			if (Tag != typedItem.Tag)
			{
				return false;
			}
			if (ElementType != typedItem.ElementType)
			{
				return false;
			}
			if (PredefinedType != typedItem.PredefinedType)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Attributes are added in a fixed order, so reordering these calls changes every hash. The
		/// enum adds its Data state byte, plus the enum byte only when Data is Value: a set value
		/// adds two bytes and a Null entry adds one. The result is crc.Inverse.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSilencerTypeEnum> predefinedType_10)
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
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// Returns no ids, so this record is never treated as an add-on hooked onto another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows ComputeContentHash, except that each reference is hashed through
		/// ImportDeepComparison from the database and the add-on map instead of as a raw id. The
		/// set of add-ons attached to this record is mixed in last.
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
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			// A null map, or one with no entry for this id, passes null on as the add-on list.
			List<IfcId> filteredAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> baseAddons) ? baseAddons : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, filteredAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares attribute by attribute across two databases, resolving references through each
		/// side's own database and add-on map. The first mismatch returns false, and the attached
		/// add-on lists are compared as a set at the end.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcDuctSilencerType typedItem))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != typedItem.PredefinedType)
			{
				return false;
			}
			// Each side looks up its own id in its own add-on map, because the two objects can
			// live in different databases with unrelated ids.
			List<IfcId> thisDetailAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tempThis) ? tempThis : null;
			List<IfcId> itemDetailAddOns = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> tempOther) ? tempOther : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisDetailAddOns, thisAddOns, typedItem.Database, itemDetailAddOns, itemAddOns, true);
		}
	}
}
