/*
 * Defines the IFC4 flow terminal entity as a record in an IfcDatabase whose attributes are all
 * Entry<IfcId> references plus a global id. Instances come from the public constructor, from Spawn
 * at the next free id, or from parsing STEP attribute strings. ToString writes an instance back as
 * a STEP line. AddCopyTo and SpawnDeepCopyTo carry an instance into another database and record
 * old-to-new ids in a shared map, the deep copy reusing an equal existing object when one exists.
 * SameData, SameContent, content hashing, DeepHash and DeepEquals decide when two instances count
 * as equal, with the same attribute order used throughout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;
using Obtevia;

using IfcArea = System.Double;
using IfcRatioMeasure = System.Double;
using IfcBoolean = System.Boolean;
using IfcLabel = System.String;
using IfcText = System.String;
using IfcIdentifier = System.String;
using IfcAbsorbedDoseMeasure = System.Double;
using IfcAccelerationMeasure = System.Double;
using IfcAmountOfSubstanceMeasure = System.Double;
using IfcAngularVelocityMeasure = System.Double;
using IfcAreaDensityMeasure = System.Double;
using IfcComplexNumber = System.Collections.Generic.List<System.Double>;
using IfcCompoundPlaneAngleMeasure = System.Collections.Generic.List<long>;
using IfcContextDependentMeasure = System.Double;
using IfcCountMeasure = System.Double;
using IfcCurvatureMeasure = System.Double;
using IfcDayInMonthNumber = System.Int64;
using IfcDaylightSavingHour = System.Int64;
using IfcDensityMeasure = System.Double;
using IfcDescriptiveMeasure = System.String;
using IfcDimensionCount = System.Int64;
using IfcDoseEquivalentMeasure = System.Double;
using IfcDynamicViscosityMeasure = System.Double;
using IfcElectricCapacitanceMeasure = System.Double;
using IfcElectricChargeMeasure = System.Double;
using IfcElectricConductanceMeasure = System.Double;
using IfcElectricCurrentMeasure = System.Double;
using IfcElectricResistanceMeasure = System.Double;
using IfcElectricVoltageMeasure = System.Double;
using IfcEnergyMeasure = System.Double;
using IfcForceMeasure = System.Double;
using IfcFrequencyMeasure = System.Double;
using IfcHeatFluxDensityMeasure = System.Double;
using IfcHeatingValueMeasure = System.Double;
using IfcHourInDay = System.Int64;
using IfcIlluminanceMeasure = System.Double;
using IfcInductanceMeasure = System.Double;
using IfcInteger = System.Int64;
using IfcIonConcentrationMeasure = System.Double;
using IfcIsothermalMoistureCapacityMeasure = System.Double;
using IfcKinematicViscosityMeasure = System.Double;
using IfcLengthMeasure = System.Double;
using IfcLinearForceMeasure = System.Double;
using IfcLinearMomentMeasure = System.Double;
using IfcLinearStiffnessMeasure = System.Double;
using IfcLinearVelocityMeasure = System.Double;
using IfcLogical = System.Nullable<System.Boolean>;
using IfcLuminousFluxMeasure = System.Double;
using IfcLuminousIntensityDistributionMeasure = System.Double;
using IfcLuminousIntensityMeasure = System.Double;
using IfcMagneticFieldStrengthMeasure = System.Double;
using IfcMagneticFluxDensityMeasure = System.Double;
using IfcMagneticFluxMeasure = System.Double;
using IfcMassDensityMeasure = System.Double;
using IfcMassFlowRateMeasure = System.Double;
using IfcMassMeasure = System.Double;
using IfcMassPerLengthMeasure = System.Double;
using IfcModulusOfElasticityMeasure = System.Double;
using IfcModulusOfLinearSubgradeReactionMeasure = System.Double;
using IfcModulusOfRotationalSubgradeReactionMeasure = System.Double;
using IfcModulusOfSubgradeReactionMeasure = System.Double;
using IfcMoistureDiffusivityMeasure = System.Double;
using IfcMolecularWeightMeasure = System.Double;
using IfcMomentOfInertiaMeasure = System.Double;
using IfcMonetaryMeasure = System.Double;
using IfcMonthInYearNumber = System.Int64;
using IfcNumericMeasure = System.Double;
using IfcPHMeasure = System.Double;
using IfcParameterValue = System.Double;
using IfcPlanarForceMeasure = System.Double;
using IfcPlaneAngleMeasure = System.Double;
using IfcPositiveLengthMeasure = System.Double;
using IfcPositivePlaneAngleMeasure = System.Double;
using IfcPositiveRatioMeasure = System.Double;
using IfcPowerMeasure = System.Double;
using IfcPressureMeasure = System.Double;
using IfcPropertySetDefinitionSet = NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>;
using IfcRadioActivityMeasure = System.Double;
using IfcReal = System.Double;
using IfcRepresentationMapSet = NotIfc.Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>;
using IfcRotationalFrequencyMeasure = System.Double;
using IfcRotationalMassMeasure = System.Double;
using IfcRotationalStiffnessMeasure = System.Double;
using IfcSectionModulusMeasure = System.Double;
using IfcSectionalAreaIntegralMeasure = System.Double;
using IfcShearModulusMeasure = System.Double;
using IfcSolidAngleMeasure = System.Double;
using IfcSoundPowerLevelMeasure = System.Double;
using IfcSoundPowerMeasure = System.Double;
using IfcSoundPressureLevelMeasure = System.Double;
using IfcSoundPressureMeasure = System.Double;
using IfcSpecificHeatCapacityMeasure = System.Double;
using IfcSpecularExponent = System.Double;
using IfcSpecularRoughness = System.Double;
using IfcTemperatureGradientMeasure = System.Double;
using IfcTemperatureRateOfChangeMeasure = System.Double;
using IfcThermalAdmittanceMeasure = System.Double;
using IfcThermalConductivityMeasure = System.Double;
using IfcThermalExpansionCoefficientMeasure = System.Double;
using IfcThermalResistanceMeasure = System.Double;
using IfcThermalTransmittanceMeasure = System.Double;
using IfcThermodynamicTemperatureMeasure = System.Double;
using IfcTime = System.DateTime;
using IfcTimeMeasure = System.Double;
using IfcTimeStamp = System.Int64;
using IfcTorqueMeasure = System.Double;
using IfcURIReference = System.String;
using IfcVaporPermeabilityMeasure = System.Double;
using IfcVolumeMeasure = System.Double;
using IfcVolumetricFlowRateMeasure = System.Double;
using IfcWarpingConstantMeasure = System.Double;
using IfcWarpingMomentMeasure = System.Double;

namespace NotIfc.Ifc4 {
  //ENTITY IfcFlowTerminal
  //SUBTYPE OF (IfcDistributionFlowElement);
  //END_ENTITY;
    public class IfcFlowTerminal: IfcDistributionFlowElement {
        /// <summary>
        /// Subclasses that do not override this still report IfcFlowTerminal, which lets
        /// SameContent and DeepEquals accept them.
        /// </summary>
        public override IfcClassId ClassId() { return IfcClassId.IfcFlowTerminal; }
        /// <summary>
        /// Public constructor: it derives the content hash from the six content attributes and then
        /// registers the object itself, so every call through it adds an entry to the database.
        /// </summary>
        public IfcFlowTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, 
        Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> objectType_5,
        Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7,
        Entry<IfcId> tag_8)
      : this(database, id, globalId_1, 
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8)) {
      // Registration runs only after the base chain has stored all attributes, so the database
      // sees a fully built object.
      AddToDatabase(); }
        /// <summary>
        /// Protected constructor that takes a precomputed hash and does not register, so it can
        /// build lookup probes (with a null database) or objects whose registration the caller
        /// controls.
        /// </summary>
        protected IfcFlowTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, 
        Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> objectType_5,
        Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7,
        Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, 
      ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8, contentHash) {}

        /// <summary>
        /// Factory that places a new instance at the next id. For example, with a maximum id of 41
        /// the new object gets id 42.
        /// </summary>
        public static IfcFlowTerminal Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> objectType_5,
        Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7,
        Entry<IfcId> tag_8) 
      {
        // Global ids must be unique per database, so a duplicate aborts with an exception before
        // any id is consumed.
        if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcFlowTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
        // The public constructor registers the object, so nothing else is needed before returning
        // it.
        return new IfcFlowTerminal(db, (new IfcId(db.MaxIfcId() + 1)), globalId_1,ownerHistory_2,
      name_3,
      description_4,
      objectType_5,
      objectPlacement_6,
      representation_7,
      tag_8); }
        /// <summary>
        /// Parses positional STEP attributes where data[1] to data[7] map to owner history through
        /// tag; data[0] is skipped because the global id arrives already parsed.
        /// </summary>
        public static (bool success,IfcBase item) TryFlowTerminalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
              // Stays true only if all seven attributes parse; a failure lowers it but never stops
              // the import.
              var success = true;
              string x;
              // A short list is padded with "$", the STEP mark for an unset attribute. With
              // data.Count of 5, indices 5, 6 and 7 all read "$".
              x = (1<data.Count) ? data[1] : "$";
              Entry<IfcId> ownerHistory_2;
              // On failure the attribute becomes a null entry and a warning naming the entity id
              // and the raw text is raised, so one bad field does not drop the whole object.
              if (!ImportIO.TryFromIfcString(x, out ownerHistory_2)) { 
                success = false; 
                Messages.Handle(Messages.Type.Warning, "IfcFlowTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
              }
              // Same pattern for the name, at position 2.
              x = (2<data.Count) ? data[2] : "$";
              Entry<IfcId> name_3;
              if (!ImportIO.TryFromIfcString(x, out name_3)) { 
                success = false; 
                Messages.Handle(Messages.Type.Warning, "IfcFlowTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
              }
              // Description, at position 3.
              x = (3<data.Count) ? data[3] : "$";
              Entry<IfcId> description_4;
              if (!ImportIO.TryFromIfcString(x, out description_4)) { 
                success = false; 
                Messages.Handle(Messages.Type.Warning, "IfcFlowTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
              }
              // Object type, at position 4.
              x = (4<data.Count) ? data[4] : "$";
              Entry<IfcId> objectType_5;
              if (!ImportIO.TryFromIfcString(x, out objectType_5)) { 
                success = false; 
                Messages.Handle(Messages.Type.Warning, "IfcFlowTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
              }
              // Object placement, at position 5.
              x = (5<data.Count) ? data[5] : "$";
              Entry<IfcId> objectPlacement_6;
              if (!ImportIO.TryFromIfcString(x, out objectPlacement_6)) { 
                success = false; 
                Messages.Handle(Messages.Type.Warning, "IfcFlowTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
              }
              // Representation, at position 6.
              x = (6<data.Count) ? data[6] : "$";
              Entry<IfcId> representation_7;
              if (!ImportIO.TryFromIfcString(x, out representation_7)) { 
                success = false; 
                Messages.Handle(Messages.Type.Warning, "IfcFlowTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
              }
              // Tag, at position 7.
              x = (7<data.Count) ? data[7] : "$";
              Entry<IfcId> tag_8;
              if (!ImportIO.TryFromIfcString(x, out tag_8)) { 
                success = false; 
                Messages.Handle(Messages.Type.Warning, "IfcFlowTerminal " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + x);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
              }
              // The object is built and registered even when some fields failed; the caller reads
              // the flag to learn whether nulls were substituted.
              var item = new IfcFlowTerminal(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8);
              return (success,item);
            }//TryFlowTerminalFromIfcString

        /// <summary>
        /// Writes the entity as a single STEP instance line in the declared attribute order.
        /// </summary>
        public override string ToString()
        {
            // Name, Description, ObjectType and Tag go through SelectToIfcString with the
            // database; owner history, placement and representation are written as plain
            // references.
            return this.IfcId.ToIfcString() + "= IFCFLOWTERMINAL(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + ");";
        }//ToString
        /// <summary>
        /// Returns a new instance with the same IfcId and GlobalId in which only placement and
        /// representation are replaced; the receiver is not modified. The public constructor also
        /// registers the new instance.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { 
          // A null id is wrapped as a DataEntry.Null entry and any other id as a DataEntry.Value
          // entry, so a caller can clear geometry by passing IfcId.Null.
          return new IfcFlowTerminal(this.Database, this.IfcId, this.GlobalId,
            this.OwnerHistory,this.Name,this.Description,this.ObjectType,
          (objectPlacementId.IsNull) ? new Entry<IfcId>(DataEntry.Null, objectPlacementId) : new Entry<IfcId>(DataEntry.Value, objectPlacementId), 
          (representationId.IsNull) ? new Entry<IfcId>(DataEntry.Null, representationId) : new Entry<IfcId>(DataEntry.Value, representationId),
          this.Tag);
      }

        /// <summary>
        /// The entity adds no references of its own, so the references come entirely from the base
        /// class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
              return base.ReferencedIfcIds();
            }//ReferencedIfcIds

        /// <summary>
        /// Copies the entity into another database under ids translated through the map; the map
        /// must already hold entries for every referenced id.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other) {
        // The entity's own id is translated too, so the copy lands at the slot the map assigns it.
        var ifcid1 = this.IfcId.IfcIdCopy(map);
        var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        var name_3 = Name.IfcIdCopy(map);
        var description_4 = Description.IfcIdCopy(map);
        var objectType_5 = ObjectType.IfcIdCopy(map);
        var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
        var representation_7 = Representation.IfcIdCopy(map);
        var tag_8 = Tag.IfcIdCopy(map);
            // The result is not stored because the public constructor registers the copy in the
            // target database. The GlobalId is kept unchanged, not translated.
            new IfcFlowTerminal(other,ifcid1,GlobalId,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8);
          }//AddCopyTo

        /// <summary>
        /// Deep copy that brings the referenced graph into the target, reusing an equal existing
        /// object where one exists. The map records the results, so an entity that is already
        /// mapped is skipped.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, 
          Dictionary<IfcId,List<IfcId>> thisAddOns,
          IfcDatabase target,
          Dictionary<IfcId,List<IfcId>> targetAddOns)
          {
        // Skipping mapped ids means an entity reached by several paths is copied at most once.
        if (!map.ContainsKey(this.IfcId)) {
          // Referenced attributes are spawned first so that the entries used below already carry
          // target-side ids.
          var ownerHistory_2 = OwnerHistory.IfcIdSpawn(this.Database,thisAddOns,target,targetAddOns,map);
          var name_3 = Name.IfcIdSpawn(this.Database,thisAddOns,target,targetAddOns,map);
          var description_4 = Description.IfcIdSpawn(this.Database,thisAddOns,target,targetAddOns,map);
          var objectType_5 = ObjectType.IfcIdSpawn(this.Database,thisAddOns,target,targetAddOns,map);
          var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(this.Database,thisAddOns,target,targetAddOns,map);
          var representation_7 = Representation.IfcIdSpawn(this.Database,thisAddOns,target,targetAddOns,map);
          var tag_8 = Tag.IfcIdSpawn(this.Database,thisAddOns,target,targetAddOns,map);
          // A global id already taken in the target is replaced with a fresh one, so the copy
          // never collides with an existing object.
          var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
          // The hash covers target-side ids, so it matches objects already stored in the target.
          var computedContentHash = ComputeContentHash(
            name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8);
          // A probe with no database and a null id, built through the non-registering constructor,
          // is used only to ask the target for candidates with matching content.
          var existingIfcIds = target.ExistingIfcId(new IfcFlowTerminal(null,IfcId.Null,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,computedContentHash));
          if (existingIfcIds != null) {
            // Candidates are tried in ascending id order, so the lowest-id equal object is reused
            // whenever several qualify.
            foreach(var existingIfcId in existingIfcIds.OrderBy(x=>x.Id)) {
              var existingObject = (IfcFlowTerminal)target.GetObject(existingIfcId);
              // Hash matches can be collisions, so a full deep comparison including add-ons
              // confirms each candidate.
              if (this.DeepEquals(thisAddOns,existingObject,targetAddOns,false)) {
                // Reuse maps this id to the existing object and ends the copy without spawning
                // add-ons, since the match already compared them.
                map.Add(this.IfcId,existingIfcId);
                return;
              }
            }
          }
          // No equal object exists, so a new one is created at the next free target id.
          var newObject = new IfcFlowTerminal(target, (new IfcId(target.MaxIfcId() + 1)), globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8 
            ,computedContentHash);
          // The protected constructor does not register, so registration is done explicitly here.
          newObject.AddToDatabase();
          // The mapping is recorded before add-ons are spawned, so an add-on that refers back to
          // this entity finds it in the map.
          map.Add(this.IfcId, newObject.IfcId);
          
          // Add-ons attached to this entity in the source are re-attached to the new object; a
          // missing or null list means there is nothing to attach.
          if (thisAddOns.TryGetValue(this.IfcId,out var addOnIds) && addOnIds != null) {
            // Add-on ids are resolved in the source database, and ids with no object are skipped.
            foreach(var ifcBase in addOnIds.Select(id=>Database.GetObject(id)).Where(x=>x != null)) {
              ifcBase.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,newObject.IfcId);
            }
          }
        }
            }//SpawnDeepCopyTo 

        /// <summary>
        /// Empty because this entity never attaches itself to another, in line with AddOnTo
        /// returning nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, 
          Dictionary<IfcId,List<IfcId>> thisAddOns,
          IfcDatabase target,
          Dictionary<IfcId,List<IfcId>> targetAddOns,
          IfcId hookId) {
            }//SpawnAddOnTo

        /// <summary>
        /// Full equality: the same global id, the same owner history and then the same content.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
          if (item != null) {
            if (item is IfcFlowTerminal x) {
              // GlobalId and OwnerHistory are checked here because SameContent leaves them out.
              if (this.GlobalId != x.GlobalId) return false;
              if (this.OwnerHistory != x.OwnerHistory) return false;
              return SameContent(x);
            }
          }
          // Null and objects of another type are never equal.
          return false;
        }//SameData

        /// <summary>
        /// Compares the six content attributes by their stored references, without resolving them,
        /// and ignores identity and ownership.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
          if (item != null) {
            if (item is IfcFlowTerminal x) {
              // The type test also admits subclasses; the class id check rejects any that report a
              // different class.
              if (IfcClassId.IfcFlowTerminal != x.ClassId()) return false;
              if (this.Name != x.Name) return false;
              if (this.Description != x.Description) return false;
              if (this.ObjectType != x.ObjectType) return false;
              if (this.ObjectPlacement != x.ObjectPlacement) return false;
              if (this.Representation != x.Representation) return false;
              if (this.Tag != x.Tag) return false;
              return true;
            }
          }
          return false;
        }//SameContent

        /// <summary>
        /// CRC over the same six attributes that SameContent compares, with GlobalId and
        /// OwnerHistory left out, so objects that are equal in content get equal hashes.
        /// </summary>
        private static uint ComputeContentHash(
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> objectType_5,
        Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7,
        Entry<IfcId> tag_8) {
          // Attributes are fed in a fixed order; reordering them would change every hash and stop
          // matching against stored hashes.
          var calc = new Crc32();
          calc.Add(name_3);
          calc.Add(description_4);
          calc.Add(objectType_5);
          calc.Add(objectPlacement_6);
          calc.Add(representation_7);
          calc.Add(tag_8);
          return calc.Inverse;
          }//ComputeContentHash

        /// <summary>
        /// This entity never hangs off another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Structural hash that follows references into the database instead of using raw ids, so
        /// equal graphs in different databases can hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns,bool callAsAddOn) {
             Crc32 crc32 = new Crc32();
// The attribute order here matches DeepEquals, so structurally equal objects produce the same
// hash.
ImportDeepComparison.AddDeepHash(crc32, Database,Name,addOns);//patch - do this way so it is easy to see order of union parts
      ImportDeepComparison.AddDeepHash(crc32, Database,Description,addOns);//patch - do this way so it is easy to see order of union parts
      ImportDeepComparison.AddDeepHash(crc32, Database,ObjectType,addOns);//patch - do this way so it is easy to see order of union parts
      ImportDeepComparison.AddDeepHash(crc32, Database,ObjectPlacement,addOns);//patch - do this way so it is easy to see order of union parts
      ImportDeepComparison.AddDeepHash(crc32, Database,Representation,addOns);//patch - do this way so it is easy to see order of union parts
      ImportDeepComparison.AddDeepHash(crc32, Database,Tag,addOns);//patch - do this way so it is easy to see order of union parts
      // patch - do this way so it is easy to see order of aggregate parts
      var addOnHashs = (addOns != null && addOns.TryGetValue(this.IfcId, out var x)) ? x : null;
            // The add-on list is hashed as one aggregate value after the attributes.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(this.Database,addOnHashs,addOns,true));
            return crc32.Inverse;
             }//DeepHash
        /// <summary>
        /// Structural equality across two databases: each side resolves its references in its own
        /// database and add-on table.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns,IIfcBase item,Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Null and non-flow-terminal items are never equal.
            if (item == null) return false;
            if (!(item is IfcFlowTerminal cmp)) return false;
            if (IfcClassId.IfcFlowTerminal != cmp.ClassId()) return false;

            // The first unequal attribute ends the comparison, checked in the same order DeepHash
            // uses.
            if (!ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, cmp.Database, cmp.Name, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, cmp.Database, cmp.Description, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, cmp.Database, cmp.ObjectType, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, cmp.Database, cmp.ObjectPlacement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, cmp.Database, cmp.Representation, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, cmp.Database, cmp.Tag, itemAddOns)) return false;
      // patch - must do this way so we can enumerate order of partial lists
      var addOnHashs = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var x) ) ? x : null;
var cmpHashs = (itemAddOns != null && itemAddOns.TryGetValue(cmp.IfcId, out var y)) ? y : null;
// The add-on lists are compared as aggregates only after all six attributes match.
if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOnHashs, thisAddOns, cmp.Database, cmpHashs, itemAddOns, true)) return false;
            return true;
            }//DeepEquals 
    } //EntityClass IfcFlowTerminal
  //ENTITY IfcFlowTerminalType
  //ABSTRACT SUPERTYPE OF (
  //  ONEOF(IfcAirTerminalType,IfcElectricApplianceType,IfcFlowInstrumentType,IfcLightFixtureType,
  //  IfcSanitaryTerminalType)) SUBTYPE OF (IfcDistributionFlowElementType);
  //END_ENTITY;
    public abstract class IfcFlowTerminalType: IfcDistributionFlowElementType {
        /// <summary>
        /// Abstract base for the terminal type subtypes named above; it only passes every attribute
        /// and the precomputed hash to the base, and it does not register, leaving that to concrete
        /// subtypes.
        /// </summary>
        protected IfcFlowTerminalType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, 
        Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3,
        Entry<IfcId> description_4,
        Entry<IfcId> applicableOccurrence_5,
        Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6,
        IfcRepresentationMapSet representationMaps_7,
        Entry<IfcId> tag_8,
        Entry<IfcId> elementType_9, uint contentHash) : base(database, id, globalId_1, 
      ownerHistory_2,
      name_3,
      description_4,
      applicableOccurrence_5,
      hasPropertySets_6,
      representationMaps_7,
      tag_8,
      elementType_9, contentHash) {}

        /// <summary>
        /// Adds no references of its own to those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
    }//EntityClass IfcFlowTerminalType
}
