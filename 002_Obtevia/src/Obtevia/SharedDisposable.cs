/*
 * Reference-counts one IDisposable value, where each Reference handle adds one count. Disposing
 * the last handle disposes the value and marks the owner, so later Acquire calls throw
 * ObjectDisposedException.
 */
using System;

namespace Obtevia
{
	public sealed class SharedDisposable<T> where T : IDisposable
	{
		public static Reference GetReference( T value )
		{
			return new SharedDisposable<T>(value).Acquire();
		}

		public sealed class Reference : IDisposable
		{
			public Reference( SharedDisposable<T> owner )
			{
				_owner = owner;
			}

			public Reference Duplicate()
			{
				return _owner.Acquire();
			}

			public T Value => _owner._value;

			public void Dispose()
			{
				// A second Dispose on the same handle does not release again.
				if (_isDisposed)
				{
					return;
				}
				_isDisposed = true;
				_owner.Release();
			}

			private bool _isDisposed;
			private readonly SharedDisposable<T> _owner;
		}

		private SharedDisposable( T value )
		{
			_value = value;
		}

		public Reference Acquire()
		{
			lock (_lock)
			{
				if (_referenceCount < 0)
				{
					throw new ObjectDisposedException(typeof(T).FullName);
				}

				_referenceCount++;
				return new Reference(this);
			}
		}


		private void Release()
		{
			lock (_lock)
			{
				_referenceCount--;
				if (_referenceCount <= 0)
				{
					_value.Dispose();
					// -1 is the disposed mark that Acquire checks.
					_referenceCount = -1;
				}
			}
		}

		private readonly T _value;
		private int _referenceCount;
		private readonly object _lock = new object();
	}
}
