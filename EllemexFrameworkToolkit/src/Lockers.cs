/*
   The file contains an RAII Locker for weak pointers.
*/

using System;
using System.Collections.Generic;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// Clonable weak locker
	/// </summary>
	/// <typeparam name="T"></typeparam>
	public sealed class ClonableWeakLocker<T> : IDisposable
	{
		T theT;
		
		/// <summary>
		/// Creates a new locker
		/// </summary>
		/// <param name="t"></param>
		public ClonableWeakLocker(T t)
		{
			theT = t;
			lock (mutex)
			{
				Owns = !registry.ContainsKey(theT);
				if (Owns)
				{
					registry[theT] = 1;
				}
			}
		}
		
		private ClonableWeakLocker(ClonableWeakLocker<T> proto)
		{
			theT = proto.theT;
			lock (mutex)
			{
				Owns = proto.Owns;
				if (Owns)
				{
					registry[theT]++;
				}
			}
		}
		
		/// <summary>
		/// Clone this instance. Instances cloned from a owning one (of the same T), will also own the the T.
		/// </summary>
		/// <returns></returns>
		public ClonableWeakLocker<T> Clone()
		{
			return new ClonableWeakLocker<T>(this);
		}
		
		/// <summary>
		/// Disposes all resources
		/// </summary>
		public void Dispose()
		{
			lock (mutex)
			{
				if (Owns)
				{
					Owns = false;
					if (--registry[theT] == 0)
					{
						registry.Remove(theT);
					}
				}
			}
		}

		/// <summary>
		/// Gets whether this instance owns the T.
		/// </summary>
		public bool Owns { get; private set; }
		
		static object mutex = new object();
		static Dictionary<T,int> registry = new Dictionary<T, int>();



	}
	
	/// <summary>
	/// Weak locker
	/// </summary>
	/// <typeparam name="T">Any type</typeparam>
	/// <remarks>
	/// Provides a "Resource Acquisition is Initialization" locker for a (possibly weak) pointer.
	/// If more than one instance is created for a given T value, only the first is marked as 
	/// Owns == true.
	/// Instances of T must support the !=,== operators, GetHashCode and Equals methods.
	/// </remarks>
	public sealed class WeakLocker<T> : IDisposable
	{
		T theT;
		
		/// <summary>
		/// Creates a new locker
		/// </summary>
		/// <param name="t"></param>
		public WeakLocker(T t)
		{
			theT = t;
			lock (mutex)
			{
				Owns = !registry.Contains(theT);
				if (Owns)
				{
					registry.Add(theT);
				}
			}
		}
		
		/// <summary>
		/// Disposes all resources
		/// </summary>
		public void Dispose()
		{
			if (Owns)
			{
				lock (mutex)
				{
					registry.Remove(theT);
				}
			}
		}

		/// <summary>
		/// Gets whether this instance owns the T.
		/// </summary>
		public bool Owns { get; private set; }
		
		static object mutex = new object();
		static HashSet<T> registry = new HashSet<T>();



	}


}
