using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// An occupant is an actor that is a living thing, i.e. a human or an animal.
    /// </summary>
	/// <remarks>
	/// Note: It is anticipated in the future the IfcOccupant can be assigned a trajectory in connection to IfcAlignment for the purpose of navigation simulation. This positioning is of high importance for navigation, firefighting and evacuation scenarios.
	/// </remarks>
    public sealed class IfcOccupant : IfcActor
    {
        #pragma warning restore 1591

		#region Attributes

		/// <summary>
		/// <para>
		/// Identifies the type of actor that the occupant belongs to. It shall be one of the following: BIOLOGICAL for all actors populated in a BIM model that are alive biological entities. NOTDEFINED for populated occupants can be defined more specifically by their attribute object type, such as a person, animals, etc.
		/// </para>
		/// <para>
		/// "Best values" may be selected from the <a href="http://www.ifcwiki.org/index.php/BestValuesSet_IfcOccupantTypeEnum">BestValuesSet IfcOccupantTypeEnum</a> established on IfcWiki.Org.
		/// </para>
		/// </summary>
        public readonly Entry<IfcOccupantTypeEnum> PredefinedType;

		#endregion Attributes

		#region Methods

		/// <summary>
		/// Returns the IfcClassId of this instance.
		/// </summary>
		/// <returns>IfcClassId of the schema class.</returns>			
		public override IfcClassId ClassId() { return IfcClassId.IfcOccupant; }

		/// <summary>
		/// Initializing constructor, providing all properties
		///
		/// Importing of this instance happens in the context of building a new model.
		/// The inverse container field allow to record instances 	that reference this instance.
		/// </summary>
		/// <param name="database">The data storage that contains this instance.</param>
		/// <param name="id">The IfcId locality of this instance in the database.</param>
		// --- IfcRoot ---
		/// <param name="globalId_1">The Guid identifier of this instance.</param>
		/// <param name="ownerHistory_2">Reference to [0:1] instance(s) of IfcOwnerHistory.</param>
		/// <param name="name_3">Optional text tag relative to the instance.</param>
		/// <param name="description_4">Descriptive text about the instance.</param>
		/// <param name="objectType_5">Optional text tag or detailed description applied to the instance, formerly known as Objecttype.</param>
		// --- IfcActor ---
		/// <param name="theActor_6">Actual actor who plays the role.</param>
		/// <param name="predefinedType_7">Identifies the type of actor that the occupant belongs to. It shall be one of the following: BIOLOGICAL for all actors populated in a BIM model that are alive biological entities. NOTDEFINED for populated occupants can be defined more specifically by their attribute object type, such as a person, animals, etc. "Best values" may be selected from the <a href="http://www.ifcwiki.org/index.php/BestValuesSet_IfcOccupantTypeEnum">BestValuesSet IfcOccupantTypeEnum</a> established on IfcWiki.Org.</param>
        public IfcOccupant(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7, ComputeContentHash(name_3, description_4, objectType_5, theActor_6, predefinedType_7))
        {
            // The public constructor registers the instance right away; the private one does not,
            // so Spawn can build a throwaway probe or defer registration until the id is settled.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed content hash so callers that already hashed the values do not hash
        /// them twice; this overload never adds the instance to the database.
        /// </summary>
        private IfcOccupant(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, contentHash)
        {
            // PredefinedType is held here because the base constructor receives only the IfcActor
            // attributes.
            PredefinedType = predefinedType_7;
        }

		/// <summary>
		/// Static constructor for spawning a new instance by assigning a correct IfcId value.
		///
		/// Note: Spawning instances is a convenient way to create new instances to populate a newly created model (See remarks).
		/// Normally this will be done through reading from an existing IFC file. However, sometimes one or multiple entities need to
		/// be spawned. This is where the Spawn function becomes handy. It will provide an instance of this class with a unique IfcId
		/// not yet occupied in the database. You may use the function to create new entities.
		///
		/// When you spawn this entity all other entities that are referenced by this
		/// entity remain unchanged. It is up to you to create referenced entries or spawn them, in such a
		/// way that a valid reference is achieved. If you spawn an entity for one database and
		/// use as reference an entity from the same or another database, this will lead to an invalid
		/// model, Use the Spawn function only if you're aware of the consequences and you know
		/// what you're doing.
		///
		/// </summary>
		/// <param name="db">The data storage that holds this instance.</param>
		// --- IfcRoot ---
		/// <param name="globalId_1">The Guid identifier of this instance.</param>
		/// <param name="ownerHistory_2">Reference to [0:1] instance(s) of IfcOwnerHistory.</param>
		/// <param name="name_3">Optional text tag relative to the instance.</param>
		/// <param name="description_4">Descriptive text about the instance.</param>
		/// <param name="objectType_5">Optional text tag or detailed description applied to the instance, formerly known as Objecttype.</param>
		// --- IfcActor ---
		/// <param name="theActor_6">Actual actor who plays the role.</param>
		/// <param name="predefinedType_7">Identifies the type of actor that the occupant belongs to. It shall be one of the following: BIOLOGICAL for all actors populated in a BIM model that are alive biological entities. NOTDEFINED for populated occupants can be defined more specifically by their attribute object type, such as a person, animals, etc. "Best values" may be selected from the <a href="http://www.ifcwiki.org/index.php/BestValuesSet_IfcOccupantTypeEnum">BestValuesSet IfcOccupantTypeEnum</a> established on IfcWiki.Org.</param>
        public static IfcOccupant Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7)
        {
            // Occupants are rooted objects keyed by GlobalId, so a second instance with the same
            // guid is refused outright instead of being merged as the curve classes do by content.
            var chk = db.GetIfcIdForGuid(globalId_1);
            if (chk.HasValue)
                throw new Exception($"IfcOccupant.Spawn : database already contains guid {globalId_1.IfcGuid}");

            // The new id is one above the current maximum, so ids stay unique as long as MaxIfcId
            // reflects every registered instance; the public constructor adds it to the database.
            return new IfcOccupant(db,
                new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7);
        }

		/// <summary>
		/// Static, fallible constructor loading from the attributes, given the session's particular station.
		/// 
		/// This function is used when reading (importing) a model from file.
		/// </summary>
		/// <param name="database">The data storage that holds this instance.</param>
		/// <param name="id">The IfcId of the instance being read.</param>
		/// <param name="data">The string data representing the attributes of this instance.</param>
        public static (bool, IfcBase) TryOccupantFromIfcString(IfcDatabase database, IfcId id,
            QGuid globalId_1, List<string> data)
        {
            // Despite the name, true means every attribute parsed; any failure sets it to false
            // while the instance is still built from the fallbacks.
            var issues = true;
            string z;

			// --- IfcRoot ---
			z = 1 < data.Count ? data[1] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcId> ownerHistory_2))
            {
                // A parse failure is reported and replaced by a null entry so the rest of the
                // record can still load.
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOccupant {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {z}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
			z = 2 < data.Count ? data[2] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcId> name_3))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOccupant {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {z}");
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
			z = 3 < data.Count ? data[3] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcId> description_4))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOccupant {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {z}");
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
			z = 4 < data.Count ? data[4] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcId> objectType_5))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOccupant {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {z}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

			// --- IfcActor ---
			z = 5 < data.Count ? data[5] : "$"; if (! ImportIO.TrySelectFromIfcString(z, database, out Entry<IfcId> theActor_6))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOccupant {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {z}");
                theActor_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
			// On failure the enum falls back to a null entry carrying IfcOccupantTypeEnum.NULL.
			z = 6 < data.Count ? data[6] : "$"; if (! ImportIO.TryFromIfcString(z, out Entry<IfcOccupantTypeEnum> predefinedType_7))
            {
                issues = false;
                Messages.Handle(Messages.Type.Error, $"IfcOccupant {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcOccupantTypeEnum> from {z}");
                predefinedType_7 = new Entry<IfcOccupantTypeEnum>(DataEntry.Null, IfcOccupantTypeEnum.NULL);
            }
            // The public constructor is used, so the loaded instance is registered with the
            // computed content hash.
            return (issues, new IfcOccupant(database, id, 
                globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7));
        }

        /// <summary>
        /// Writes attributes of IfcOccupant instance in IFC Part 21-compliant string. 
        /// </summary>
        public override string ToString()
        {
            // Attribute order must match the schema order used by the reader, GlobalId first, or a
            // written file will not read back correctly.
            return ImportIO.ToIfcString(IfcId) + "= IFCOCCUPANT("
				// --- IfcRoot ---
				+ global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","

				// --- IfcActor ---
                + ImportIO.SelectToIfcString(TheActor, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Returns a list of all IfcIds to record, including addons.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // No attribute of its own is a reference, so only the inherited references are
            // reported.
            foreach (var baseResult in base.ReferencedIfcIds())
                yield return baseResult;
        }

        /// <summary>
        /// Copies this instance to the other database given with an IfcId 
        /// relocated according to the given map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this instance's own, is translated through the map so references
            // point into the other database.
            var copyIfcId = IfcId.IfcIdCopy(map);
			// --- IfcRoot ---
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);

			// --- IfcActor ---
            var theActor_6 = TheActor.IfcIdCopy(map);
            // Enum values carry no reference and are copied unchanged.
            var predefinedType_7 = PredefinedType;
            // The public constructor registers the copy in the other database as a side effect.
            new IfcOccupant(other, copyIfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, predefinedType_7);
        }

        // --- IIfcBase --- -- for testing by deep comparison ---

        /// <summary>
        /// States if this is equal or if this is considered a substitute for the given argument item.
        /// 
        /// Both instances need to reside in a different database, otherwise comparison is useless.
        /// 
        /// The data comparison is indifferent of the order of items of some 
        /// list or set data is implemented in.
        /// 
        /// The comparison is a shallow one, meaning a.SameData(b) implies that GlobalId and OwnerHistory 
        /// are also checked, while a.SameContent(b) means only the other data is checked but not 
        /// the default fields.
        /// 
        /// The substitution test a.SameData(b) usually is a fraction faster than ShallowContentHash() comparison.
        /// </summary>
        /// <param name="item">Instance to compare to, type checking is done first.</param>
        public override bool SameData(IIfcBase item)
        {
            // SameData additionally requires matching GlobalId and OwnerHistory; SameContent
            // ignores them.
            if(item == null) return false;
            return item is IfcOccupant c
                && GlobalId == c.GlobalId && OwnerHistory == c.OwnerHistory && SameContent(c);
        }

        /// <summary>
        /// Compares the contained data with the given IfcBase item, if the data is identical, true is returned otherwise false.
        ///
        /// See the note about the SameData() method for some references to its relation to the content comparison.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            // GlobalId and OwnerHistory are left out, so two occupants differing only in identity
            // compare equal here.
            if(item == null) return false;
            return item is IfcOccupant c
				// --- IfcRoot ---
				&& Name == c.Name
                && Description == c.Description
                && ObjectType == c.ObjectType

				// --- IfcActor ---
				&& TheActor == c.TheActor
                && PredefinedType == c.PredefinedType;
        }

        /// <summary>
        /// Computes the hash of the given values from the class.
        /// </summary>
        // --- IfcRoot --- -- not included globalId_1, ownerHistory_2 --
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, Entry<IfcOccupantTypeEnum> predefinedType_7)
        {
            // The hash covers the same attributes as SameContent, leaving out GlobalId and
            // OwnerHistory, so equal content gives equal hashes.
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, theActor_6);
            // The entry state byte is hashed first and the value only when present, so an unset
            // entry and a set value never hash alike through the value alone.
            crc32.Add((byte)predefinedType_7.Data);
            if(predefinedType_7.Data == DataEntry.Value) crc32.Add((byte)predefinedType_7.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// Inverse collection
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // This class adds no inverse entries to others.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hash over the referenced content rather than raw ids, so equivalent models with
        /// different numbering hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();

			// --- IfcRoot ---
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, ObjectType, addOns);

			// --- IfcActor ---
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, TheActor, addOns);
			// Same state-then-value pattern as the content hash, keeping deep hashes consistent
			// with content hashing.
			crc32.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);

			// --- Inverses --- not included
            var addOn = null as List<IfcId>;
            // Add-ons are optional; with no map or no entry for this id an empty add-on list is
            // hashed.
            if(addOns != null && addOns.TryGetValue(IfcId, out var addOncheck)) addOn = addOncheck;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));

			return crc32.Inverse;
		}

        /// <summary>
        /// Compares all data of the two instance and their referenced instances if the data is considered identical form a functional point of view. 
        /// 
        /// Instances that do not have the same inverse array content may still be identical, e.g. if the differences reside 
        /// in one of the entities that were allocated later in the later database. Allocations of requirements tracing do not 
        /// matter as well as other inverse testing.
        /// </summary>
        /// <param name="thisAddOns">IfcId references to add ons of the instance.</param>
        /// <param name="item">The item to compare to this, which is test for type and nullability first.</param>
        /// <param name="itemAddOns">IfcId references to add ons to the referenced comparison item.</param>
		/// <param name="callAsAddOn">Ignore inverses, only compare local content.</param>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Testing as completely null entry
            if (item == null) return false;

			// Testing for the right type
            if (!(item is IfcOccupant c)) return false;

			// --- IfcRoot ---
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)c.Database, c.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)c.Database, c.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)c.Database, c.ObjectType, itemAddOns)) return false;

			// --- IfcActor ---
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, TheActor, thisAddOns, (IfcDataStorage)c.Database, c.TheActor, itemAddOns)) return false;
			// Enum compared directly since it refers to no other instance.
			if (PredefinedType != c.PredefinedType) return false;

			// --- Inverses ---  -- not included --
			var addOn = null as List<IfcId>;
			// Add-on lists are looked up by each side's own id, since ids differ between the two
			// databases.
			if(thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ourAddOnCheck)) addOn = ourAddOnCheck;
			var cAddOn = null as List<IfcId>;
			if(itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out var cAddOnCheck)) cAddOn = cAddOnCheck;
			// The final argument is true, so add-ons are compared as add-ons and their inverses
			// are not followed further.
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, c.Database, cAddOn, itemAddOns, true)) return false;

            // All depths of comparison are identical, return true as successful match.
            return true;
        }

		#endregion Methods
	}
}
