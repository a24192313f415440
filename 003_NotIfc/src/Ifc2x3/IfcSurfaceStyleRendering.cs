/*
 * Represents a surface rendering style record in a shared IfcDatabase. It extends the shading
 * record with a transparency value, six colour-or-reference attributes and a reflectance method.
 * Records come from the text importer, which parses nine attribute strings by position, or from
 * Spawn, which hashes the attributes and reuses a matching record before allocating a new id. The
 * content hash is computed once at construction, and SameContent compares the same attributes in
 * the same order. DeepHash and DeepEquals follow references into the database and fold in add-on
 * records keyed by this record's id, and ToString writes the attributes back in parse order.
 */
namespace NotIfc.Ifc2x3 {
	using Obtevia;
	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// The class is sealed, so its comparisons need no class-id test, unlike the shading base.
	/// </summary>
	public sealed class IfcSurfaceStyleRendering : IfcSurfaceStyleShading {
		/// <summary>
		/// Stored as a plain value, so ReferencedIfcIds and AddCopyTo skip it, and DeepEquals
		/// compares it directly rather than through the database.
		/// </summary>
		public readonly Entry<double> Transparency;
		/// <summary>
		/// This and the next five fields hold ids read through the select parser. They are written
		/// with SelectToIfcString and remapped when the record is copied to another database.
		/// </summary>
		public readonly Entry<IfcId> DiffuseColour;
		public readonly Entry<IfcId> TransmissionColour;
		public readonly Entry<IfcId> DiffuseTransmissionColour;
		public readonly Entry<IfcId> ReflectionColour;
		public readonly Entry<IfcId> SpecularColour;
		public readonly Entry<IfcId> SpecularHighlight;
		/// <summary>
		/// Hashed as its entry state byte plus, only when a value is present, the enum value byte.
		/// </summary>
		public readonly Entry<IfcReflectanceMethodEnum> ReflectanceMethod;

		public override IfcClassId ClassId() {
			return IfcClassId.IfcSurfaceStyleRendering;
		}

		/// <summary>
		/// Computes the content hash from the same nine attributes and registers the record via
		/// AddToDatabase. Any object built through this constructor is added, including one built
		/// from a partly failed parse.
		/// </summary>
		public IfcSurfaceStyleRendering(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9)
			: this(database, id, surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9, ComputeContentHash(surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9))
		{
			this.AddToDatabase();
		}

		/// <summary>
		/// Assigns fields without registering, which lets Spawn build a throwaway probe with a null
		/// database and a null id. SurfaceColour and the hash go to the shading base.
		/// </summary>
		IfcSurfaceStyleRendering(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9, uint contentHash)
			: base(database, id, surfaceColour_1, contentHash)
		{
			this.Transparency = transparency_2;
			this.DiffuseColour = diffuseColour_3;
			this.TransmissionColour = transmissionColour_4;
			this.DiffuseTransmissionColour = diffuseTransmissionColour_5;
			this.ReflectionColour = reflectionColour_6;
			this.SpecularColour = specularColour_7;
			this.SpecularHighlight = specularHighlight_8;
			this.ReflectanceMethod = reflectanceMethod_9;
		}

		/// <summary>
		/// Returns a matching existing record or creates one. Example: if matches exist with ids 12
		/// and 7, the record with id 7 is returned. If none match and the highest id is 41, a new
		/// record gets id 42.
		/// </summary>
		public static IfcSurfaceStyleRendering Spawn(IfcDatabase db, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9) {
			var contentHash = ComputeContentHash(surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9);
			// The unregistered probe is only handed to ExistingIfcId, and a null result means no
			// match was found.
			var existing = db.ExistingIfcId(new IfcSurfaceStyleRendering(null, IfcId.Null, surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9, contentHash));
			if(existing != null)
				return (IfcSurfaceStyleRendering)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			var result = new IfcSurfaceStyleRendering(db, new IfcId(db.MaxIfcId() + 1), surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9, contentHash);
			// Registration happens here because the private constructor does not register.
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// Parses the attribute strings by position, from data[0] as SurfaceColour to data[8] as
		/// ReflectanceMethod. Each failure logs an error, clears the success flag and substitutes a
		/// Null entry, then parsing continues. A record is therefore always returned, and the flag
		/// tells the caller whether every attribute was read.
		/// </summary>
		public static (bool, IfcBase) TrySurfaceStyleRenderingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data) {
			bool success = true;
			string ifcString;
			// A missing trailing position is read as "$". For example, with only three strings in
			// data, attributes four to nine all parse from "$".
			ifcString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> tempsurfaceColour_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {ifcString}");
                tempsurfaceColour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			ifcString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> temptransparency_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {ifcString}");
                temptransparency_2 = new Entry<double>(DataEntry.Null, 0);

            }
			ifcString = 2 < data.Count ? data[2] : "$";
			// Colour attributes go through the select parser, which also takes the database,
			// rather than the plain id parser used for SurfaceColour.
			if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> tempdiffuseColour_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                tempdiffuseColour_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			ifcString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> temptransmissionColour_4)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                temptransmissionColour_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			ifcString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> tempdiffuseTransmissionColour_5)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                tempdiffuseTransmissionColour_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			ifcString = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> tempreflectionColour_6)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                tempreflectionColour_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			ifcString = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> tempspecularColour_7)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                tempspecularColour_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			ifcString = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TrySelectFromIfcString(ifcString, database, out Entry<IfcId> tempspecularHighlight_8)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {ifcString}");
                tempspecularHighlight_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

            }
			ifcString = 8 < data.Count ? data[8] : "$";
			// The enum fallback is a Null entry holding the NULL member.
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcReflectanceMethodEnum> tempreflectanceMethod_9)) {
				success = false;
				Messages.Handle(Messages.Type.Error ,$"{IfcClassId.IfcSurfaceStyleRendering} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcReflectanceMethodEnum> from {ifcString}");
                tempreflectanceMethod_9 = new Entry<IfcReflectanceMethodEnum>(DataEntry.Null, IfcReflectanceMethodEnum.NULL);

            }
			// Uses the public constructor, so the record is registered under the given id whether
			// or not success is true.
			return (success, new IfcSurfaceStyleRendering(database, id, tempsurfaceColour_1, temptransparency_2, tempdiffuseColour_3, temptransmissionColour_4, tempdiffuseTransmissionColour_5, tempreflectionColour_6, tempspecularColour_7, tempspecularHighlight_8, tempreflectanceMethod_9));
		}

		/// <summary>
		/// Writes the id, the type keyword and the nine attributes in parse order. Select
		/// attributes need the database to be rendered.
		/// </summary>
		public override string ToString() {
			return $"{ImportIO.ToIfcString(this.IfcId)}= IFCSURFACESTYLERENDERING({ImportIO.ToIfcString(this.SurfaceColour)},{ImportIO.ToIfcString(this.Transparency)},{ImportIO.SelectToIfcString(this.DiffuseColour, this.Database)},{ImportIO.SelectToIfcString(this.TransmissionColour, this.Database)},{ImportIO.SelectToIfcString(this.DiffuseTransmissionColour, this.Database)},{ImportIO.SelectToIfcString(this.ReflectionColour, this.Database)},{ImportIO.SelectToIfcString(this.SpecularColour, this.Database)},{ImportIO.SelectToIfcString(this.SpecularHighlight, this.Database)},{ImportIO.ToIfcString(this.ReflectanceMethod)});";
		}

		/// <summary>
		/// Yields the inherited SurfaceColour first, then each of the six colour attributes that
		/// holds a value with a non-null id. Transparency and ReflectanceMethod never contribute.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(IfcId ifcid0 in base.ReferencedIfcIds()) {
				yield return ifcid0;
			}
			if (this.DiffuseColour.Data == DataEntry.Value) {
				IfcId select0 = this.DiffuseColour.Value;
				if(!select0.IsNull)
					yield return this.DiffuseColour.Value;
			}
			if (this.TransmissionColour.Data == DataEntry.Value) {
				IfcId select0 = this.TransmissionColour.Value;
				if(!select0.IsNull)
					yield return this.TransmissionColour.Value;
			}
			if (this.DiffuseTransmissionColour.Data == DataEntry.Value) {
				IfcId select0 = this.DiffuseTransmissionColour.Value;
				if(!select0.IsNull)
					yield return this.DiffuseTransmissionColour.Value;
			}
			if (this.ReflectionColour.Data == DataEntry.Value) {
				IfcId select0 = this.ReflectionColour.Value;
				if(!select0.IsNull)
					yield return this.ReflectionColour.Value;
			}
			if (this.SpecularColour.Data == DataEntry.Value) {
				IfcId select0 = this.SpecularColour.Value;
				if(!select0.IsNull)
					yield return this.SpecularColour.Value;
			}
			if (this.SpecularHighlight.Data == DataEntry.Value) {
				IfcId select0 = this.SpecularHighlight.Value;
				if(!select0.IsNull)
					yield return this.SpecularHighlight.Value;
			}
		}

		/// <summary>
		/// Translates the record's own id and every reference through map. The two non-reference
		/// attributes are passed unchanged, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var copy_id = this.IfcId.IfcIdCopy(map);
			var surfaceColour_1 = this.SurfaceColour.IfcIdCopy(map);
			var diffuseColour_3 = this.DiffuseColour.IfcIdCopy(map);
			var transmissionColour_4 = this.TransmissionColour.IfcIdCopy(map);
			var diffuseTransmissionColour_5 = this.DiffuseTransmissionColour.IfcIdCopy(map);
			var reflectionColour_6 = this.ReflectionColour.IfcIdCopy(map);
			var specularColour_7 = this.SpecularColour.IfcIdCopy(map);
			var specularHighlight_8 = this.SpecularHighlight.IfcIdCopy(map);
			var temp = new IfcSurfaceStyleRendering(other, copy_id, surfaceColour_1, this.Transparency, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, this.ReflectanceMethod);
		}

		/// <summary>
		/// For this record, data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}

		/// <summary>
		/// Compares all nine attributes with == and returns false at the first difference, for a
		/// null item, or for any other type. The attribute order matches ComputeContentHash.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item != null) {
				if((item as IfcSurfaceStyleRendering) is IfcSurfaceStyleRendering src) {
					if(this.SurfaceColour == src.SurfaceColour) {
						if(this.Transparency == src.Transparency) {
							if(this.DiffuseColour == src.DiffuseColour) {
								if(this.TransmissionColour == src.TransmissionColour) {
									if(this.DiffuseTransmissionColour == src.DiffuseTransmissionColour) {
										if(this.ReflectionColour == src.ReflectionColour) {
											if(this.SpecularColour == src.SpecularColour) {
												if(this.SpecularHighlight == src.SpecularHighlight) {
													return this.ReflectanceMethod == src.ReflectanceMethod;
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Feeds the nine attributes into a CRC-32 in declaration order and returns its Inverse.
		/// The order is part of the value, so reordering changes every computed hash.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9) {
			Crc32 crc = new Crc32();
			crc.Add(surfaceColour_1);
			crc.Add(transparency_2);
			crc.Add(diffuseColour_3);
			crc.Add(transmissionColour_4);
			crc.Add(diffuseTransmissionColour_5);
			crc.Add(reflectionColour_6);
			crc.Add(specularColour_7);
			crc.Add(specularHighlight_8);
			// A Null enum entry adds only its state byte, so it hashes differently from any set
			// method.
			crc.Add((byte)reflectanceMethod_9.Data);
			if(reflectanceMethod_9.Data == DataEntry.Value) {
				crc.Add((byte)reflectanceMethod_9.Value);
			}
			return crc.Inverse;
		}

		/// <summary>
		/// This record attaches to no other record, so it yields no add-on links.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes reference attributes through AddDeepHash with the addOns map and adds the two
		/// scalar attributes directly. It then hashes the set of add-ons recorded for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			Crc32 crc = new Crc32();
			crc.AddDeepHash(this.Database, this.SurfaceColour, addOns);
			crc.Add(this.Transparency);
			crc.AddDeepHash(this.Database, this.DiffuseColour, addOns);
			crc.AddDeepHash(this.Database, this.TransmissionColour, addOns);
			crc.AddDeepHash(this.Database, this.DiffuseTransmissionColour, addOns);
			crc.AddDeepHash(this.Database, this.ReflectionColour, addOns);
			crc.AddDeepHash(this.Database, this.SpecularColour, addOns);
			crc.AddDeepHash(this.Database, this.SpecularHighlight, addOns);
			crc.Add((byte)this.ReflectanceMethod.Data);
			if(this.ReflectanceMethod.Data == DataEntry.Value) {
				crc.Add((byte)this.ReflectanceMethod.Value);
			}
			// Null when addOns is null, has no entry for this id, or maps it to null.
			var thisAddOns = (addOns?.TryGetValue(this.IfcId, out var addOns_1) ?? false) ? (addOns_1 == null ? null : addOns_1) : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, thisAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares against a record that may live in another database, checking attributes in
		/// DeepHash order and returning false at the first mismatch. Each reference is compared
		/// through the databases using each side's add-on map.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null)
				return false;
			if ((item as IfcSurfaceStyleRendering) is not IfcSurfaceStyleRendering other)
				return false;
			if(!this.Database.DeepEquals(this.SurfaceColour, thisAddOns, other.Database, other.SurfaceColour, itemAddOns))
				return false;
			if(this.Transparency != other.Transparency)
				return false;
			if(!this.Database.DeepEquals(this.DiffuseColour, thisAddOns, other.Database, other.DiffuseColour, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.TransmissionColour, thisAddOns, other.Database, other.TransmissionColour, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.DiffuseTransmissionColour, thisAddOns, other.Database, other.DiffuseTransmissionColour, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.ReflectionColour, thisAddOns, other.Database, other.ReflectionColour, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.SpecularColour, thisAddOns, other.Database, other.SpecularColour, itemAddOns))
				return false;
			if(!this.Database.DeepEquals(this.SpecularHighlight, thisAddOns, other.Database, other.SpecularHighlight, itemAddOns))
				return false;
			if(this.ReflectanceMethod != other.ReflectanceMethod)
				return false;
			// Each side looks up its add-ons by its own id in its own map, so the two ids may
			// differ.
			var thisAddOns2 = (thisAddOns?.TryGetValue(this.IfcId, out var addOns_1) ?? false) ? (addOns_1 == null ? null : addOns_1) : null;
			var otherAddOns2 = (itemAddOns?.TryGetValue(other.IfcId, out var addOns_2) ?? false) ? (addOns_2 == null ? null : addOns_2) : null;
			// The records are equal only if their add-on sets also match.
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns2, thisAddOns, other.Database, otherAddOns2, itemAddOns, true);
		}
	}
}
