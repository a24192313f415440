/*
 * Represents one IFCPROCEDURE record held in an IfcDatabase: a process whose only own field is an
 * optional procedure-type enum, added to the Identification and LongDescription fields kept by
 * IfcProcess. Records are created by Spawn, which picks the next free id, by
 * TryProcedureFromIfcString, which rebuilds one from the field strings of a parsed line, and by
 * AddCopyTo. All three go through the public constructor, which computes a content hash and
 * registers the record. ToString writes the fields back in the positions the parser reads them
 * from. Comparison works on three levels: SameData includes the identity fields, SameContent and
 * its hash leave them out, and DeepHash and DeepEquals follow references into the database.
 */
namespace NotIfc.Ifc4x3Add2 {
	/// <summary>IfcProcedure</summary>
	public sealed class IfcProcedure : IfcProcess {
		#region Attributes
		/// <summary>
		/// Unlike the other Entry fields of a procedure, this one holds an enum value rather than
		/// an IfcId, so it is hashed, compared and written directly instead of being resolved
		/// through the database.
		/// </summary>
		public readonly Entry<IfcProcedureTypeEnum> PredefinedType;
		#endregion Attributes

		/// <summary>Returns the class id of this entity</summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcProcedure;
		}

		#region Constructor
		/// <summary>Spawn a new IfcProcedure</summary>
		public IfcProcedure(IfcDatabase database, IfcId id
		, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8)) {
			// Registration runs only after the chained constructors have set every field and the
			// content hash, so the record is complete when it enters the database; Spawn, the
			// parser and AddCopyTo all reach this point.
			AddToDatabase();
		}

		/// <summary>Private Constructor: when you want to add an ID in the database dictionary yourself</summary>
		private IfcProcedure(IfcDatabase database, IfcId id
		, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash) {
			PredefinedType = predefinedType_8;
		}

		/// <summary>Database must be mutable</summary>
		/// <exception cref="System.Exception"></exception>
		public static IfcProcedure Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8)
		{
			// A guid that already maps to an id in db is rejected; only a null lookup result
			// counts as free.
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new System.Exception("IfcProcedure.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one above the current maximum, e.g. a database whose highest id is 41
			// gives the new procedure id 42.
			return new IfcProcedure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, predefinedType_8);
		}
		/// <summary>Creates IfcProcedure from string. Returns ok false if a field cannot be parsed.</summary>
		public static (bool ok, IfcBase result) TryProcedureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			// A bad field does not stop parsing: allOk records the failure, every field still
			// receives a value, and the record is built and added even when ok comes back false,
			// leaving the decision to the caller.
			bool allOk = true;
			string s;
			// Position 0 of data corresponds to the guid, which arrives already parsed as
			// globalId_1. Missing trailing positions become "$", the STEP unset marker, e.g. a
			// list of 6 strings leaves longDescription and predefinedType unset.
			s = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_ownerHistory_2)) {
				allOk = false;
				// The error names the record id and the raw text; the field then falls back to a
				// Null entry so the constructor still receives a well-formed value.
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_name_3)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_description_4)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_objectType_5)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_identification_6)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_longDescription_7)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedure {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_longDescription_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcProcedureTypeEnum> parsed_predefinedType_8)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedure {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcProcedureTypeEnum> from " + s);
				// NULL is only a placeholder beside DataEntry.Null; ComputeContentHash and
				// DeepHash add the value byte only for DataEntry.Value, so the placeholder never
				// reaches a hash.
				parsed_predefinedType_8 = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL);
			}
			// Because the public constructor is used, the parsed record is hashed and added to
			// database under the given id here, whatever allOk says.
			return (allOk, new IfcProcedure(database, id
			, globalId_1, parsed_ownerHistory_2, parsed_name_3, parsed_description_4, parsed_objectType_5, parsed_identification_6, parsed_longDescription_7, parsed_predefinedType_8));
		}
		#endregion Constructor

		#region Export
		/// <summary>Returns ToIfcString converted data fields in ifc4x3add2 syntax</summary>
		public override string ToString() {
			// Fields follow constructor order and the same positions that
			// TryProcedureFromIfcString reads. Name through LongDescription go through
			// SelectToIfcString, which is given the database, while OwnerHistory and
			// PredefinedType use the plain overloads.
			return "" + $"{ImportIO.ToIfcString(IfcId)}= IFCPROCEDURE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(Identification, Database) + "," + ImportIO.SelectToIfcString(LongDescription, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}
		/// <summary>Returns the IfcId's of IfcBase objects referenced by this object (not including null referencces)</summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
			// Nothing is added to the base list, because PredefinedType is an enum and refers to
			// no other record.
			return base.ReferencedIfcIds();
		}
		/// <summary>Creates a copy of this object and adds it to other. IfcId's of referenced objects are taken from map.</summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, NotIfc.Ifc4x3Add2.IfcDatabase other) {
			// The record's own id and each reference are translated through map; GlobalId and
			// PredefinedType hold no ids and are copied unchanged.
			var id = IfcId.IfcIdCopy(map);
			var eOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var eName = ImportExtensions.IfcIdCopy(Name, map);
			var eDescription = ImportExtensions.IfcIdCopy(Description, map);
			var eObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
			var eIdentification = ImportExtensions.IfcIdCopy(Identification, map);
			var eLongDescription = ImportExtensions.IfcIdCopy(LongDescription, map);
			// The public constructor adds the copy to other, so the new instance needs no return
			// value.
			new IfcProcedure(other, id
			, GlobalId, eOwnerHistory, eName, eDescription, eObjectType, eIdentification, eLongDescription, PredefinedType);
		}
		/// <summary>Returns if this object has the same data content as the item</summary>
		public override bool SameData(IIfcBase item) {
			if (item != null) {
				if (item is IfcProcedure r) {
					// SameData requires an equal GlobalId and OwnerHistory on top of SameContent,
					// so two records with different guids can be SameContent but are never
					// SameData.
					if (GlobalId == r.GlobalId) {
						if (OwnerHistory == r.OwnerHistory) {
							return SameContent(r);
						}
					}
				}
			}
			return false;
		}
		/// <summary>Returns if this object has the same content as the item (ignoring the globalId)</summary>
		public override bool SameContent(IIfcBase item) {
			if (item != null) {
				if (item is IfcProcedure r) {
					// References are compared as entries, not by the records they point to;
					// DeepEquals resolves them through the database instead.
					if (Name == r.Name) {
						if (Description == r.Description) {
							if (ObjectType == r.ObjectType) {
								if (Identification == r.Identification) {
									if (LongDescription == r.LongDescription) {
										if (PredefinedType == r.PredefinedType) {
											return true;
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
		/// Hashes exactly the fields SameContent compares, in the same order, with GlobalId and
		/// OwnerHistory left out on both sides; a field added to one of the two must be added to
		/// the other as well.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcProcedureTypeEnum> predefinedType_8) {
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, identification_6);
			ImportIO.Add(crc, longDescription_7);
			// The Data state byte goes in first and the value byte follows only for
			// DataEntry.Value, e.g. a Null entry adds one byte and a set enum two, so a Null entry
			// hashes by its state alone.
			crc.Add((byte)predefinedType_8.Data);
			if (predefinedType_8.Data == DataEntry.Value) { crc.Add((byte)predefinedType_8.Value); }
			return crc.Inverse;
		}
		#endregion Export

		#region Deep Comparison
		/// <summary>Returns all AddOns that should be called according to governing standards</summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
			// An empty sequence means this record is not attached to any other record as an
			// add-on.
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		/// <summary>Returns a hash code that is equal for deep equal objects. Also calls addOns if they are there</summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
			var c = new Obtevia.Crc32();
			// Unlike ComputeContentHash, references are hashed by what they resolve to in
			// Database, with the addOns map passed along, so equal records stored under different
			// ids can still hash alike.
			ImportDeepComparison.AddDeepHash(c, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, LongDescription, addOns);
			c.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { c.Add((byte)PredefinedType.Value); }
			// Looks up the add-ons registered under this record's own id; a null map and a missing
			// key both give null.
			var callAddons = addOns != null && addOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> addOnsOfThis) ? addOnsOfThis : null;
			// The add-on hash is mixed in last, after all own fields.
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, callAddons, addOns, true));
			return c.Inverse;
		}
		/// <summary>Deep Equality match. Also calls addOns if they are there</summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
			// The checks fail fast in the same order in which DeepHash feeds its fields, so that
			// records DeepEquals accepts also give equal DeepHash values.
			if (item == null) { return false; }
			if (!(item is IfcProcedure i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, i.Database, i.Identification, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, i.Database, i.LongDescription, itemAddOns)) { return false; }
			if (PredefinedType != i.PredefinedType) { return false; }
			// Each side takes its add-ons from its own map under its own id, because the two
			// records may sit in different databases with different ids.
			var callAddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> addOnsOfThis) ? addOnsOfThis : null;
			var callAddons2 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out System.Collections.Generic.List<IfcId> addOnsOfThis2) ? addOnsOfThis2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, callAddons, thisAddOns, i.Database, callAddons2, itemAddOns, true)) { return false; }
			return true;
		}
		#endregion Deep Comparison
	}
}
