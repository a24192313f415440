/*
 * Defines the positional light source entity of an IFC-style object database and every way such an
 * object is built, stored, copied, written as text and compared. The public constructor and the
 * parser register an object at once, while Spawn and SpawnDeepCopyTo first build an unregistered
 * probe to look for stored objects with the same content hash and reuse one when found. The
 * content hash is a CRC over the nine attribute entries in declaration order, and it must stay in
 * step with the field order used by the parser and ToString. Copying into another database goes
 * through an id map that translates the three reference entries, while value entries are carried
 * over unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;


using IfcLightFluxMeasure = System.Double;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds a position reference, a radius and three attenuation values to the name, colour and two
    /// intensity entries held by the base class.
    /// </summary>
    public class IfcLightSourcePositional : IfcLightSource
    {
        
        /// <summary>
        /// The only reference entry declared here; like the base's Name and LightColour it is
        /// remapped when copying and reported by ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> Position;
        /// <summary>
        /// Radius and the three attenuation entries are plain values, so they are compared with ==
        /// and copied into other databases as they are.
        /// </summary>
        public readonly Entry<double> Radius;
        public readonly Entry<double> ConstantAttenuation;
        public readonly Entry<double> DistanceAttenuation;
        public readonly Entry<double> QuadricAttenuation;
        

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLightSourcePositional;
        }
        /// <summary>
        /// Computes the content hash from the same nine entries before chaining, so a caller never
        /// supplies a hash that disagrees with the fields.
        /// </summary>
        public IfcLightSourcePositional(
            IfcDatabase database, IfcId id,
                Entry<IfcId> name_1,
                Entry<IfcId> lightColour_2,
                Entry<IfcLightFluxMeasure> ambientIntensity_3,
                Entry<IfcLightFluxMeasure> intensity_4,
                Entry<IfcId> position_5,
                Entry<double> radius_6,
                Entry<double> constantAttenuation_7,
                Entry<double> distanceAttenuation_8,
                Entry<double> quadricAttenuation_9) : 
                this(
                    database, id,
                    name_1,
                    lightColour_2,
                    ambientIntensity_3,
                    intensity_4,
                    position_5,
                    radius_6,
                    constantAttenuation_7,
                    distanceAttenuation_8,
                    quadricAttenuation_9,
                       ComputeContentHash(
                        name_1, 
                        lightColour_2, 
                        ambientIntensity_3, 
                        intensity_4, 
                        position_5, 
                        radius_6, 
                        constantAttenuation_7, 
                        distanceAttenuation_8, 
                        quadricAttenuation_9
                    )
                )
        {
            // Registration happens here with no duplicate check, so every call to this constructor
            // stores a new object under the given id.
            AddToDatabase();
        }

        /// <summary>
        /// Leaves the object unregistered, which lets Spawn and SpawnDeepCopyTo build lookup probes
        /// with a null database and add real objects only once they have decided to.
        /// </summary>
        protected IfcLightSourcePositional(
                IfcDatabase database, IfcId id,
                Entry<IfcId> name_1,
                Entry<IfcId> lightColour_2,
                Entry<IfcLightFluxMeasure> ambientIntensity_3,
                Entry<IfcLightFluxMeasure> intensity_4,
                Entry<IfcId> position_5,
                Entry<double> radius_6,
                Entry<double> constantAttenuation_7,
                Entry<double> distanceAttenuation_8,
                Entry<double> quadricAttenuation_9,
                uint contentHash)
            : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, contentHash)
        {
            Position = position_5;
            Radius = radius_6;
            ConstantAttenuation = constantAttenuation_7;
            DistanceAttenuation = distanceAttenuation_8;
            QuadricAttenuation = quadricAttenuation_9;
        }

        /// <summary>
        /// Returns a stored object with the same content when one exists, and otherwise creates and
        /// registers a new one, so repeated calls with equal entries yield the same object.
        /// </summary>
        public static IfcLightSourcePositional Spawn(
                IfcDatabase db,
                Entry<IfcId> name_1,
                    Entry<IfcId> lightColour_2,
                    Entry<IfcLightFluxMeasure> ambientIntensity_3,
                    Entry<IfcLightFluxMeasure> intensity_4,
                    Entry<IfcId> position_5,
                    Entry<double> radius_6,
                    Entry<double> constantAttenuation_7,
                    Entry<double> distanceAttenuation_8,
                    Entry<double> quadricAttenuation_9
        )
        {
            var contentHash = ComputeContentHash(
                name_1, 
                lightColour_2, 
                ambientIntensity_3, 
                intensity_4, 
                position_5, 
                radius_6, 
                constantAttenuation_7, 
                distanceAttenuation_8, 
                quadricAttenuation_9
            );
            // The probe has no database and a null id; it exists only so ExistingIfcId can match
            // on content and is never added.
            var existing = db.ExistingIfcId(
                new IfcLightSourcePositional(
                    null, IfcId.Null,
                    name_1, 
                    lightColour_2, 
                    ambientIntensity_3, 
                    intensity_4, 
                    position_5, 
                    radius_6, 
                    constantAttenuation_7, 
                    distanceAttenuation_8, 
                    quadricAttenuation_9, 
                    contentHash)
                );
            if(existing != null) {
                // When several stored objects match, the lowest id wins, e.g. matches with ids 12
                // and 7 return object 7.
                return (IfcLightSourcePositional)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            } else {
                // The new id is one past the current highest, e.g. a database whose largest id is
                // 41 gets object 42.
                var newObj =  new IfcLightSourcePositional(
                    db, new IfcId(db.MaxIfcId() + 1),
                    name_1, 
                    lightColour_2, 
                    ambientIntensity_3, 
                    intensity_4, 
                    position_5, 
                    radius_6, 
                    constantAttenuation_7, 
                    distanceAttenuation_8, 
                    quadricAttenuation_9, 
                    contentHash
                );
                newObj.AddToDatabase();
                return newObj;
            }
        }

        
        /// <summary>
        /// Reads the nine attribute strings in order from data. A parse failure logs an error,
        /// clears success and substitutes a null entry, then parsing goes on so that all bad fields
        /// are reported. The object is still built through the public constructor, and is therefore
        /// registered, even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryLightSourcePositionalFromIfcString(
            IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            var success = true;
            
            // Absent trailing attributes count as "$", e.g. a list of six strings leaves the last
            // three attenuation-related fields read from "$".
            string s1 = (0 < data.Count ? data[0] : "$");
            Entry<IfcId> name_1;
            if (! ImportIO.TryFromIfcString(s1, out name_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s1);
                // Reference fallbacks pair DataEntry.Null with IfcId.Null, so ReferencedIfcIds
                // skips them.
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string s2 = (1 < data.Count ? data[1] : "$");
            Entry<IfcId> lightColour_2;
            if (! ImportIO.TryFromIfcString(s2, out lightColour_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s2);
                lightColour_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string s3 = (2 < data.Count ? data[2] : "$");
            Entry<IfcLightFluxMeasure> ambientIntensity_3;
            if (! ImportIO.TryFromIfcString(s3, out ambientIntensity_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s3);
                // Numeric fallbacks pair DataEntry.Null with 0, so the 0 is stored with a null
                // data kind rather than as a value.
                ambientIntensity_3 = new Entry<IfcLightFluxMeasure>(DataEntry.Null, 0);
            }
            string s4 = (3 < data.Count ? data[3] : "$");
            Entry<IfcLightFluxMeasure> intensity_4;
            if (! ImportIO.TryFromIfcString(s4, out intensity_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s4);
                intensity_4 = new Entry<IfcLightFluxMeasure>(DataEntry.Null, 0);
            }
            string s5 = (4 < data.Count ? data[4] : "$");
            Entry<IfcId> position_5;
            if (! ImportIO.TryFromIfcString(s5, out position_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s5);
                position_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            string s6 = (5 < data.Count ? data[5] : "$");
            Entry<double> radius_6;
            if (! ImportIO.TryFromIfcString(s6, out radius_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s6);
                radius_6 = new Entry<double>(DataEntry.Null, 0);
            }
            string s7 = (6 < data.Count ? data[6] : "$");
            Entry<double> constantAttenuation_7;
            if (! ImportIO.TryFromIfcString(s7, out constantAttenuation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s7);
                constantAttenuation_7 = new Entry<double>(DataEntry.Null, 0);
            }
            string s8 = (7 < data.Count ? data[7] : "$");
            Entry<double> distanceAttenuation_8;
            if (! ImportIO.TryFromIfcString(s8, out distanceAttenuation_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s8);
                distanceAttenuation_8 = new Entry<double>(DataEntry.Null, 0);
            }
            string s9 = (8 < data.Count ? data[8] : "$");
            Entry<double> quadricAttenuation_9;
            if (! ImportIO.TryFromIfcString(s9, out quadricAttenuation_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourcePositional " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s9);
                quadricAttenuation_9 = new Entry<double>(DataEntry.Null, 0);
            }
            // The object keeps the id read from the file instead of taking max plus one.
            return (success, new IfcLightSourcePositional(
                database, id, 
                    name_1, 
                    lightColour_2, 
                    ambientIntensity_3, 
                    intensity_4, 
                    position_5, 
                    radius_6, 
                    constantAttenuation_7, 
                    distanceAttenuation_8, 
                    quadricAttenuation_9
            ));
        }
        /// <summary>
        /// Writes the attributes in the same order the parser reads them. Only Name goes through
        /// SelectToIfcString with the database; the other entries are formatted without it.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCLIGHTSOURCEPOSITIONAL("
                 + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.ToIfcString(LightColour) + ","
                + ImportIO.ToIfcString(AmbientIntensity) + ","
                + ImportIO.ToIfcString(Intensity) + ","
                + ImportIO.ToIfcString(Position) + ","
                + ImportIO.ToIfcString(Radius) + ","
                + ImportIO.ToIfcString(ConstantAttenuation) + ","
                + ImportIO.ToIfcString(DistanceAttenuation) + ","
                + ImportIO.ToIfcString(QuadricAttenuation) +
             ");";
        }

        /// <summary>
        /// Yields the base class's references first, then Position only when it holds a value whose
        /// id is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var id in base.ReferencedIfcIds()) {
                yield return id;
            }
            if (Position.Data == DataEntry.Value) {
                var id = Position.Value;
                if (!id.IsNull) {
                    yield return Position.Value;
                }
            }
        }
        /// <summary>
        /// Reference entries are translated through map while value entries are passed unchanged.
        /// The public constructor registers the copy in other, so no further step is needed after
        /// it.
        /// </summary>
        public override void AddCopyTo(
            Dictionary<IfcId, IfcId> map,
            IfcDatabase other
        )
        {
            // The copy's own id also comes from map, so the caller must have an entry for this
            // object's id before calling.
            var id = IfcId.IfcIdCopy(map);
            var myName = Name.IfcIdCopy(map);
            var myLightColour = LightColour.IfcIdCopy(map);
            var myPosition = Position.IfcIdCopy(map);
            var newObj = new IfcLightSourcePositional(
                other, 
                id, 
                
                     myName,
                    myLightColour,
                    AmbientIntensity,
                    Intensity,
                    myPosition,
                    Radius,
                    ConstantAttenuation,
                    DistanceAttenuation,
                    QuadricAttenuation
            );
        }
        /// <summary>
        /// Copies this object into target and records the new id in map. Referenced objects are
        /// spawned first so their target ids are known, and the content hash and lookup use those
        /// target ids. A stored match that is also deep-equal is reused; otherwise a new object is
        /// created and its add-ons are spawned onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns
        )
        {
            // An id already in map has been handled, so a second request returns at once without
            // creating another copy.
            if(!map.ContainsKey(IfcId)) {
                var myName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var myLightColour = LightColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var myPosition = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The hash uses the translated references, since those are the values the target
                // object will hold.
                var contentHash = ComputeContentHash(
                    myName, 
                    myLightColour, 
                    AmbientIntensity, 
                    Intensity, 
                    myPosition, 
                    Radius, 
                    ConstantAttenuation, 
                    DistanceAttenuation, 
                    QuadricAttenuation
                );
                var existing = target.ExistingIfcId(
                    new IfcLightSourcePositional(
                        null, IfcId.Null,
                        myName, 
                        myLightColour, 
                        AmbientIntensity, 
                        Intensity, 
                        myPosition, 
                        Radius, 
                        ConstantAttenuation, 
                        DistanceAttenuation, 
                        QuadricAttenuation, 
                        contentHash)
                );
                if(existing != null) {
                    // A matching content hash is not enough, so candidates are checked with
                    // DeepEquals, including add-ons, in ascending id order, and the first that
                    // passes is used.
                    foreach(var id in existing.OrderBy(x => x.Id)) {
                        var item = (IfcLightSourcePositional)target.GetObject(id);
                        if (DeepEquals(thisAddOns, item, targetAddOns, false)) {
                            map.Add(IfcId, id);
                            return;
                        }
                        
                    }
                }
                var newObj = new  IfcLightSourcePositional(
                    target, new IfcId(target.MaxIfcId() + 1),
                    myName, 
                    myLightColour, 
                    AmbientIntensity, 
                    Intensity, 
                    myPosition, 
                    Radius, 
                    ConstantAttenuation, 
                    DistanceAttenuation, 
                    QuadricAttenuation, 
                    contentHash
                );
                newObj.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that look up this
                // object's id find the new one.
                map.Add(IfcId, newObj.IfcId);
                List<IfcId> addOnList;
                // A missing or null add-on list skips the step, and ids that no longer resolve in
                // the source database are filtered out by the Where.
                if(thisAddOns.TryGetValue(IfcId, out addOnList)
                && addOnList != null) {
                    foreach(var addOn in addOnList
                        .Select(id => Database.GetObject(id))
                        .Where(x => x != null)) {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId);
                    }
                }
            }
        }


        /// <summary>
        /// Does nothing for this type; AddOnTo yields no host ids for it.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns, 
            IfcId hookId
        ) {

        }
        /// <summary>
        /// Delegates to SameContent, so data and content equality mean the same thing for this
        /// class.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var obj = item as IfcLightSourcePositional;
            if (obj == null) return false;
            // Compares the entries themselves, so references count as equal only when they hold
            // the same id; DeepEquals instead follows them into their databases.
            return (IfcClassId.IfcLightSourcePositional == obj.ClassId()
                && Name == obj.Name
                && LightColour == obj.LightColour
                && AmbientIntensity == obj.AmbientIntensity
                && Intensity == obj.Intensity
                && Position == obj.Position
                && Radius == obj.Radius
                && ConstantAttenuation == obj.ConstantAttenuation
                && DistanceAttenuation == obj.DistanceAttenuation
                && QuadricAttenuation == obj.QuadricAttenuation
                
            );
        }
        
        /// <summary>
        /// Feeds the entries to the CRC in declaration order and returns its Inverse; changing the
        /// order or the set of fields changes every hash and breaks matching against objects that
        /// are already stored.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_1,
            Entry<IfcId> lightColour_2,
            Entry<IfcLightFluxMeasure> ambientIntensity_3,
            Entry<IfcLightFluxMeasure> intensity_4,
            Entry<IfcId> position_5,
            Entry<double> radius_6,
            Entry<double> constantAttenuation_7,
            Entry<double> distanceAttenuation_8,
            Entry<double> quadricAttenuation_9
            )
        {
            var res = new Crc32();
            res.Add(name_1);
            res.Add(lightColour_2);
            res.Add(ambientIntensity_3);
            res.Add(intensity_4);
            res.Add(position_5);
            res.Add(radius_6);
            res.Add(constantAttenuation_7);
            res.Add(distanceAttenuation_8);
            res.Add(quadricAttenuation_9);
            
            return res.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// References are hashed by following them into the database, while value entries are
        /// hashed directly. The add-ons registered for this object are hashed as a set, so the
        /// result reflects the object graph rather than raw ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var res = new Crc32();
            res.AddDeepHash(Database, Name, addOns);
            res.AddDeepHash(Database, LightColour, addOns);
            res.Add(AmbientIntensity);
            res.Add(Intensity);
            res.AddDeepHash(Database, Position, addOns);
            res.Add(Radius);
            res.Add(ConstantAttenuation);
            res.Add(DistanceAttenuation);
            res.Add(QuadricAttenuation);
            
            // Without an add-on dictionary, or without an entry for this id, the add-on set is
            // hashed as null.
            var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
            res.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return res.Inverse;
        }

        /// <summary>
        /// Checks the class first, then compares fields in declaration order and stops at the first
        /// difference. References are resolved in each object's own database, so objects in two
        /// different databases can compare equal. The add-on lists are compared last, as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var obj = item as IfcLightSourcePositional;
            if (obj == null) return false;
            if (IfcClassId.IfcLightSourcePositional != obj.ClassId()) return false;
            if (!Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(LightColour, thisAddOns, obj.Database, obj.LightColour, itemAddOns)) return false;
            if (AmbientIntensity != obj.AmbientIntensity) return false;
            if (Intensity != obj.Intensity) return false;
            if (!Database.DeepEquals(Position, thisAddOns, obj.Database, obj.Position, itemAddOns)) return false;
            if (Radius != obj.Radius) return false;
            if (ConstantAttenuation != obj.ConstantAttenuation) return false;
            if (DistanceAttenuation != obj.DistanceAttenuation) return false;
            if (QuadricAttenuation != obj.QuadricAttenuation) return false;
            
            // Each side looks up its own id in its own dictionary, and a missing dictionary or key
            // gives a null list.
            var thisAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thislist) ? thislist : null;
            var itemAddOnList = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var itemlist) ? itemlist : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnList, thisAddOns, obj.Database, itemAddOnList, itemAddOns, true);
        }

        
    }
}
