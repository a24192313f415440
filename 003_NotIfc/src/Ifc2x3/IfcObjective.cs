/*
 * Represents an objective constraint record that adds four attributes to those inherited from
 * IfcConstraint, and supplies its creation, parsing, serialization, reference listing, copying and
 * comparison. Spawn hashes the content and asks the database for an equal entity; if one exists it
 * reuses the match with the lowest id, otherwise it registers a new object under the next id.
 * Parsing and copying call the public constructor instead, which registers the object at once
 * under an id already chosen. The content hash and SameContent look only at field values, while
 * DeepHash and DeepEquals follow referenced entities and add-ons, possibly across two databases.
 */
using Obtevia;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcObjective : IfcConstraint
    {
        /// <summary>
        /// An IfcId entry whose Data tag says whether a value is present; together with
        /// ResultValues and UserDefinedQualifier it is yielded by ReferencedIfcIds and remapped by
        /// AddCopyTo.
        /// </summary>
        public readonly Entry<IfcId> BenchmarkValues;

        public readonly Entry<IfcId> ResultValues;

        /// <summary>
        /// An enum entry, so it is hashed as tag and value bytes, compared directly and copied
        /// unchanged, never remapped or listed as a reference.
        /// </summary>
        public readonly Entry<IfcObjectiveEnum> ObjectiveQualifier;

        public readonly Entry<IfcId> UserDefinedQualifier;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcObjective;
        }

        /// <summary>
        /// Computes the content hash from the arguments, chains to the private constructor, then
        /// calls AddToDatabase, so every object built through this constructor is registered in
        /// database. TryObjectiveFromIfcString and AddCopyTo use it because their id is already
        /// decided.
        /// </summary>
        public IfcObjective(IfcDatabase database, IfcId id, 
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcConstraintEnum> constraintGrade_3,
			Entry<IfcId> constraintSource_4,
			Entry<IfcId> creatingActor_5,
			Entry<IfcId> creationTime_6,
			Entry<IfcId> userDefinedGrade_7,
			Entry<IfcId> benchmarkValues_8,
			Entry<IfcId> resultValues_9,
			Entry<IfcObjectiveEnum> objectiveQualifier_10,
			Entry<IfcId> userDefinedQualifier_11)
            : this(database, id, 
				name_1,
				description_2,
				constraintGrade_3,
				constraintSource_4,
				creatingActor_5,
				creationTime_6,
				userDefinedGrade_7,
				benchmarkValues_8,
				resultValues_9,
				objectiveQualifier_10,
				userDefinedQualifier_11,
            ComputeContentHash(
					name_1,
					description_2,
					constraintGrade_3,
					constraintSource_4,
					creatingActor_5,
					creationTime_6,
					userDefinedGrade_7,
					benchmarkValues_8,
					resultValues_9,
					objectiveQualifier_10,
					userDefinedQualifier_11
				))
            => AddToDatabase();

        /// <summary>
        /// Only assigns fields and passes the precomputed hash to the base; it does not register
        /// the object, which lets Spawn build a probe with a null database and IfcId.Null.
        /// </summary>
        private IfcObjective(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcConstraintEnum> constraintGrade_3,
			Entry<IfcId> constraintSource_4,
			Entry<IfcId> creatingActor_5,
			Entry<IfcId> creationTime_6,
			Entry<IfcId> userDefinedGrade_7,
			Entry<IfcId> benchmarkValues_8,
			Entry<IfcId> resultValues_9,
			Entry<IfcObjectiveEnum> objectiveQualifier_10,
			Entry<IfcId> userDefinedQualifier_11,
        uint contentHash)
            : base(database, id,
				name_1,
				description_2,
				constraintGrade_3,
				constraintSource_4,
				creatingActor_5,
				creationTime_6,
				userDefinedGrade_7,
		contentHash)
        {
			BenchmarkValues = benchmarkValues_8;
			ResultValues = resultValues_9;
			ObjectiveQualifier = objectiveQualifier_10;
			UserDefinedQualifier = userDefinedQualifier_11;
        }

        

        /// <summary>
        /// Returns an existing objective with equal content or creates one. Example: if no match
        /// exists and db.MaxIfcId() is 120, the new objective gets id 121.
        /// </summary>
        public static IfcObjective Spawn(IfcDatabase db,
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcConstraintEnum> constraintGrade_3,
			Entry<IfcId> constraintSource_4,
			Entry<IfcId> creatingActor_5,
			Entry<IfcId> creationTime_6,
			Entry<IfcId> userDefinedGrade_7,
			Entry<IfcId> benchmarkValues_8,
			Entry<IfcId> resultValues_9,
			Entry<IfcObjectiveEnum> objectiveQualifier_10,
			Entry<IfcId> userDefinedQualifier_11)
        {

            uint contentHash = ComputeContentHash(
				name_1,
				description_2,
				constraintGrade_3,
				constraintSource_4,
				creatingActor_5,
				creationTime_6,
				userDefinedGrade_7,
				benchmarkValues_8,
				resultValues_9,
				objectiveQualifier_10,
				userDefinedQualifier_11);

            // Probe carrying the same content and hash but no database, passed to ExistingIfcId to
            // look for an equal entity; it is never added to db.
            var exist = db.ExistingIfcId(new IfcObjective(null, IfcId.Null,
				name_1,
				description_2,
				constraintGrade_3,
				constraintSource_4,
				creatingActor_5,
				creationTime_6,
				userDefinedGrade_7,
				benchmarkValues_8,
				resultValues_9,
				objectiveQualifier_10,
				userDefinedQualifier_11,
            contentHash));
            if (exist != null)
            {
                // Among the matches, the lowest id is chosen and that object is returned instead
                // of creating another.
                return (IfcObjective)db.GetObject(new IfcId(System.Linq.Enumerable.Min(System.Linq.Enumerable.Select(exist, x => x.Id))));
            }


            var res = new IfcObjective(db, 
				new IfcId(db.MaxIfcId() + 1),
				name_1,
				description_2,
				constraintGrade_3,
				constraintSource_4,
				creatingActor_5,
				creationTime_6,
				userDefinedGrade_7,
				benchmarkValues_8,
				resultValues_9,
				objectiveQualifier_10,
				userDefinedQualifier_11,
		contentHash);
            // The private constructor does not register, so this call is what adds the new
            // objective to db.
            res.AddToDatabase();
            return res;
        

}

        /// <summary>
        /// Builds an objective from the positional attribute strings of one record. Each of the
        /// eleven slots is parsed in order; a missing slot is read as "$", and a slot that fails to
        /// parse logs an error, gets a Null entry and clears success, but parsing goes on, so every
        /// bad slot is reported. The object is built and registered under id even when success is
        /// false. Example: with nine strings, slots 9 and 10 are read as "$".
        /// </summary>
        public static (bool Sucess, IfcBase Item) TryObjectiveFromIfcString(IfcDatabase database, IfcId id, QGuid guid, System.Collections.Generic.List<string> data)
        {
            string s; bool success = true;
            s = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            s = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            s = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcConstraintEnum> constraintGrade_3)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcConstraintEnum> from " + s); constraintGrade_3 = new Entry<IfcConstraintEnum>(DataEntry.Null, IfcConstraintEnum.NULL);}
	
            s = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> constraintSource_4)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); constraintSource_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            // Creating actor and creation time are SELECT-typed, so they go through
            // TrySelectFromIfcString, which also receives the database.
            s = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> creatingActor_5))   
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); creatingActor_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            s = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> creationTime_6))   
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s); creationTime_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            s = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> userDefinedGrade_7)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); userDefinedGrade_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            s = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> benchmarkValues_8)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); benchmarkValues_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            s = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> resultValues_9)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); resultValues_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            s = 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcObjectiveEnum> objectiveQualifier_10)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcObjectiveEnum> from " + s); objectiveQualifier_10 = new Entry<IfcObjectiveEnum>(DataEntry.Null, IfcObjectiveEnum.NULL);}
	
            s = 10 < data.Count ? data[10] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> userDefinedQualifier_11)) 
	{ success = false; Messages.Handle(Messages.Type.Error, "IfcObjective " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); userDefinedQualifier_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
	
            return (success, new IfcObjective(database, id,
				name_1,
				description_2,
				constraintGrade_3,
				constraintSource_4,
				creatingActor_5,
				creationTime_6,
				userDefinedGrade_7,
				benchmarkValues_8,
				resultValues_9,
				objectiveQualifier_10,
			userDefinedQualifier_11));
        }

        /// <summary>
        /// Writes the id, "= IFCOBJECTIVE(", the eleven attributes separated by commas in the same
        /// slot order TryObjectiveFromIfcString reads, then ");". Most reference fields are written
        /// through SelectToIfcString with Database, and the enum fields through ToIfcString alone.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCOBJECTIVE(" +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(ConstraintGrade) + "," +
				ImportIO.SelectToIfcString(ConstraintSource, Database) + "," +
				ImportIO.SelectToIfcString(CreatingActor, Database) + "," +
				ImportIO.SelectToIfcString(CreationTime, Database) + "," +
				ImportIO.SelectToIfcString(UserDefinedGrade, Database) + "," +
				ImportIO.ToIfcString(BenchmarkValues) + "," +
				ImportIO.ToIfcString(ResultValues) + "," +
				ImportIO.ToIfcString(ObjectiveQualifier) + "," +
				ImportIO.SelectToIfcString(UserDefinedQualifier, Database) + ");";
        }

        /// <summary>
        /// Yields the inherited constraint references first, then this type's three reference
        /// fields, each only when its entry holds a value and that id is not null;
        /// ObjectiveQualifier is an enum and is never yielded.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
            {
                yield return x;
            }
			
            if(BenchmarkValues.Data == DataEntry.Value)
			{
				var id = BenchmarkValues.Value;
				if(!id.IsNull)
				{
					yield return BenchmarkValues.Value;
				}
			}

            if(ResultValues.Data == DataEntry.Value)
			{
				var id = ResultValues.Value;
				if(!id.IsNull)
				{
					yield return ResultValues.Value;
				}
			}

            if(UserDefinedQualifier.Data == DataEntry.Value)
			{
				var id = UserDefinedQualifier.Value;
				if(!id.IsNull)
				{
					yield return UserDefinedQualifier.Value;
				}
			}
        }
		
		/// <summary>
		/// Re-creates this objective in other. Its own id and each reference field are translated
		/// through map, while ConstraintGrade and ObjectiveQualifier are passed as they are. The
		/// public constructor registers the copy in other, so the new object is not kept here.
		/// </summary>
		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
			IfcId id = this.IfcId.IfcIdCopy(map);
            var name_1 = Name.IfcIdCopy(map);
            var description_2 = Description.IfcIdCopy(map);
            var constraintSource_4 = ConstraintSource.IfcIdCopy(map);
            var creatingActor_5 = CreatingActor.IfcIdCopy(map);
            var creationTime_6 = CreationTime.IfcIdCopy(map);
            var userDefinedGrade_7 = UserDefinedGrade.IfcIdCopy(map);
            var benchmarkValues_8 = BenchmarkValues.IfcIdCopy(map);
            var resultValues_9 = ResultValues.IfcIdCopy(map);
            var userDefinedQualifier_11 = UserDefinedQualifier.IfcIdCopy(map);
			new IfcObjective(other, id,
				name_1,
				description_2,
				ConstraintGrade,
				constraintSource_4,
				creatingActor_5,
				creationTime_6,
				userDefinedGrade_7,
				benchmarkValues_8,
				resultValues_9,
				ObjectiveQualifier,
				userDefinedQualifier_11);

        }

        /// <summary>
        /// Data equality is defined here as the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item) { return SameContent(item); }
        /// <summary>
        /// Compares the eleven field values one by one and stops at the first difference. The
        /// objects' own ids are not compared, and a null item or one that is not an IfcObjective is
        /// unequal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if(item is null)
            {
                return false;
            }
            if(item is IfcObjective dat)
			{
				
			if (Name != dat.Name)
			{
				return false;
			}
			if (Description != dat.Description)
			{
				return false;
			}
			if (ConstraintGrade != dat.ConstraintGrade)
			{
				return false;
			}
			if (ConstraintSource != dat.ConstraintSource)
			{
				return false;
			}
			if (CreatingActor != dat.CreatingActor)
			{
				return false;
			}
			if (CreationTime != dat.CreationTime)
			{
				return false;
			}
			if (UserDefinedGrade != dat.UserDefinedGrade)
			{
				return false;
			}
			if (BenchmarkValues != dat.BenchmarkValues)
			{
				return false;
			}
			if (ResultValues != dat.ResultValues)
			{
				return false;
			}
			if (ObjectiveQualifier != dat.ObjectiveQualifier)
			{
				return false;
			}
			if (UserDefinedQualifier != dat.UserDefinedQualifier)
			{
				return false;
			}
                return true;
            }
            return false;
        }

        /// <summary>
        /// CRC-32 over the eleven attributes in slot order. IfcId entries go through ImportIO.Add;
        /// each enum entry adds its Data tag byte and, only when Data is Value, the enum value's
        /// byte, so a Null entry and a set one differ already in the tag. Changing the order or the
        /// set of fields changes every hash this produces.
        /// </summary>
        private static uint ComputeContentHash(
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcConstraintEnum> constraintGrade_3,
			Entry<IfcId> constraintSource_4,
			Entry<IfcId> creatingActor_5,
			Entry<IfcId> creationTime_6,
			Entry<IfcId> userDefinedGrade_7,
			Entry<IfcId> benchmarkValues_8,
			Entry<IfcId> resultValues_9,
			Entry<IfcObjectiveEnum> objectiveQualifier_10,
			Entry<IfcId> userDefinedQualifier_11)
        {
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_1);
			ImportIO.Add(crc, description_2);

			crc.Add((byte)constraintGrade_3.Data);
			if(constraintGrade_3.Data == DataEntry.Value) 
			{ 
				crc.Add((byte)constraintGrade_3.Value);
			}

			ImportIO.Add(crc, constraintSource_4);
			ImportIO.Add(crc, creatingActor_5);
			ImportIO.Add(crc, creationTime_6);
			ImportIO.Add(crc, userDefinedGrade_7);
			ImportIO.Add(crc, benchmarkValues_8);
			ImportIO.Add(crc, resultValues_9);

			crc.Add((byte)objectiveQualifier_10.Data);
			if(objectiveQualifier_10.Data == DataEntry.Value) 
			{ 
				crc.Add((byte)objectiveQualifier_10.Value);
			}

			ImportIO.Add(crc, userDefinedQualifier_11);
            return crc.Inverse;
        }
		
		/// <summary>
		/// An objective is attached to no other entity as an add-on, so this is always empty.
		/// </summary>
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like ComputeContentHash but following references: reference fields are hashed through
        /// AddDeepHash with Database and the add-on map, and enum fields by tag and value bytes. At
        /// the end the deep hash of the add-ons listed under this object's id is mixed in.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			crc.Add((byte)ConstraintGrade.Data);
			if(ConstraintGrade.Data == DataEntry.Value) 
			{ 
				crc.Add((byte)ConstraintGrade.Value);
			}

			ImportDeepComparison.AddDeepHash(crc, Database, ConstraintSource, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, CreatingActor, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, CreationTime, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedGrade, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, BenchmarkValues, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ResultValues, addOns);
			crc.Add((byte)ObjectiveQualifier.Data);
			if(ObjectiveQualifier.Data == DataEntry.Value) 
			{ 
				crc.Add((byte)ObjectiveQualifier.Value);
			}

			ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedQualifier, addOns);
// A null addOns map or an id with no entry gives null here rather than an exception.
var new_addOns = (addOns is null) == false && addOns.TryGetValue(this.IfcId, out var list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, new_addOns, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Deep equality in the same field order as DeepHash. Reference fields are compared through
        /// their targets, each side using its own database and add-on map, enum fields are compared
        /// directly, and the check ends by comparing the add-on sets listed under each object's id.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (item is IfcObjective it)
            {
				if(ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, it.Database, it.Name, itemAddOns) == false)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, it.Database, it.Description, itemAddOns) == false)
				{
					return false;
				}
				if (ConstraintGrade != it.ConstraintGrade)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, ConstraintSource, thisAddOns, it.Database, it.ConstraintSource, itemAddOns) == false)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, CreatingActor, thisAddOns, it.Database, it.CreatingActor, itemAddOns) == false)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, CreationTime, thisAddOns, it.Database, it.CreationTime, itemAddOns) == false)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, UserDefinedGrade, thisAddOns, it.Database, it.UserDefinedGrade, itemAddOns) == false)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, BenchmarkValues, thisAddOns, it.Database, it.BenchmarkValues, itemAddOns) == false)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, ResultValues, thisAddOns, it.Database, it.ResultValues, itemAddOns) == false)
				{
					return false;
				}
				if (ObjectiveQualifier != it.ObjectiveQualifier)
				{
					return false;
				}
				if(ImportDeepComparison.DeepEquals(Database, UserDefinedQualifier, thisAddOns, it.Database, it.UserDefinedQualifier, itemAddOns) == false)
				{
					return false;
				}
// Each side looks up its add-ons under its own id, because the two objects may live in different
// databases under different ids.
var new_thisAddOns = (thisAddOns is null) == false && thisAddOns.TryGetValue(this.IfcId, out var list) ? list : null;
var new_itemAddOns = (itemAddOns is null) == false && itemAddOns.TryGetValue(it.IfcId, out var item_list) ? item_list : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, new_thisAddOns, thisAddOns, it.Database, new_itemAddOns, itemAddOns, true);
            }
            return false;
        }
    }
}
