/*
 * Turns an object's boolean, integer and double property values into fixed-layout float features.
 * The generic base maps each allowed property name, matched against the last segment of a property
 * path, to a sorted slot index. WriteTensor fills a pair of floats per slot: a 1 marking that the
 * property was found, then the value the subclass computes. Subclasses choose which property table
 * is read, skip custom-sourced entries, and decide how each value becomes a float. Their factories
 * start from the full name lists in TensorTools and can drop names from them.
 */
using static Obtevia.MicroIfc.DeclarationTable;
using static Obtevia.MicroIfc.PropertyTable;
using static Obtevia.MicroIfc.RelationTable;
using Obtevia.MicroIfc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia.AI
{
    public class BooleanPropertyTensorGenerator : FullPropertyPathTensorGenerator<BooleanProperty>
    {
        public static BooleanPropertyTensorGenerator CreateForAll()
        {
            return new(TensorTools.AllBooleanProperties);
        }

        public static BooleanPropertyTensorGenerator CreateWithout(params string[] except)
        {
            // Except also removes repeated names, and a name in except that is not in the full
            // list has no effect.
            return new(TensorTools.AllBooleanProperties.Except(except));
        }

        private BooleanPropertyTensorGenerator(IEnumerable<string> properties)
            : base(properties)
        {
        }

        protected override IEnumerable<(FullPropertyPathId, BooleanProperty)> GetProperties(PropertyTableState properties, QGuid id)
        {
            // Only properties whose source is not custom are passed on, so a custom property with
            // an allowed name never fills a slot.
            return properties.BooleanProperties.GetAllProperties(id)
                .Where((p) => !SourceExtensions.IsCustom(p.Item1.Source));
        }

        protected override float ComputeValue(BooleanProperty propertyData)
        {
            // True gives 1, False gives -1 and any other value gives 0. Because the slot before
            // this one holds the presence flag, a found but undetermined value (1, 0) stays
            // distinct from an absent property, whose slots are left untouched.
            if (propertyData.Value == BooleanEnum.True)
            {
                return 1;
            }
            else if (propertyData.Value == BooleanEnum.False)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
    
    public class DoublePropertyTensorGenerator : FullPropertyPathTensorGenerator<DoubleProperty>
    {
        public static DoublePropertyTensorGenerator Create()
        {
            return new(TensorTools.AllDoubleProperties);
        }

        public static DoublePropertyTensorGenerator CreateExcept(params string[] except)
        {
            return new(TensorTools.AllDoubleProperties.Except(except));
        }

        private DoublePropertyTensorGenerator(IEnumerable<string> properties)
            : base(properties)
        {
        }

        protected override IEnumerable<(FullPropertyPathId, DoubleProperty)> GetProperties(PropertyTableState properties, QGuid id)
        {
            return properties.DoubleProperties.GetAllProperties(id)
                .Where((p) => !SourceExtensions.IsCustom(p.Item1.Source));
        }

        protected override float ComputeValue(DoubleProperty propertyData)
        {
            // The raw value is scaled by the unit's conversion factor before it is narrowed to
            // float; for example, a value of 2500 with a conversion of 0.001 becomes 2.5.
            return (float)(propertyData.Value * propertyData.Unit.Conversion);
        }
    }

    public abstract class FullPropertyPathTensorGenerator<T> : TensorGenerator
        where T : ISelectProperty
    {
        protected readonly IndexedStrings Properties;

        protected abstract IEnumerable<(FullPropertyPathId, T)> GetProperties(PropertyTableState properties, QGuid id);
        protected abstract float ComputeValue(T propertyData);

        /// <summary>
        /// Two floats per allowed property: the presence flag and the value.
        /// </summary>
        public override int Length => Properties.Length * 2;

        protected FullPropertyPathTensorGenerator(IEnumerable<string> properties)
        {
            Properties = new(properties);
        }

        public async Task<int> WriteTensor(float[] writeTo, int startIndex, Model model, QGuid guid)
        {
            var properties = await model.GetPropertyTable();

            foreach (var (fullPath, property) in GetProperties(properties, guid))
            {
                // Only the last path segment is matched, so properties reached by different paths
                // that end in the same name share one slot, and the last one enumerated wins.
                var path = fullPath.Info.Path.Last().ToString();
                var index = Properties.Index(path);
                // Names outside the allowed set, such as one removed by CreateWithout, are
                // ignored.
                if (index < 0)
                {
                    continue;
                }
                var value = ComputeValue(property);
                // With names sorted as A, B, C, property B has index 1, so it writes its flag at
                // startIndex + 2 and its value at startIndex + 3.
                writeTo[startIndex + index * 2] = 1;
                writeTo[startIndex + index * 2 + 1] = value;
            }

            // The end of the whole block is returned even when nothing was written, which keeps
            // later offsets fixed; unwritten slots keep whatever the array already held.
            return startIndex + Length;
        }
    }
    
    public class IntegerPropertyTensorGenerator : FullPropertyPathTensorGenerator<IntegerProperty>
    {
        public static IntegerPropertyTensorGenerator Create()
        {
            return new(TensorTools.AllIntegerProperties);
        }

        public static IntegerPropertyTensorGenerator CreateExcept(params string[] except)
        {
            return new(TensorTools.AllIntegerProperties.Except(except));
        }

        private IntegerPropertyTensorGenerator(IEnumerable<string> properties)
            : base(properties)
        {
        }

        protected override IEnumerable<(FullPropertyPathId, IntegerProperty)> GetProperties(PropertyTableState properties, QGuid id)
        {
            return properties.IntegerProperties.GetAllProperties(id)
                .Where((p) => !SourceExtensions.IsCustom(p.Item1.Source));
        }

        protected override float ComputeValue(IntegerProperty propertyData)
        {
            return (float)(propertyData.Value * propertyData.Unit.Conversion);
        }
    }
}
