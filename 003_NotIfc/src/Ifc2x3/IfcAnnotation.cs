/*
 * Represents an IFC annotation entity held in an IfcDatabase. It is built in one of three ways:
 * Spawn for new data, TryAnnotationFromIfcString when reading an attribute list, or AddCopyTo when
 * copying into another database. All three go through the public constructor, which hashes the
 * content and registers the object with AddToDatabase. ToString writes the attributes back in the
 * same order the parser reads them. Equality has three levels: SameContent compares the five
 * content references, SameData also compares GlobalId and OwnerHistory, and DeepHash/DeepEquals
 * follow the referenced entities and registered add-ons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3 {
	/// <summary>
	/// TYPE IfcAnnotation = ENTITY
	///	SUBTYPE OF (IfcProduct);
	/// </summary>
	public sealed class IfcAnnotation : IfcProduct {
		public override IfcClassId ClassId() { return IfcClassId.IfcAnnotation; }

		/// <param name="database">The database to which this object belongs.</param>
		public IfcAnnotation( IfcDatabase database
			, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> objectPlacement_6
			, Entry<IfcId> representation_7
			) : this( database
				, id
				, globalId_1
				, ownerHistory_2
				, name_3
				, description_4
				, objectType_5
				, objectPlacement_6
				, representation_7
				, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7)
				) {
			// Registration happens only after the chained call has computed the content hash, so
			// every object built through this constructor is entered into the database already
			// hashed, including parsed and copied ones.
			AddToDatabase();
		}
		
		/// <summary>
		/// Takes a precomputed hash and does not register the object; only the public constructor
		/// above chains here.
		/// </summary>
		private IfcAnnotation( IfcDatabase database
			, IfcId id
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> objectPlacement_6
			, Entry<IfcId> representation_7

			, uint contentHash 
			) : base( database
				, id
				, globalId_1
				, ownerHistory_2
				, name_3
				, description_4
				, objectType_5
				, objectPlacement_6
				, representation_7
				, contentHash
				) {
		}
		
		/// <summary>
		/// No search for an existing annotation with equal content is made here; the only
		/// uniqueness check is on the GlobalId.
		/// </summary>
		public static IfcAnnotation Spawn(IfcDatabase db
			, QGuid globalId_1
			, Entry<IfcId> ownerHistory_2
			, Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> objectPlacement_6
			, Entry<IfcId> representation_7
			) {
			// Throws if db already maps this GlobalId to an IfcId, so Spawn never creates a second
			// annotation with the same guid.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcAnnotation.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the current maximum, e.g. MaxIfcId 57 gives #58; the public
			// constructor then adds the object to db.
			return new IfcAnnotation(db
				, new IfcId(db.MaxIfcId() + 1)
				, globalId_1
				, ownerHistory_2
				, name_3
				, description_4
				, objectType_5
				, objectPlacement_6
				, representation_7
				);
		}
		
		/// <summary>
		/// Index 0 of data is not read; the GlobalId arrives already decoded as globalId_1, and the
		/// remaining attributes are read from indexes 1 to 6.
		/// </summary>
		public static (bool, IfcBase) TryAnnotationFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
			bool success = true;
			string s;
			// A list shorter than the attribute count reads the missing trailing attributes as
			// "$"; e.g. with four strings, ObjectPlacement and Representation both come from "$".
			s = 1 < data.Count ? data[1] : "$"; // OwnerHistory
			// On a parse failure the error is reported, the attribute is replaced by a null entry
			// and parsing goes on, so one bad attribute does not stop the object being built.
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 2 < data.Count ? data[2] : "$"; // Name
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 3 < data.Count ? data[3] : "$"; // Description
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 4 < data.Count ? data[4] : "$"; // ObjectType
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 5 < data.Count ? data[5] : "$"; // ObjectPlacement
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 6 < data.Count ? data[6] : "$"; // Representation
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse " + "Entry<IfcId>" + " from " + s);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The object is constructed, and so registered, even when success is false; the flag
			// is the only sign that some attribute was replaced by a null entry.
			return (success, new IfcAnnotation(database
				, id
				, globalId_1
				, ownerHistory_2
				, name_3
				, description_4
				, objectType_5
				, objectPlacement_6
				, representation_7
				));
		}
		
		/// <summary>
		/// Attribute order here must match the indexes read by TryAnnotationFromIfcString, so the
		/// text can be parsed back. Name, Description and ObjectType are written through
		/// SelectToIfcString with the database, while the other references are written directly.
		/// </summary>
		public override string ToString() {
			return this.IfcId.ToIfcString() + "= IFCANNOTATION("
				 + global::ImportIO.ToIfcString(GlobalId) + ","
				 + ImportIO.ToIfcString(OwnerHistory) + ","
				 + ImportIO.SelectToIfcString(Name, Database) + ","
				 + ImportIO.SelectToIfcString(Description, Database) + ","
				 + ImportIO.SelectToIfcString(ObjectType, Database) + ","
				 + ImportIO.ToIfcString(ObjectPlacement) + ","
				 + ImportIO.ToIfcString(Representation) + ");";
		}
		
		/// <summary>
		/// Adds no references beyond those the base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Translates this id and each reference through map into ids for other. The GlobalId is
		/// carried over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			var ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var representation_7 = ImportExtensions.IfcIdCopy(Representation, map);

			// The constructor's AddToDatabase call places the copy in other, so the copy is
			// reachable through that database.
			var cpy = new IfcAnnotation(other, id
				, GlobalId
				, ownerHistory_2
				, name_3
				, description_4
				, objectType_5
				, objectPlacement_6
				, representation_7
				);
		}

		/// <summary>
		/// Equal data means the same GlobalId and OwnerHistory plus equal content; null or any
		/// other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item is null) return false;
			if (item is IfcAnnotation other) {
				return
					GlobalId == other.GlobalId
					&& OwnerHistory == other.OwnerHistory
					&& SameContent(other);
			}
			return false;
		}

		/// <summary>
		/// Compares the same five attributes that ComputeContentHash covers, leaving out GlobalId
		/// and OwnerHistory; when an attribute is added, keep both lists in step.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item is null) return false;
			if (item is IfcAnnotation other) {
				return
					Name == other.Name
					&& Description == other.Description
					&& ObjectType == other.ObjectType
					&& ObjectPlacement == other.ObjectPlacement
					&& Representation == other.Representation;
			}
			return false;
		}
		
		private static uint ComputeContentHash(
			  Entry<IfcId> name_3
			, Entry<IfcId> description_4
			, Entry<IfcId> objectType_5
			, Entry<IfcId> objectPlacement_6
			, Entry<IfcId> representation_7
			) {
			// CRC-32 is taken over the five content attributes in a fixed order, so reordering
			// these calls changes the hash for the same data.
			Crc32 hashCreator = new Crc32();
			ImportIO.Add(hashCreator, name_3);
			ImportIO.Add(hashCreator, description_4);
			ImportIO.Add(hashCreator, objectType_5);
			ImportIO.Add(hashCreator, objectPlacement_6);
			ImportIO.Add(hashCreator, representation_7);
			return hashCreator.Inverse;
		}
		#region AddOn Code
		/// <summary>
		/// An annotation is never attached as an add-on to another entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// First folds in the deep hashes of the five referenced entities. It then adds the hash of
		/// the add-on set registered under this IfcId; a null map or a missing entry passes a null
		/// list.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 hashCreator = new Crc32();
			
			ImportDeepComparison.AddDeepHash(hashCreator, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hashCreator, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hashCreator, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(hashCreator, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(hashCreator, Database, Representation, addOns);

			List<IfcId> thisSubAddOns = null;
			if (addOns != null) { 
				if (addOns.TryGetValue(this.IfcId, out var v)) thisSubAddOns = v;
			}
			hashCreator.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisSubAddOns, addOns, true));
			return hashCreator.Inverse;

		}

		/// <summary>
		/// Returns false at the first attribute whose referenced entities differ. It then compares
		/// the add-on sets registered for each side, and the two sides may belong to different
		/// databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item is null) return false;
			if (!(item is IfcAnnotation other)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(this.Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
			List<IfcId> thisSubAddOns = null;
			if (thisAddOns != null) {
				if (thisAddOns.TryGetValue(this.IfcId, out var v)) thisSubAddOns = v;
			}
			List<IfcId> otherSubAddOns = null;
			if (itemAddOns != null) {
				if (itemAddOns.TryGetValue(other.IfcId, out var v)) otherSubAddOns = v;
			}
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisSubAddOns, thisAddOns, other.Database, otherSubAddOns, itemAddOns, true);
		}
		#endregion
		#region ContainedInStructure
		/// <summary>
		/// This is a lazy query, so each enumeration walks every IfcRelContainedInSpatialStructure
		/// in the database. It keeps those whose RelatedElements holds a value listing this IfcId;
		/// relationships with an unset or null list are skipped.
		/// </summary>
		public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure {
			get {
				return Database
					.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure)
					.Select(x => (IfcRelContainedInSpatialStructure)x)
					.Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(this.IfcId))
					;
			}
		}
		#endregion

	} // IfcAnnotation
} // Ifc2x3
