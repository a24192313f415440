/*
 * Builds IAsyncValue instances of four kinds: a constant, a null, a generator-backed value
 * computed on its first Get, and a weakly held value that is regenerated after collection.
 * Generated values cache their result in a ValueContainer, so a null or default result still
 * counts as computed, and TryGetReadyValue reads that cache without awaiting. ValueCalculated
 * fires when a value is computed or set. ValueWillReset fires with the old value before
 * Mutable.Set replaces a computed value and before LongWeakReferenced drops a live value on reset.
 * Get does not wait for a generation already under way, so overlapping first calls can each run
 * the generator.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Obtevia;

/// <summary>
/// Factory methods for awaitable values.
/// </summary>
public class AsyncValues
{
    /// <summary>
    /// Returns an IAsyncValue that is always null.
    /// </summary>
    public static IAsyncValue<T> CreateNull<T>() where T : class
    {
        return new Null<T>();
    }

    /// <summary>
    /// Returns an IAsyncValue that is always the passed value.
    /// </summary>
    /// <param name="value">The return value</param>
    public static IAsyncValue<T> CreateConstant<T>(in T value)
    {
        return new Constant<T>(in value);
    }

    /// <summary>
    /// Returns an IAsyncValue that is calculated by the passed generator.
    /// When resettable is set to true, TryResetToGenerator will reset the
    /// calculated value and generate a new value next time its being awaited.
    /// </summary>
    /// <param name="generator">The value generator method</param>
    /// <param name="resettable">Will TryResetToGenerator do anything?</param>
    public static IAsyncValue<T> CreateFromGenerator<T>(in Func<Task<T>> generator, in bool resettable = false)
    {
        // resettable selects Mutable, whose reset clears the cached value but keeps the generator.
        // Immutable drops its generator after the first result.
        if (resettable)
            return new Mutable<T>(in generator);
        return new Immutable<T>(in generator);
    }

    /// <summary>
    /// The value is held only by a weak reference, so once nothing else holds it the next Get runs
    /// the generator again and raises ValueCalculated again.
    /// </summary>
    public static IAsyncValue<T> CreateLongWeakReferenced<T>(in Func<Task<T>> generator) where T : class
    {
        return new LongWeakReferenced<T>(in generator);
    }

    /// <summary>
    /// Returns an IAyncValue that can be calculated by the passed generator,
    /// but can be set to any value.
    /// </summary>
    /// <param name="generator">The generator method that is called when the IAsyncValue is awaited but no value has yet been set</param>
    public static ISettableAsyncValue<T> CreateSettable<T>(in Func<Task<T>> generator)
    {
        // The result is also resettable, but only until Set is called, because Set discards the
        // generator.
        return new Mutable<T>(in generator);
    }

    /// <summary>
    /// The event accessors accept and ignore handlers because the value never changes. Being a
    /// struct, it is boxed when returned as the interface.
    /// </summary>
    private struct Constant<T> : IAsyncValue<T>
    {
        private readonly T _value;

        internal Constant(in T value)
        {
            _value = value;
        }

        public event Action<T> ValueCalculated
        {
            add { }
            remove { }
        }

        public event Action<T> ValueWillReset
        {
            add { }
            remove { }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ValueTask<T> Get()
        {
            // With no await inside, the returned ValueTask is already complete.
            return _value;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetReadyValue(out T value)
        {
            value = _value;
            return true;
        }

        public bool TryResetToGenerator() => false;
    }

    /// <summary>
    /// Always reports ready, and the value is null.
    /// </summary>
    private struct Null<T> : IAsyncValue<T> where T : class
    {
        public event Action<T> ValueCalculated
        {
            add { }
            remove { }
        }

        public event Action<T> ValueWillReset
        {
            add { }
            remove { }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public async ValueTask<T> Get()
        {
            return default;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetReadyValue(out T value)
        {
            value = default;
            return true;
        }

        public bool TryResetToGenerator() => false;
    }

    private abstract class GeneratedAsyncValue<T> : IAsyncValue<T>
    {
        protected Func<Task<T>> generator;

        /// <summary>
        /// Stays null until a value exists. Wrapping the value lets a null result be told apart
        /// from "not yet computed".
        /// </summary>
        protected ValueContainer Container;

        protected void OnValueCalculated(in T value)
        {
            ValueCalculated?.Invoke(value);
        }

        protected void OnValueWillReset(in T value)
        {
            ValueWillReset?.Invoke(value);
        }

        internal GeneratedAsyncValue(in Func<Task<T>> generator)
        {
            this.generator = generator;
        }

        public event Action<T> ValueCalculated;
        public event Action<T> ValueWillReset;

        /// <inheritdoc />
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool TryGetReadyValue(out T value)
        {
            if (Container != null)
            {
                value = Container.Value;
                return true;
            }

            value = default;
            return false;
        }

        public abstract ValueTask<T> Get();

        public abstract bool TryResetToGenerator();

        /// <summary>
        /// Shows "uncomputed" before the first result and "null" for a null result.
        /// </summary>
        public override string ToString()
        {
            if (Container == null)
                return "uncomputed";
            if (Container.Value == null)
                return "null";
            return Container.Value.ToString();
        }

        protected class ValueContainer
        {
            public readonly T Value;

            public ValueContainer(in T value)
            {
                Value = value;
            }
        }
    }

    /// <summary>
    /// Immutable AsyncValue.
    /// Will never trigger ValueWillReset.
    /// </summary>
    private class Immutable<T> : GeneratedAsyncValue<T>
    {
        internal Immutable(in Func<Task<T>> generator) : base(in generator)
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override async ValueTask<T> Get()
        {
            // If the generator throws, Container stays null and the next Get runs it again.
            // ValueCalculated fires before Container is set, so a handler that calls
            // TryGetReadyValue still gets false.
            if (Container == null)
            {
                var result = await generator();
                OnValueCalculated(in result);
                Container = new ValueContainer(in result);
                // Dropping the generator releases whatever it captured and makes it impossible to
                // run again.
                generator = null;
            }

            return Container.Value;
        }

        public override bool TryResetToGenerator() => false;
    }

    /// <summary>
    /// Settable AsyncValue.
    /// Can be set to any value, including the currently calculated value.
    /// </summary>
    private class Mutable<T> : GeneratedAsyncValue<T>, ISettableAsyncValue<T>
    {
        internal Mutable(in Func<Task<T>> generator) : base(in generator)
        {
        }

        public override bool TryResetToGenerator()
        {
            // Reset works only while a generator remains, so after Set it returns false and the
            // set value stays. No ValueWillReset is raised here.
            if (generator != null)
            {
                Container = null;
                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public void Set(in T value)
        {
            // The steps run in order: announce the old value, discard the generator so a reset
            // cannot bring it back, store the new value, then raise ValueCalculated.
            if (Container != null)
                OnValueWillReset(in Container.Value);
            generator = null;
            Container = new ValueContainer(in value);
            OnValueCalculated(in value);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public override async ValueTask<T> Get()
        {
            // If Set runs while the generator is being awaited, the set value wins and the
            // generated result is discarded without raising ValueCalculated.
            if (Container == null && generator != null)
            {
                var value = await generator();
                if (Container != null)
                    return Container.Value;
                OnValueCalculated(in value);
                Container = new ValueContainer(in value);
            }

            return Container.Value;
        }

        void ISettableAsyncValue<T>.Set(in T value)
        {
            Set(in value);
        }
    }
    
    private class LongWeakReferenced<T> : IAsyncValue<T> where T : class
    {
        private readonly Func<Task<T>> _generator;
        private WeakReference<T> _weakReference;

        internal LongWeakReferenced(in Func<Task<T>> generator)
        {
            _generator = generator;
        }
        
        public event Action<T> ValueCalculated;
        public event Action<T> ValueWillReset;

        public async ValueTask<T> Get()
        {
            // TryGetTarget fails once the object has been collected, which sends control back to
            // the generator. trackResurrection true keeps the reference usable past finalization
            // until the object is actually reclaimed.
            if (_weakReference == null || !_weakReference.TryGetTarget(out var value))
            {
                value = await _generator();
                _weakReference = new WeakReference<T>(value, trackResurrection: true);
                ValueCalculated?.Invoke(value);
            }

            return value;
        }

        public bool TryGetReadyValue(out T value)
        {
            if (_weakReference == null)
            {
                value = default;
                return false;
            }

            return _weakReference.TryGetTarget(out value);
        }

        public bool TryResetToGenerator()
        {
            // Always reports true. ValueWillReset fires only if the value is still alive.
            if (_weakReference != null && _weakReference.TryGetTarget(out var currentValue))
            {
                ValueWillReset?.Invoke(currentValue);
                _weakReference = null;
            }

            return true;
        }
    }
}
