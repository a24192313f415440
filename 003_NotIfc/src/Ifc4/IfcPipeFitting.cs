/*
 * Defines the IFC4 pipe-fitting entity, which adds a PredefinedType to the inherited fields,
 * together with its construction, id assignment, parsing and text output. The public constructor
 * computes the content hash and registers the instance in its database. The private constructor
 * only sets fields, for callers that already hold a hash or register the object themselves. Spawn
 * and TryPipeFittingFromIfcString both go through the public constructor, so their results are
 * added to the database immediately.
 */
namespace NotIfc.Ifc4
{
	// P4 | Entity IfcPipeFitting
	public sealed partial class IfcPipeFitting : IfcFlowFitting
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPipeFitting;
		}

		/// <summary>
		/// This field takes part in the content hash, SameContent, DeepHash, DeepEquals and
		/// ToString.
		/// </summary>
		public readonly Entry<IfcPipeFittingTypeEnum> PredefinedType; // P6

		// constructor with validation
		public IfcPipeFitting(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Every instance built this way is added to its database on construction. Temporary
            // lookup instances therefore use the private constructor instead, as SpawnDeepCopyTo
            // does with a null database.
            AddToDatabase();
		}

		// private constructor without validation
		private IfcPipeFitting(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			// The base constructor stores the inherited fields and the hash; only the field
			// declared here is set in this class.
			PredefinedType = predefinedType_9;
		}

		public static IfcPipeFitting Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPipeFittingTypeEnum> predefinedType_9)
		{
			// A duplicate guid is rejected rather than replaced, because callers such as
			// SpawnDeepCopyTo choose a fresh guid themselves.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcPipeFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is one past the current maximum, for example 42 when MaxIfcId returns 41.
			return new IfcPipeFitting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Index 0 of data is not read, since the guid arrives separately. A failed field is
		/// logged, falls back to a Null entry and clears success, but the object is still built and
		/// registered.
		/// </summary>
		public static (bool Success, IfcBase Result) TryPipeFittingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
		{
			var success = true;

			// Missing trailing parameters default to the STEP unset marker "$". For example, a
			// list of five entries leaves indexes 5 to 8 parsed from "$".
			var s_2 = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> ownerHistory_2)) // P2
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s_2 = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> name_3)) // P3
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s_2 = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> description_4)) // P4
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s_2 = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> objectType_5)) // P5
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s_2 = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> objectPlacement_6)) // P6
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s_2 = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> representation_7)) // P7
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s_2 = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcId> tag_8)) // P8
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s_2 = data.Count > 8 ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(s_2, out Entry<IfcPipeFittingTypeEnum> predefinedType_9)) // P9
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcPipeFitting " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcPipeFittingTypeEnum> from " + s_2);
				// A failed enum parse falls back to a Null entry carrying the NULL member.
				predefinedType_9 = new Entry<IfcPipeFittingTypeEnum>(DataEntry.Null, IfcPipeFittingTypeEnum.NULL);
			}
			return (success, new IfcPipeFitting(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Name, Description, ObjectType and Tag are written through SelectToIfcString with the
		/// database, while the other fields use their plain IFC text form.
		/// </summary>
		public override string ToString() => IfcId.ToIfcString() + "= IFCPIPEFITTING(" +
			  GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
	}
}
