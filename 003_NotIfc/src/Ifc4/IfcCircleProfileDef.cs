using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>< para>Implementation class for IFC2X4 EXPRESS entity IfcCircleProfileDef.</para>
    /// <para>< para>Example of IFC-EXPRESS ENTITY reference: #103296=IFCCIRCLEPROFILEDEF(.AREA.,$,#103295,0.03875);</para>
    /// <para>     ENTITY IfcCircleProfileDef
    ///         SUBTYPE OF ( IfcParameterizedProfileDef );
    ///         Radius                          :  IfcPositiveLengthMeasure;
    ///     DERIVE
    ///         Perimeter                       :  IfcPositiveLengthMeasure := IfcCurveMeasure(Position.Location, SELF[\AREAPROPERTIES._DISCRETE_BOUNDARY]);
    ///     END_ENTITY;</para>
    /// <para>< para>A parameterized profile definition consisting of a circular figure and a  position.</para>
    /// <para>Tags: lb.ovo, lb.oivo, lc.ivp.pv, lc.ivp.vproj, lc.ovv, p.vc, p.vp</para>
    /// <para>Figure : Graphical representation of the circle profile definition</para>
    /// <para>HISTORY:  Entity introduced in IFC Release 1.0</para>
    /// <para>RELATIONSHIPS:</para>
    /// <para>DEFINITION:</para>
    /// <para>     ENTITY IfcCircleProfileDef</para>
    /// <para>     IfcParameterizedProfileDef          The circle profile definition contains only one geometric parameter, its radius.</para>
    /// <para>     No spezialized WHERE rules are specified.</para>
    /// </para>
    /// </summary>
    public class IfcCircleProfileDef : IfcParameterizedProfileDef
    {


        /// <summary>
        /// Radius of the IfcCircleProfileDef 
        /// </summary>
        /// <remarks>Accessor Radius delivers a <see cref="Entry{T}">Entry</see> holding data type double .</remarks>
        public readonly Entry<double> Radius;
     
        /// <returns>IfcClassId.IfcCircleProfileDef</returns>
        public override IfcClassId ClassId()
        {
            // The class-id checks in SameContent and DeepEquals depend on this value to keep a
            // subclass from matching this class.
            return IfcClassId.IfcCircleProfileDef;
        }

        /// <summary>Constructor, use this to create IfcCircleProfileDef from Session.</summary>
        public IfcCircleProfileDef(IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4)
            : this(database, id,
                profileType_1, profileName_2, position_3, radius_4,
                ComputeContentHash(profileType_1, profileName_2, position_3, radius_4))
        {
            // Only this public constructor registers the object. The protected one is shared with
            // subclasses and with unregistered lookup probes.
            AddToDatabase();
        }

        /// <summary>Protected constructor, takes a precomputed content hash</summary>
        protected IfcCircleProfileDef(
            IfcDatabase database, IfcId id,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4,
            uint contentHash)
            : base(database, id,
                    profileType_1, profileName_2, position_3,
                contentHash)
        {
            // The content hash is passed in by the caller, so a subclass can include its own
            // fields in the hash.
            Radius = radius_4;
        }


        /// <summary>Create object or find existing one in the database.</summary>
        /// <returns>IfcCircleProfileDef </returns>
        public static IfcCircleProfileDef Spawn(
            IfcDatabase db,
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4)
        {
            // The hash is computed once and used for both the probe and the new object.
            uint contentHash = ComputeContentHash(profileType_1, profileName_2, position_3, radius_4);

            // This probe has a null database and a null id and is never registered. It only serves
            // the content lookup.
            IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcCircleProfileDef(null, IfcId.Null, profileType_1, profileName_2, position_3, radius_4, contentHash));
            if (existing != null)
            {
                // When several equal objects exist, the lowest id is returned, so the result is
                // stable.
                return (IfcCircleProfileDef)db.GetObject(new IfcId(existing.Select((x) => x.Id).Min()));
            }

            // The new id is one above the current maximum in db.
            IfcCircleProfileDef newIfcCircleProfileDef = new IfcCircleProfileDef(db, new IfcId(db.MaxIfcId() + 1), profileType_1, profileName_2, position_3, radius_4, contentHash);
            // The protected constructor does not register, so this explicit call adds the object.
            newIfcCircleProfileDef.AddToDatabase();
            return newIfcCircleProfileDef;
        }

        /// <summary>Try to create a IfcCircleProfileDef from IFC string</summary>
        public static (bool, IfcBase) TryCircleProfileDefFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            // A field that fails becomes a Null entry and clears the flag. The object is still
            // created and registered under id.
            bool parsedEverything = true;
			// A missing trailing field is read as "$", the unset marker, instead of raising an
			// index error.
			var entryString = (0 < data.Count ? data[0] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcProfileTypeEnum> profileType_1)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProfileTypeEnum> from " + entryString); profileType_1 = new Entry<IfcProfileTypeEnum>(DataEntry.Null, IfcProfileTypeEnum.NULL); }
			
			entryString = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> profileName_2)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString); profileName_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			
			entryString = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<IfcId> position_3)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + entryString); position_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			
			entryString = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(entryString, out Entry<double> radius_4)) { parsedEverything = false; Messages.Handle(Messages.Type.Error, "IfcCircleProfileDef " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + entryString); radius_4 = new Entry<double>(DataEntry.Null, 0); }
			
			return (parsedEverything,
                new IfcCircleProfileDef(database, id, profileType_1, profileName_2, position_3, radius_4));
        }

        /// <summary>Creates a string of IFC text to describe this object</summary>
        /// <returns>string of IFC text </returns>
        public override string ToString()
        {
            // Fields are written in parse order, so the text round-trips through
            // TryCircleProfileDefFromIfcString.
            return
                string.Concat
                (
                    ImportIO.ToIfcString(IfcId), "= IFCCIRCLEPROFILEDEF(",
                    ImportIO.ToIfcString(ProfileType), ",",
                    ImportIO.SelectToIfcString(ProfileName,Database), ",",
                    ImportIO.ToIfcString(Position), ",",
                    ImportIO.ToIfcString(Radius), ");"
                );
        }


        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>makes a copy of this object and stores it in other</summary>
        /// <remarks>IMPORTANT: the copy of the object is initialized with the data of this object, unlike a deep copy where the copy is looked up or initialized according to the deep equality rules.</remarks>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Referenced ids are remapped through the map. The copy is added to other as is,
            // without any duplicate lookup.
            IfcId myId = this.IfcId.IfcIdCopy(map); 
			Entry<IfcId> myProfileName_2 = ProfileName.IfcIdCopy(map); 
			Entry<IfcId> myPosition_3 = Position.IfcIdCopy(map);
            new IfcCircleProfileDef(other, myId, ProfileType, myProfileName_2, myPosition_3, Radius);
        }

        /// <summary>makes a copy of this object and any object it references or thought to reference in to the target database, if an equivalent object does not already exist in the target database</summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Objects already mapped are skipped. This prevents duplicates and loops through
            // shared references.
            if (map.ContainsKey(IfcId)) { return; }

            // References are spawned first, so the lookup below works with target ids.
            Entry<IfcId> newProfileName_2 = ProfileName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> newPosition_3 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            uint contentHash = ComputeContentHash(ProfileType, newProfileName_2,newPosition_3,Radius);

            // Equal hashes only nominate candidates. DeepEquals decides the match.
            IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcCircleProfileDef(null, IfcId.Null, ProfileType, newProfileName_2, newPosition_3, Radius,contentHash));
            if (existing != null)
            {
                // Candidates are tried in ascending id order, so the lowest matching id wins.
                foreach (var existingItemId in existing.OrderBy((x) => x.Id))
                {
                    var existingItem = (IfcCircleProfileDef)target.GetObject(existingItemId);
                    if (!DeepEquals(thisAddOns, existingItem, targetAddOns, false)) continue;
                    map.Add(IfcId, existingItemId);
                    return;
                }
            }


            IfcCircleProfileDef newIfcCircleProfileDef = new IfcCircleProfileDef(target, new IfcId(target.MaxIfcId() + 1), ProfileType, newProfileName_2, newPosition_3, Radius,contentHash);
            newIfcCircleProfileDef.AddToDatabase();
            // The map is updated before the add-ons are copied, so references back to this object
            // resolve.
            map.Add(IfcId, newIfcCircleProfileDef.IfcId);

            // Add add-ons too
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnItems))
            {
                if (thisAddOnItems != null)
                {
                    foreach (var item in thisAddOnItems.Select((id) => Database.GetObject(id)).Where((x) => x != null))
                    {
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newIfcCircleProfileDef.IfcId);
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
            if ((item != null) && ((item as IfcCircleProfileDef) is IfcCircleProfileDef otherIfcCircleProfileDef))
            {
                // The class-id check stops an IfcCircleHollowProfileDef from equalling a plain
                // circle with the same radius.
                return IfcClassId.IfcCircleProfileDef == otherIfcCircleProfileDef.ClassId() 
			&& ProfileType == otherIfcCircleProfileDef.ProfileType 
			&& ProfileName == otherIfcCircleProfileDef.ProfileName 
			&& Position == otherIfcCircleProfileDef.Position 
			&& Radius == otherIfcCircleProfileDef.Radius ;
            }

            return false;
        }

        /// <summary>Calculates the content hash, which is used to detect content equality</summary>
        private static uint ComputeContentHash(
            Entry<IfcProfileTypeEnum> profileType_1, Entry<IfcId> profileName_2, Entry<IfcId> position_3, Entry<double> radius_4)
        {
            Crc32 hashBuilder = new Crc32();

			// The Data kind is always hashed. The value is hashed only when it is set, so every
			// Null entry hashes alike.
			hashBuilder.Add((byte)profileType_1.Data);
            if (profileType_1.Data == DataEntry.Value) hashBuilder.Add((byte)profileType_1.Value);
			ImportIO.Add(hashBuilder, profileName_2);
			ImportIO.Add(hashBuilder, position_3);
			ImportIO.Add(hashBuilder, radius_4);

			// The result must agree with SameContent, so fields have to be added to both together.
			return hashBuilder.Inverse;
        }

		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Referenced objects contribute deep hashes, so the result does not depend on ids in a
		/// particular database.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 hashBuilder = new Crc32();
			hashBuilder.Add((byte)ProfileType.Data);
            if (ProfileType.Data == DataEntry.Value) hashBuilder.Add((byte)ProfileType.Value);
			ImportDeepComparison.AddDeepHash(hashBuilder, Database, ProfileName, addOns);
			ImportDeepComparison.AddDeepHash(hashBuilder, Database, Position, addOns);
			ImportIO.Add(hashBuilder, Radius);
			
			// A missing add-on entry is treated as an empty add-on set.
			List<IfcId> ifcIdsAddOn = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> foundAddOns) ? foundAddOns : null;
			
			hashBuilder.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIdsAddOn, addOns, true));
			return hashBuilder.Inverse;
		}
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }

            IfcCircleProfileDef otherIfcCircleProfileDef = item as IfcCircleProfileDef;
            if (otherIfcCircleProfileDef == null) { return false; }

            // This check rejects subclasses, which the type test above lets through.
            if (IfcClassId.IfcCircleProfileDef != otherIfcCircleProfileDef.ClassId()) { return false; }
            if (ProfileType != otherIfcCircleProfileDef.ProfileType) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ProfileName, thisAddOns, otherIfcCircleProfileDef.Database, otherIfcCircleProfileDef.ProfileName, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, otherIfcCircleProfileDef.Database, otherIfcCircleProfileDef.Position, itemAddOns)) { return false; }
			if (Radius != otherIfcCircleProfileDef.Radius) { return false; }

			
			List<IfcId> thisIfcIdsAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound) ? thisFound : null;
			List<IfcId> otherIfcIdsAddOn = itemAddOns != null && itemAddOns.TryGetValue(otherIfcCircleProfileDef.IfcId, out List<IfcId> otherFound) ? otherFound : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisIfcIdsAddOn, thisAddOns, otherIfcCircleProfileDef.Database, otherIfcIdsAddOn, itemAddOns, true);
		}

    }
}
