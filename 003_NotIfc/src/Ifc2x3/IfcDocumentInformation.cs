/*
 * Represents one document-information record in an in-memory IFC database, holding seventeen
 * attributes as Entry values; fifteen are ids or id lists of other entities and two are enums.
 * Objects come from parsed text through TryDocumentInformationFromIfcString, from Spawn, which
 * reuses an equal stored object, or from AddCopyTo when moving between databases. The public
 * constructor registers each object with its database. A CRC32 content hash computed before
 * construction, together with SameContent, defines shallow equality, while DeepHash and DeepEquals
 * follow referenced entities and add-on lists. ToString writes the attributes back in the order
 * the parser reads them.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Instances do not change after construction: every attribute is a readonly field set only in
	/// the private constructor, so the content hash handed to the base matches the stored
	/// attributes.
	/// </summary>
	public sealed class IfcDocumentInformation : NotIfc.Ifc2x3.IfcBase, NotIfc.Ifc2x3.IIfcDocumentSelect
	{
		/// <summary>
		/// Returns the type tag that Database.GetAllEntitiesOfType filters on; IsPointedTo and
		/// IsPointer use the same mechanism to find relationship objects.
		/// </summary>
		public override NotIfc.Ifc2x3.IfcClassId ClassId() {
			return NotIfc.Ifc2x3.IfcClassId.IfcDocumentInformation;
		}

		/// <summary>
		/// Computes the content hash from the arguments, chains to the private constructor, then
		/// registers the finished object with AddToDatabase. Every object built this way, including
		/// those from the parser and AddCopyTo, ends up in its database. The given id is used as is
		/// and is not checked against existing ones.
		/// </summary>
		public IfcDocumentInformation(NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, NotIfc.Entry<NotIfc.IfcId> documentId_1, NotIfc.Entry<NotIfc.IfcId> name_2, NotIfc.Entry<NotIfc.IfcId> description_3, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> documentReferences_4, NotIfc.Entry<NotIfc.IfcId> purpose_5, NotIfc.Entry<NotIfc.IfcId> intendedUse_6, NotIfc.Entry<NotIfc.IfcId> scope_7, NotIfc.Entry<NotIfc.IfcId> revision_8, NotIfc.Entry<NotIfc.IfcId> documentOwner_9, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> editors_10, NotIfc.Entry<NotIfc.IfcId> creationTime_11, NotIfc.Entry<NotIfc.IfcId> lastRevisionTime_12, NotIfc.Entry<NotIfc.IfcId> electronicFormat_13, NotIfc.Entry<NotIfc.IfcId> validFrom_14, NotIfc.Entry<NotIfc.IfcId> validUntil_15, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> confidentiality_16, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> status_17) : this(database, id, documentId_1, name_2, description_3, documentReferences_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, ComputeContentHash(documentId_1, name_2, description_3, documentReferences_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17)) {
			// Registration runs only after the chained constructor has assigned every field, so
			// the database receives the complete object with its hash.
			AddToDatabase();
		}

		/// <summary>
		/// Assigns the attributes and passes the precomputed hash to the base without registering,
		/// which lets Spawn build a detached probe with a null database and a null id.
		/// </summary>
		private IfcDocumentInformation(NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, NotIfc.Entry<NotIfc.IfcId> documentId_1, NotIfc.Entry<NotIfc.IfcId> name_2, NotIfc.Entry<NotIfc.IfcId> description_3, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> documentReferences_4, NotIfc.Entry<NotIfc.IfcId> purpose_5, NotIfc.Entry<NotIfc.IfcId> intendedUse_6, NotIfc.Entry<NotIfc.IfcId> scope_7, NotIfc.Entry<NotIfc.IfcId> revision_8, NotIfc.Entry<NotIfc.IfcId> documentOwner_9, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> editors_10, NotIfc.Entry<NotIfc.IfcId> creationTime_11, NotIfc.Entry<NotIfc.IfcId> lastRevisionTime_12, NotIfc.Entry<NotIfc.IfcId> electronicFormat_13, NotIfc.Entry<NotIfc.IfcId> validFrom_14, NotIfc.Entry<NotIfc.IfcId> validUntil_15, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> confidentiality_16, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> status_17, uint contentHash) : base(database, id, contentHash) {
			DocumentId = documentId_1;
			Name = name_2;
			Description = description_3;
			DocumentReferences = documentReferences_4;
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
		/// Returns a stored object whose content equals the arguments, or creates and registers a
		/// new one. The hash is computed once and shared by the probe and the new object. Example:
		/// if ExistingIfcId reports ids 12 and 7, the object with id 7 is returned; if nothing
		/// matches and MaxIfcId returns 41, the new object gets id 42.
		/// </summary>
		public static NotIfc.Ifc2x3.IfcDocumentInformation Spawn(NotIfc.Ifc2x3.IfcDatabase db, NotIfc.Entry<NotIfc.IfcId> documentId_1, NotIfc.Entry<NotIfc.IfcId> name_2, NotIfc.Entry<NotIfc.IfcId> description_3, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> documentReferences_4, NotIfc.Entry<NotIfc.IfcId> purpose_5, NotIfc.Entry<NotIfc.IfcId> intendedUse_6, NotIfc.Entry<NotIfc.IfcId> scope_7, NotIfc.Entry<NotIfc.IfcId> revision_8, NotIfc.Entry<NotIfc.IfcId> documentOwner_9, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> editors_10, NotIfc.Entry<NotIfc.IfcId> creationTime_11, NotIfc.Entry<NotIfc.IfcId> lastRevisionTime_12, NotIfc.Entry<NotIfc.IfcId> electronicFormat_13, NotIfc.Entry<NotIfc.IfcId> validFrom_14, NotIfc.Entry<NotIfc.IfcId> validUntil_15, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> confidentiality_16, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> status_17) {
			var contentHash = ComputeContentHash(documentId_1, name_2, description_3, documentReferences_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17);
			// The probe is never added to any database; it exists only so ExistingIfcId can match
			// its hash and content against stored objects.
			var existingIds = db.ExistingIfcId(new NotIfc.Ifc2x3.IfcDocumentInformation(null, NotIfc.IfcId.Null, documentId_1, name_2, description_3, documentReferences_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, contentHash));
			// A null result means no match. Otherwise the smallest matching id wins, so repeated
			// calls with the same arguments return the same object.
			if (existingIds != null) return ((NotIfc.Ifc2x3.IfcDocumentInformation)db.GetObject(new NotIfc.IfcId(existingIds.Select(x => x.Id).Min())));
			// New ids are allocated one past the current maximum.
			var db_object = new NotIfc.Ifc2x3.IfcDocumentInformation(db, new NotIfc.IfcId(db.MaxIfcId() + 1), documentId_1, name_2, description_3, documentReferences_4, purpose_5, intendedUse_6, scope_7, revision_8, documentOwner_9, editors_10, creationTime_11, lastRevisionTime_12, electronicFormat_13, validFrom_14, validUntil_15, confidentiality_16, status_17, contentHash);
			// Registration is explicit here because the private constructor does not do it.
			db_object.AddToDatabase();
			return db_object;
		}

		/// <summary>
		/// Builds an object from the split attribute strings of one record, at positions 0 to 16 in
		/// declaration order. Each attribute is parsed on its own. On failure the method logs an
		/// error naming the entity id and the raw text, clears success and substitutes an unset
		/// entry, so one bad attribute does not stop the rest. The object is built through the
		/// public constructor, so it is registered in database even when success is false.
		/// </summary>
		public static System.ValueTuple<bool, NotIfc.Ifc2x3.IfcBase> TryDocumentInformationFromIfcString(NotIfc.Ifc2x3.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid c, List<string> data) {
			var success = true;
			string text;
			// A list shorter than seventeen items is padded with "$", the STEP exchange marker for
			// an unset value. For example, with 15 items, positions 15 and 16 both read "$".
			text = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> documentId_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				documentId_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> name_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				name_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> description_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				description_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> documentReferences_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text );
				// A collection that fails to parse falls back to ImportIO.EmptyIfcIdCollection
				// with a Null state, not to a null list.
				documentReferences_Entry = new NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> purpose_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				purpose_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> intendedUse_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				intendedUse_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> scope_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				scope_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> revision_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				revision_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 8 < data.Count ? data[8] : "$";
			// The owner attribute goes through the select parser, which also receives the
			// database, unlike the plain id attributes above.
			if (!ImportIO.TrySelectFromIfcString(text, database, out NotIfc.Entry<NotIfc.IfcId> documentOwner_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + text );
				documentOwner_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 9 < data.Count ? data[9] : "$";
			// Editors is parsed as a select too, here in its list form; if parsing fails it falls
			// back to the shared empty collection.
			if (!ImportIO.TrySelectFromIfcString(text, database, out NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> editors_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + text );
				editors_Entry = new NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(NotIfc.DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> creationTime_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				creationTime_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 11 < data.Count ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> lastRevisionTime_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				lastRevisionTime_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 12 < data.Count ? data[12] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> electronicFormat_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				electronicFormat_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 13 < data.Count ? data[13] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> validFrom_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				validFrom_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 14 < data.Count ? data[14] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.IfcId> validUntil_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text );
				validUntil_Entry = new NotIfc.Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = 15 < data.Count ? data[15] : "$";
			// Each of the two enum attributes falls back to its NULL member with a Null state.
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> confidentiality_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcDocumentConfidentialityEnum> from " + text );
				confidentiality_Entry = new NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum>(NotIfc.DataEntry.Null, NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum.NULL);
			}
			text = 16 < data.Count ? data[16] : "$";
			if (!ImportIO.TryFromIfcString(text, out NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> status_Entry)) {
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDocumentInformation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcDocumentStatusEnum> from " + text );
				status_Entry = new NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum>(NotIfc.DataEntry.Null, NotIfc.Ifc2x3.IfcDocumentStatusEnum.NULL);
			}
			// success reports only whether every attribute parsed; the returned object is never
			// null.
			return (success, new NotIfc.Ifc2x3.IfcDocumentInformation(database, id, documentId_Entry, name_Entry, description_Entry, documentReferences_Entry, purpose_Entry, intendedUse_Entry, scope_Entry, revision_Entry, documentOwner_Entry, editors_Entry, creationTime_Entry, lastRevisionTime_Entry, electronicFormat_Entry, validFrom_Entry, validUntil_Entry, confidentiality_Entry, status_Entry));
		}

		/// <summary>
		/// Writes one record line: the id, the uppercase entity keyword, then the seventeen
		/// attributes comma-separated in the same order the parser reads them. The single-id
		/// attributes up to DocumentOwner, and Editors, go through SelectToIfcString with the
		/// database. DocumentReferences and everything from CreationTime on go through ToIfcString.
		/// Reordering here without changing TryDocumentInformationFromIfcString would read a
		/// written record back into the wrong fields.
		/// </summary>
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCDOCUMENTINFORMATION(" + ImportIO.SelectToIfcString(DocumentId, Database) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(DocumentReferences) + "," + ImportIO.SelectToIfcString(Purpose, Database) + "," + ImportIO.SelectToIfcString(IntendedUse, Database) + "," + ImportIO.SelectToIfcString(Scope, Database) + "," + ImportIO.SelectToIfcString(Revision, Database) + "," + ImportIO.SelectToIfcString(DocumentOwner, Database) + "," + ImportIO.SelectToIfcString(Editors, Database) + "," + ImportIO.ToIfcString(CreationTime) + "," + ImportIO.ToIfcString(LastRevisionTime) + "," + ImportIO.ToIfcString(ElectronicFormat) + "," + ImportIO.ToIfcString(ValidFrom) + "," + ImportIO.ToIfcString(ValidUntil) + "," + ImportIO.ToIfcString(Confidentiality) + "," + ImportIO.ToIfcString(Status) + ");";
		}

		/// <summary>
		/// Lazily yields every id this object points at. A single-id attribute counts only when its
		/// state is Value and the id is not null, and each of the two collections contributes its
		/// non-null members. The enum attributes hold no ids and are left out. Duplicates are not
		/// removed, so an entity named by two attributes is yielded twice.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> ReferencedIfcIds() {
			if (DocumentId.Data == NotIfc.DataEntry.Value && !DocumentId.Value.IsNull) yield return DocumentId.Value;
			if (Name.Data == NotIfc.DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;
			if (Description.Data == NotIfc.DataEntry.Value && !Description.Value.IsNull) yield return Description.Value;
			// The extra null check covers a collection entry whose state is Value but whose list
			// is null.
			if ((DocumentReferences.Data == NotIfc.DataEntry.Value) && DocumentReferences.Value != null) {
				foreach( var id in DocumentReferences.Value.Where(id => !id.IsNull)) yield return id;
			}
			if (Purpose.Data == NotIfc.DataEntry.Value && !Purpose.Value.IsNull) yield return Purpose.Value;
			if (IntendedUse.Data == NotIfc.DataEntry.Value && !IntendedUse.Value.IsNull) yield return IntendedUse.Value;
			if (Scope.Data == NotIfc.DataEntry.Value && !Scope.Value.IsNull) yield return Scope.Value;
			if (Revision.Data == NotIfc.DataEntry.Value && !Revision.Value.IsNull) yield return Revision.Value;
			if (DocumentOwner.Data == NotIfc.DataEntry.Value && !DocumentOwner.Value.IsNull) yield return DocumentOwner.Value;
			if ((Editors.Data == NotIfc.DataEntry.Value) && Editors.Value != null) {
				foreach( var id in Editors.Value.Where(id => !id.IsNull)) yield return id;
			}
			if (CreationTime.Data == NotIfc.DataEntry.Value && !CreationTime.Value.IsNull) yield return CreationTime.Value;
			if (LastRevisionTime.Data == NotIfc.DataEntry.Value && !LastRevisionTime.Value.IsNull) yield return LastRevisionTime.Value;
			if (ElectronicFormat.Data == NotIfc.DataEntry.Value && !ElectronicFormat.Value.IsNull) yield return ElectronicFormat.Value;
			if (ValidFrom.Data == NotIfc.DataEntry.Value && !ValidFrom.Value.IsNull) yield return ValidFrom.Value;
			if (ValidUntil.Data == NotIfc.DataEntry.Value && !ValidUntil.Value.IsNull) yield return ValidUntil.Value;
		}

		/// <summary>
		/// Re-creates this object in other, translating its own id and every referenced id through
		/// map with IfcIdCopy. The enums carry no ids and are passed unchanged. The public
		/// constructor recomputes the hash from the translated ids and registers the copy in other;
		/// the copy is not returned.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, NotIfc.Ifc2x3.IfcDatabase other) {
			var id = this.IfcId.IfcIdCopy(map);
			var documentId_copy = DocumentId.IfcIdCopy(map);
			var name_copy = Name.IfcIdCopy(map);
			var description_copy = Description.IfcIdCopy(map);
			var documentReferences_copy = DocumentReferences.IfcIdCopy(map);
			var purpose_copy = Purpose.IfcIdCopy(map);
			var intendedUse_copy = IntendedUse.IfcIdCopy(map);
			var scope_copy = Scope.IfcIdCopy(map);
			var revision_copy = Revision.IfcIdCopy(map);
			var documentOwner_copy = DocumentOwner.IfcIdCopy(map);
			var editors_copy = Editors.IfcIdCopy(map);
			var creationTime_copy = CreationTime.IfcIdCopy(map);
			var lastRevisionTime_copy = LastRevisionTime.IfcIdCopy(map);
			var electronicFormat_copy = ElectronicFormat.IfcIdCopy(map);
			var validFrom_copy = ValidFrom.IfcIdCopy(map);
			var validUntil_copy = ValidUntil.IfcIdCopy(map);
			new NotIfc.Ifc2x3.IfcDocumentInformation(other, id, documentId_copy, name_copy, description_copy, documentReferences_copy, purpose_copy, intendedUse_copy, scope_copy, revision_copy, documentOwner_copy, editors_copy, creationTime_copy, lastRevisionTime_copy, electronicFormat_copy, validFrom_copy, validUntil_copy, Confidentiality, Status);
		}

		/// <summary>
		/// For this type, shallow data equality is the same as content equality.
		/// </summary>
		public override bool SameData(NotIfc.IIfcBase item) {
			return SameContent(item);
		}

		/// <summary>
		/// Compares attribute by attribute without following references. Equality holds only when
		/// each single entry compares equal with == and each collection matches through
		/// ContentEqualsExpressSet. ComputeContentHash has to change along with this method so that
		/// equal objects keep equal hashes.
		/// </summary>
		public override bool SameContent(NotIfc.IIfcBase item) {
			if (item == null) return false;
			var b = item as NotIfc.Ifc2x3.IfcDocumentInformation;
			if (b == null) return false;
			return DocumentId == b.DocumentId && Name == b.Name && Description == b.Description && DocumentReferences.ContentEqualsExpressSet(b.DocumentReferences) && Purpose == b.Purpose && IntendedUse == b.IntendedUse && Scope == b.Scope && Revision == b.Revision && DocumentOwner == b.DocumentOwner && Editors.ContentEqualsExpressSet(b.Editors) && CreationTime == b.CreationTime && LastRevisionTime == b.LastRevisionTime && ElectronicFormat == b.ElectronicFormat && ValidFrom == b.ValidFrom && ValidUntil == b.ValidUntil && Confidentiality == b.Confidentiality && Status == b.Status;
		}

		/// <summary>
		/// Feeds every attribute, in declaration order, into one CRC32 and returns its Inverse.
		/// Single entries go through ImportIO.Add and the two collections through AddExpressSet,
		/// the hashing counterpart of the set comparison SameContent uses for them.
		/// </summary>
		private static uint ComputeContentHash(NotIfc.Entry<NotIfc.IfcId> documentId_1, NotIfc.Entry<NotIfc.IfcId> name_2, NotIfc.Entry<NotIfc.IfcId> description_3, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> documentReferences_4, NotIfc.Entry<NotIfc.IfcId> purpose_5, NotIfc.Entry<NotIfc.IfcId> intendedUse_6, NotIfc.Entry<NotIfc.IfcId> scope_7, NotIfc.Entry<NotIfc.IfcId> revision_8, NotIfc.Entry<NotIfc.IfcId> documentOwner_9, NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> editors_10, NotIfc.Entry<NotIfc.IfcId> creationTime_11, NotIfc.Entry<NotIfc.IfcId> lastRevisionTime_12, NotIfc.Entry<NotIfc.IfcId> electronicFormat_13, NotIfc.Entry<NotIfc.IfcId> validFrom_14, NotIfc.Entry<NotIfc.IfcId> validUntil_15, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> confidentiality_16, NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> status_17) {
			var crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, documentId_1);
			ImportIO.Add(crc32, name_2);
			ImportIO.Add(crc32, description_3);
			crc32.AddExpressSet(documentReferences_4);
			ImportIO.Add(crc32, purpose_5);
			ImportIO.Add(crc32, intendedUse_6);
			ImportIO.Add(crc32, scope_7);
			ImportIO.Add(crc32, revision_8);
			ImportIO.Add(crc32, documentOwner_9);
			crc32.AddExpressSet(editors_10);
			ImportIO.Add(crc32, creationTime_11);
			ImportIO.Add(crc32, lastRevisionTime_12);
			ImportIO.Add(crc32, electronicFormat_13);
			ImportIO.Add(crc32, validFrom_14);
			ImportIO.Add(crc32, validUntil_15);
			// For each enum, the state byte is always added and the value byte only when the state
			// is Value. Two unset entries therefore hash alike whatever their Value holds: a set
			// Status adds two bytes and an unset one adds one.
			crc32.Add((byte)confidentiality_16.Data);
			if (confidentiality_16.Data == NotIfc.DataEntry.Value) crc32.Add((byte)confidentiality_16.Value);
			crc32.Add((byte)status_17.Data);
			if (status_17.Data == NotIfc.DataEntry.Value) crc32.Add((byte)status_17.Value);
			return crc32.Inverse;
		}

		/// <summary>
		/// Reports the non-null ids of DocumentReferences as this object's add-on targets. An unset
		/// or null list gives an empty sequence. DeepHash and DeepEquals skip this same field when
		/// callAsAddOn is true.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<NotIfc.IfcId> AddOnTo() {
			if ((DocumentReferences.Data == NotIfc.DataEntry.Value) && DocumentReferences.Value != null) {
				return DocumentReferences.Value.Where(id => !id.IsNull);
			}
			else 			return Enumerable.Empty<NotIfc.IfcId>();
		}

		/// <summary>
		/// Hashes the attributes in declaration order, like ComputeContentHash, but AddDeepHash
		/// brings in the referenced entities through Database and addOns rather than only their
		/// ids. At the end it folds in the hash of the add-on list that addOns holds for this
		/// object's id, or of null when there is none.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> addOns, bool callAsAddOn) {
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, DocumentId, addOns);
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			// When this object is hashed in its add-on role, DocumentReferences, the field AddOnTo
			// reports, is left out. DeepEquals skips it under the same flag, and the two have to
			// agree for deeply equal objects to hash alike.
			if (!callAsAddOn) hash.AddDeepHashExpressSet(Database, DocumentReferences, addOns);
			hash.AddDeepHash(Database, Purpose, addOns);
			hash.AddDeepHash(Database, IntendedUse, addOns);
			hash.AddDeepHash(Database, Scope, addOns);
			hash.AddDeepHash(Database, Revision, addOns);
			hash.AddDeepHash(Database, DocumentOwner, addOns);
			hash.AddDeepHashExpressSet(Database, Editors, addOns);
			hash.AddDeepHash(Database, CreationTime, addOns);
			hash.AddDeepHash(Database, LastRevisionTime, addOns);
			hash.AddDeepHash(Database, ElectronicFormat, addOns);
			hash.AddDeepHash(Database, ValidFrom, addOns);
			hash.AddDeepHash(Database, ValidUntil, addOns);
			hash.Add((byte)Confidentiality.Data);
			if (Confidentiality.Data == NotIfc.DataEntry.Value) hash.Add((byte)Confidentiality.Value);
			hash.Add((byte)Status.Data);
			if (Status.Data == NotIfc.DataEntry.Value) hash.Add((byte)Status.Value);
			// A null addOns map and a map without this id both pass a null list on.
			var addOnsTmp = addOns != null && addOns.TryGetValue(IfcId, out var listHash12) ? listHash12 : null;
			// The add-on list is hashed with the flag true, the same value DeepEquals passes when
			// comparing that list.
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsTmp, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Compares this object with item across two databases, each with its own add-on map. It
		/// checks attributes in the same order as DeepHash and returns false at the first
		/// difference. Referenced entities are compared deeply through ImportDeepComparison, while
		/// the two enums are compared directly because they hold no references.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, System.Collections.Generic.Dictionary<NotIfc.IfcId, System.Collections.Generic.List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			var b = item as NotIfc.Ifc2x3.IfcDocumentInformation;
			if (b == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, DocumentId, thisAddOns, b.Database, b.DocumentId, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, b.Database, b.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, b.Database, b.Description, itemAddOns)) return false;
			// Skipped under callAsAddOn, matching DeepHash.
			if (!callAsAddOn && !ImportDeepComparison.DeepEqualsExpressSet(Database, DocumentReferences, thisAddOns, b.Database, b.DocumentReferences, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, b.Database, b.Purpose, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, IntendedUse, thisAddOns, b.Database, b.IntendedUse, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Scope, thisAddOns, b.Database, b.Scope, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Revision, thisAddOns, b.Database, b.Revision, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, DocumentOwner, thisAddOns, b.Database, b.DocumentOwner, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Editors, thisAddOns, b.Database, b.Editors, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, CreationTime, thisAddOns, b.Database, b.CreationTime, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, LastRevisionTime, thisAddOns, b.Database, b.LastRevisionTime, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ElectronicFormat, thisAddOns, b.Database, b.ElectronicFormat, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ValidFrom, thisAddOns, b.Database, b.ValidFrom, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ValidUntil, thisAddOns, b.Database, b.ValidUntil, itemAddOns)) return false;
			if (Confidentiality != b.Confidentiality) return false;
			if (Status != b.Status) return false;
			// A null map or a missing key on either side gives a null list. The two add-on lists
			// are then compared with the same true flag that DeepHash uses.
			var thisAddOnsTmp = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var listThisAO12) ? listThisAO12 : null;
			var itemAddOnsTmp = itemAddOns != null && itemAddOns.TryGetValue(b.IfcId, out var listItemAO12) ? listItemAO12 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsTmp, thisAddOns, b.Database, itemAddOnsTmp, itemAddOns, true);
		}

		/// <summary>
		/// Scans every relationship of that type in the database on each enumeration and keeps
		/// those whose RelatedDocuments list is set and contains this id. Nothing is cached, so the
		/// cost grows with the number of such relationships.
		/// </summary>
		public System.Collections.Generic.IEnumerable<NotIfc.Ifc2x3.IfcDocumentInformationRelationship> IsPointedTo => Database.GetAllEntitiesOfType(NotIfc.Ifc2x3.IfcClassId.IfcDocumentInformationRelationship).Select(x => (NotIfc.Ifc2x3.IfcDocumentInformationRelationship)x).Where(x => x.RelatedDocuments.Data == NotIfc.DataEntry.Value && x.RelatedDocuments.Value != null && x.RelatedDocuments.Value.Contains(IfcId));

		/// <summary>
		/// The same scan, keeping relationships whose RelatingDocument is set and equals this id.
		/// </summary>
		public System.Collections.Generic.IEnumerable<NotIfc.Ifc2x3.IfcDocumentInformationRelationship> IsPointer => Database.GetAllEntitiesOfType(NotIfc.Ifc2x3.IfcClassId.IfcDocumentInformationRelationship).Select(x => (NotIfc.Ifc2x3.IfcDocumentInformationRelationship)x).Where(x => x.RelatingDocument.Data == NotIfc.DataEntry.Value && x.RelatingDocument.Value == IfcId);

		/// <summary>
		/// Each attribute is an Entry whose Data state tells whether Value is meaningful.
		/// ReferencedIfcIds and AddOnTo read Value only after checking that Data is Value.
		/// </summary>
		public readonly NotIfc.Entry<NotIfc.IfcId> DocumentId;
		public readonly NotIfc.Entry<NotIfc.IfcId> Name;
		public readonly NotIfc.Entry<NotIfc.IfcId> Description;
		/// <summary>
		/// A collection attribute that also serves as the add-on target list reported by AddOnTo.
		/// </summary>
		public readonly NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> DocumentReferences;
		public readonly NotIfc.Entry<NotIfc.IfcId> Purpose;
		public readonly NotIfc.Entry<NotIfc.IfcId> IntendedUse;
		public readonly NotIfc.Entry<NotIfc.IfcId> Scope;
		public readonly NotIfc.Entry<NotIfc.IfcId> Revision;
		public readonly NotIfc.Entry<NotIfc.IfcId> DocumentOwner;
		public readonly NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> Editors;
		public readonly NotIfc.Entry<NotIfc.IfcId> CreationTime;
		public readonly NotIfc.Entry<NotIfc.IfcId> LastRevisionTime;
		public readonly NotIfc.Entry<NotIfc.IfcId> ElectronicFormat;
		public readonly NotIfc.Entry<NotIfc.IfcId> ValidFrom;
		public readonly NotIfc.Entry<NotIfc.IfcId> ValidUntil;
		/// <summary>
		/// The two enum attributes; each is hashed as a state byte plus, when set, a value byte.
		/// </summary>
		public readonly NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentConfidentialityEnum> Confidentiality;
		public readonly NotIfc.Entry<NotIfc.Ifc2x3.IfcDocumentStatusEnum> Status;
	}
}
