/*
 * Models a trimmed curve held in an IfcDatabase under an IfcId: a reference to a basis curve, two
 * sets of trimming select ids, a sense flag and a trimming preference enum. It has the same two
 * construction paths as IfcTriangulatedIrregularNetwork. The public constructor hashes and
 * registers, while Spawn reuses an equal object found by ExistingIfcId. The trim sets are parsed
 * and written through the database-aware select helpers, and hashed and compared through the
 * ExpressSet variants. DeepHash and DeepEquals resolve all three id-bearing fields through the
 * database and add any add-on objects listed for this IfcId.
 */
using System.Linq;
using System;
using System.Collections.Generic;

namespace NotIfc.Ifc4x3Add2 {


    public sealed class IfcTrimmedCurve : IfcBoundedCurve {

			
			public readonly Entry<IfcId> BasisCurve;// : IfcCurve;
			/// <summary>
			/// ReferencedIfcIds yields each non-null id held here, and AddCopyTo remaps it through
			/// the map; Trim2 is handled the same way.
			/// </summary>
			public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Trim1;// : SET [1:2] OF IfcTrimmingSelect;
			public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Trim2;// : SET [1:2] OF IfcTrimmingSelect;
			public readonly Entry<bool> SenseAgreement;// : BOOLEAN;
			/// <summary>
			/// The hashes add this as its Data byte and, only when Data is Value, its Value byte as
			/// well.
			/// </summary>
			public readonly Entry<IfcTrimmingPreference> MasterRepresentation;// : IfcTrimmingPreference;
			
			#region Constructor
			public override IfcClassId ClassId() { return IfcClassId.IfcTrimmedCurve; }

			public IfcTrimmedCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim1_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim2_3, Entry<bool> senseAgreement_4, Entry<IfcTrimmingPreference> masterRepresentation_5) : this(database, id, basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5, ComputeContentHash(basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5)) { AddToDatabase(); }

			/// <summary>
			/// The base receives only database, id and hash, so all five fields are set here. The
			/// hash arrives precomputed, and the object is not registered.
			/// </summary>
			private IfcTrimmedCurve(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim1_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim2_3, Entry<bool> senseAgreement_4, Entry<IfcTrimmingPreference> masterRepresentation_5, uint contentHash) :
				base(database, id, contentHash)
					{
					BasisCurve = basisCurve_1; 
					Trim1 = trim1_2; 
					Trim2 = trim2_3; 
					SenseAgreement = senseAgreement_4; 
					MasterRepresentation = masterRepresentation_5; 
				}



			#region Spawn construction
			
			static public IfcTrimmedCurve Spawn(IfcDatabase db,
				Entry<IfcId> basisCurve_1, 
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim1_2, 
				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim2_3, 
				Entry<bool> senseAgreement_4, 
				Entry<IfcTrimmingPreference> masterRepresentation_5)
				{
				uint h = ComputeContentHash(basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5);

				// A probe with a null database and IfcId.Null that is never registered; a non-null
				// result lists the equal objects already stored.
				var existing_opt = db.ExistingIfcId(new IfcTrimmedCurve(null, IfcId.Null, basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5, h));
				if (existing_opt != null)
					{
					// Returns the match with the smallest Id; with matches 12 and 7 that is object
					// 7.
					return (IfcTrimmedCurve)db.GetObject(new IfcId(existing_opt.Select(x=>x.Id).Min()));
					}

				// The next id is MaxIfcId() + 1. The object is registered explicitly because the
				// private constructor does not do so.
				IfcTrimmedCurve s = new IfcTrimmedCurve(db, new IfcId(db.MaxIfcId() + 1), basisCurve_1, trim1_2, trim2_3, senseAgreement_4, masterRepresentation_5, h);
				s.AddToDatabase();
				return s;
				}
			#endregion
			#endregion

			#region Ifc String Constructor
			/// <summary>
			/// Parses five positional fields, reading "$" for any index past the end of data.
			/// Fields two and three pass the database to TrySelectFromIfcString. Each failure is
			/// logged, replaced by a Null entry with an empty or default value, and clears success
			/// while parsing continues.
			/// </summary>
			public static (bool, IfcBase) TryTrimmedCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<String> data) {

				bool success = true;

				String s;
				
				s = 0 < data.Count ? data[0] : "$";
					Entry<IfcId> p_1;
					if (!ImportIO.TryFromIfcString(s, out p_1)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
						p_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
					}

				s = 1 < data.Count ? data[1] : "$";
					Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> p_2;
					if (!ImportIO.TrySelectFromIfcString(s, database, out p_2)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
						p_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
					}

				s = 2 < data.Count ? data[2] : "$";
					Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> p_3;
					if (!ImportIO.TrySelectFromIfcString(s, database, out p_3)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
						p_3 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
					}

				s = 3 < data.Count ? data[3] : "$";
					Entry<bool> p_4;
					if (!ImportIO.TryFromIfcString(s, out p_4)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
						p_4 = new Entry<bool>(DataEntry.Null, false);
					}

				s = 4 < data.Count ? data[4] : "$";
					Entry<IfcTrimmingPreference> p_5;
					if (!ImportIO.TryFromIfcString(s, out p_5)) {
						success = false;
						Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTrimmedCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcTrimmingPreference> from " + s);
						// A failed enum field falls back to IfcTrimmingPreference.NULL inside a
						// Null entry.
						p_5 = new Entry<IfcTrimmingPreference>(DataEntry.Null, IfcTrimmingPreference.NULL);
					}

				// The public constructor registers the object even when success is false.
				return (success, new IfcTrimmedCurve(database, id, p_1, p_2, p_3, p_4, p_5));
				} 
			#endregion

			#region Write method
	

			 public override string ToString() {
			// Trim1 and Trim2 are written with SelectToIfcString and the database, mirroring the
			// select parsing, in the same field order as the parser.
			return ImportIO.ToIfcString(IfcId) + "= IFCTRIMMEDCURVE(" + 
				ImportIO.ToIfcString(BasisCurve)
				 + "," + ImportIO.SelectToIfcString(Trim1, Database)
				 + "," + ImportIO.SelectToIfcString(Trim2, Database)
				 + "," + ImportIO.ToIfcString(SenseAgreement)
				 + "," + ImportIO.ToIfcString(MasterRepresentation)
				 + ");";
			}
			#endregion

			#region Listing of referenced ifcIds
			/// <summary>
			/// List of all ifcIds that are referenced from this object (Used for copying) and creating an addon list.
			/// </summary>
			public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Yields BasisCurve when it holds a non-null value, then each non-null id of Trim1 and
			// then of Trim2. Ids are not deduplicated, so an id held by both trims is yielded
			// twice.
			if (BasisCurve.Data == DataEntry.Value && BasisCurve.Value is IfcId bid && !bid.IsNull)
				yield return BasisCurve.Value;
			if (Trim1.Data == DataEntry.Value && Trim1.Value != null)
					foreach(var id in Trim1.Value.Where(id => !id.IsNull)) {
						yield return id;
					}
			if (Trim2.Data == DataEntry.Value && Trim2.Value != null)
					foreach(var id in Trim2.Value.Where(id => !id.IsNull)) {
						yield return id;
					}
			}
			#endregion

			#region Copy
 
			///	<summary>
			/// copy  all properties to another IfcTrimmedCurve with a different IfcId
			/// could be used to combine objects from two databases, but caution should be used when all the referened also copied across
			///	</summary>
			public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
				// The three id-bearing fields are remapped through map. SenseAgreement and
				// MasterRepresentation hold no ids and are reused unchanged. The public
				// constructor registers the copy in other.
				IfcId id = this.IfcId.IfcIdCopy(map);

				Entry<IfcId> p_1 = BasisCurve.IfcIdCopy(map);

				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> p_2 = ImportExtensions.IfcIdCopy(this.Trim1, map);

				Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> p_3 = ImportExtensions.IfcIdCopy(this.Trim2, map);

				Entry<bool> p_4 = this.SenseAgreement;

				Entry<IfcTrimmingPreference> p_5 = this.MasterRepresentation;

				IfcTrimmedCurve newItem = new IfcTrimmedCurve(other, id, p_1, p_2, p_3, p_4, p_5); 
			} 
			#endregion

			#region Content and Ifc Id Equality

			/// <summary>
			/// Method that tests for equality between two <see cref="IIfcBase"/> objects in terms of data content,
			/// excluding the IfcIds.Usefull when trying to determine if an object already exists in the database.
			/// </summary>
			/// <returns>Wether this object and the item have the same data content</returns>
			public override bool SameData(IIfcBase item) {
				return SameContent(item);
			}

			/// <summary>
			/// Method that tests for content differences between two <see cref="IIfcBase"/> objects in terms of data content.
			/// </summary>
			/// <returns>Wether this object and the item have the same data content</returns>

			public override bool SameContent(IIfcBase item) {
				// Other classes never match. BasisCurve, SenseAgreement and MasterRepresentation
				// are compared as entries with !=, and the trims with ContentEqualsExpressSet.
				if (item != null && item is IfcTrimmedCurve a) {

					if (BasisCurve != a.BasisCurve) return false;

					if (!Trim1.ContentEqualsExpressSet(a.Trim1)) return false;

					if (!Trim2.ContentEqualsExpressSet(a.Trim2)) return false;

					if (SenseAgreement != a.SenseAgreement) return false;

					if (MasterRepresentation != a.MasterRepresentation) return false;

				  	return true;
					}
				return false;
 			}

			/// <summary>
			/// Covers the same five fields SameContent compares, in field order, so content that
			/// compares equal there gives the same hash.
			/// </summary>
			static private uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim1_2, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> trim2_3, Entry<bool> senseAgreement_4, Entry<IfcTrimmingPreference> masterRepresentation_5) { 
				Obtevia.Crc32 crc = new();

				crc.Add(basisCurve_1);

				crc.AddExpressSet(trim1_2);

				crc.AddExpressSet(trim2_3);

				crc.Add(senseAgreement_4);

				// The Data tag is always hashed but the enum value only when present. A Null entry
				// therefore hashes the same whatever placeholder it carries: one holding NULL and
				// one holding another member each add just the tag byte.
				crc.Add((byte)masterRepresentation_5.Data); 
				if(masterRepresentation_5.Data == DataEntry.Value) {
					crc.Add((byte)masterRepresentation_5.Value);}

				return crc.Inverse;
				} 

			#endregion


			#region Deep Comparison

			public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); } // IfcTrimmedCurve is an not AddOn

			/// <summary>
			/// returns a hash that is only based on type and values excluding the IfcIds, so the hash is identical for objects 
			/// that are the same in terms of value, so point3d 1,2,3 have the same hash , but inside a brep it becomes 
			/// different because the list of vertex Id is different
			/// </summary>
			public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
				Obtevia.Crc32 crc = new();
				// BasisCurve and both trim sets are hashed through the deep-comparison helpers
				// with the database and addOns; the two value fields are added directly.
				ImportDeepComparison.AddDeepHash(crc, Database, BasisCurve, addOns);

				ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Trim1 , addOns);

				ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Trim2 , addOns);

				crc.Add(SenseAgreement);

				// Same tag-then-value scheme as ComputeContentHash.
				crc.Add((byte)MasterRepresentation.Data); 
				if (MasterRepresentation.Data == DataEntry.Value) {
					crc.Add((byte)MasterRepresentation.Value);
					}

				List<IfcId> ifcIds;
				// Add-on ids for this IfcId, or null when there are none, hashed as a set.
				List<IfcId> ao = (addOns != null && addOns.TryGetValue(IfcId, out ifcIds)) ? ifcIds : null;
				crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ao, addOns, true));

				return crc.Inverse;
				}

			/// <summary>
			/// returns true if the other object has same value independent of the ifcIds
			/// </summary>
			public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
				if (item == null) return false;
				if (!(item is IfcTrimmedCurve s)) return false;

				// Mirrors DeepHash field by field: the three id-bearing fields are compared deeply
				// across the two databases, and the rest with !=.
				if (!ImportDeepComparison.DeepEquals(Database, BasisCurve, thisAddOns, s.Database, s.BasisCurve, itemAddOns)) return false;

				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Trim1 , thisAddOns, s.Database, s.Trim1 , itemAddOns)) return false;

				if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Trim2 , thisAddOns, s.Database, s.Trim2 , itemAddOns)) return false;

				if (SenseAgreement != s.SenseAgreement) return false;

				if (MasterRepresentation != s.MasterRepresentation) return false;

				List<IfcId> thisIfcIds;
 				// Each object's add-on list is looked up by its own id in its own dictionary
 				// before the two lists are compared as sets.
 				List<IfcId> thisAo = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisIfcIds)) ? thisIfcIds : null;
				List<IfcId> itemIfcIds;
 				List<IfcId> itemAo = (itemAddOns != null && itemAddOns.TryGetValue(s.IfcId, out itemIfcIds)) ? itemIfcIds : null;
				if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAo, thisAddOns, s.Database, itemAo, itemAddOns, true)) return false;

				return true;
				} 

		#endregion

        }
    }
