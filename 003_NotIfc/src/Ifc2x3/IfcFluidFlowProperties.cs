/*
 * Holds one fluid flow property set as read-only Entry fields and moves it between three forms:
 * parsed attribute strings, an object registered in an IfcDatabase, and a serialized
 * IFCFLUIDFLOWPROPERTIES line. New objects come from Spawn, from
 * TryFluidFlowPropertiesFromIfcString during import, or from AddCopyTo into another database. Each
 * of these ends in the public constructor, which hashes the content fields, passes the hash to the
 * private constructor and base, then calls AddToDatabase. SameData and SameContent compare
 * attributes directly, while DeepHash and DeepEquals follow references and add-on lists through
 * the database. ComputeContentHash, SameContent, DeepHash and DeepEquals each list the same
 * attributes, so a new attribute has to be added to all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections;
using NotIfc;

namespace NotIfc.Ifc2x3 {

	public sealed class IfcFluidFlowProperties : IfcPropertySetDefinition {

		#region Schema

		/// <summary>
		/// Each Entry pairs a DataEntry tag with a value, and only an entry tagged DataEntry.Value
		/// carries a meaningful Value. When parsing fails, the fallback is a DataEntry.Null entry
		/// holding IfcId.Null, IfcPropertySourceEnum.NULL or 0.
		/// </summary>
		public readonly Entry<IfcPropertySourceEnum> PropertySource; // Optional
		/// <summary>
		/// The IfcId-typed fields hold references to other objects in the same database, which is
		/// why AddCopyTo remaps them and ReferencedIfcIds reports them.
		/// </summary>
		public readonly Entry<IfcId> FlowConditionTimeSeries; // Optional
		public readonly Entry<IfcId> VelocityTimeSeries; // Optional
		public readonly Entry<IfcId> FlowrateTimeSeries; // Optional
		public readonly Entry<IfcId> Fluid; // Optional
		public readonly Entry<IfcId> PressureTimeSeries; // Optional
		public readonly Entry<IfcId> UserDefinedPropertySource; // Optional
		/// <summary>
		/// The double fields are plain numbers. They are copied unchanged by AddCopyTo and compared
		/// with != in both the shallow and the deep checks.
		/// </summary>
		public readonly Entry<double> TemperatureSingleValue; // Optional
		public readonly Entry<double> WetBulbTemperatureSingleValue; // Optional
		public readonly Entry<IfcId> WetBulbTemperatureTimeSeries; // Optional
		public readonly Entry<IfcId> TemperatureTimeSeries; // Optional
		/// <summary>
		/// Although it is named as a single value, this is an IfcId parsed as a SELECT against the
		/// database and written with SelectToIfcString, so it goes through a different path from
		/// the other references.
		/// </summary>
		public readonly Entry<IfcId> FlowrateSingleValue; // Optional
		public readonly Entry<double> FlowConditionSingleValue; // Optional
		public readonly Entry<double> VelocitySingleValue; // Optional
		public readonly Entry<double> PressureSingleValue; // Optional

		public override IfcClassId ClassId() { return(IfcClassId.IfcFluidFlowProperties); }

		#endregion // Schema

		#region Construct

		/// <summary>
		/// Callers use this constructor. It computes the content hash from every attribute except
		/// the global id and owner history, so two objects differing only in those get the same
		/// hash.
		/// </summary>
		public IfcFluidFlowProperties(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcPropertySourceEnum> propertySource_5,
			Entry<IfcId> flowConditionTimeSeries_6,
			Entry<IfcId> velocityTimeSeries_7,
			Entry<IfcId> flowrateTimeSeries_8,
			Entry<IfcId> fluid_9,
			Entry<IfcId> pressureTimeSeries_10,
			Entry<IfcId> userDefinedPropertySource_11,
			Entry<double> temperatureSingleValue_12,
			Entry<double> wetBulbTemperatureSingleValue_13,
			Entry<IfcId> wetBulbTemperatureTimeSeries_14,
			Entry<IfcId> temperatureTimeSeries_15,
			Entry<IfcId> flowrateSingleValue_16,
			Entry<double> flowConditionSingleValue_17,
			Entry<double> velocitySingleValue_18,
			Entry<double> pressureSingleValue_19
		) : this(
			database,
			id,
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			propertySource_5,
			flowConditionTimeSeries_6,
			velocityTimeSeries_7,
			flowrateTimeSeries_8,
			fluid_9,
			pressureTimeSeries_10,
			userDefinedPropertySource_11,
			temperatureSingleValue_12,
			wetBulbTemperatureSingleValue_13,
			wetBulbTemperatureTimeSeries_14,
			temperatureTimeSeries_15,
			flowrateSingleValue_16,
			flowConditionSingleValue_17,
			velocitySingleValue_18,
			pressureSingleValue_19,
			ComputeContentHash(
				name_3,
				description_4,
				propertySource_5,
				flowConditionTimeSeries_6,
				velocityTimeSeries_7,
				flowrateTimeSeries_8,
				fluid_9,
				pressureTimeSeries_10,
				userDefinedPropertySource_11,
				temperatureSingleValue_12,
				wetBulbTemperatureSingleValue_13,
				wetBulbTemperatureTimeSeries_14,
				temperatureTimeSeries_15,
				flowrateSingleValue_16,
				flowConditionSingleValue_17,
				velocitySingleValue_18,
				pressureSingleValue_19
			)
		) {
			// This runs after the chained constructor has assigned every field, so the object is
			// complete before it is registered with the database.
			this.AddToDatabase();
		}
		
		/// <summary>
		/// Private so that the content hash always comes from ComputeContentHash in the public
		/// constructor and a caller cannot pass a hash that disagrees with the fields.
		/// </summary>
		IfcFluidFlowProperties(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcPropertySourceEnum> propertySource_5,
			Entry<IfcId> flowConditionTimeSeries_6,
			Entry<IfcId> velocityTimeSeries_7,
			Entry<IfcId> flowrateTimeSeries_8,
			Entry<IfcId> fluid_9,
			Entry<IfcId> pressureTimeSeries_10,
			Entry<IfcId> userDefinedPropertySource_11,
			Entry<double> temperatureSingleValue_12,
			Entry<double> wetBulbTemperatureSingleValue_13,
			Entry<IfcId> wetBulbTemperatureTimeSeries_14,
			Entry<IfcId> temperatureTimeSeries_15,
			Entry<IfcId> flowrateSingleValue_16,
			Entry<double> flowConditionSingleValue_17,
			Entry<double> velocitySingleValue_18,
			Entry<double> pressureSingleValue_19,
			uint contentHash
		) : base(
			database,
			id,
			globalId_1,
			ownerHistory_2,
			name_3,
			description_4,
			contentHash
		) {
			// The fields are readonly and set only here, so the hash computed beforehand stays
			// consistent with them for the object's lifetime.
			this.PropertySource = propertySource_5;
			this.FlowConditionTimeSeries = flowConditionTimeSeries_6;
			this.VelocityTimeSeries = velocityTimeSeries_7;
			this.FlowrateTimeSeries = flowrateTimeSeries_8;
			this.Fluid = fluid_9;
			this.PressureTimeSeries = pressureTimeSeries_10;
			this.UserDefinedPropertySource = userDefinedPropertySource_11;
			this.TemperatureSingleValue = temperatureSingleValue_12;
			this.WetBulbTemperatureSingleValue = wetBulbTemperatureSingleValue_13;
			this.WetBulbTemperatureTimeSeries = wetBulbTemperatureTimeSeries_14;
			this.TemperatureTimeSeries = temperatureTimeSeries_15;
			this.FlowrateSingleValue = flowrateSingleValue_16;
			this.FlowConditionSingleValue = flowConditionSingleValue_17;
			this.VelocitySingleValue = velocitySingleValue_18;
			this.PressureSingleValue = pressureSingleValue_19;
		}

		/// <summary>
		/// Creates a brand-new object with the next free id in db. It rejects a global id that the
		/// database already maps to an id, so a GUID is used at most once per database.
		/// </summary>
		public static IfcFluidFlowProperties Spawn(
			IfcDatabase db,
			QGuid globalId_1,
			Entry<IfcId> ownerHistory_2,
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcPropertySourceEnum> propertySource_5,
			Entry<IfcId> flowConditionTimeSeries_6,
			Entry<IfcId> velocityTimeSeries_7,
			Entry<IfcId> flowrateTimeSeries_8,
			Entry<IfcId> fluid_9,
			Entry<IfcId> pressureTimeSeries_10,
			Entry<IfcId> userDefinedPropertySource_11,
			Entry<double> temperatureSingleValue_12,
			Entry<double> wetBulbTemperatureSingleValue_13,
			Entry<IfcId> wetBulbTemperatureTimeSeries_14,
			Entry<IfcId> temperatureTimeSeries_15,
			Entry<IfcId> flowrateSingleValue_16,
			Entry<double> flowConditionSingleValue_17,
			Entry<double> velocitySingleValue_18,
			Entry<double> pressureSingleValue_19
		) {
			// The check runs before any id is allocated or object built, so a duplicate GUID
			// leaves the database untouched and surfaces as an exception.
			if(db.GetIfcIdForGuid(globalId_1).HasValue) {
				throw new Exception($"IfcFluidFlowProperties.Spawn : database already contains guid {globalId_1.IfcGuid}");
			}
			// The new id is one above the current maximum, so a database whose highest id is 41
			// gives the new object id 42.
			return new IfcFluidFlowProperties(
				db,
				new IfcId(db.MaxIfcId() + 1),
				globalId_1,
				ownerHistory_2,
				name_3,
				description_4,
				propertySource_5,
				flowConditionTimeSeries_6,
				velocityTimeSeries_7,
				flowrateTimeSeries_8,
				fluid_9,
				pressureTimeSeries_10,
				userDefinedPropertySource_11,
				temperatureSingleValue_12,
				wetBulbTemperatureSingleValue_13,
				wetBulbTemperatureTimeSeries_14,
				temperatureTimeSeries_15,
				flowrateSingleValue_16,
				flowConditionSingleValue_17,
				velocitySingleValue_18,
				pressureSingleValue_19
			);
		}

		/// <summary>
		/// Parses the attribute strings of one imported record into an object with the given id and
		/// global id. The global id arrives already parsed, so data[0] is never read here and
		/// data[k] holds attribute k+1.
		/// </summary>
		public static (bool valid, IfcBase value) TryFluidFlowPropertiesFromIfcString(
			IfcDatabase database,
			IfcId id,
			QGuid globalId_1,
			
			List<string> data
		) {
			// This flag goes false on the first failed attribute and never back to true. Parsing
			// still continues, so every bad attribute gets its own warning in a single pass.
			bool valid = true;
			string item0;

			// ownerHistory_2 : Entry<IfcId>

			item0 = data.Count > 1 ? data[1] : "$";
			// A list shorter than the attribute count is treated as if the missing trailing
			// attributes were "$", the STEP notation for an unset value, so short records parse as
			// unset rather than throwing.
			Entry<IfcId> ownerHistory_2;
			// On failure the warning includes this record's id and the raw text, and the attribute
			// falls back to a Null entry so the object can still be constructed.
			if(!ImportIO.TryFromIfcString(item0, out ownerHistory_2)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				// The fallback has the same shape as a successfully parsed unset value, so later
				// code cannot tell a parse failure from "$" except through the returned flag.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// name_3 : Entry<IfcId>

			item0 = data.Count > 2 ? data[2] : "$";
			Entry<IfcId> name_3;
			if(!ImportIO.TryFromIfcString(item0, out name_3)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// description_4 : Entry<IfcId>

			item0 = data.Count > 3 ? data[3] : "$";
			Entry<IfcId> description_4;
			if(!ImportIO.TryFromIfcString(item0, out description_4)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// propertySource_5 : Entry<IfcPropertySourceEnum>

			item0 = data.Count > 4 ? data[4] : "$";
			Entry<IfcPropertySourceEnum> propertySource_5;
			// The enum uses the same TryFromIfcString overload pattern. Its fallback is tagged
			// Null with NULL as the value, which the hash ignores because it only adds the value
			// byte for DataEntry.Value.
			if(!ImportIO.TryFromIfcString(item0, out propertySource_5)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcPropertySourceEnum> from {item0}");
				propertySource_5 = new Entry<IfcPropertySourceEnum>(DataEntry.Null, IfcPropertySourceEnum.NULL);
			}

			// flowConditionTimeSeries_6 : Entry<IfcId>

			item0 = data.Count > 5 ? data[5] : "$";
			Entry<IfcId> flowConditionTimeSeries_6;
			if(!ImportIO.TryFromIfcString(item0, out flowConditionTimeSeries_6)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				flowConditionTimeSeries_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// velocityTimeSeries_7 : Entry<IfcId>

			item0 = data.Count > 6 ? data[6] : "$";
			Entry<IfcId> velocityTimeSeries_7;
			if(!ImportIO.TryFromIfcString(item0, out velocityTimeSeries_7)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				velocityTimeSeries_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// flowrateTimeSeries_8 : Entry<IfcId>

			item0 = data.Count > 7 ? data[7] : "$";
			Entry<IfcId> flowrateTimeSeries_8;
			if(!ImportIO.TryFromIfcString(item0, out flowrateTimeSeries_8)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				flowrateTimeSeries_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// fluid_9 : Entry<IfcId>

			item0 = data.Count > 8 ? data[8] : "$";
			Entry<IfcId> fluid_9;
			if(!ImportIO.TryFromIfcString(item0, out fluid_9)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				fluid_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// pressureTimeSeries_10 : Entry<IfcId>

			item0 = data.Count > 9 ? data[9] : "$";
			Entry<IfcId> pressureTimeSeries_10;
			if(!ImportIO.TryFromIfcString(item0, out pressureTimeSeries_10)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				pressureTimeSeries_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// userDefinedPropertySource_11 : Entry<IfcId>

			item0 = data.Count > 10 ? data[10] : "$";
			Entry<IfcId> userDefinedPropertySource_11;
			if(!ImportIO.TryFromIfcString(item0, out userDefinedPropertySource_11)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				userDefinedPropertySource_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// temperatureSingleValue_12 : Entry<double>

			item0 = data.Count > 11 ? data[11] : "$";
			Entry<double> temperatureSingleValue_12;
			if(!ImportIO.TryFromIfcString(item0, out temperatureSingleValue_12)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {item0}");
				// A numeric attribute that fails to parse becomes a Null entry holding 0, not 0
				// tagged as a value, so it still serializes and compares as unset.
				temperatureSingleValue_12 = new Entry<double>(DataEntry.Null, 0);
			}

			// wetBulbTemperatureSingleValue_13 : Entry<double>

			item0 = data.Count > 12 ? data[12] : "$";
			Entry<double> wetBulbTemperatureSingleValue_13;
			if(!ImportIO.TryFromIfcString(item0, out wetBulbTemperatureSingleValue_13)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {item0}");
				wetBulbTemperatureSingleValue_13 = new Entry<double>(DataEntry.Null, 0);
			}

			// wetBulbTemperatureTimeSeries_14 : Entry<IfcId>

			item0 = data.Count > 13 ? data[13] : "$";
			Entry<IfcId> wetBulbTemperatureTimeSeries_14;
			if(!ImportIO.TryFromIfcString(item0, out wetBulbTemperatureTimeSeries_14)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				wetBulbTemperatureTimeSeries_14 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// temperatureTimeSeries_15 : Entry<IfcId>

			item0 = data.Count > 14 ? data[14] : "$";
			Entry<IfcId> temperatureTimeSeries_15;
			if(!ImportIO.TryFromIfcString(item0, out temperatureTimeSeries_15)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {item0}");
				temperatureTimeSeries_15 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// flowrateSingleValue_16 : Entry<IfcId>

			item0 = data.Count > 15 ? data[15] : "$";
			Entry<IfcId> flowrateSingleValue_16;
			// Unlike the other references, this attribute is resolved with the database passed in,
			// because TrySelectFromIfcString takes the database as well as the text.
			if(!ImportIO.TrySelectFromIfcString(item0, database, out flowrateSingleValue_16)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<SELECT (IfcId)> from {item0}");
				flowrateSingleValue_16 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// flowConditionSingleValue_17 : Entry<double>

			item0 = data.Count > 16 ? data[16] : "$";
			Entry<double> flowConditionSingleValue_17;
			if(!ImportIO.TryFromIfcString(item0, out flowConditionSingleValue_17)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {item0}");
				flowConditionSingleValue_17 = new Entry<double>(DataEntry.Null, 0);
			}

			// velocitySingleValue_18 : Entry<double>

			item0 = data.Count > 17 ? data[17] : "$";
			Entry<double> velocitySingleValue_18;
			if(!ImportIO.TryFromIfcString(item0, out velocitySingleValue_18)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {item0}");
				velocitySingleValue_18 = new Entry<double>(DataEntry.Null, 0);
			}

			// pressureSingleValue_19 : Entry<double>

			item0 = data.Count > 18 ? data[18] : "$";
			Entry<double> pressureSingleValue_19;
			if(!ImportIO.TryFromIfcString(item0, out pressureSingleValue_19)) {
				valid = false;
				Messages.Handle(Obtevia.Messages.Type.Warning, $"IfcFluidFlowProperties {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {item0}");
				pressureSingleValue_19 = new Entry<double>(DataEntry.Null, 0);
			}

			// The object is returned even when valid is false. The public constructor has already
			// added it to the database, so the caller decides what to do with a flagged record
			// after it is registered.
			return (
				valid,
				new IfcFluidFlowProperties(
					database,
					id,
					globalId_1,
					ownerHistory_2,
					name_3,
					description_4,
					propertySource_5,
					flowConditionTimeSeries_6,
					velocityTimeSeries_7,
					flowrateTimeSeries_8,
					fluid_9,
					pressureTimeSeries_10,
					userDefinedPropertySource_11,
					temperatureSingleValue_12,
					wetBulbTemperatureSingleValue_13,
					wetBulbTemperatureTimeSeries_14,
					temperatureTimeSeries_15,
					flowrateSingleValue_16,
					flowConditionSingleValue_17,
					velocitySingleValue_18,
					pressureSingleValue_19
				)
			);
		}

		#endregion // Construct

		#region Serialization

		/// <summary>
		/// Writes the object's own id, the entity keyword and all nineteen attributes in schema
		/// order, separated by commas and ending with ");". Name, description, user-defined
		/// property source and flowrate single value go through SelectToIfcString with the
		/// database, and the rest through ToIfcString.
		/// </summary>
		public override string ToString() {
			string result =
				ImportIO.ToIfcString(this.IfcId) + "= IFCFLUIDFLOWPROPERTIES(" +
				// globalId_1 : QGuid
				global::ImportIO.ToIfcString(GlobalId) + "," +
				// ownerHistory_2 : Entry<IfcId>
				ImportIO.ToIfcString(OwnerHistory) + "," +
				// name_3 : Entry<IfcId>
				ImportIO.SelectToIfcString(Name, Database) + "," +
				// description_4 : Entry<IfcId>
				ImportIO.SelectToIfcString(Description, Database) + "," +
				// propertySource_5 : Entry<IfcPropertySourceEnum>
				ImportIO.ToIfcString(PropertySource) + "," +
				// flowConditionTimeSeries_6 : Entry<IfcId>
				ImportIO.ToIfcString(FlowConditionTimeSeries) + "," +
				// velocityTimeSeries_7 : Entry<IfcId>
				ImportIO.ToIfcString(VelocityTimeSeries) + "," +
				// flowrateTimeSeries_8 : Entry<IfcId>
				ImportIO.ToIfcString(FlowrateTimeSeries) + "," +
				// fluid_9 : Entry<IfcId>
				ImportIO.ToIfcString(Fluid) + "," +
				// pressureTimeSeries_10 : Entry<IfcId>
				ImportIO.ToIfcString(PressureTimeSeries) + "," +
				// userDefinedPropertySource_11 : Entry<IfcId>
				ImportIO.SelectToIfcString(UserDefinedPropertySource, Database) + "," +
				// temperatureSingleValue_12 : Entry<double>
				ImportIO.ToIfcString(TemperatureSingleValue) + "," +
				// wetBulbTemperatureSingleValue_13 : Entry<double>
				ImportIO.ToIfcString(WetBulbTemperatureSingleValue) + "," +
				// wetBulbTemperatureTimeSeries_14 : Entry<IfcId>
				ImportIO.ToIfcString(WetBulbTemperatureTimeSeries) + "," +
				// temperatureTimeSeries_15 : Entry<IfcId>
				ImportIO.ToIfcString(TemperatureTimeSeries) + "," +
				// flowrateSingleValue_16 : Entry<IfcId>
				ImportIO.SelectToIfcString(FlowrateSingleValue, Database) + "," +
				// flowConditionSingleValue_17 : Entry<double>
				ImportIO.ToIfcString(FlowConditionSingleValue) + "," +
				// velocitySingleValue_18 : Entry<double>
				ImportIO.ToIfcString(VelocitySingleValue) + "," +
				// pressureSingleValue_19 : Entry<double>
				ImportIO.ToIfcString(PressureSingleValue) +
				");";
			return(result);
		}

		#endregion // Serialization

		#region Reference

		/// <summary>
		/// Yields the base class's ids first, then each reference field of this type whose entry
		/// holds a value and whose id is not null, in declaration order. Unset entries and null ids
		/// are skipped, so an object with no references here yields only what the base yields.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach(IfcId id in base.ReferencedIfcIds()) {
				yield return(id);
			}

			IfcId id0;

			// flowConditionTimeSeries_5 : Entry<IfcId>

			if(FlowConditionTimeSeries.Data == DataEntry.Value) {
				id0 = FlowConditionTimeSeries.Value;
				// A reference can be tagged as a value yet still hold IfcId.Null, so both
				// conditions are checked before the id is reported.
				if(!id0.IsNull) {
					yield return(FlowConditionTimeSeries.Value);
				}
			}

			// velocityTimeSeries_6 : Entry<IfcId>

			if(VelocityTimeSeries.Data == DataEntry.Value) {
				id0 = VelocityTimeSeries.Value;
				if(!id0.IsNull) {
					yield return(VelocityTimeSeries.Value);
				}
			}

			// flowrateTimeSeries_7 : Entry<IfcId>

			if(FlowrateTimeSeries.Data == DataEntry.Value) {
				id0 = FlowrateTimeSeries.Value;
				if(!id0.IsNull) {
					yield return(FlowrateTimeSeries.Value);
				}
			}

			// fluid_8 : Entry<IfcId>

			if(Fluid.Data == DataEntry.Value) {
				id0 = Fluid.Value;
				if(!id0.IsNull) {
					yield return(Fluid.Value);
				}
			}

			// pressureTimeSeries_9 : Entry<IfcId>

			if(PressureTimeSeries.Data == DataEntry.Value) {
				id0 = PressureTimeSeries.Value;
				if(!id0.IsNull) {
					yield return(PressureTimeSeries.Value);
				}
			}

			// userDefinedPropertySource_10 : Entry<IfcId>

			if(UserDefinedPropertySource.Data == DataEntry.Value) {
				id0 = UserDefinedPropertySource.Value;
				if(!id0.IsNull) {
					yield return(UserDefinedPropertySource.Value);
				}
			}

			// wetBulbTemperatureTimeSeries_13 : Entry<IfcId>

			if(WetBulbTemperatureTimeSeries.Data == DataEntry.Value) {
				id0 = WetBulbTemperatureTimeSeries.Value;
				if(!id0.IsNull) {
					yield return(WetBulbTemperatureTimeSeries.Value);
				}
			}

			// temperatureTimeSeries_14 : Entry<IfcId>

			if(TemperatureTimeSeries.Data == DataEntry.Value) {
				id0 = TemperatureTimeSeries.Value;
				if(!id0.IsNull) {
					yield return(TemperatureTimeSeries.Value);
				}
			}

			// flowrateSingleValue_15 : Entry<IfcId>

			if(FlowrateSingleValue.Data == DataEntry.Value) {
				id0 = FlowrateSingleValue.Value;
				if(!id0.IsNull) {
					yield return(FlowrateSingleValue.Value);
				}
			}

		}

		#endregion // Reference

		#region Copy

		/// <summary>
		/// Re-creates this object inside another database. Its own id and every reference field are
		/// translated through map, while the GUID, enum and doubles are carried over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Whatever id map gives for this object becomes its id in the other database, so map
			// must already cover this object and everything it references before the copy is made.
			IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
			// The Entry overload keeps each entry's tag, so unset references stay unset after
			// remapping.
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> flowConditionTimeSeries_6 = ImportExtensions.IfcIdCopy(FlowConditionTimeSeries, map);
			Entry<IfcId> velocityTimeSeries_7 = ImportExtensions.IfcIdCopy(VelocityTimeSeries, map);
			Entry<IfcId> flowrateTimeSeries_8 = ImportExtensions.IfcIdCopy(FlowrateTimeSeries, map);
			Entry<IfcId> fluid_9 = ImportExtensions.IfcIdCopy(Fluid, map);
			Entry<IfcId> pressureTimeSeries_10 = ImportExtensions.IfcIdCopy(PressureTimeSeries, map);
			Entry<IfcId> userDefinedPropertySource_11 = ImportExtensions.IfcIdCopy(UserDefinedPropertySource, map);
			Entry<IfcId> wetBulbTemperatureTimeSeries_14 = ImportExtensions.IfcIdCopy(WetBulbTemperatureTimeSeries, map);
			Entry<IfcId> temperatureTimeSeries_15 = ImportExtensions.IfcIdCopy(TemperatureTimeSeries, map);
			Entry<IfcId> flowrateSingleValue_16 = ImportExtensions.IfcIdCopy(FlowrateSingleValue, map);

			// The new instance is not kept, because constructing it through the public constructor
			// adds it to other. The content hash is recomputed from the remapped ids, so it can
			// differ from this object's hash.
			new IfcFluidFlowProperties(
				other,
				id,
				GlobalId,
				ownerHistory_2,
				name_3,
				description_4,
				PropertySource,
				flowConditionTimeSeries_6,
				velocityTimeSeries_7,
				flowrateTimeSeries_8,
				fluid_9,
				pressureTimeSeries_10,
				userDefinedPropertySource_11,
				TemperatureSingleValue,
				WetBulbTemperatureSingleValue,
				wetBulbTemperatureTimeSeries_14,
				temperatureTimeSeries_15,
				flowrateSingleValue_16,
				FlowConditionSingleValue,
				VelocitySingleValue,
				PressureSingleValue
			);

		}

		#endregion // Copy

		#region Check

		/// <summary>
		/// Identity-level equality: the GUID and owner history must match, and then every content
		/// attribute must match through SameContent. Null or a different type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			if(item == null) { return(false); }
			IfcFluidFlowProperties i = item as IfcFluidFlowProperties;
			if(i == null) { return(false); }
			// These two are compared here and not in SameContent, matching their exclusion from
			// ComputeContentHash.
			if(this.GlobalId != i.GlobalId) { return(false); }
			if(this.OwnerHistory != i.OwnerHistory) { return(false); }
			return(this.SameContent(i));
		}

		/// <summary>
		/// Compares every attribute covered by ComputeContentHash with !=. References are compared
		/// as raw ids, so objects in different databases with different numbering are not equal
		/// here, even when they point at identical data.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if(item == null) { return(false); }
			IfcFluidFlowProperties i = item as IfcFluidFlowProperties;
			if(i == null) { return(false); }
			if(this.Name != i.Name) { return(false); }
			if(this.Description != i.Description) { return(false); }
			if(this.PropertySource != i.PropertySource) { return(false); }
			if(this.FlowConditionTimeSeries != i.FlowConditionTimeSeries) { return(false); }
			if(this.VelocityTimeSeries != i.VelocityTimeSeries) { return(false); }
			if(this.FlowrateTimeSeries != i.FlowrateTimeSeries) { return(false); }
			if(this.Fluid != i.Fluid) { return(false); }
			if(this.PressureTimeSeries != i.PressureTimeSeries) { return(false); }
			if(this.UserDefinedPropertySource != i.UserDefinedPropertySource) { return(false); }
			if(this.TemperatureSingleValue != i.TemperatureSingleValue) { return(false); }
			if(this.WetBulbTemperatureSingleValue != i.WetBulbTemperatureSingleValue) { return(false); }
			if(this.WetBulbTemperatureTimeSeries != i.WetBulbTemperatureTimeSeries) { return(false); }
			if(this.TemperatureTimeSeries != i.TemperatureTimeSeries) { return(false); }
			if(this.FlowrateSingleValue != i.FlowrateSingleValue) { return(false); }
			if(this.FlowConditionSingleValue != i.FlowConditionSingleValue) { return(false); }
			if(this.VelocitySingleValue != i.VelocitySingleValue) { return(false); }
			if(this.PressureSingleValue != i.PressureSingleValue) { return(false); }
			return(true);
		}

		#endregion // Check

		#region Digest

		/// <summary>
		/// CRC32 over the content attributes in declaration order, with the global id and owner
		/// history left out. Objects that SameContent would call equal therefore get equal hashes,
		/// which lets the hash screen candidates before a full comparison.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcPropertySourceEnum> propertySource_5,
			Entry<IfcId> flowConditionTimeSeries_6,
			Entry<IfcId> velocityTimeSeries_7,
			Entry<IfcId> flowrateTimeSeries_8,
			Entry<IfcId> fluid_9,
			Entry<IfcId> pressureTimeSeries_10,
			Entry<IfcId> userDefinedPropertySource_11,
			Entry<double> temperatureSingleValue_12,
			Entry<double> wetBulbTemperatureSingleValue_13,
			Entry<IfcId> wetBulbTemperatureTimeSeries_14,
			Entry<IfcId> temperatureTimeSeries_15,
			Entry<IfcId> flowrateSingleValue_16,
			Entry<double> flowConditionSingleValue_17,
			Entry<double> velocitySingleValue_18,
			Entry<double> pressureSingleValue_19
		) {
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			// The enum is hashed by hand: the tag byte first, then the value byte only when a
			// value is present. An unset entry hashes the same whatever value it holds, and an
			// unset entry hashes differently from a set one.
			crc32.Add((byte)propertySource_5.Data);
			if(propertySource_5.Data == DataEntry.Value) {
				crc32.Add((byte)propertySource_5.Value);
			}
			ImportIO.Add(crc32, flowConditionTimeSeries_6);
			ImportIO.Add(crc32, velocityTimeSeries_7);
			ImportIO.Add(crc32, flowrateTimeSeries_8);
			ImportIO.Add(crc32, fluid_9);
			ImportIO.Add(crc32, pressureTimeSeries_10);
			ImportIO.Add(crc32, userDefinedPropertySource_11);
			ImportIO.Add(crc32, temperatureSingleValue_12);
			ImportIO.Add(crc32, wetBulbTemperatureSingleValue_13);
			ImportIO.Add(crc32, wetBulbTemperatureTimeSeries_14);
			ImportIO.Add(crc32, temperatureTimeSeries_15);
			ImportIO.Add(crc32, flowrateSingleValue_16);
			ImportIO.Add(crc32, flowConditionSingleValue_17);
			ImportIO.Add(crc32, velocitySingleValue_18);
			ImportIO.Add(crc32, pressureSingleValue_19);
			// The hash returned is the inverted CRC state after all attributes have been added in
			// the order above. Reordering the Add calls changes every hash.
			return(crc32.Inverse);
		}


		#endregion // Digest

		#region AddOn Management

		// override IfcBase
		public override IEnumerable<IfcId> AddOnTo() {
			// This type attaches itself to no other object, so it never appears in another
			// object's add-on list through this method.
			return Enumerable.Empty<IfcId>();
		}

		#endregion // AddOn Management

		#region Deep

		// override IfcBase
		public override uint DeepHash(
			Dictionary<IfcId, List<IfcId>> addOns,
			bool callAsAddOn
		) {
			// Unlike ComputeContentHash, references are hashed through their targets via addOns,
			// so copies of the same data with different id numbering can hash alike.
			Crc32 crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			// The enum and doubles have no targets to follow, so they are added directly, the enum
			// with the same tag-then-value rule as in ComputeContentHash.
			crc32.Add((byte)PropertySource.Data);
			if(PropertySource.Data == DataEntry.Value) {
				crc32.Add((byte)PropertySource.Value);
			}
			ImportDeepComparison.AddDeepHash(crc32, Database, FlowConditionTimeSeries, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, VelocityTimeSeries, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, FlowrateTimeSeries, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Fluid, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, PressureTimeSeries, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, UserDefinedPropertySource, addOns);
			ImportIO.Add(crc32, TemperatureSingleValue);
			ImportIO.Add(crc32, WetBulbTemperatureSingleValue);
			ImportDeepComparison.AddDeepHash(crc32, Database, WetBulbTemperatureTimeSeries, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, TemperatureTimeSeries, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, FlowrateSingleValue, addOns);
			ImportIO.Add(crc32, FlowConditionSingleValue);
			ImportIO.Add(crc32, VelocitySingleValue);
			ImportIO.Add(crc32, PressureSingleValue);
			List<IfcId> a;
			// addOns may be null, and this object may have no add-on list. In both cases aa is
			// null and the add-on set still contributes to the hash through DeepHashExpressSet.
			List<IfcId> aa = (addOns != null && addOns.TryGetValue(this.IfcId, out a)) ? a : null;
			// The add-ons attached to this object are hashed as one set value and appended last,
			// so objects with equal attributes but different add-ons get different deep hashes.
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, aa, addOns, true));
			return(crc32.Inverse);
		}

		// override IfcBase
		public override bool DeepEquals(
			Dictionary<IfcId, List<IfcId>> thisAddOns,
			IIfcBase item,
			Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn
		) {
			// Mirrors DeepHash attribute for attribute. Each side resolves references in its own
			// database with its own add-on map, so the two objects may live in different
			// databases.
			if(item == null) { return(false); }
			IfcFluidFlowProperties i = item as IfcFluidFlowProperties;
			if(i == null) { return(false); }
			// The comparison stops at the first mismatch. References are compared by following
			// their targets, not by raw id.
			if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns)) { return(false); }
			// Value attributes compare their Entry directly, which is consistent with DeepHash
			// adding them without following anything.
			if(PropertySource != i.PropertySource) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, FlowConditionTimeSeries, thisAddOns, i.Database, i.FlowConditionTimeSeries, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, VelocityTimeSeries, thisAddOns, i.Database, i.VelocityTimeSeries, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, FlowrateTimeSeries, thisAddOns, i.Database, i.FlowrateTimeSeries, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, Fluid, thisAddOns, i.Database, i.Fluid, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, PressureTimeSeries, thisAddOns, i.Database, i.PressureTimeSeries, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, UserDefinedPropertySource, thisAddOns, i.Database, i.UserDefinedPropertySource, itemAddOns)) { return(false); }
			if(TemperatureSingleValue != i.TemperatureSingleValue) { return(false); }
			if(WetBulbTemperatureSingleValue != i.WetBulbTemperatureSingleValue) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, WetBulbTemperatureTimeSeries, thisAddOns, i.Database, i.WetBulbTemperatureTimeSeries, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, TemperatureTimeSeries, thisAddOns, i.Database, i.TemperatureTimeSeries, itemAddOns)) { return(false); }
			if(!ImportDeepComparison.DeepEquals(Database, FlowrateSingleValue, thisAddOns, i.Database, i.FlowrateSingleValue, itemAddOns)) { return(false); }
			if(FlowConditionSingleValue != i.FlowConditionSingleValue) { return(false); }
			if(VelocitySingleValue != i.VelocitySingleValue) { return(false); }
			if(PressureSingleValue != i.PressureSingleValue) { return(false); }
			List<IfcId> a;
			// Each side's add-on list is looked up under its own IfcId, since the same object can
			// have different ids in the two databases. A missing map or entry becomes null.
			List<IfcId> aa = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out a)) ? a : null;
			List<IfcId> b;
			List<IfcId> bb = (itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out b)) ? b : null;
			// The last step compares the two add-on sets as sets, so equal attributes are not
			// enough when the objects carry different add-ons.
			return(SharedDeepComparison.DeepEqualsExpressSet(Database, aa, thisAddOns, i.Database, bb, itemAddOns, true));
		}

		#endregion
	}
}
