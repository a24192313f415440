/*
 * Models a spot light that adds four attributes to the positional light it extends: an optional
 * orientation reference and three doubles for concentration exponent, spread angle and beam width
 * angle. Every instance lives in an IfcDatabase. Spawn reuses an instance with equal content when
 * one exists and otherwise creates one. TryLightSourceSpotFromIfcString parses the attributes from
 * IFC text, and ToString writes them back in the same thirteen-attribute order. AddCopyTo copies
 * an instance with remapped ids, while SpawnDeepCopyTo rebuilds it in another database and reuses
 * any deep-equal match there. A CRC-based content hash over all thirteen attributes is computed
 * before construction and handed to the base constructor; DeepHash and DeepEquals follow
 * references and add-ons.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
    /// <summary>This entity defines a light source, and in the addition to the attribues defined at <a href="http://www.buildingsmart-tech.org/ifc/IFC4/Add2/html/schema/ifclightresource/lexical/ifclightsourcepositional.htm">IfcLightSourcePositional</a>, a spot of lights emit from the positional source using a cone of diminishing effect.</summary>
    /// <remarks>The light has a direction, orientation, of light within the cone, plus a light distribution defined by a factor (exponent) which describes the fading intensity from the illumination axis of the cone, plus a secondary decay factor.
    /// </remarks>
    public sealed class IfcLightSourceSpot : IfcLightSourcePositional {
        /// <summary>
        /// Orientation is the only attribute of this subclass that holds an instance reference. For
        /// that reason ReferencedIfcIds, AddCopyTo, SpawnDeepCopyTo, DeepHash and DeepEquals treat
        /// it as an id, while the three doubles below are passed through and compared as plain
        /// values.
        /// </summary>
        public readonly Entry<IfcId> Orientation;//Option - OPTIONAL IfcId<IfcDirection> : Direction providing the orientation of the projected light spot.
        /// <summary>
        /// Copied unchanged by AddCopyTo and SpawnDeepCopyTo, because it holds no reference that
        /// needs remapping.
        /// </summary>
        public readonly Entry<double> ConcentrationExponent;// IfcReal : Distribution of intensity within the cone. The intensity is calculated to the power of this attribute.
        public readonly Entry<double> SpreadAngle; // IfcPlaneAngleMeasure : Half angle defining the cone that represents the light.
        public readonly Entry<double> BeamWidthAngle;// IfcPlaneAngleMeasure : Beam width angle of light, between the cone center and the point where the intensity has been reduced (factor decay), if defined. Usually this is the angle where 1/e of the maximum intensity is retained.
        /// <summary>Returns the IfcClassId of this</summary>
        /// <returns>IfcClassId</returns>
        public override IfcClassId ClassId() { return IfcClassId.IfcLightSourceSpot; }
        /// <summary>This partial method is used to spawn an instance, use this method to create a IfcLightSourceSpot.</summary>
        public static IfcLightSourceSpot Spawn(IfcDatabase db,Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13) {
            // The hash is computed once here and passed to both the lookup probe and the new
            // instance through the private constructor. This avoids a second calculation in the
            // public constructor.
            uint contentHash = ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, orientation_10, concentrationExponent_11, spreadAngle_12, beamWidthAngle_13);
            // The probe is built with a null database and a null id through the private
            // constructor. Unlike the public constructor, the private one makes no AddToDatabase
            // call, so the probe only serves as the search key.
            var existing = db.ExistingIfcId(new IfcLightSourceSpot(null, IfcId.Null, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, orientation_10, concentrationExponent_11, spreadAngle_12, beamWidthAngle_13,contentHash));
            // When several stored instances match, the lowest id wins. For example, matches #7 and
            // #12 return #7, so repeated Spawn calls with equal content keep returning the same
            // object.
            if (existing!= null) return (IfcLightSourceSpot)db.GetObject(new IfcId(existing.Select(x=>x.Id).Min()));
            // The new id is one past the current maximum; for example, a maximum of 41 gives #42.
            var next = new IfcLightSourceSpot(db, new IfcId(db.MaxIfcId() + 1), name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, orientation_10, concentrationExponent_11, spreadAngle_12, beamWidthAngle_13,contentHash);
            // This explicit add is required because the private constructor used above does not
            // register the instance itself.
            next.AddToDatabase();
            return next;
        }
        /// <summary>This constructor is used internal by other NotIfc libraries, to instantiate spawned instances, the IO library.</summary>
        public IfcLightSourceSpot(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13) : this (database,id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, orientation_10, concentrationExponent_11, spreadAngle_12, beamWidthAngle_13, ComputeContentHash(name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, orientation_10, concentrationExponent_11, spreadAngle_12, beamWidthAngle_13)) { AddToDatabase(); }
        /// <summary>
        /// The first nine attributes and the hash go to the base constructor. Only the four
        /// spot-specific attributes are stored here.
        /// </summary>
        private IfcLightSourceSpot(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13, uint contentHash) : base(database, id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9,  contentHash) {
            Orientation = orientation_10;
            ConcentrationExponent = concentrationExponent_11;
            SpreadAngle = spreadAngle_12;
            BeamWidthAngle = beamWidthAngle_13;
        }
        /// <summary>This static method is used to instantiate and instance from an IFC source.</summary>
        public static (bool,IfcBase) TryLightSourceSpotFromIfcString(IfcDatabase database,IfcId id,QGuid c, List<string> data) {
            // This flag stays true only if all thirteen attributes parse. A failure still yields
            // an instance, built with fallback values.
            bool good = true;
            // A missing position is read as "$", the IFC unset marker, so a short data list does
            // not index out of range.
            string d = data.Count > 0 ? data[0]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> name_1)){
                good = false;
                // The error names the entity id and the offending text; parsing then continues
                // with the next attribute instead of stopping.
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                // A reference that fails to parse becomes a Null entry holding IfcId.Null. As a
                // result, ReferencedIfcIds and the copy methods see it as unset.
                name_1 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            d = data.Count > 1 ? data[1]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> lightColour_2)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                lightColour_2 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            d = data.Count > 2 ? data[2]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> ambientIntensity_3)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                // Numeric attributes that fail to parse fall back to a Null entry carrying 0.0 as
                // the value.
                ambientIntensity_3 = new Entry<double>(DataEntry.Null,0.0);
            }
            d = data.Count > 3 ? data[3]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> intensity_4)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                intensity_4 = new Entry<double>(DataEntry.Null,0.0);
            }
            d = data.Count > 4 ? data[4]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> position_5)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                position_5 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            d = data.Count > 5 ? data[5]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> radius_6)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                radius_6 = new Entry<double>(DataEntry.Null,0.0);
            }
            d = data.Count > 6 ? data[6]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> constantAttenuation_7)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                constantAttenuation_7 = new Entry<double>(DataEntry.Null,0.0);
            }
            d = data.Count > 7 ? data[7]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> distanceAttenuation_8)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                distanceAttenuation_8 = new Entry<double>(DataEntry.Null,0.0);
            }
            d = data.Count > 8 ? data[8]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> quadricAttenuation_9)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                quadricAttenuation_9 = new Entry<double>(DataEntry.Null,0.0);
            }
            // Indices 9 to 12 are the attributes of this subclass. They follow the nine inherited
            // ones, matching the order of the constructor parameters and of ToString.
            d = data.Count > 9 ? data[9]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> orientation_10)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                orientation_10 = new Entry<IfcId>(DataEntry.Null,IfcId.Null);
            }
            d = data.Count > 10 ? data[10]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> concentrationExponent_11)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                concentrationExponent_11 = new Entry<double>(DataEntry.Null,0.0);
            }
            d = data.Count > 11 ? data[11]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> spreadAngle_12)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                spreadAngle_12 = new Entry<double>(DataEntry.Null,0.0);
            }
            d = data.Count > 12 ? data[12]: "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<double> beamWidthAngle_13)){
                good = false;
                Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + d);
                beamWidthAngle_13 = new Entry<double>(DataEntry.Null,0.0);
            }

            // The public constructor adds the result to the database under the given id even when
            // good is false. It is the caller's job to act on the flag.
            return (good,new IfcLightSourceSpot (database,id, name_1, lightColour_2, ambientIntensity_3, intensity_4, position_5, radius_6, constantAttenuation_7, distanceAttenuation_8, quadricAttenuation_9, orientation_10, concentrationExponent_11, spreadAngle_12, beamWidthAngle_13));
        }
        /// <summary>This writes the instance to the IFC format.</summary>
        public override string ToString() { return ImportIO.ToIfcString(this.IfcId) + "= IFCLIGHTSOURCESPOT(" + ImportIO.SelectToIfcString(Name,Database) + "," + LightColour.ToIfcString() + "," + AmbientIntensity.ToIfcString() + "," + Intensity.ToIfcString() + "," + Position.ToIfcString() + "," + Radius.ToIfcString() + "," + ConstantAttenuation.ToIfcString() + "," + DistanceAttenuation.ToIfcString() + "," + QuadricAttenuation.ToIfcString() + "," + Orientation.ToIfcString() + "," + ConcentrationExponent.ToIfcString() + "," + SpreadAngle.ToIfcString() + "," + BeamWidthAngle.ToIfcString() + ");"; }
        /// <inheritdoc />
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // Inherited references come first, then the orientation. A caller walking the graph
            // therefore sees the base references before this one.
            foreach(var x in base.ReferencedIfcIds())
                yield return x;
            // Only an orientation that holds a value and a non-null id is yielded; unset or Null
            // entries produce nothing.
            if (Orientation.Data == DataEntry.Value)
            {
                var id = Orientation.Value;
                if (!id.IsNull) yield return Orientation.Value;
            }
        }
        /// <inheritdoc />
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
            // Only id-bearing values are remapped through the map: the instance's own id, Name,
            // LightColour, Position and Orientation. The numeric attributes are reused as they
            // are.
            var copyId = IfcId.IfcIdCopy(map);
            var copyName = Name.IfcIdCopy(map);
            var copyLightColour = LightColour.IfcIdCopy(map);
            var copyPosition = Position.IfcIdCopy(map);
            var copyOrientation = Orientation.IfcIdCopy(map);
            // The public constructor registers the copy in the other database. There is no
            // duplicate check here, unlike in SpawnDeepCopyTo.
            new IfcLightSourceSpot(other, copyId, copyName, copyLightColour, AmbientIntensity, Intensity, copyPosition, Radius, ConstantAttenuation, DistanceAttenuation, QuadricAttenuation, copyOrientation, ConcentrationExponent, SpreadAngle, BeamWidthAngle);
        }
        /// <inheritdoc />
        public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns) {
            // The map guard makes each source instance spawn at most once per copy. A second call
            // for an instance that is already mapped does nothing.
            if (!map.ContainsKey(IfcId)) {
                // Referenced instances are spawned first, recursively, so the hash and probe below
                // are built from target-side ids rather than source ids.
                var deepName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
                var deepLightColour = LightColour.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
                var deepPosition = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
                var deepOrientation = Orientation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns,map);
                // The hash is recomputed because the remapped references differ from the source's,
                // while the numeric attributes are carried over as they are.
                uint contentHash = ComputeContentHash(deepName, deepLightColour, AmbientIntensity, Intensity, deepPosition, Radius, ConstantAttenuation, DistanceAttenuation, QuadricAttenuation, deepOrientation, ConcentrationExponent, SpreadAngle, BeamWidthAngle);
                var existing = target.ExistingIfcId(new IfcLightSourceSpot(null,IfcId.Null,deepName, deepLightColour, AmbientIntensity, Intensity, deepPosition, Radius, ConstantAttenuation, DistanceAttenuation, QuadricAttenuation, deepOrientation, ConcentrationExponent, SpreadAngle, BeamWidthAngle, contentHash));
                if (existing != null) {
                    // Candidates are tried in ascending id order. The first one that is deep-equal
                    // to this source instance is mapped and returned, and neither a new instance
                    // nor add-ons are created.
                    foreach(var x in existing.OrderBy(x=>x.Id)) {
                        var next = (IfcLightSourceSpot) target.GetObject(x);
                        // The comparison runs from the source side, passing both add-on maps and
                        // callAsAddOn false. A candidate with matching attributes but different
                        // add-ons is therefore rejected.
                        if (DeepEquals(thisAddOns, next, targetAddOns, false)) {
                            map.Add(IfcId,x);
                            return ;
                        }
                    }
                }
                // No deep-equal match exists, so a new instance is created with the next free id
                // in the target, reusing the hash computed above.
                var spawned = new IfcLightSourceSpot(target, new IfcId(target.MaxIfcId() + 1), deepName, deepLightColour, AmbientIntensity, Intensity, deepPosition, Radius, ConstantAttenuation, DistanceAttenuation, QuadricAttenuation, deepOrientation, ConcentrationExponent, SpreadAngle, BeamWidthAngle, contentHash);
                spawned.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned. Any re-entry for this
                // source instance during add-on spawning then hits the guard at the top and does
                // nothing.
                map.Add(IfcId,spawned.IfcId);
                // Add-on ids that resolve to no object in the source database are skipped. Each
                // remaining add-on is spawned and hooked to the new instance's id.
                if (thisAddOns.TryGetValue(IfcId,out List<IfcId> addons) && addons != null) {
                    foreach(var x in addons.Select(id=>Database.GetObject(id)).Where(x=>x != null))
                        x.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,spawned.IfcId);
                }
            }
        }
        /// <inheritdoc />
        public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns,IfcDatabase target,Dictionary<IfcId,List<IfcId>> targetAddOns,IfcId hookId) {
        }
        // <inheritdoc />
        public override bool SameData(IIfcBase item) => SameContent(item);
        /// <inheritdoc />
        public override bool SameContent(IIfcBase item) {
            // A null item never matches.
            if (item == null) return false;
            // Every one of the thirteen attributes must match, references by id rather than by
            // referenced content. A different type never matches, even if the inherited fields
            // agree.
            if (item is IfcLightSourceSpot o)
                return Name == o.Name && LightColour == o.LightColour && AmbientIntensity == o.AmbientIntensity && Intensity == o.Intensity && Position == o.Position && Radius == o.Radius && ConstantAttenuation == o.ConstantAttenuation && DistanceAttenuation == o.DistanceAttenuation && QuadricAttenuation == o.QuadricAttenuation && Orientation == o.Orientation && ConcentrationExponent == o.ConcentrationExponent && SpreadAngle == o.SpreadAngle && BeamWidthAngle == o.BeamWidthAngle;
            return false;
        }
        /// <summary>
        /// Feeds all thirteen attributes into a CRC32 in declaration order. Reordering the calls
        /// changes every hash, so lookups and the hashes passed by Spawn and SpawnDeepCopyTo must
        /// use this same order.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13) { var hash = new Crc32();
            hash.Add(name_1);hash.Add(lightColour_2);hash.Add(ambientIntensity_3);hash.Add(intensity_4);hash.Add(position_5);hash.Add(radius_6);hash.Add(constantAttenuation_7);hash.Add(distanceAttenuation_8);hash.Add(quadricAttenuation_9);hash.Add(orientation_10);hash.Add(concentrationExponent_11);hash.Add(spreadAngle_12);hash.Add(beamWidthAngle_13);
            // Returns the accumulator's Inverse, which is the same final step DeepHash uses.
            return hash.Inverse;
        }
        /// <inheritdoc />
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <inheritdoc />
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn) {
            // Unlike ComputeContentHash, the four references go through AddDeepHash, so the result
            // depends on the referenced instances rather than their ids. The numeric attributes
            // are added directly, in the same attribute order.
            var hash = new Crc32();
            hash.AddDeepHash(Database,Name, addOns);
            hash.AddDeepHash(Database,LightColour, addOns);
            hash.Add(AmbientIntensity);
            hash.Add(Intensity);
            hash.AddDeepHash(Database,Position, addOns);
            hash.Add(Radius);
            hash.Add(ConstantAttenuation);
            hash.Add(DistanceAttenuation);
            hash.Add(QuadricAttenuation);
            hash.AddDeepHash(Database,Orientation, addOns);
            hash.Add(ConcentrationExponent);
            hash.Add(SpreadAngle);
            hash.Add(BeamWidthAngle);
            List<IfcId> addon;
            // The add-on list is null when either the map is missing or it holds no entry for this
            // id.
            addon = addOns != null && addOns.TryGetValue(IfcId,out List<IfcId> a) ? a : null;
            // The add-on set's own hash is mixed in last. Instances that differ only in their
            // add-ons therefore usually hash differently.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database,addon,addOns,true));
            return hash.Inverse;
        }
        /// <inheritdoc />
        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
            // A null item or an item of another type is never equal.
            if (item is null) return false;
            if (!(item is IfcLightSourceSpot o)) return false;
            // References are compared deeply, each side resolved in its own database with its own
            // add-on map. Equal content under different ids still counts as equal.
            if (!ImportDeepComparison.DeepEquals(Database,Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database,LightColour, thisAddOns, o.Database, o.LightColour, itemAddOns)) return false;
            // Numeric attributes are compared directly, and the first mismatch among the thirteen
            // returns false at once.
            if (AmbientIntensity != o.AmbientIntensity) return false;
            if (Intensity != o.Intensity) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Position, thisAddOns, o.Database, o.Position, itemAddOns)) return false;
            if (Radius != o.Radius) return false;
            if (ConstantAttenuation != o.ConstantAttenuation) return false;
            if (DistanceAttenuation != o.DistanceAttenuation) return false;
            if (QuadricAttenuation != o.QuadricAttenuation) return false;
            if (!ImportDeepComparison.DeepEquals(Database,Orientation, thisAddOns, o.Database, o.Orientation, itemAddOns)) return false;
            if (ConcentrationExponent != o.ConcentrationExponent) return false;
            if (SpreadAngle != o.SpreadAngle) return false;
            if (BeamWidthAngle != o.BeamWidthAngle) return false;
            List<IfcId> addon;
            // Both add-on lists are looked up by each side's own id and are null when missing.
            // They are then compared as sets across the two databases.
            addon = thisAddOns != null && thisAddOns.TryGetValue(IfcId,out List<IfcId> addonA) ? addonA : null;
            List<IfcId> addonB;
            addonB = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId,out List<IfcId> addonC) ? addonC : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database,addon,thisAddOns,o.Database,addonB,itemAddOns,true)) return false;
            // Reached only when every attribute and the add-on sets agree.
            return true;
        }
    }
}
