/*
 * Represents an IFC4 document-information record as an immutable object stored in an IfcDatabase.
 * It has seventeen attributes held as Entry values: references to other objects by IfcId, one
 * reference list, and two enumerations. Objects enter a database in three ways: they are parsed
 * from STEP-style attribute strings, created through Spawn (which reuses an equal existing
 * object), or copied from another database by AddCopyTo or SpawnDeepCopyTo. ComputeContentHash and
 * SameContent must stay consistent, because the probe objects handed to ExistingIfcId carry that
 * hash. The four properties at the end find objects that point back at this one by scanning the
 * database.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4 {
	/// <summary>
	/// Sealed, so the `is IfcDocumentInformation` checks in SameContent and DeepEquals match
	/// exactly this type.
	/// </summary>
	public sealed class IfcDocumentInformation : IfcExternalInformation, IIfcDocumentSelect {
		/// <summary>
		/// Each attribute is an Entry whose Data says whether a value is present; the code below
		/// reads Value only after checking that Data equals DataEntry.Value.
		/// </summary>
		public readonly Entry<IfcId> Identification;
		public readonly Entry<IfcId> Name;
		public readonly Entry<IfcId> Description;
		public readonly Entry<IfcId> Location;
		public readonly Entry<IfcId> Purpose;
		public readonly Entry<IfcId> IntendedUse;
		public readonly Entry<IfcId> Scope;
		public readonly Entry<IfcId> Revision;
		public readonly Entry<IfcId> DocumentOwner;
		/// <summary>
		/// The only list-valued attribute. It is hashed, compared and copied with the ExpressSet
		/// helpers instead of the single-entry ones, and ReferencedIfcIds tolerates a null Value
		/// for it.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Editors;
		public readonly Entry<IfcId> CreationTime;
		public readonly Entry<IfcId> LastRevisionTime;
		public readonly Entry<IfcId> ElectronicFormat;
		public readonly Entry<IfcId> ValidFrom;
		public readonly Entry<IfcId> ValidUntil;
		/// <summary>
		/// The two enumerations are stored by value rather than as references, so copying passes
		/// them through unchanged and ReferencedIfcIds skips them.
		/// </summary>
		public readonly Entry<IfcDocumentConfidentialityEnum> Confidentiality;
		public readonly Entry<IfcDocumentStatusEnum> Status;

		public override IfcClassId ClassId() { return IfcClassId.IfcDocumentInformation; }
		/// <summary>
		/// Constructor for new stored objects. It derives the content hash from the attributes,
		/// fills the fields through the private constructor, and then registers the object.
		/// Constructing one therefore adds it to the given database; callers wanting reuse of an
		/// equal existing object go through Spawn instead.
		/// </summary>
		public IfcDocumentInformation(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17)
			: this(database, id, identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, ComputeContentHash(identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17))
		{
			// Runs after the private constructor has filled every field and the base has the hash,
			// so the database receives a complete object.
			AddToDatabase();
		}
		/// <summary>
		/// Assigns fields without touching the database. Spawn and SpawnDeepCopyTo use it with a
		/// null database and IfcId.Null to build probe objects for ExistingIfcId, and with a
		/// precomputed hash so the hash is not calculated twice.
		/// </summary>
		private IfcDocumentInformation(IfcDatabase database, IfcId id, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17, uint contentHash) : base (database, id, contentHash) {
			Identification = identification_1;
			Name = name_2;
			Description = description_3;
			Location = location_4;
			Purpose = purpose_5;
			IntendedUse = intendedUse_6;
			Scope = scope_7;
			Revision = revision_8;
			DocumentOwner = documentOwner_9;
			Editors = editors_10;
			CreationTime = creationTime_11;
			LastRevisionTime = lastRevisionTime_12;
			ElectronicFormat = electronicFormat_13;
			ValidFrom = validFrom_14;
			ValidUntil = validUntil_15;
			Confidentiality = confidentiality_16;
			Status = status_17;
		}

		/// <summary>
		/// Returns an existing object of equal content if the database has one, otherwise creates
		/// and registers a new one. Example: if ExistingIfcId reports ids 12 and 7, object 7 is
		/// returned; if it reports null and MaxIfcId is 40, the new object gets id 41.
		/// </summary>
		public static IfcDocumentInformation Spawn(IfcDatabase db, Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17) {
			IfcDocumentInformation s;
			// Computed once and shared by the probe and the new object, so both carry the same
			// hash.
			uint c = ComputeContentHash(identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17);
			// The probe has no database and a null id; it only carries the attributes and hash for
			// the lookup.
			var existing = db.ExistingIfcId(new IfcDocumentInformation(null, IfcId.Null, identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, c));
			// When several candidates exist the lowest id wins, so repeated calls with the same
			// content return the same object.
			if (existing != null) { return (IfcDocumentInformation) db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
			// New ids are one past the database's current maximum, so the id only stays unique
			// while no other object is added between this read and AddToDatabase below.
			s = new IfcDocumentInformation(db, new IfcId(db.MaxIfcId() + 1), identification_1, name_2, description_3, location_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, c);
			// The private constructor does not register the object, so this explicit call is what
			// adds it.
			s.AddToDatabase();
			return s;
		}

		/// <summary>
		/// Builds an object from the positional attribute strings of one parsed entity, with id as
		/// the object's own id. Every attribute is attempted even after a failure, so all parse
		/// errors are reported in one pass. A failed attribute is logged through Messages and
		/// replaced by a null entry. The object is still created and registered, and Success tells
		/// the caller whether anything was lost.
		/// </summary>
		public static (bool Success, IfcBase result) TryDocumentInformationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
			string el;
			bool success = true;
			// Missing trailing positions are read as "$", the unset marker. With only five
			// strings, for example, attributes 5 to 16 are parsed from "$" instead of indexing
			// past the end of the list.
			el = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> identification_20)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				// Fallback on failure: an entry marked DataEntry.Null holding IfcId.Null, which
				// ReferencedIfcIds skips.
				identification_20 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> name_21)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				name_21 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> description_22)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				description_22 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> location_23)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				location_23 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> purpose_24)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				purpose_24 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> intendedUse_25)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				intendedUse_25 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> scope_26)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				scope_26 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> revision_27)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				revision_27 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (8 < data.Count) ? data[8] : "$";
			// DocumentOwner and Editors are SELECT-typed, so they parse through
			// TrySelectFromIfcString, which is also given the database.
			if (!ImportIO.TrySelectFromIfcString(el, database, out Entry<IfcId> documentOwner_28)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + el);
				documentOwner_28 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (9 < data.Count) ? data[9] : "$";
			if (!ImportIO.TrySelectFromIfcString(el, database, out Entry<ReadOnlyCollection<IfcId>> editors_29)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + el);
				// The list fallback uses the shared empty collection rather than null.
				editors_29 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			el = (10 < data.Count) ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> creationTime_30)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				creationTime_30 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (11 < data.Count) ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> lastRevisionTime_31)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				lastRevisionTime_31 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (12 < data.Count) ? data[12] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> electronicFormat_32)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				electronicFormat_32 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (13 < data.Count) ? data[13] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> validFrom_33)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				validFrom_33 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (14 < data.Count) ? data[14] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcId> validUntil_34)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + el);
				validUntil_34 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			el = (15 < data.Count) ? data[15] : "$";
			// Enumerations parse straight into the enum type, and their fallback is the enum's
			// NULL member.
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcDocumentConfidentialityEnum> confidentiality_35)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDocumentConfidentialityEnum> from " + el);
				confidentiality_35 = new Entry<IfcDocumentConfidentialityEnum>(DataEntry.Null, IfcDocumentConfidentialityEnum.NULL);
			}
			el = (16 < data.Count) ? data[16] : "$";
			if (!ImportIO.TryFromIfcString(el, out Entry<IfcDocumentStatusEnum> status_36)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDocumentStatusEnum> from " + el);
				status_36 = new Entry<IfcDocumentStatusEnum>(DataEntry.Null, IfcDocumentStatusEnum.NULL);
			}
			// Constructed whether or not parsing succeeded, so the database receives the object
			// with any failed attributes set to null entries.
			return (success ? true : false, new IfcDocumentInformation(database, id, identification_20, name_21, description_22, location_23, purpose_24, intendedUse_25, scope_26, revision_27, documentOwner_28, editors_29, creationTime_30, lastRevisionTime_31, electronicFormat_32, validFrom_33, validUntil_34, confidentiality_35, status_36 ));
		}

		/// <summary>
		/// Serializes the object as one entity line. It writes its own id, the
		/// IFCDOCUMENTINFORMATION keyword and the seventeen attributes, comma-separated, in the
		/// same positional order that TryDocumentInformationFromIfcString reads. Reference
		/// attributes go through SelectToIfcString with the owning Database, and the two
		/// enumerations use plain ToIfcString.
		/// </summary>
		public override string ToString() {
			return
				ImportIO.ToIfcString(IfcId) + "= IFCDOCUMENTINFORMATION(" +
				ImportIO.SelectToIfcString(Identification, Database) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(Location, Database) + "," +
				ImportIO.SelectToIfcString(Purpose, Database) + "," +
				ImportIO.SelectToIfcString(IntendedUse, Database) + "," +
				ImportIO.SelectToIfcString(Scope, Database) + "," +
				ImportIO.SelectToIfcString(Revision, Database) + "," +
				ImportIO.SelectToIfcString(DocumentOwner, Database) + "," +
				ImportIO.SelectToIfcString(Editors, Database) + "," +
				ImportIO.SelectToIfcString(CreationTime, Database) + "," +
				ImportIO.SelectToIfcString(LastRevisionTime, Database) + "," +
				ImportIO.SelectToIfcString(ElectronicFormat, Database) + "," +
				ImportIO.SelectToIfcString(ValidFrom, Database) + "," +
				ImportIO.SelectToIfcString(ValidUntil, Database) + "," +
				ImportIO.ToIfcString(Confidentiality) + "," +
				ImportIO.ToIfcString(Status) + ");";
		}

		/// <summary>
		/// Yields the ids this object points at, in attribute order. An entry is skipped unless its
		/// Data is DataEntry.Value and its id is not null. Null ids inside Editors are filtered one
		/// by one, and the enumerations add nothing. Being an iterator, it reads the fields only
		/// when enumerated.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			if (Identification.Data == DataEntry.Value && !Identification.Value.IsNull) { yield return Identification.Value; }
			if (Name.Data == DataEntry.Value && !Name.Value.IsNull) { yield return Name.Value; }
			if (Description.Data == DataEntry.Value && !Description.Value.IsNull) { yield return Description.Value; }
			if (Location.Data == DataEntry.Value && !Location.Value.IsNull) { yield return Location.Value; }
			if (Purpose.Data == DataEntry.Value && !Purpose.Value.IsNull) { yield return Purpose.Value; }
			if (IntendedUse.Data == DataEntry.Value && !IntendedUse.Value.IsNull) { yield return IntendedUse.Value; }
			if (Scope.Data == DataEntry.Value && !Scope.Value.IsNull) { yield return Scope.Value; }
			if (Revision.Data == DataEntry.Value && !Revision.Value.IsNull) { yield return Revision.Value; }
			if (DocumentOwner.Data == DataEntry.Value && !DocumentOwner.Value.IsNull) { yield return DocumentOwner.Value; }
			if (Editors.Data == DataEntry.Value && Editors.Value != null) { foreach (var item in Editors.Value.Where(id => !id.IsNull)) { yield return item; } }
			if (CreationTime.Data == DataEntry.Value && !CreationTime.Value.IsNull) { yield return CreationTime.Value; }
			if (LastRevisionTime.Data == DataEntry.Value && !LastRevisionTime.Value.IsNull) { yield return LastRevisionTime.Value; }
			if (ElectronicFormat.Data == DataEntry.Value && !ElectronicFormat.Value.IsNull) { yield return ElectronicFormat.Value; }
			if (ValidFrom.Data == DataEntry.Value && !ValidFrom.Value.IsNull) { yield return ValidFrom.Value; }
			if (ValidUntil.Data == DataEntry.Value && !ValidUntil.Value.IsNull) { yield return ValidUntil.Value; }
		}
		/// <summary>
		/// Copies this object into other, rewriting its own id and every reference through map with
		/// IfcIdCopy; the enumerations are copied as they are. The public constructor recomputes
		/// the hash from the rewritten ids and registers the object in other, which is why the
		/// result is not kept. Unlike SpawnDeepCopyTo, no lookup for an equal object happens here.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> newidentification_37 = ImportExtensions.IfcIdCopy(Identification, map);
			Entry<IfcId> newname_38 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> newdescription_39 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> newlocation_40 = ImportExtensions.IfcIdCopy(Location, map);
			Entry<IfcId> newpurpose_41 = ImportExtensions.IfcIdCopy(Purpose, map);
			Entry<IfcId> newintendedUse_42 = ImportExtensions.IfcIdCopy(IntendedUse, map);
			Entry<IfcId> newscope_43 = ImportExtensions.IfcIdCopy(Scope, map);
			Entry<IfcId> newrevision_44 = ImportExtensions.IfcIdCopy(Revision, map);
			Entry<IfcId> newdocumentOwner_45 = ImportExtensions.IfcIdCopy(DocumentOwner, map);
			Entry<ReadOnlyCollection<IfcId>> neweditors_46 = ImportExtensions.IfcIdCopy(Editors, map);
			Entry<IfcId> newcreationTime_47 = ImportExtensions.IfcIdCopy(CreationTime, map);
			Entry<IfcId> newlastRevisionTime_48 = ImportExtensions.IfcIdCopy(LastRevisionTime, map);
			Entry<IfcId> newelectronicFormat_49 = ImportExtensions.IfcIdCopy(ElectronicFormat, map);
			Entry<IfcId> newvalidFrom_50 = ImportExtensions.IfcIdCopy(ValidFrom, map);
			Entry<IfcId> newvalidUntil_51 = ImportExtensions.IfcIdCopy(ValidUntil, map);
			new IfcDocumentInformation(other, newId, newidentification_37, newname_38, newdescription_39, newlocation_40, newpurpose_41, newintendedUse_42, newscope_43, newrevision_44, newdocumentOwner_45, neweditors_46, newcreationTime_47, newlastRevisionTime_48, newelectronicFormat_49, newvalidFrom_50, newvalidUntil_51, Confidentiality, Status);
		}
		/// <summary>
		/// Deep-copies this object into target, reusing an equal object there where one exists, and
		/// records the source-to-target id pair in map.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			IfcDocumentInformation newObject;
			// An object already in map has been copied or matched before, so it is not copied
			// twice when several objects share it.
			if (map.ContainsKey(IfcId)) { return; }
			// Referenced objects are spawned into target first, so these entries hold target-side
			// ids.
			Entry<IfcId> newidentification_52 = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newname_53 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newdescription_54 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newlocation_55 = ImportExtensions.IfcIdSpawn(Location, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newpurpose_56 = ImportExtensions.IfcIdSpawn(Purpose, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newintendedUse_57 = ImportExtensions.IfcIdSpawn(IntendedUse, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newscope_58 = ImportExtensions.IfcIdSpawn(Scope, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newrevision_59 = ImportExtensions.IfcIdSpawn(Revision, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newdocumentOwner_60 = ImportExtensions.IfcIdSpawn(DocumentOwner, Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> neweditors_61 = ImportExtensions.IfcIdSpawn(Editors, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newcreationTime_62 = ImportExtensions.IfcIdSpawn(CreationTime, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newlastRevisionTime_63 = ImportExtensions.IfcIdSpawn(LastRevisionTime, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newelectronicFormat_64 = ImportExtensions.IfcIdSpawn(ElectronicFormat, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newvalidFrom_65 = ImportExtensions.IfcIdSpawn(ValidFrom, Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newvalidUntil_66 = ImportExtensions.IfcIdSpawn(ValidUntil, Database, thisAddOns, target, targetAddOns, map);
			// Hashed from the target-side ids, matching how objects already stored in target were
			// hashed.
			uint contentHash = ComputeContentHash(newidentification_52, newname_53, newdescription_54, newlocation_55, newpurpose_56, newintendedUse_57, newscope_58, newrevision_59, newdocumentOwner_60, neweditors_61, newcreationTime_62, newlastRevisionTime_63, newelectronicFormat_64, newvalidFrom_65, newvalidUntil_66, Confidentiality, Status);
			var existing = target.ExistingIfcId(new IfcDocumentInformation(null, IfcId.Null, newidentification_52, newname_53, newdescription_54, newlocation_55, newpurpose_56, newintendedUse_57, newscope_58, newrevision_59, newdocumentOwner_60, neweditors_61, newcreationTime_62, newlastRevisionTime_63, newelectronicFormat_64, newvalidFrom_65, newvalidUntil_66, Confidentiality, Status, contentHash));
			if (existing != null) {
				// Candidates are tried in ascending id order and the first deep match wins. Each
				// check compares this source object and its add-ons against the candidate and its
				// target add-ons.
				foreach (var existingIfcId in existing.OrderBy(x => x.Id)) {
					var existingItem = (IfcDocumentInformation) target.GetObject(existingIfcId);
					// On a match, no new object is created and no add-ons are spawned.
					if (DeepEquals(thisAddOns, existingItem, targetAddOns, false)) { map.Add(IfcId, existingIfcId); return; }
				}
			}
			// With no match, a new object takes the next id after target's current maximum.
			newObject = new IfcDocumentInformation(target, new IfcId(target.MaxIfcId() + 1), newidentification_52, newname_53, newdescription_54, newlocation_55, newpurpose_56, newintendedUse_57, newscope_58, newrevision_59, newdocumentOwner_60, neweditors_61, newcreationTime_62, newlastRevisionTime_63, newelectronicFormat_64, newvalidFrom_65, newvalidUntil_66, Confidentiality, Status, contentHash);
			newObject.AddToDatabase();
			// Recorded before the add-ons are spawned, so any later call for this IfcId returns at
			// the early check instead of copying again.
			map.Add(IfcId, newObject.IfcId);
			// Add-ons hooked to this object in the source are looked up in thisAddOns and resolved
			// from Database, skipping ids that resolve to null. Each one is attached to the new
			// object's id.
			if (thisAddOns.TryGetValue(IfcId, out var addons) && addons != null) {
				foreach (var addon in addons.Select(id => Database.GetObject(id)).Where(x => x != null)) {
					addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObject.IfcId);
				}
			}
		}

		/// <summary>
		/// This type attaches to nothing as an add-on, so asking it to spawn as one does nothing;
		/// AddOnTo below likewise reports no hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
		}

		/// <summary>
		/// For this type, SameData and SameContent give the same answer.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		/// <summary>
		/// Shallow comparison: references are compared as raw ids, so two objects count as the same
		/// only when they point at the same ids. A null item or another type gives false, and the
		/// first differing attribute returns early.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) { return false; }
			if(!(item is IfcDocumentInformation x)) { return false; }
			if (Identification != x.Identification) { return false; }
			if (Name != x.Name) { return false; }
			if (Description != x.Description) { return false; }
			if (Location != x.Location) { return false; }
			if (Purpose != x.Purpose) { return false; }
			if (IntendedUse != x.IntendedUse) { return false; }
			if (Scope != x.Scope) { return false; }
			if (Revision != x.Revision) { return false; }
			if (DocumentOwner != x.DocumentOwner) { return false; }
			// Editors is compared through ContentEqualsExpressSet rather than !=, matching how
			// ComputeContentHash feeds it through AddExpressSet.
			if (!ImportExtensions.ContentEqualsExpressSet(Editors, x.Editors)) { return false; }
			if (CreationTime != x.CreationTime) { return false; }
			if (LastRevisionTime != x.LastRevisionTime) { return false; }
			if (ElectronicFormat != x.ElectronicFormat) { return false; }
			if (ValidFrom != x.ValidFrom) { return false; }
			if (ValidUntil != x.ValidUntil) { return false; }
			if (Confidentiality != x.Confidentiality) { return false; }
			if (Status != x.Status) { return false; }
			return true;
		}

		/// <summary>
		/// Folds all seventeen attributes into a CRC32 in a fixed order and returns its Inverse.
		/// Probe objects and stored objects both get their hash here. Objects that SameContent
		/// calls equal must get equal hashes, so changes to the order or encoding must keep the two
		/// in step.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> identification_1, Entry<IfcId> name_2, Entry<IfcId> description_3, Entry<IfcId> location_4, Entry<IfcId> purpose_5, Entry<IfcId> intendedUse_6, Entry<IfcId> scope_7, Entry<IfcId> revision_8, Entry<IfcId> documentOwner_9, Entry<ReadOnlyCollection<IfcId>> editors_10, Entry<IfcId> creationTime_11, Entry<IfcId> lastRevisionTime_12, Entry<IfcId> electronicFormat_13, Entry<IfcId> validFrom_14, Entry<IfcId> validUntil_15, Entry<IfcDocumentConfidentialityEnum> confidentiality_16, Entry<IfcDocumentStatusEnum> status_17) { 
			Crc32 id = new Crc32(); 
			ImportIO.Add(id, identification_1); 
			ImportIO.Add(id, name_2); 
			ImportIO.Add(id, description_3); 
			ImportIO.Add(id, location_4); 
			ImportIO.Add(id, purpose_5); 
			ImportIO.Add(id, intendedUse_6); 
			ImportIO.Add(id, scope_7); 
			ImportIO.Add(id, revision_8); 
			ImportIO.Add(id, documentOwner_9); 
			ImportExtensions.AddExpressSet(id, editors_10); 
			ImportIO.Add(id, creationTime_11); 
			ImportIO.Add(id, lastRevisionTime_12); 
			ImportIO.Add(id, electronicFormat_13); 
			ImportIO.Add(id, validFrom_14); 
			ImportIO.Add(id, validUntil_15); 
			// Enumerations add the Data byte and, only when a value is present, the value byte. An
			// unset entry therefore contributes one byte and a set one two.
			id.Add((byte)confidentiality_16.Data); if (confidentiality_16.Data == DataEntry.Value) { id.Add((byte)confidentiality_16.Value); } 
			id.Add((byte)status_17.Data); if (status_17.Data == DataEntry.Value) { id.Add((byte)status_17.Value); } 
			return id.Inverse; 
		}

		/// <summary>
		/// Returns no ids, so this object is never an add-on of another. It can still own add-ons,
		/// which DeepHash and DeepEquals include.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Content hash that follows references: each referenced object is hashed through
		/// AddDeepHash with this object's Database and the add-on map. Two objects with different
		/// ids in different databases can thus hash equal when their referenced content is equal.
		/// Enumerations use the same encoding as ComputeContentHash, and the hash of this object's
		/// own add-on list is mixed in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 id = new Crc32();
			ImportDeepComparison.AddDeepHash(id, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, Location, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, Purpose, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, IntendedUse, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, Scope, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, Revision, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, DocumentOwner, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(id, Database, Editors, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, CreationTime, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, LastRevisionTime, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, ElectronicFormat, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, ValidFrom, addOns);
			ImportDeepComparison.AddDeepHash(id, Database, ValidUntil, addOns);
			id.Add((byte)Confidentiality.Data); if (Confidentiality.Data == DataEntry.Value) { id.Add((byte)Confidentiality.Value); }
			id.Add((byte)Status.Data); if (Status.Data == DataEntry.Value) { id.Add((byte)Status.Value); }
			// With no entry in addOns, or a null addOns map, null is passed as the add-on list.
			List<IfcId> values = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
			id.Add(SharedDeepComparison.DeepHashExpressSet(Database, values, addOns, true));
			return id.Inverse;
		}

		/// <summary>
		/// Deep counterpart of SameContent for objects that may live in different databases. Each
		/// reference is followed in its own database with its own add-on map, enumerations are
		/// compared directly, and the add-on lists of both objects are compared last. A null item
		/// or another type gives false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (!(item is IfcDocumentInformation o)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, o.Database, o.Identification, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, o.Database, o.Location, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, o.Database, o.Purpose, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, IntendedUse, thisAddOns, o.Database, o.IntendedUse, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Scope, thisAddOns, o.Database, o.Scope, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Revision, thisAddOns, o.Database, o.Revision, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, DocumentOwner, thisAddOns, o.Database, o.DocumentOwner, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Editors, thisAddOns, o.Database, o.Editors, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, CreationTime, thisAddOns, o.Database, o.CreationTime, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, LastRevisionTime, thisAddOns, o.Database, o.LastRevisionTime, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ElectronicFormat, thisAddOns, o.Database, o.ElectronicFormat, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ValidFrom, thisAddOns, o.Database, o.ValidFrom, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ValidUntil, thisAddOns, o.Database, o.ValidUntil, itemAddOns)) { return false; }
			if (Confidentiality != o.Confidentiality) { return false; }
			if (Status != o.Status) { return false; }
			// Each object's add-on list is looked up by its own id in its own map; a missing entry
			// counts as null.
			List<IfcId> values = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x) ? x : null;
			List<IfcId> otherValues = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var y) ? y : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, values, thisAddOns, o.Database, otherValues, itemAddOns, true);
		}

		/// <summary>
		/// Each of these properties scans every object of the named class in Database and keeps
		/// those whose attribute holds this object's id. Each enumeration therefore costs a full
		/// pass over that class and reflects the database at the time it is enumerated.
		/// </summary>
		public IEnumerable<IfcRelAssociatesDocument> DocumentInfoForObjects => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesDocument).Select(x => (IfcRelAssociatesDocument)x).Where(x => (x.RelatingDocument.Data == DataEntry.Value) && (x.RelatingDocument.Value == IfcId));
		public IEnumerable<IfcDocumentReference> HasDocumentReferences => Database.GetAllEntitiesOfType(IfcClassId.IfcDocumentReference).Select(x => (IfcDocumentReference)x).Where(x => (x.ReferencedDocument.Data == DataEntry.Value) && (x.ReferencedDocument.Value == IfcId));
		/// <summary>
		/// Matched by list membership, since RelatedDocuments holds many ids; relationships with a
		/// null list are skipped.
		/// </summary>
		public IEnumerable<IfcDocumentInformationRelationship> IsPointedTo => Database.GetAllEntitiesOfType(IfcClassId.IfcDocumentInformationRelationship).Select(x => (IfcDocumentInformationRelationship)x).Where(x => (x.RelatedDocuments.Data == DataEntry.Value) && (x.RelatedDocuments.Value != null) && x.RelatedDocuments.Value.Contains(IfcId));
		/// <summary>
		/// Same relationship class as IsPointedTo, but matched on its single RelatingDocument
		/// attribute instead of the list.
		/// </summary>
		public IEnumerable<IfcDocumentInformationRelationship> IsPointer => Database.GetAllEntitiesOfType(IfcClassId.IfcDocumentInformationRelationship).Select(x => (IfcDocumentInformationRelationship)x).Where(x => (x.RelatingDocument.Data == DataEntry.Value) && (x.RelatingDocument.Value == IfcId));
	}
}
