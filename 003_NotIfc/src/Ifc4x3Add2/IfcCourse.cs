/*
 * Represents a course element, which carries a GlobalId and a PredefinedType on top of the
 * inherited element attributes. Spawn enforces a unique GUID and throws rather than reusing an
 * existing entity. The content hash, SameContent and the deep comparisons leave out GlobalId and
 * OwnerHistory; only SameData checks them. Parsing, STEP output and copying follow the same
 * pattern as the other entities: failed attributes become Null entries with a warning, and the
 * public constructor registers each new object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2  {
	// Algorithm from EN ISO 10303-21
	public sealed class IfcCourse : IfcBuiltElement { // entity
		
		/// <summary>
		/// Set once in the private constructor. Its Data kind tells an unset value apart from a
		/// real enum value.
		/// </summary>
		public readonly Entry<IfcCourseTypeEnum> PredefinedType;
		
		// Express ClassId
		public override IfcClassId ClassId() => IfcClassId.IfcCourse;


		// Constructors
		public IfcCourse(IfcDatabase database, IfcId id, 
		Obtevia.QGuid globalId_1, 
		Entry<IfcId> ownerHistory_2, 
		Entry<IfcId> name_3, 
		Entry<IfcId> description_4, 
		Entry<IfcId> objectType_5, 
		Entry<IfcId> objectPlacement_6, 
		Entry<IfcId> representation_7, 
		Entry<IfcId> tag_8, 
		Entry<IfcCourseTypeEnum> predefinedType_9) 
		: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			// PredefinedType is already assigned by the private constructor at this point, so the
			// registered object is complete.
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. Both the public constructor and this one require the hash
		/// to be computed first.
		/// </summary>
		private IfcCourse(IfcDatabase database, IfcId id, 
		Obtevia.QGuid globalId_1, 
		Entry<IfcId> ownerHistory_2, 
		Entry<IfcId> name_3, 
		Entry<IfcId> description_4, 
		Entry<IfcId> objectType_5, 
		Entry<IfcId> objectPlacement_6, 
		Entry<IfcId> representation_7, 
		Entry<IfcId> tag_8, 
		Entry<IfcCourseTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			PredefinedType = predefinedType_9;
		}

		// Factory
		public static IfcCourse Spawn(IfcDatabase db, 
		Obtevia.QGuid globalId_1, 
		Entry<IfcId> ownerHistory_2, 
		Entry<IfcId> name_3, 
		Entry<IfcId> description_4, 
		Entry<IfcId> objectType_5, 
		Entry<IfcId> objectPlacement_6, 
		Entry<IfcId> representation_7, 
		Entry<IfcId> tag_8, 
		Entry<IfcCourseTypeEnum> predefinedType_9) {
			
			// GUIDs must be unique per database; a second Spawn with the same guid throws instead
			// of returning the existing course.
			if (db.GetIfcIdForGuid (globalId_1).HasValue) throw new Exception ("IfcCourse.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// Gets the id after the current maximum, e.g. 57 gives 58, and is registered by the
			// public constructor.
			return new IfcCourse(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
			
		}


		// Parser
		public static (bool, IfcBase) TryCourseFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			// Becomes false at the first attribute that fails to parse.
			bool emptyAttributes = true;
			string dat;

			// Starts at index 1 because index 0 is the GlobalId, which the caller has already
			// parsed into globalId_1. A missing attribute is read as "$".
			dat = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> ownerHistory_2)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> name_3)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> description_4)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> objectType_5)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> objectPlacement_6)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (6 < data.Count ? data[6] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> representation_7)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcId> tag_8)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			dat = (8 < data.Count ? data[8] : "$");
			// The enum is parsed from its STEP text form; on failure the NULL member is used
			// inside a Null entry.
			if (!ImportIO.TryFromIfcString(dat, out Entry<IfcCourseTypeEnum> predefinedType_9)) {
				emptyAttributes = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcCourse " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCourseTypeEnum> from " + dat);
				predefinedType_9 = new Entry<IfcCourseTypeEnum>(DataEntry.Null, IfcCourseTypeEnum.NULL);
			}
			
			// Registered under the file's id with the parsed GlobalId, even when some attributes
			// fell back to Null entries.
			return (emptyAttributes, new IfcCourse(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}


		// ToString
		public override string ToString() => ImportIO.ToIfcString(IfcId) + @"= IFCCOURSE(" + 
			global::ImportIO.ToIfcString(GlobalId) + @"," + 
			ImportIO.ToIfcString(OwnerHistory) + @"," + 
			ImportIO.SelectToIfcString(Name, Database) + @"," + 
			ImportIO.SelectToIfcString(Description, Database) + @"," + 
			ImportIO.SelectToIfcString(ObjectType, Database) + @"," + 
			ImportIO.ToIfcString(ObjectPlacement) + @"," + 
			ImportIO.ToIfcString(Representation) + @"," + 
			ImportIO.SelectToIfcString(Tag, Database) + @"," + 
			ImportIO.ToIfcString(PredefinedType) + @");";


		// Owned child entities (as reference list)
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();


		// Recursive functions
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Ids are mapped into the target database; the attributes that hold no id are handled
			// on the constructor line below.
			IfcId iCpy = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2Cpy = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3Cpy = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4Cpy = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> objectType_5Cpy = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> objectPlacement_6Cpy = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			Entry<IfcId> representation_7Cpy = ImportExtensions.IfcIdCopy(Representation, map);
			Entry<IfcId> tag_8Cpy = ImportExtensions.IfcIdCopy(Tag, map);
			// GlobalId and PredefinedType are passed through unchanged, so the copy keeps the same
			// GUID as the source.
			new IfcCourse(other, iCpy, GlobalId, ownerHistory_2Cpy, name_3Cpy, description_4Cpy, objectType_5Cpy, objectPlacement_6Cpy, representation_7Cpy, tag_8Cpy, PredefinedType);
		}

		// Compare function
		public override bool SameData(IIfcBase item) {
			// Identity check: GlobalId and OwnerHistory must match first, then all content
			// attributes.
			if (item == null) return false;
			if (!(item is IfcCourse a)) return false;
			if (GlobalId != a.GlobalId) return false;
			if (OwnerHistory != a.OwnerHistory) return false;
			return SameContent(a);
		}

		/// <summary>
		/// Leaves out GlobalId and OwnerHistory, so two courses that differ only in those count as
		/// the same content.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (item == null) return false;
			if (!(item is IfcCourse a)) return false;
			if (Name != a.Name) return false;
			if (Description != a.Description) return false;
			if (ObjectType != a.ObjectType) return false;
			if (ObjectPlacement != a.ObjectPlacement) return false;
			if (Representation != a.Representation) return false;
			if (Tag != a.Tag) return false;
			if (PredefinedType != a.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Hashes the same attributes as SameContent, in attribute order, and excludes GlobalId and
		/// OwnerHistory to match it.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcCourseTypeEnum> predefinedType_9) {
			Crc32 cc = new Crc32 ();
			ImportIO.Add (cc, name_3);
			ImportIO.Add (cc, description_4);
			ImportIO.Add (cc, objectType_5);
			ImportIO.Add (cc, objectPlacement_6);
			ImportIO.Add (cc, representation_7);
			ImportIO.Add (cc, tag_8);
			// Writes the Data kind byte, then the enum byte only when a value is set.
			cc.Add ((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) cc.Add ((byte)predefinedType_9.Value);

			return cc.Inverse;
		}
		
		// list of all possible parent entities (list of children in Value only, that does not occur elsewhere in that object)
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId> ();
		
		// deep comparison functions
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			// Hashes referenced entities by their content rather than their ids, so equal
			// structures in different databases can hash alike.
			Crc32 cc = new Crc32 ();
			
			ImportDeepComparison.AddDeepHash(cc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(cc, Database, Tag, addOns);
			cc.Add ((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) cc.Add ((byte)PredefinedType.Value);

			// Add-ons found under this id are folded in as an unordered set; null when there are
			// none.
			List<IfcId> refs = (addOns != null && addOns.TryGetValue (IfcId, out List<IfcId> iRefs)) ? iRefs : null;
			cc.Add (SharedDeepComparison.DeepHashExpressSet (Database, refs, addOns, true));
			return cc.Inverse;
		}
		
		/// <summary>
		/// Uses the same fields in the same order as DeepHash and returns false at the first
		/// difference.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcCourse a)) return false;
			
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, a.Database, a.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, a.Database, a.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, a.Database, a.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, a.Database, a.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, a.Database, a.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, a.Database, a.Tag, itemAddOns)) return false;
			// PredefinedType references nothing, so it is compared directly.
			if (PredefinedType != a.PredefinedType) return false;

			// Each side's add-ons are looked up under its own id and compared as sets, which
			// allows the ids to differ between databases.
			List<IfcId> refsA = (thisAddOns != null && thisAddOns.TryGetValue (IfcId, out List<IfcId> iRefsA)) ? iRefsA : null;
			List<IfcId> refsB = (itemAddOns != null && itemAddOns.TryGetValue (a.IfcId, out List<IfcId> iRefsB)) ? iRefsB : null;
			return SharedDeepComparison.DeepEqualsExpressSet (Database, refsA, thisAddOns, a.Database, refsB, itemAddOns, true);
		}
	}
} // NotIfc.Ifc4x3Add2
