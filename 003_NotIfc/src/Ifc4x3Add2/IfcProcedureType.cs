/*
 * Represents one IFCPROCEDURETYPE record held in an IfcDatabase: a type-level process that adds an
 * optional procedure-type enum to the fields kept by IfcTypeProcess, among them a list of
 * property-set references. Spawn and TryProcedureTypeFromIfcString both end in the public
 * constructor, which hashes the content fields and registers the record, and AddCopyTo uses the
 * same constructor to place a remapped copy in another database. ToString writes the ten fields in
 * the positions the parser reads them from. Comparison works on three levels: SameData with guid
 * and owner history, SameContent with its matching content hash, and DeepHash and DeepEquals,
 * which resolve references and handle the property-set list through the ExpressSet helpers.
 */
namespace NotIfc.Ifc4x3Add2 {
	/// <summary>IfcProcedureType</summary>
	public sealed class IfcProcedureType : IfcTypeProcess {
		#region Attributes
		/// <summary>
		/// Unlike the other Entry fields of the type, this one holds an enum value rather than an
		/// IfcId, so it is hashed, compared and written directly instead of being resolved through
		/// the database.
		/// </summary>
		public readonly Entry<IfcProcedureTypeEnum> PredefinedType;
		#endregion Attributes

		/// <summary>Returns the class id of this entity</summary>
		public override IfcClassId ClassId() {
			return IfcClassId.IfcProcedureType;
		}

		#region Constructor
		/// <summary>Spawn a new IfcProcedureType</summary>
		public IfcProcedureType(IfcDatabase database, IfcId id
		, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcProcedureTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10)) {
			// Registration runs only after the chained constructors have set every field and the
			// content hash, so the record is complete when it enters the database; Spawn, the
			// parser and AddCopyTo all reach this point.
			AddToDatabase();
		}

		/// <summary>Private Constructor: when you want to add an ID in the database dictionary yourself</summary>
		private IfcProcedureType(IfcDatabase database, IfcId id
		, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcProcedureTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, contentHash) {
			PredefinedType = predefinedType_10;
		}

		/// <summary>Database must be mutable</summary>
		/// <exception cref="System.Exception"></exception>
		public static IfcProcedureType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcProcedureTypeEnum> predefinedType_10)
		{
			// A guid that already maps to an id in db is rejected; only a null lookup result
			// counts as free.
			if (db.GetIfcIdForGuid(globalId_1) != null) { throw new System.Exception("IfcProcedureType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			// The new id is one above the current maximum, e.g. a database whose highest id is 7
			// gives the new type id 8.
			return new IfcProcedureType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, processType_9, predefinedType_10);
		}
		/// <summary>Creates IfcProcedureType from string. Returns ok false if a field cannot be parsed.</summary>
		public static (bool ok, IfcBase result) TryProcedureTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
			// A bad field does not stop parsing: allOk records the failure, every field still
			// receives a value, and the record is built and added even when ok comes back false,
			// leaving the decision to the caller.
			bool allOk = true;
			string s;
			// Position 0 of data corresponds to the guid, which arrives already parsed, and
			// positions 1 to 9 hold ownerHistory through predefinedType. Missing trailing
			// positions become "$", the STEP unset marker, e.g. a list of 9 strings leaves only
			// predefinedType unset.
			s = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_ownerHistory_2)) {
				allOk = false;
				// The error names the record id and the raw text; the field then falls back to a
				// Null entry so the constructor still receives a well-formed value.
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_name_3)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_description_4)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_applicableOccurrence_5)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 5 ? data[5] : "$";
			// The property-set list is the only collection field here; its parse overload yields a
			// read-only collection of ids.
			if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> parsed_hasPropertySets_6)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// The fallback is a Null entry holding the shared empty collection rather than a
				// null reference, so the entry's value is still a collection.
				parsed_hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_identification_7)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_identification_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_longDescription_8)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_longDescription_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> parsed_processType_9)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from " + s);
				parsed_processType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = data.Count > 9 ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcProcedureTypeEnum> parsed_predefinedType_10)) {
				allOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"IfcProcedureType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcProcedureTypeEnum> from " + s);
				// NULL is only a placeholder beside DataEntry.Null; ComputeContentHash and
				// DeepHash add the value byte only for DataEntry.Value, so the placeholder never
				// reaches a hash.
				parsed_predefinedType_10 = new Entry<IfcProcedureTypeEnum>(DataEntry.Null, IfcProcedureTypeEnum.NULL);
			}
			// Because the public constructor is used, the parsed record is hashed and added to
			// database under the given id here, whatever allOk says.
			return (allOk, new IfcProcedureType(database, id
			, globalId_1, parsed_ownerHistory_2, parsed_name_3, parsed_description_4, parsed_applicableOccurrence_5, parsed_hasPropertySets_6, parsed_identification_7, parsed_longDescription_8, parsed_processType_9, parsed_predefinedType_10));
		}
		#endregion Constructor

		#region Export
		/// <summary>Returns ToIfcString converted data fields in ifc4x3add2 syntax</summary>
		public override string ToString() {
			// Fields follow constructor order and the same positions the parser reads. The
			// property-set list and OwnerHistory use the plain ToIfcString overloads, the other
			// references go through SelectToIfcString with the database, and the enum comes last.
			return "" + $"{ImportIO.ToIfcString(IfcId)}= IFCPROCEDURETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.SelectToIfcString(Identification, Database) + "," + ImportIO.SelectToIfcString(LongDescription, Database) + "," + ImportIO.SelectToIfcString(ProcessType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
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
			var eApplicableOccurrence = ImportExtensions.IfcIdCopy(ApplicableOccurrence, map);
			// The property-set list goes through the collection overload of IfcIdCopy with the
			// same map.
			var eHasPropertySets = ImportExtensions.IfcIdCopy(HasPropertySets, map);
			var eIdentification = ImportExtensions.IfcIdCopy(Identification, map);
			var eLongDescription = ImportExtensions.IfcIdCopy(LongDescription, map);
			var eProcessType = ImportExtensions.IfcIdCopy(ProcessType, map);
			// The public constructor adds the copy to other, so the new instance needs no return
			// value.
			new IfcProcedureType(other, id
			, GlobalId, eOwnerHistory, eName, eDescription, eApplicableOccurrence, eHasPropertySets, eIdentification, eLongDescription, eProcessType, PredefinedType);
		}
		/// <summary>Returns if this object has the same data content as the item</summary>
		public override bool SameData(IIfcBase item) {
			if (item != null) {
				if (item is IfcProcedureType r) {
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
				if (item is IfcProcedureType r) {
					// References are compared as entries, not by the records they point to;
					// DeepEquals resolves them through the database instead.
					if (Name == r.Name) {
						if (Description == r.Description) {
							if (ApplicableOccurrence == r.ApplicableOccurrence) {
								// The property-set list is compared with ContentEqualsExpressSet
								// rather than with == as the single-valued fields are.
								if (HasPropertySets.ContentEqualsExpressSet(r.HasPropertySets)) {
									if (Identification == r.Identification) {
										if (LongDescription == r.LongDescription) {
											if (ProcessType == r.ProcessType) {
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
				}
			}
			return false;
		}
		/// <summary>
		/// Hashes exactly the fields SameContent compares, in the same order, with GlobalId and
		/// OwnerHistory left out on both sides; a field added to one of the two must be added to
		/// the other as well.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> processType_9, Entry<IfcProcedureTypeEnum> predefinedType_10) {
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, applicableOccurrence_5);
			// AddExpressSet is the hashing partner of ContentEqualsExpressSet in SameContent, so
			// the list is hashed and compared through paired set helpers.
			ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
			ImportIO.Add(crc, identification_7);
			ImportIO.Add(crc, longDescription_8);
			ImportIO.Add(crc, processType_9);
			// The Data state byte goes in first and the value byte follows only for
			// DataEntry.Value, e.g. a Null entry adds one byte and a set enum two, so a Null entry
			// hashes by its state alone.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value) { crc.Add((byte)predefinedType_10.Value); }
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
			ImportDeepComparison.AddDeepHash(c, Database, ApplicableOccurrence, addOns);
			// The property-set list is deep-hashed through its set helper, the counterpart of
			// DeepEqualsExpressSet in DeepEquals.
			ImportDeepComparison.AddDeepHashExpressSet(c, Database, HasPropertySets, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, LongDescription, addOns);
			ImportDeepComparison.AddDeepHash(c, Database, ProcessType, addOns);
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
			if (!(item is IfcProcedureType i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) { return false; }
			// The property-set lists are matched through the set helper, the same one whose
			// hashing partner DeepHash uses.
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, i.Database, i.Identification, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, i.Database, i.LongDescription, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ProcessType, thisAddOns, i.Database, i.ProcessType, itemAddOns)) { return false; }
			// The enum is compared directly, since it refers to nothing that needs resolving.
			if (PredefinedType != i.PredefinedType) { return false; }
			var callAddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out System.Collections.Generic.List<IfcId> addOnsOfThis) ? addOnsOfThis : null;
			// Each side takes its add-ons from its own map under its own id, because the two
			// records may sit in different databases with different ids.
			var callAddons2 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out System.Collections.Generic.List<IfcId> addOnsOfThis2) ? addOnsOfThis2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, callAddons, thisAddOns, i.Database, callAddons2, itemAddOns, true)) { return false; }
			return true;
		}
		#endregion Deep Comparison
	}
}
