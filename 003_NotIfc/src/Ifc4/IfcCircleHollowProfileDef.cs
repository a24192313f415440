using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>< para>Implementation class for IFC2X4 EXPRESS entity IfcCircleHollowProfileDef.</para>
    /// <para>< para>Example of IFC-EXPRESS ENTITY reference: #58647682 = IfcCircleHollowProfileDef ( 'AREA', $, #58647679, 76.2, 6.35 ) ;</para>
    /// <para>     ENTITY IfcCircleHollowProfileDef
    ///         SUBTYPE OF ( IfcCircleProfileDef )</para>
    /// <para>< para>ENTITY IfcCircleHollowProfileDef</para>
    /// <para>A derived profile definition with a circular outer boundary and a uniform wall thickness.</para>
    /// <para>NOTE  This entity is typically used to define the beam cross section in steel specification tables.</para>
    /// <para>	RELATIONSHIPS</para>
    /// <para>	DEFINITION</para>
    /// <para>	ENTITY IfcCircleHollowProfileDef IfcCircleProfileDef  The name, position, and profile defining parameters of the underlying IfcCircleProfileDef.</para>
    /// <para>					WR11 CircleHollow</para>
    /// <para>HISTORY			New entity in IFC Release 1.0</para>
    /// </para>
    /// </summary>
    public sealed class IfcCircleHollowProfileDef : IfcCircleProfileDef
    {


        /// <summary>
        /// Wall thickness of the IfcCircleHollowProfileDef 
        /// </summary>
        /// <remarks>Accessor WallThickness delivers a <see cref="Entry{T}">Entry</see> holding data type double .</remarks>
        public readonly Entry<double> WallThickness;

        /// <returns>IfcClassId.IfcCircleHollowProfileDef</returns>
        public override IfcClassId ClassId()
        {
            // Each class reports its own id, so a subclass never passes for its base in the
            // class-id checks of IfcCircleProfileDef.
            return IfcClassId.IfcCircleHollowProfileDef;
        }

        /// <summary>Constructor, use this to create IfcCircleHollowProfileDef from Session.</summary>
        public IfcCircleHollowProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5)
            : this(database, id,
                profileType_1, profileName_2, position_3, radius_4, wallThickness_5,
                ComputeContentHash(profileType_1, profileName_2, position_3, radius_4, wallThickness_5))
        {
            // Only this public constructor registers the object. The private one is also used to
            // build unregistered probes for duplicate lookup.
            AddToDatabase();
        }

        /// <summary>Private constructor, takes a precomputed content hash</summary>
        private IfcCircleHollowProfileDef(
            IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5, 
            uint contentHash)
            : base(database, id,
                    profileType_1, profileName_2, position_3, radius_4,
                contentHash)
        {
            // The base constructor gets the hash built from all five values, so wall thickness
            // already counts toward content equality before this field is set.
            WallThickness = wallThickness_5;
        }


        /// <summary>Create object or find existing one in the database.</summary>
        /// <returns>IfcCircleHollowProfileDef </returns>
        public static IfcCircleHollowProfileDef Spawn(
            IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5)
        {
            // The hash is computed once and passed to both the probe and the new object, so the
            // two cannot disagree.
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, radius_4, wallThickness_5);

            // This probe has a null database and a null id. It exists only so the database can
            // match it by content and hash, and it is never added.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCircleHollowProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, radius_4, wallThickness_5, contentHash));
            if (existing != null)
            {
                // Several equal objects may exist. The lowest id is chosen so that repeated calls
                // always return the same one.
                return (IfcCircleHollowProfileDef)db.GetObject(new IfcId(existing.Select((x) => x.Id).Min()));
            }

            // The new id is one above the current maximum. It is assigned before registering, so
            // two spawns in a row get 1 and then 2 above the old maximum.
            IfcCircleHollowProfileDef newIfcCircleHollowProfileDef = new IfcCircleHollowProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, radius_4, wallThickness_5, contentHash);
            // The private constructor does not register, so this call is the only thing that puts
            // the new object into the database.
            newIfcCircleHollowProfileDef.AddToDatabase();
            return newIfcCircleHollowProfileDef;
        }

        /// <summary>Try to create a IfcCircleHollowProfileDef from IFC string</summary>
        public static (bool, IfcBase) TryCircleHollowProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // Parsing never aborts. Every field that fails is replaced by a Null entry, and the
            // returned flag tells the caller the object is incomplete.
            bool parsedEverything = true;
			// A field missing from the data is read as "$", the unset marker, so a short list
			// yields unset trailing fields instead of an index error.
			var entryString = (0 < data.Count ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcProfileTypeEnum> profileType_1)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + entryString); profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
			
			entryString = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> profileName_2)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			
			entryString = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> position_3)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			
			entryString = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> radius_4)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString); radius_4 = new Entry<double>(DataEntry.Null, 0); }
			
			entryString = (4 < data.Count ? data[4] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> wallThickness_5)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleHollowProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString); wallThickness_5 = new Entry<double>(DataEntry.Null, 0); }
			
			// The public constructor registers the object under the given id, even when some
			// fields failed to parse.
			return (parsedEverything,
                new IfcCircleHollowProfileDef(database, id, profileType_1, profileName_2, position_3, radius_4, wallThickness_5));
        }

        /// <summary>Creates a string of IFC text to describe this object</summary>
        /// <returns>string of IFC text </returns>
        public override string ToString()
        {
            // Fields are written in the same order the parser reads them, so this text can be read
            // back by TryCircleHollowProfileDefFromIfcString.
            return
                string.Concat
                (
                    ImportIO.ToIfcString(IfcId), "= IFCCIRCLEHOLLOWPROFILEDEF(",
                    ImportIO.ToIfcString(ProfileType), ",",
                    ImportIO.SelectToIfcString(ProfileName,Database), ",",
                    ImportIO.ToIfcString(Position), ",",
                    ImportIO.ToIfcString(Radius), ",",
                    ImportIO.ToIfcString(WallThickness), ");"
                );
        }


        /// <summary>
        /// Wall thickness is a plain number, so the only references are those of the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>makes a copy of this object and stores it in other</summary>
        /// <remarks>IMPORTANT: the copy of the object is initialized with the data of this object, unlike a deep copy where the copy is looked up or initialized according to the deep equality rules.</remarks>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // All ids are remapped through the map, so referenced objects must already be in it.
            // The copy keeps its data as is and is not deduplicated against other.
            IfcId myId = this.IfcId.IfcIdCopy(map); 
			Entry<IfcId> myProfileName_2 = ProfileName.IfcIdCopy(map); 
			Entry<IfcId> myPosition_3 = Position.IfcIdCopy(map);
            // The public constructor adds the copy to other, so the result does not need to be
            // kept.
            new IfcCircleHollowProfileDef(other, myId, ProfileType, myProfileName_2, myPosition_3, Radius, WallThickness);
        }

        /// <summary>makes a copy of this object and any object it references or thought to reference in to the target database, if an equivalent object does not already exist in the target database</summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object already in the map has been copied or matched. Returning here stops repeat
            // work and endless loops through shared references.
            if (map.ContainsKey(IfcId)) { return; }

            // Referenced objects are spawned first, so the hash and the match below use their ids
            // in the target.
            Entry<IfcId> newProfileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newPosition_3 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            uint contentHash = ComputeContentHash(ProfileType, newProfileName_2,newPosition_3,Radius,WallThickness);

            // Objects with the same hash are only candidates. Each is confirmed by DeepEquals
            // below, because the hash can collide.
            IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCircleHollowProfileDef(null, IfcId.Null, ProfileType, newProfileName_2, newPosition_3, Radius, WallThickness,contentHash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, so the lowest matching id is reused
                // every time.
                foreach (var existingItemId in existing.OrderBy((x) => x.Id))
                {
                    var existingItem = (IfcCircleHollowProfileDef)target.GetObject(existingItemId);
                    if (!DeepEquals(thisAddOns, existingItem, targetAddOns, false)) continue;
                    // A match is reused and its add-ons are not copied again.
                    map.Add(IfcId, existingItemId);
                    return;
                }
            }


            IfcCircleHollowProfileDef newIfcCircleHollowProfileDef = new IfcCircleHollowProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, newProfileName_2, newPosition_3, Radius, WallThickness,contentHash);
            newIfcCircleHollowProfileDef.AddToDatabase();
            // The map entry is added before the add-ons are copied, so add-ons that point back
            // here find the new id.
            map.Add(IfcId, newIfcCircleHollowProfileDef.IfcId);

            // Add add-ons too
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnItems))
            {
                if (thisAddOnItems != null)
                {
                    foreach (var item in thisAddOnItems.Select((id) => Database.GetObject(id)).Where((x) => x != null))
                    {
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcCircleHollowProfileDef.IfcId);
                    }
                }
            }

        }
		
		/// <summary>
		/// There are no add-on relations, so nothing is attached to hookId.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// This entity has no add-on relations

		}

        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
		}


		/// <summary>compare for equal content, which is identity but not necessarily reference equal.</summary>
		/// <remarks>WARNING: The comparison is shallow, meaning that objects that this object references or is thought to reference are compared by reference.</remarks>
		public override bool SameContent(IIfcBase item)
        {
            // The class is sealed, so the type test alone is enough and no class-id check is
            // needed here.
            if ((item != null) && ((item as IfcCircleHollowProfileDef) is IfcCircleHollowProfileDef otherIfcCircleHollowProfileDef))
            {
                return ProfileType == otherIfcCircleHollowProfileDef.ProfileType 
			&& ProfileName == otherIfcCircleHollowProfileDef.ProfileName 
			&& Position == otherIfcCircleHollowProfileDef.Position 
			&& Radius == otherIfcCircleHollowProfileDef.Radius 
			&& WallThickness == otherIfcCircleHollowProfileDef.WallThickness ;
            }

            return false;
        }

        /// <summary>Calculates the content hash, which is used to detect content equality</summary>
        private static uint ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4, Entry<double> wallThickness_5)
        {
            Crc32 hashBuilder = new Crc32();

			// The Data kind is always hashed. The value is hashed only when it is set, so Null
			// entries hash the same whatever placeholder they hold.
			hashBuilder.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) hashBuilder.Add((byte)profileType_1.Value);
			ImportIO.Add(hashBuilder, profileName_2);
			ImportIO.Add(hashBuilder, position_3);
			ImportIO.Add(hashBuilder, radius_4);
			ImportIO.Add(hashBuilder, wallThickness_5);

			// The result must agree with SameContent. If a field is added here, it must be added
			// there as well.
			return hashBuilder.Inverse;
        }

		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Referenced objects contribute their deep hash instead of their id, so equal structures
		/// in different databases hash the same.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hashBuilder = new Crc32();
			hashBuilder.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) hashBuilder.Add((byte)ProfileType.Value);
			ImportDeepComparison.AddDeepHash(hashBuilder, Database, ProfileName, addOns);
			ImportDeepComparison.AddDeepHash(hashBuilder, Database, Position, addOns);
			ImportIO.Add(hashBuilder, Radius);
			ImportIO.Add(hashBuilder, WallThickness);
			
			// An object with no add-on entry is hashed with a null list, which counts the same as
			// having no add-ons.
			List<IfcId> ifcIdsAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundAddOns) ? foundAddOns : null;
			
			hashBuilder.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIdsAddOn, addOns, true));
			return hashBuilder.Inverse;
		}
		
		/// <summary>
		/// Referenced objects are compared by their content across the two databases, not by id.
		/// Add-on sets are compared at the end.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }

            IfcCircleHollowProfileDef otherIfcCircleHollowProfileDef = item as IfcCircleHollowProfileDef;
            if (otherIfcCircleHollowProfileDef == null) { return false; }


            // The cheap field checks come first. The recursive comparisons only run while the
            // fields still match.
            if (ProfileType != otherIfcCircleHollowProfileDef.ProfileType) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, otherIfcCircleHollowProfileDef.Database, otherIfcCircleHollowProfileDef.ProfileName, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, otherIfcCircleHollowProfileDef.Database, otherIfcCircleHollowProfileDef.Position, itemAddOns)) { return false; }
			if (Radius != otherIfcCircleHollowProfileDef.Radius) { return false; }
			if (WallThickness != otherIfcCircleHollowProfileDef.WallThickness) { return false; }
			
			List<IfcId> thisIfcIdsAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
			List<IfcId> otherIfcIdsAddOn = itemAddOns != null && itemAddOns.TryGetValue(otherIfcCircleHollowProfileDef.IfcId, out List<IfcId> otherFound) ? otherFound : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcIdsAddOn, thisAddOns, otherIfcCircleHollowProfileDef.Database, otherIfcIdsAddOn, itemAddOns, true);
		}

    }
}
