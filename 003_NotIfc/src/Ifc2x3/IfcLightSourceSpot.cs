/*
 * Represents a spot light source as thirteen entries: nine are passed through to the positional
 * light source base and four are held here. It moves that entity between IFC text, the database
 * and other databases. Text comes in through TryLightSourceSpotFromIfcString, which parses every
 * field and builds the entity with the public constructor, and that constructor registers it at
 * once. ToString writes the fields back out in the same order. Spawn instead hands back an entity
 * with equal content when the database already has one. ComputeContentHash, SameContent, DeepHash
 * and DeepEquals all walk the same thirteen fields, so adding or reordering a field means changing
 * each of them together with ToString and AddCopyTo.
 */
namespace NotIfc.Ifc2x3
{
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;
	using static ImportIO;

	/// <summary>
	/// Adds four spot-specific entries on top of the positional light source; Orientation is the
	/// only one of them that refers to another entity by id, the other three are plain numbers.
	/// </summary>
	public sealed class IfcLightSourceSpot : IfcLightSourcePositional
	{
		public override IfcClassId ClassId() => IfcClassId.IfcLightSourceSpot;
		
		/// <summary>
		/// Reference to another entity by id; ReferencedIfcIds reports it only when it holds a
		/// non-null value, and AddCopyTo passes it through the id map.
		/// </summary>
		public readonly Entry <IfcId> Orientation;
		/// <summary>
		/// Plain numeric entries like this one and the next two are compared with == or != and
		/// added to hashes directly, and AddCopyTo carries them over unchanged.
		/// </summary>
		public readonly Entry <double> ConcentrationExponent;
		public readonly Entry <double> SpreadAngle;
		public readonly Entry <double> BeamWidthAngle;

		/// <summary>
		/// Computes the content hash from the arguments, hands everything to the private
		/// constructor, then calls AddToDatabase, so every entity built this way is registered
		/// under the given id, including those made by parsing and by AddCopyTo.
		/// </summary>
		public IfcLightSourceSpot(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13) : this(database : database, id : id , name_1 : name_1, lightColour_2 : lightColour_2, ambientIntensity_3 : ambientIntensity_3, intensity_4 : intensity_4, position_5 : position_5, radius_6 : radius_6, constantAttenuation_7 : constantAttenuation_7, distanceAttenuation_8 : distanceAttenuation_8, quadricAttenuation_9 : quadricAttenuation_9, orientation_10 : orientation_10, concentrationExponent_11 : concentrationExponent_11, spreadAngle_12 : spreadAngle_12, beamWidthAngle_13 : beamWidthAngle_13, contentHash: ComputeContentHash(name_1: name_1, lightColour_2: lightColour_2, ambientIntensity_3: ambientIntensity_3, intensity_4: intensity_4, position_5: position_5, radius_6: radius_6, constantAttenuation_7: constantAttenuation_7, distanceAttenuation_8: distanceAttenuation_8, quadricAttenuation_9: quadricAttenuation_9, orientation_10: orientation_10, concentrationExponent_11: concentrationExponent_11, spreadAngle_12: spreadAngle_12, beamWidthAngle_13: beamWidthAngle_13)) => AddToDatabase();
		
		/// <summary>
		/// Takes an already computed hash and does not register the entity; Spawn uses it both for
		/// a lookup probe with a null database and for the new entity it then registers itself.
		/// </summary>
		private IfcLightSourceSpot(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13, uint contentHash): base(database : database, id : id , name_1 : name_1, lightColour_2 : lightColour_2, ambientIntensity_3 : ambientIntensity_3, intensity_4 : intensity_4, position_5 : position_5, radius_6 : radius_6, constantAttenuation_7 : constantAttenuation_7, distanceAttenuation_8 : distanceAttenuation_8, quadricAttenuation_9 : quadricAttenuation_9, contentHash: contentHash)
		{
			// Only the four spot-specific entries are set here; the other nine and the hash go to
			// the base constructor.
			this.Orientation = orientation_10;
			this.ConcentrationExponent = concentrationExponent_11;
			this.SpreadAngle = spreadAngle_12;
			this.BeamWidthAngle = beamWidthAngle_13;
		}

		/// <summary>
		/// Returns an entity with equal content already held by db, or creates and registers a new
		/// one; calling the public constructor directly skips this lookup.
		/// </summary>
		public static IfcLightSourceSpot Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13)
		{
			// Computed once and shared by the lookup probe and, if needed, the new entity.
			uint contentHash = ComputeContentHash(name_1: name_1, lightColour_2: lightColour_2, ambientIntensity_3: ambientIntensity_3, intensity_4: intensity_4, position_5: position_5, radius_6: radius_6, constantAttenuation_7: constantAttenuation_7, distanceAttenuation_8: distanceAttenuation_8, quadricAttenuation_9: quadricAttenuation_9, orientation_10: orientation_10, concentrationExponent_11: concentrationExponent_11, spreadAngle_12: spreadAngle_12, beamWidthAngle_13: beamWidthAngle_13);
			// The probe has a null database and IfcId.Null and is never registered; it only
			// carries the content and hash that the lookup needs.
			var existing = db.ExistingIfcId(new IfcLightSourceSpot(null, IfcId.Null, name_1: name_1, lightColour_2: lightColour_2, ambientIntensity_3: ambientIntensity_3, intensity_4: intensity_4, position_5: position_5, radius_6: radius_6, constantAttenuation_7: constantAttenuation_7, distanceAttenuation_8: distanceAttenuation_8, quadricAttenuation_9: quadricAttenuation_9, orientation_10: orientation_10, concentrationExponent_11: concentrationExponent_11, spreadAngle_12: spreadAngle_12, beamWidthAngle_13: beamWidthAngle_13, contentHash: contentHash));
			// When several stored entities match, their ids are compared and the one with the
			// smallest id is fetched and cast back to this type.
			if (existing != null)
				return (IfcLightSourceSpot) db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// A new entity takes the next id above the current maximum, for example a maximum of
			// 41 gives the new entity id 42.
			var newIfcObject = new IfcLightSourceSpot(db, new IfcId(db.MaxIfcId()+1), name_1: name_1, lightColour_2: lightColour_2, ambientIntensity_3: ambientIntensity_3, intensity_4: intensity_4, position_5: position_5, radius_6: radius_6, constantAttenuation_7: constantAttenuation_7, distanceAttenuation_8: distanceAttenuation_8, quadricAttenuation_9: quadricAttenuation_9, orientation_10: orientation_10, concentrationExponent_11: concentrationExponent_11, spreadAngle_12: spreadAngle_12, beamWidthAngle_13: beamWidthAngle_13, contentHash: contentHash);
			// Registration is done explicitly here because the private constructor used above does
			// not do it.
			newIfcObject.AddToDatabase();
			return newIfcObject;
		}

		/// <summary>
		/// Parses the thirteen fields of an IFCLIGHTSOURCESPOT record, with data holding one string
		/// per field in schema order. Parsing never stops early: each field that fails is logged as
		/// an error, replaced by a null entry and clears success, so the caller always receives an
		/// entity and must check the flag.
		/// </summary>
		public static (bool success, IfcBase item) TryLightSourceSpotFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			// Stays true only if every one of the thirteen fields parses.
			var success = true;

			string stringValue;
			// A list shorter than thirteen is padded with "$", the STEP unset marker; for example,
			// with ten strings the last three fields are all read from "$".
			stringValue = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> name_1))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
				// The fallback keeps the entity constructible after a failure; reference fields
				// fall back to IfcId.Null, numeric fields further down to a null entry holding
				// 0.0.
				name_1 = new Entry < IfcId > (DataEntry.Null, IfcId.Null);
			}
			stringValue = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> lightColour_2))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
				lightColour_2 = new Entry < IfcId > (DataEntry.Null, IfcId.Null);
			}
			stringValue = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> ambientIntensity_3))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				ambientIntensity_3 = new Entry < double > (DataEntry.Null, 0.0);
			}
			stringValue = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> intensity_4))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				intensity_4 = new Entry < double > (DataEntry.Null, 0.0);
			}
			stringValue = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> position_5))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
				position_5 = new Entry < IfcId > (DataEntry.Null, IfcId.Null);
			}
			stringValue = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> radius_6))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				radius_6 = new Entry < double > (DataEntry.Null, 0.0);
			}
			stringValue = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> constantAttenuation_7))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				constantAttenuation_7 = new Entry < double > (DataEntry.Null, 0.0);
			}
			stringValue = (7 < data.Count) ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> distanceAttenuation_8))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				distanceAttenuation_8 = new Entry < double > (DataEntry.Null, 0.0);
			}
			stringValue = (8 < data.Count) ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> quadricAttenuation_9))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				quadricAttenuation_9 = new Entry < double > (DataEntry.Null, 0.0);
			}
			stringValue = (9 < data.Count) ? data[9] : "$";
			// Orientation is parsed as a plain id reference, in the same way as the inherited
			// Position and LightColour.
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<IfcId> orientation_10))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + stringValue);
				orientation_10 = new Entry < IfcId > (DataEntry.Null, IfcId.Null);
			}
			stringValue = (10 < data.Count) ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> concentrationExponent_11))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				concentrationExponent_11 = new Entry < double > (DataEntry.Null, 0.0);
			}
			stringValue = (11 < data.Count) ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> spreadAngle_12))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				spreadAngle_12 = new Entry < double > (DataEntry.Null, 0.0);
			}
			// The last field; any strings in data beyond index 12 are never read.
			stringValue = (12 < data.Count) ? data[12] : "$";
			if (!ImportIO.TryFromIfcString(stringValue, out Entry<double> beamWidthAngle_13))
    		{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLightSourceSpot " + id.ToIfcString() + " : Cannot parse Entry<double> from " + stringValue);
				beamWidthAngle_13 = new Entry < double > (DataEntry.Null, 0.0);
			}
			// Built through the public constructor, so the entity is added to database under the
			// given id even when success is false.
			return (success, new IfcLightSourceSpot(database: database, id: id, name_1: name_1, lightColour_2: lightColour_2, ambientIntensity_3: ambientIntensity_3, intensity_4: intensity_4, position_5: position_5, radius_6: radius_6, constantAttenuation_7: constantAttenuation_7, distanceAttenuation_8: distanceAttenuation_8, quadricAttenuation_9: quadricAttenuation_9, orientation_10: orientation_10, concentrationExponent_11: concentrationExponent_11, spreadAngle_12: spreadAngle_12, beamWidthAngle_13: beamWidthAngle_13));
		}

		/// <summary>
		/// Writes a STEP record whose field order matches the order the parser reads; Name alone is
		/// written through SelectToIfcString with the database, every other entry through
		/// ToIfcString.
		/// </summary>
		public override string ToString() => 
			IfcId.ToIfcString()+"= IFCLIGHTSOURCESPOT("+
			Name.SelectToIfcString(Database)+","+
			LightColour.ToIfcString()+","+
			AmbientIntensity.ToIfcString()+","+
			Intensity.ToIfcString()+","+
			Position.ToIfcString()+","+
			Radius.ToIfcString()+","+
			ConstantAttenuation.ToIfcString()+","+
			DistanceAttenuation.ToIfcString()+","+
			QuadricAttenuation.ToIfcString()+","+
			Orientation.ToIfcString()+","+
			ConcentrationExponent.ToIfcString()+","+
			SpreadAngle.ToIfcString()+","+
			BeamWidthAngle.ToIfcString()+");";
		
		/// <summary>
		/// Yields the base class's references first, then Orientation only when it is set to a
		/// non-null id; an unset or null Orientation adds nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach(var item in base.ReferencedIfcIds())
				yield return item;
			if (this.Orientation.Data == DataEntry.Value &&
				!this.Orientation.Value.IsNull)
				yield return this.Orientation.Value;
		}

		/// <summary>
		/// Recreates this entity in other. The entity's own id and the four reference entries
		/// (Name, LightColour, Position, Orientation) go through IfcIdCopy with map, while the
		/// numeric entries are carried over as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var Id = this.IfcId.IfcIdCopy(map);
			var name_1 = this.Name.IfcIdCopy(map);
			var lightColour_2 = this.LightColour.IfcIdCopy(map);
			var ambientIntensity_3 = this.AmbientIntensity;
			var intensity_4 = this.Intensity;
			var position_5 = this.Position.IfcIdCopy(map);
			var radius_6 = this.Radius;
			var constantAttenuation_7 = this.ConstantAttenuation;
			var distanceAttenuation_8 = this.DistanceAttenuation;
			var quadricAttenuation_9 = this.QuadricAttenuation;
			var orientation_10 = this.Orientation.IfcIdCopy(map);
			var concentrationExponent_11 = this.ConcentrationExponent;
			var spreadAngle_12 = this.SpreadAngle;
			var beamWidthAngle_13 = this.BeamWidthAngle;
			// The new object is neither returned nor stored here; the public constructor's
			// AddToDatabase call is what records it.
			new IfcLightSourceSpot(other, Id, name_1: name_1, lightColour_2: lightColour_2, ambientIntensity_3: ambientIntensity_3, intensity_4: intensity_4, position_5: position_5, radius_6: radius_6, constantAttenuation_7: constantAttenuation_7, distanceAttenuation_8: distanceAttenuation_8, quadricAttenuation_9: quadricAttenuation_9, orientation_10: orientation_10, concentrationExponent_11: concentrationExponent_11, spreadAngle_12: spreadAngle_12, beamWidthAngle_13: beamWidthAngle_13);
		}
		
		/// <summary>
		/// For this type, same data and same content are the same test.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);
		
		/// <summary>
		/// A shallow test: true only for another IfcLightSourceSpot whose thirteen entries are all
		/// equal under ==; references are compared as ids, not by the entities they point to.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null &&
				item is IfcLightSourceSpot x &&
				this.Name == x.Name &&
				this.LightColour == x.LightColour &&
				this.AmbientIntensity == x.AmbientIntensity &&
				this.Intensity == x.Intensity &&
				this.Position == x.Position &&
				this.Radius == x.Radius &&
				this.ConstantAttenuation == x.ConstantAttenuation &&
				this.DistanceAttenuation == x.DistanceAttenuation &&
				this.QuadricAttenuation == x.QuadricAttenuation &&
				this.Orientation == x.Orientation &&
				this.ConcentrationExponent == x.ConcentrationExponent &&
				this.SpreadAngle == x.SpreadAngle &&
				this.BeamWidthAngle == x.BeamWidthAngle)
				return true;
			return false;
		}
		
		/// <summary>
		/// Folds the thirteen entries into a Crc32 in declaration order and returns its Inverse. It
		/// covers exactly the fields SameContent compares, so entities it treats as equal get the
		/// same hash; reordering the calls changes every hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> lightColour_2, Entry<double> ambientIntensity_3, Entry<double> intensity_4, Entry<IfcId> position_5, Entry<double> radius_6, Entry<double> constantAttenuation_7, Entry<double> distanceAttenuation_8, Entry<double> quadricAttenuation_9, Entry<IfcId> orientation_10, Entry<double> concentrationExponent_11, Entry<double> spreadAngle_12, Entry<double> beamWidthAngle_13)
		{
			var hash = new Crc32();
			hash.Add(name_1);
			hash.Add(lightColour_2);
			hash.Add(ambientIntensity_3);
			hash.Add(intensity_4);
			hash.Add(position_5);
			hash.Add(radius_6);
			hash.Add(constantAttenuation_7);
			hash.Add(distanceAttenuation_8);
			hash.Add(quadricAttenuation_9);
			hash.Add(orientation_10);
			hash.Add(concentrationExponent_11);
			hash.Add(spreadAngle_12);
			hash.Add(beamWidthAngle_13);
			return hash.Inverse;
		}
		
		/// <summary>
		/// This entity reports no other entity that it is added on to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike ComputeContentHash, reference entries go through AddDeepHash with the database
		/// and add-on map rather than being hashed as ids, while numeric entries are added
		/// directly. The add-on list stored under this entity's id is then hashed as a set and
		/// folded in last. Keep the field order and handling in step with DeepEquals, so that
		/// deep-equal entities hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, LightColour, addOns);
			hash.Add(AmbientIntensity);
			hash.Add(Intensity);
			hash.AddDeepHash(Database, Position, addOns);
			hash.Add(Radius);
			hash.Add(ConstantAttenuation);
			hash.Add(DistanceAttenuation);
			hash.Add(QuadricAttenuation);
			hash.AddDeepHash(Database, Orientation, addOns);
			hash.Add(ConcentrationExponent);
			hash.Add(SpreadAngle);
			hash.Add(BeamWidthAngle);
			// A null map and a map without this id both give null, which is then passed on to
			// DeepHashExpressSet.
			var addOnsThis = addOns != null && addOns.TryGetValue(this.IfcId, out var value1) ? value1 : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsThis, addOns, true));
			return hash.Inverse;
		}
		
		/// <summary>
		/// Returns false at the first mismatch: reference entries go through Database.DeepEquals
		/// across both databases, each side with its own add-on map; numeric entries are compared
		/// with !=; the add-on lists are compared as sets last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcLightSourceSpot x)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(LightColour, thisAddOns, x.Database, x.LightColour, itemAddOns)) return false;
			if (this.AmbientIntensity != x.AmbientIntensity) return false;
			if (this.Intensity != x.Intensity) return false;
			if (!Database.DeepEquals(Position, thisAddOns, x.Database, x.Position, itemAddOns)) return false;
			if (this.Radius != x.Radius) return false;
			if (this.ConstantAttenuation != x.ConstantAttenuation) return false;
			if (this.DistanceAttenuation != x.DistanceAttenuation) return false;
			if (this.QuadricAttenuation != x.QuadricAttenuation) return false;
			if (!Database.DeepEquals(Orientation, thisAddOns, x.Database, x.Orientation, itemAddOns)) return false;
			if (this.ConcentrationExponent != x.ConcentrationExponent) return false;
			if (this.SpreadAngle != x.SpreadAngle) return false;
			if (this.BeamWidthAngle != x.BeamWidthAngle) return false;
			// Each side looks up its add-ons under its own id in its own map, so the two entities
			// may carry different ids and still be deep-equal.
			var addOns1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value1) ? value1 : null;
			var addOns2 = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var value2) ? value2 : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, x.Database, addOns2, itemAddOns, true)) return false;
			return true;
		}
	}
}
