/*
 * Represents one structural curve action entity: it builds the object, parses it from the text
 * fields of an IFC record, writes it back in that form, copies it into another database, and
 * compares or hashes it. The public constructor hashes the content attributes and registers the
 * new object in its database, so Spawn, the parser and AddCopyTo all add what they create.
 * GlobalId and OwnerHistory take no part in the content hash or SameContent, while SameData checks
 * them as well. DeepHash and DeepEquals follow referenced entities and add-on lists instead of raw
 * ids, so copies held in different databases can match.
 */
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
	using Ifc4x3Add2;

	public class IfcStructuralCurveAction : IfcStructuralAction
	{
		/// <summary>
		/// Enum attribute for this class only; it is set once in the protected constructor, and a
		/// parse failure leaves it as a null entry holding IfcProjectedOrTrueLengthEnum.NULL.
		/// </summary>
		public readonly Entry<IfcProjectedOrTrueLengthEnum> ProjectedOrTrue;
		/// <summary>
		/// Second attribute for this class only; like ProjectedOrTrue it goes into the content
		/// hash, both equality checks and both deep comparisons.
		/// </summary>
		public readonly Entry<IfcStructuralCurveActivityTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcStructuralCurveAction; }

		public IfcStructuralCurveAction(
			IfcDatabase database,
			IfcId id,
			global::Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> appliedLoad_8,
			Entry<IfcGlobalOrLocalEnum> globalOrLocal_9,
			Entry<bool> destabilizingLoad_10,
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11,
			Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12
		) : this(
			database,
			id,
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			objectType_5,
			objectPlacement_6,
			representation_7,
			appliedLoad_8,
			globalOrLocal_9,
			destabilizingLoad_10,
			projectedOrTrue_11,
			predefinedType_12,
			ComputeContentHash(
			name_3,
			description_4,
			objectType_5,
			objectPlacement_6,
			representation_7,
			appliedLoad_8,
			globalOrLocal_9,
			destabilizingLoad_10,
			projectedOrTrue_11,
			predefinedType_12)
		)
		{
			// Runs after the protected constructor has stored every attribute and the content
			// hash, so the object is complete before the database holds it. Every object built
			// through this constructor is registered as a side effect, and callers may drop the
			// returned reference.
			AddToDatabase();
		}

		/// <summary>
		/// Passes the base-class attributes and the ready-made hash up to IfcStructuralAction and
		/// stores only the two attributes this class adds. Unlike the public constructor, it does
		/// not add the object to the database.
		/// </summary>
		protected IfcStructuralCurveAction(
			IfcDatabase database,
			IfcId id,
			global::Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> appliedLoad_8,
			Entry<IfcGlobalOrLocalEnum> globalOrLocal_9,
			Entry<bool> destabilizingLoad_10,
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11,
			Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12,
			uint contentHash
			) : base(
				database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				appliedLoad_8,
				globalOrLocal_9,
				destabilizingLoad_10,
				contentHash)
		{
			// Both fields are readonly, so after construction these two attributes stay fixed and
			// the content hash stays valid for them.
			ProjectedOrTrue = projectedOrTrue_11;
			PredefinedType = predefinedType_12;
		}

		public static IfcStructuralCurveAction Spawn(
			IfcDatabase db,
			global::Obtevia.QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> appliedLoad_8,
			Entry<IfcGlobalOrLocalEnum> globalOrLocal_9,
			Entry<bool> destabilizingLoad_10,
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11,
			Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12)
		{
			// Rejects a guid the database already maps to an id, so one guid never names two
			// entities through this path. The exception message carries the guid's IfcGuid text.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcStructuralCurveAction.Spawn : database already contains guid " + globalId_1.IfcGuid); }

			// The new id is one past the database's largest id; for example, if MaxIfcId() returns
			// 41, the object gets id 42. The public constructor then adds it to db.
			return new IfcStructuralCurveAction(
				db,
				new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				appliedLoad_8,
				globalOrLocal_9,
				destabilizingLoad_10,
				projectedOrTrue_11,
				predefinedType_12);
		}

		/// <summary>
		/// Reads attributes 2 to 12 from data[1] to data[11]. data[0] is never read, since the guid
		/// arrives already parsed as globalId_1. The returned flag is false when any field fails to
		/// parse, but the object is still built and added to the database either way.
		/// </summary>
		public static System.ValueTuple<bool, IfcBase> TryStructuralCurveActionFromIfcString(IfcDatabase database, IfcId id, global::Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			string t;
			bool success = true;

			// A missing position is read as "$". For example, with a nine-item list, indexes 9, 10
			// and 11 all give "$", and how that parses is up to ImportIO.TryFromIfcString.
			t =  1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if ( ImportIO.TryFromIfcString(t, out ownerHistory_2)==false)
			{
				// A failed field does not stop the parse: it clears success, logs an error naming
				// the entity id and the raw text, and puts a null entry in place so the later
				// fields are still read.
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
				ownerHistory_2 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}

			t =  2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if ( ImportIO.TryFromIfcString(t, out name_3)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
				name_3 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}

			t =  3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if ( ImportIO.TryFromIfcString(t, out description_4)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
				description_4 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}

			t =  4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if ( ImportIO.TryFromIfcString(t, out objectType_5)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
				objectType_5 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}

			t =  5 < data.Count ? data[5] : "$";
			Entry<IfcId> objectPlacement_6;
			if ( ImportIO.TryFromIfcString(t, out objectPlacement_6)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
				objectPlacement_6 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}

			t =  6 < data.Count ? data[6] : "$";
			Entry<IfcId> representation_7;
			if ( ImportIO.TryFromIfcString(t, out representation_7)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
				representation_7 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}

			t =  7 < data.Count ? data[7] : "$";
			Entry<IfcId> appliedLoad_8;
			if ( ImportIO.TryFromIfcString(t, out appliedLoad_8)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + t);
				appliedLoad_8 = new Entry<IfcId> ( DataEntry.Null, IfcId.Null );
			}

			t =  8 < data.Count ? data[8] : "$";
			Entry<IfcGlobalOrLocalEnum> globalOrLocal_9;
			if ( ImportIO.TryFromIfcString(t, out globalOrLocal_9)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcGlobalOrLocalEnum> from " + t);
				// Enum fields use the enum's NULL member as the placeholder value, and the bool
				// field uses false. The DataEntry.Null marker, not the placeholder, is what
				// records that the field has no value.
				globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum> ( DataEntry.Null, IfcGlobalOrLocalEnum.NULL );
			}

			t =  9 < data.Count ? data[9] : "$";
			Entry<bool> destabilizingLoad_10;
			if ( ImportIO.TryFromIfcString(t, out destabilizingLoad_10)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + t);
				destabilizingLoad_10 = new Entry<bool> ( DataEntry.Null, false );
			}

			t =  10 < data.Count ? data[10] : "$";
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11;
			if ( ImportIO.TryFromIfcString(t, out projectedOrTrue_11)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcProjectedOrTrueLengthEnum> from " + t);
				projectedOrTrue_11 = new Entry<IfcProjectedOrTrueLengthEnum> ( DataEntry.Null, IfcProjectedOrTrueLengthEnum.NULL );
			}

			t =  11 < data.Count ? data[11] : "$";
			Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12;
			if ( ImportIO.TryFromIfcString(t, out predefinedType_12)==false)
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStructuralCurveAction " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcStructuralCurveActivityTypeEnum> from " + t);
				predefinedType_12 = new Entry<IfcStructuralCurveActivityTypeEnum> ( DataEntry.Null, IfcStructuralCurveActivityTypeEnum.NULL );
			}

			// The tuple's object is returned even when success is false, so callers must check the
			// flag before trusting the attributes.
			return (
				success,
				new IfcStructuralCurveAction( database,
				id,
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				objectType_5,
				objectPlacement_6,
				representation_7,
				appliedLoad_8,
				globalOrLocal_9,
				destabilizingLoad_10,
				projectedOrTrue_11,
				predefinedType_12)
			);
		}

		public override string ToString()
		{
			// Writes the fields in the same order the parser reads them, after the id and "=
			// IFCSTRUCTURALCURVEACTION(". Name, Description and ObjectType are passed to
			// SelectToIfcString together with the Database, while the other fields are written
			// with ToIfcString alone.
			return 	  ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALCURVEACTION("
			+ global::ImportIO.ToIfcString(GlobalId) + "," 
			+ ImportIO.ToIfcString(OwnerHistory) + "," 
			+ ImportIO.SelectToIfcString(Name, Database) + "," 
			+ ImportIO.SelectToIfcString(Description, Database) + "," 
			+ ImportIO.SelectToIfcString(ObjectType, Database) + "," 
			+ ImportIO.ToIfcString(ObjectPlacement) + "," 
			+ ImportIO.ToIfcString(Representation) + "," 
			+ ImportIO.ToIfcString(AppliedLoad) + "," 
			+ ImportIO.ToIfcString(GlobalOrLocal) + "," 
			+ ImportIO.ToIfcString(DestabilizingLoad) + "," 
			+ ImportIO.ToIfcString(ProjectedOrTrue) + "," 
			+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// The two attributes added here are enums, not references, so the referenced ids are the
		/// same as the base class's.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps the object's own id and each id-valued attribute through map. Enum and bool
		/// attributes and the GlobalId are passed over unchanged. The new object enters other
		/// through the public constructor, so nothing needs to be returned.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var m1_id = SharedExtensions.IfcIdCopy(IfcId, map);
			var m2_ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			var m3_name_3 = ImportExtensions.IfcIdCopy(Name, map);
			var m4_description_4 = ImportExtensions.IfcIdCopy(Description, map);
			var m5_objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			var m6_objectPlacement_6 = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
			var m7_representation_7 = ImportExtensions.IfcIdCopy(Representation, map);
			var m8_appliedLoad_8 = ImportExtensions.IfcIdCopy(AppliedLoad, map);
			var _ = new IfcStructuralCurveAction(
				other,
				m1_id,
				GlobalId,
				m2_ownerHistory_2,
				m3_name_3,
				m4_description_4,
				m5_objectType_5,
				m6_objectPlacement_6,
				m7_representation_7,
				m8_appliedLoad_8,
				GlobalOrLocal,
				DestabilizingLoad,
				ProjectedOrTrue,
				PredefinedType);
		}

		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			if (item is IfcStructuralCurveAction != true) return false;
			var cast = item as IfcStructuralCurveAction;
			// Identity fields are checked first, and SameContent then compares the rest, since it
			// leaves GlobalId and OwnerHistory out.
			if (this.GlobalId != cast.GlobalId) return false;
			if (this.OwnerHistory != cast.OwnerHistory) return false;
			return SameContent(cast);
		}

		public override bool SameContent(NotIfc.IIfcBase item)
		{
			if (item == null)
				return false;

			if (item is IfcStructuralCurveAction != true)
				return false;

			var cast = item as IfcStructuralCurveAction;

			// A subclass instance passes the is test above, so this comparison is what turns it
			// away when the subclass reports its own class id.
			if (IfcClassId.IfcStructuralCurveAction != cast.ClassId())
				return false;

			// Reference attributes are compared as entries, which may hold ids into the database,
			// so matching objects in two databases with different numbering can fail here.
			// DeepEquals handles that case.
			if (this.Name != cast.Name)
				return false;

			if (this.Description != cast.Description)
				return false;

			if (this.ObjectType != cast.ObjectType)
				return false;

			if (this.ObjectPlacement != cast.ObjectPlacement)
				return false;

			if (this.Representation != cast.Representation)
				return false;

			if (this.AppliedLoad != cast.AppliedLoad)
				return false;

			if (this.GlobalOrLocal != cast.GlobalOrLocal)
				return false;

			if (this.DestabilizingLoad != cast.DestabilizingLoad)
				return false;

			if (this.ProjectedOrTrue != cast.ProjectedOrTrue)
				return false;

			if (this.PredefinedType != cast.PredefinedType)
				return false;

			return true;
		}


		/// <summary>
		/// Hashes the same attributes SameContent compares, in the same order as the constructor's
		/// argument list. GlobalId and OwnerHistory are not included. Changing the order or the set
		/// of inputs changes every hash this method produces.
		/// </summary>
		static private uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> appliedLoad_8,
			Entry<IfcGlobalOrLocalEnum> globalOrLocal_9,
			Entry<bool> destabilizingLoad_10,
			Entry<IfcProjectedOrTrueLengthEnum> projectedOrTrue_11,
			Entry<IfcStructuralCurveActivityTypeEnum> predefinedType_12)
		{
			var _ = new Crc32();
			ImportIO.Add(_, name_3);
			ImportIO.Add(_, description_4);
			ImportIO.Add(_, objectType_5);
			ImportIO.Add(_, objectPlacement_6);
			ImportIO.Add(_, representation_7);
			ImportIO.Add(_, appliedLoad_8);
			// Each enum adds its Data marker byte, then a value byte only when Data is
			// DataEntry.Value. A null enum therefore adds one byte and a set one adds two, and
			// NULL placeholders never reach the hash.
			_.Add((byte)globalOrLocal_9.Data);
			if (globalOrLocal_9.Data == DataEntry.Value) _.Add((byte)globalOrLocal_9.Value);
			ImportIO.Add(_, destabilizingLoad_10);
			_.Add((byte)projectedOrTrue_11.Data);
			if (projectedOrTrue_11.Data == DataEntry.Value) _.Add((byte)projectedOrTrue_11.Value);
			_.Add((byte)predefinedType_12.Data);
			if (predefinedType_12.Data == DataEntry.Value) _.Add((byte)predefinedType_12.Value);
			// The result is the Crc32's Inverse after all inputs have been added.
			return _.Inverse;
		}
		/// <summary>
		/// Returns an empty sequence, so this entity names no other entity for it to attach to.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes what the references lead to rather than their ids, by passing each one to
		/// ImportDeepComparison.AddDeepHash with the database and add-on map. Enum and bool
		/// attributes are added directly, in the same way as ComputeContentHash.
		/// </summary>
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			var _ = new Crc32();
			ImportDeepComparison.AddDeepHash(_, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(_, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(_, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(_, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(_, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(_, Database, AppliedLoad, addOns);
			_.Add((byte)GlobalOrLocal.Data);
			if (GlobalOrLocal.Data == DataEntry.Value) _.Add((byte)GlobalOrLocal.Value);
			ImportIO.Add(_, DestabilizingLoad);
			_.Add((byte)ProjectedOrTrue.Data);
			if (ProjectedOrTrue.Data == DataEntry.Value) _.Add((byte)ProjectedOrTrue.Value);
			_.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) _.Add((byte)PredefinedType.Value);

			// Looks up this entity's add-on list by its id. When addOns is null or has no entry
			// for the id, null is passed, and DeepHashExpressSet's result for that case is still
			// added to the hash.
			System.Collections.Generic.List<IfcId> addOn = null;
			var foundAddOn = addOns != null && addOns.TryGetValue(IfcId, out addOn);
			var addOnEnumerable = foundAddOn ? addOn : null;
			_.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnEnumerable, addOns, true));

			return _.Inverse;
		}
		/// <summary>
		/// Follows the same order as DeepHash: the class check first, then the six references
		/// compared deeply across the two databases. Enum and bool attributes are compared
		/// directly, and the add-on lists are compared last.
		/// </summary>
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;

			if (item is IfcStructuralCurveAction != true)
				return false;

			var cast = item as IfcStructuralCurveAction;

			if (IfcClassId.IfcStructuralCurveAction != cast.ClassId())
				return false;

			if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cast.Database, cast.Name, itemAddOns) != true)
				return false;

			if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cast.Database, cast.Description, itemAddOns) != true)
				return false;

			if (ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, cast.Database, cast.ObjectType, itemAddOns) != true)
				return false;

			if (ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, cast.Database, cast.ObjectPlacement, itemAddOns) != true)
				return false;

			if (ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, cast.Database, cast.Representation, itemAddOns) != true)
				return false;

			if (ImportDeepComparison.DeepEquals(Database, AppliedLoad, thisAddOns, cast.Database, cast.AppliedLoad, itemAddOns) != true)
				return false;

			if (this.GlobalOrLocal != cast.GlobalOrLocal)
				return false;

			if (this.DestabilizingLoad != cast.DestabilizingLoad)
				return false;

			if (this.ProjectedOrTrue != cast.ProjectedOrTrue)
				return false;

			if (this.PredefinedType != cast.PredefinedType)
				return false;

			// Each side's add-on list is looked up in its own dictionary with its own id, because
			// the two objects may sit in databases with different id numbering.
			System.Collections.Generic.List<IfcId> thisAddOn = null;
			var thisFoundAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOn);
			var thisAddOnEnumerable = thisFoundAddOn ? thisAddOn : null;
			System.Collections.Generic.List<IfcId> itemAddOn = null;
			var itemFoundAddOn = itemAddOns != null && itemAddOns.TryGetValue(cast.IfcId, out itemAddOn);
			var itemAddOnEnumerable = itemFoundAddOn ? itemAddOn : null;
			// The add-on lists decide the result only after every attribute has matched. If either
			// side has no list, that side is passed as null.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnEnumerable, thisAddOns, cast.Database, itemAddOnEnumerable, itemAddOns, true);
		}
	}
}
