/*
   The file contains a RAII wrapper for COM object pointers.
*/

using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Ellemex.Framework.Toolkit
{
	/// <summary>
	/// Represents a IUnknown pointer within a RAII (resource auqisition is initialization) pattern
	/// </summary>
	/// <remarks>
	/// An instance of this class shall only be constructed directly after calling a 
	/// function that did return an already <code>AddRef()</code>ed pointer. The object 
	/// does add no additional <code>AddRef()</code> and will call <code>Release()</code>
	/// when it is destructed.
	/// </remarks>
	public sealed class ComAutoPtr<T> : IDisposable
		where T : class
	{
		/// <summary>
		/// The pointer has to be typed exactly as the one implemented by the com object.
		/// </summary>
		T pointer;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComAutoPtr&lt;T&gt;"/> class.
		/// </summary>
		public ComAutoPtr()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComAutoPtr&lt;T&gt;"/> class.
		/// </summary>
		/// <param name="pointer">The pointer.</param>
		public ComAutoPtr(T pointer)
		{
			this.pointer = pointer;
		}

		/// <summary>
		/// Gets the com pointer.
		/// </summary>
		/// <value>The pointer.</value>
		public T Pointer
		{
			get { return pointer; }
		}

		/// <summary>
		/// Detaches the pointer from this instance, <b>without</b> decrementing the
		/// reference count.
		/// </summary>
		/// <returns></returns>
		public T Detach()
		{
			return Interlocked.Exchange(ref pointer, null);
		}

		/// <summary>
		/// Attaches an existing pointer to this instance.
		/// </summary>
		/// <param name="otherpointer">The otherpointer.</param>
		public void Attach(T otherpointer)
		{
			otherpointer = Interlocked.Exchange(ref pointer, otherpointer);
			if (otherpointer != null)
			{
				Marshal.ReleaseComObject(otherpointer);
			}

		}

		/// <summary>
		/// Attaches an existing pointer to this instance.
		/// </summary>
		/// <param name="otherpointer">The otherpointer.</param>
		public void Attach(object otherpointer)
		{
			Attach((T)otherpointer);
		}

		/// <summary>
		/// Attaches an existing pointer to this instance.
		/// </summary>
		/// <param name="unknown">A pointer to the underlying unknown of the object.</param>
		public void Attach(IntPtr unknown)
		{
			Attach((T)Marshal.GetTypedObjectForIUnknown(unknown, typeof(T)));
		}

		/// <summary>
		/// Releases the pointer from this instance (i.e. performs the last destruction.
		/// </summary>
		public void Dispose()
		{
			Attach(default(T));
		}
	}
}
