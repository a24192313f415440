using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	/// <summary>
	/// IfcEvaporativeCoolerType<br />
	/// The <span>IfcEvaporativeCoolerType</span> defines the commonly shared information for occurrences of type <span>IfcEvaporativeCooler</span>. The set of shared information includes the loading parameters of the evaporative cooler.
	/// </summary>
	/// <remarks>
	/// <para class="MsoNormal">
	/// IfcEvaporativeCoolerComponent</para>
	/// <ul type="disc">
	///   <li class="MsoListParagraph"><b>Occurrence Attributes</b> are handled by Objectified
	///     Relationship <a href="lexical/IfcRelAssigns.htm">IfcRelDefinesByType</a>. <b style="mso-bidi-font-weight:normal"><i style="mso-bidi-font-style:normal">
	///     No Occurrence Attributes</i></b>. <o:p></o:p></li>
	///   <li class="MsoListParagraph"><b>Predefined Types</b> <span style="mso-spacerun:yes">? </span>Predefined
	///     type list <span class="Enum">IfcEvaporativeCoolerTypeEnum</span> additional to <b>User
	///     defined</b> and <b>Not defined</b>:<ul style="margin-top:0in" type="circle">
	///       <li class="MsoListParagraphCxSpMiddle" style="mso-list:l0 level2 lfo3; mso-add-space:
	///       auto;">DIRECTEVAPORATIVECOOLER, defines that the evaporative cooler is
	///       of direct type.</li>
	///     	<li class="MsoListParagraphCxSpMiddle" style="mso-list:l0 level2 lfo3; mso-add-space:
	///       auto;">INDIRECTEVAPORATIVECOOLER, defines that the evaporative cooler is
	///       of indirect type.</li>
	///     	<li class="MsoListParagraphCxSpMiddle" style="mso-list:l0 level2 lfo3; mso-add-space:
	///       auto;">INDIRECTDIRECTEVAPORATIVECOOLER, defines that the evaporative
	///       cooler is of indirect/direct type. <o:p></o:p></li>
	///     </ul>
	///   </li>
	///   <li class="MsoListParagraphCxSpLast"><b>Inheritance</b> <span style="mso-spacerun:yes">? 
	///     </span><b style="mso-bidi-font-weight:normal"><i style="mso-bidi-font-style:normal"><a href="lexical/IfcTypeProduct.htm">IfcTypeProduct</a></i></b>, indirectly the rooting
	///     type <a href="lexical/IfcRoot.htm">IfcRoot</a> exposes GlobalId, Name, Description
	///     and Tag (additional to <a href="lexical/IfcTypeObject.htm">IfcTypeObject</a> already
	///     ApplicableOccurrence).</li>
	///   <li class="MsoListParagraphCxSpLast">No Constraints </li>
	/// </ul>
	/// </remarks>
	public sealed class IfcEvaporativeCoolerType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// Entry pairs a state (DataEntry) with a value; only a Value state carries a meaningful
		/// enum, and the hash and equality code relies on that state.
		/// </summary>
		public readonly Entry<IfcEvaporativeCoolerTypeEnum /* IfcEvaporativeCoolerTypeEnum */> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcEvaporativeCoolerType; }
		/// <summary>
		/// The public constructor computes the content hash from the arguments and then registers
		/// the record in its database. The private constructor below does not register, so a parsed
		/// record is built without AddToDatabase.
		/// </summary>
		public IfcEvaporativeCoolerType(
			IfcDatabase database, IfcId id, QGuid globalId_1, 
			Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */, 
			Entry<IfcId /* IfcLabel */> name_3 /* optional */, 
			Entry<IfcId /* IfcText */> description_4 /* optional */, 
			Entry<IfcId /* IfcLabel */> applicableOccurrence_5 /* optional */, 
			Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcPropertySetDefinition */> hasPropertySets_6 /* optional */, 
			Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcRepresentationMap */> representationMaps_7 /* optional */, 
			Entry<IfcId /* IfcLabel */> tag_8 /* optional */, 
			Entry<IfcId /* IfcLabel */> elementType_9 /* optional */, 
			Entry<IfcEvaporativeCoolerTypeEnum /* IfcEvaporativeCoolerTypeEnum */> predefinedType_10) : 
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, 
				ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Registration runs last, after the chained constructor has set every field including
			// PredefinedType, so the database never sees a half-built record.
			AddToDatabase();
		}
		/// <summary>
		/// Builds the record without adding it to the database. The parser uses it so the caller
		/// decides whether and when the record is registered.
		/// </summary>
		IfcEvaporativeCoolerType(
			IfcDatabase database, IfcId id, QGuid globalId_1, 
			Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */, 
			Entry<IfcId /* IfcLabel */> name_3 /* optional */, 
			Entry<IfcId /* IfcText */> description_4 /* optional */, 
			Entry<IfcId /* IfcLabel */> applicableOccurrence_5 /* optional */, 
			Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcPropertySetDefinition */> hasPropertySets_6 /* optional */, 
			Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcRepresentationMap */> representationMaps_7 /* optional */, 
			Entry<IfcId /* IfcLabel */> tag_8 /* optional */, 
			Entry<IfcId /* IfcLabel */> elementType_9 /* optional */, 
			Entry<IfcEvaporativeCoolerTypeEnum /* IfcEvaporativeCoolerTypeEnum */> predefinedType_10,
			uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}
		/// <summary>
		/// Spawn<br />
		/// Method to spawn a new IfcEvaporativeCoolerType that is added to the database.
		/// </summary>
		/// <remarks>
		/// Method creates a new IfcEvaporativeCoolerType instance that is added to the database.
		/// Default values are given to all fields that are not passed as arguments by the method.
		/// A new and unique GlobalId is generated or given by method parameter.
		/// </remarks>
		/// <param name="db"> database </param>
		/// <param name="globalId_1"> GlobalId </param>
		/// <param name="ownerHistory_2"> optional OwnerHistory </param>
		/// <param name="name_3"> optional Name </param>
		/// <param name="description_4"> optional Description </param>
		/// <param name="applicableOccurrence_5"> optional ApplicableOccurrence </param>
		/// <param name="hasPropertySets_6"> optional HasPropertySets </param>
		/// <param name="representationMaps_7"> optional RepresentationMaps </param>
		/// <param name="tag_8"> optional Tag </param>
		/// <param name="elementType_9"> optional ElementType </param>
		/// <param name="predefinedType_10"> PredefinedType </param>
		/// <returns> a new IfcEvaporativeCoolerType database record</returns>
		public static IfcEvaporativeCoolerType Spawn(
			IfcDatabase db, QGuid globalId_1, 
			Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */, 
			Entry<IfcId /* IfcLabel */> name_3 /* optional */, 
			Entry<IfcId /* IfcText */> description_4 /* optional */, 
			Entry<IfcId /* IfcLabel */> applicableOccurrence_5 /* optional */, 
			Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcPropertySetDefinition */> hasPropertySets_6 /* optional */, 
			Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcRepresentationMap */> representationMaps_7 /* optional */, 
			Entry<IfcId /* IfcLabel */> tag_8 /* optional */, 
			Entry<IfcId /* IfcLabel */> elementType_9 /* optional */, 
			Entry<IfcEvaporativeCoolerTypeEnum /* IfcEvaporativeCoolerTypeEnum */> predefinedType_10)
		{
			// GlobalId must be unique within a database; spawning a duplicate throws before any id
			// is used.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception($"IfcEvaporativeCoolerType.Spawn : database already contains guid {globalId_1.IfcGuid}");
			// The new id is one above the current maximum, e.g. a database whose largest id is 41
			// gets the new record as 42.
			return new IfcEvaporativeCoolerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}
		/// <summary>
		/// Fields are read by position, starting at 1 because entry 0 is the GlobalId, which
		/// arrives already parsed. Missing trailing fields are read as "$" (unset). A field that
		/// fails to parse is logged, replaced by a null entry, and clears the success flag. A
		/// record is still returned, so one bad attribute does not stop the file from loading.
		/// </summary>
		public static (bool, IfcBase) TryEvaporativeCoolerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcOwnerHistory */> ownerHistory_2 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcLabel */> name_3 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcText */> description_4 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcLabel */> applicableOccurrence_5 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcPropertySetDefinition */> hasPropertySets_6 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}"); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId> /* set 1:? of IfcRepresentationMap */> representationMaps_7 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}"); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcLabel */> tag_8 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId /* IfcLabel */> elementType_9 /* optional */)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}"); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcEvaporativeCoolerTypeEnum /* IfcEvaporativeCoolerTypeEnum */> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.ERROR, $"IfcEvaporativeCoolerType {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcEvaporativeCoolerTypeEnum> from {s}"); predefinedType_10 = new Entry<IfcEvaporativeCoolerTypeEnum>(DataEntry.Null, IfcEvaporativeCoolerTypeEnum.NULL); }
			return (success, new IfcEvaporativeCoolerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
		}
		public override string ToString()
		{
			// Attribute order must match the positions read by
			// TryEvaporativeCoolerTypeFromIfcString so a written record reads back the same. Label
			// and text fields go through SelectToIfcString with the database, while plain
			// references do not.
			return
				$"{this.IfcId.ToIfcString()}= IFCEVAPORATIVECOOLERTYPE({(global::ImportIO.ToIfcString(GlobalId))}," +
				$"{ImportIO.ToIfcString(OwnerHistory)}," +
				$"{ImportIO.SelectToIfcString(Name,Database)}," +
				$"{ImportIO.SelectToIfcString(Description,Database)}," +
				$"{ImportIO.SelectToIfcString(ApplicableOccurrence,Database)}," +
				$"{ImportIO.ToIfcString(HasPropertySets)}," +
				$"{ImportIO.ToIfcString(RepresentationMaps)}," +
				$"{ImportIO.SelectToIfcString(Tag,Database)}," +
				$"{ImportIO.SelectToIfcString(ElementType,Database)}," +
				$"{ImportIO.ToIfcString(PredefinedType)});";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Ids are remapped through map, so referenced records should already be in map before this
		/// record is copied. GlobalId and PredefinedType are carried over unchanged, and the public
		/// constructor adds the copy to the other database.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId idCopy = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_3 = Name.IfcIdCopy(map);
			Entry<IfcId> description_4 = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
			new IfcEvaporativeCoolerType(other, idCopy, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
		}
		/// <summary>
		/// SameData also compares identity (GlobalId and OwnerHistory); SameContent does not,
		/// matching what ComputeContentHash covers.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcEvaporativeCoolerType other)
			{
				if (GlobalId != other.GlobalId) return false;
				if (OwnerHistory != other.OwnerHistory) return false;
				return SameContent(other);
			}
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcEvaporativeCoolerType other)
			{
				if (Name != other.Name) return false;
				if (Description != other.Description) return false;
				if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
				// The set comparison for HasPropertySets and the plain comparison for
				// RepresentationMaps must match ComputeContentHash, or equal records could hash
				// differently.
				if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
				if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
				if (Tag != other.Tag) return false;
				if (ElementType != other.ElementType) return false;
				if (PredefinedType != other.PredefinedType) return false;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Only content attributes feed this hash; GlobalId and OwnerHistory stay out, so two
		/// records with the same content but different identity or history get the same hash,
		/// matching SameContent rather than SameData.
		/// </summary>
		static uint ComputeContentHash(
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> applicableOccurrence_5, 
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, 
			Entry<ReadOnlyCollection<IfcId>> representationMaps_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcId> elementType_9, 
			Entry<IfcEvaporativeCoolerTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			// HasPropertySets is hashed as an unordered set, so reordered members give the same
			// hash; RepresentationMaps on the next line is hashed as plain content, so order is
			// not ignored there. Keep this split in step with SameContent and DeepHash.
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// The state byte goes in first and the enum byte only for a Value state, so a null or
			// unset type never hashes like a real enum value. Casting to byte means enum values
			// that differ only above the low 8 bits would hash alike.
			crc.Add((byte)predefinedType_10.Data);  switch (predefinedType_10.Data) { case DataEntry.Value: crc.Add((byte)predefinedType_10.Value); break; }
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// The attributes are hashed by following their references, followed by a hash of any
		/// add-ons listed under this record's id. A null addOns map or a missing entry adds the
		/// hash of a null add-on list. The callAsAddOn argument is not read here.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 result = new Crc32();
			result.AddDeepHash(Database, Name, addOns);
			result.AddDeepHash(Database, Description, addOns);
			result.AddDeepHash(Database, ApplicableOccurrence, addOns);
			result.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			result.AddDeepHash(Database, RepresentationMaps, addOns);
			result.AddDeepHash(Database, Tag, addOns);
			result.AddDeepHash(Database, ElementType, addOns);
			// The enum is hashed the same way as in ComputeContentHash: the state byte always, the
			// value byte only for a Value state.
			result.Add((byte)PredefinedType.Data); switch (PredefinedType.Data) { case DataEntry.Value: result.Add((byte)PredefinedType.Value); break; };
			List<IfcId> listAddOn = addOns != null && addOns.TryGetValue(this.IfcId, out listAddOn) ? listAddOn : null;
			result.Add(Database.DeepHashExpressSet(listAddOn, addOns, true));
			return result.Inverse;
		}
		/// <summary>
		/// This mirrors DeepHash field for field: references are compared through each record's own
		/// database, the enum directly, then the add-on sets as unordered sets. Any change here
		/// must be made in DeepHash too.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcEvaporativeCoolerType other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
			if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
			if (PredefinedType != other.PredefinedType) return false;
			// When either map is null or has no entry for the record, the add-on list compared is
			// null.
			List<IfcId> listAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out listAddOn) ? listAddOn : null;
			List<IfcId> itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOn) ? itemAddOn : null;
			return Database.DeepEqualsExpressSet(listAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
		}
	}
}
