using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace EvdaZa.Helper
{
    public sealed class LifetimeSurveyor<T> : IDisposable where T : class
    {
        #region Ctor

        public LifetimeSurveyor() : this(null, null, false, false) { }
        #endregion

        #region Public methods
        /// <param name="toDebugStringFunc">A functions that returns a debug string for a provided object</param>
        /// <param name="isDisposedFunc">A function that returns true for a disposed object</param>
        /// <param name="isGCOfDisposedObjectsByTimer">If this flag is true then every 10 seconds the dead objects are collected.</param>
        /// <param name="isWrite">If this flag is true every objet is debugged in 10seconds.</param>
        public LifetimeSurveyor(Func<T, string> toDebugStringFunc, Func<T, bool> isDisposedFunc, bool isGCOfDisposedObjectsByTimer, bool isWrite)
            : this(toDebugStringFunc, isDisposedFunc, TimeSpan.FromSeconds(10), isGCOfDisposedObjectsByTimer, isWrite, "", null) { }

        /// <param name="toDebugString">A functions that returns a debug string for a provided object</param>
        /// <param name="isDisposedFunc">A function that returns true for a disposed object</param>
        /// <param name="debugTick">log tick iterval</param>
        /// <param name="isGCOfDisposedObjectsByTimer">If this flag is true then every debug ticks the dead objects are collected.</param>
        /// <param name="isWrite">If this flag is true every objet is debugged in every debug tick.</param>
        /// <param name="name">name of monitored class</param>
        public LifetimeSurveyor(
            Func<T, string> toDebugString,
            Func<T, bool> isDisposedFunc,
            TimeSpan debugTick,
            bool isGCOfDisposedObjectsByTimer,
            bool isWrite,
            string name,
            Func<int, bool> specialShallCollectFunc
            )
        {
            if (debugTick.TotalSeconds > 0)
            {
                debugTimer = new Timer(o => DebugPlayers_Tick(), null, debugTick, debugTick);
            }

            this.name = name;
            
            toDebugStringFunc = toDebugString;
            this.isDisposedFunc = isDisposedFunc;
            IsGCOfDisposedObjectsByTimer = isGCOfDisposedObjectsByTimer;
            this.specialShallCollectFunc = specialShallCollectFunc;
            IsWriteDebug = isWrite;
        }
        public void Dispose()
        {
            Timer timer = debugTimer;
            if (timer != null)
            {
                timer.Dispose();
                debugTimer = null;
            }
        }


        /// <summary>
        /// Notifies the player that it was created. 
        /// </summary>
        /// <param name="newObject">The player that was created</param>
        public void AddCreated(T newObject)
        {
            lock (objectsLock)
            {
                Cleanup();

                objects.Add(new WeakReference(newObject));
            }
        }

        /// <summary>
        /// Gets the amount of objects that are still alive in the .net heap.
        /// </summary>
        public int LivingObjectsCount
        {
            get
            {
                lock (objectsLock)
                {
                    return objects.Where(weak => weak.IsAlive).Count();
                }
            }
        }

        /// <summary>
        /// The number of objects that were disposed but are still in the .net heap.
        /// We need to do this in order to find memory leaks where objects are disposed and not released.
        /// </summary>
        public int DisposedObjectsCount
        {
            get
            {
                lock (objectsLock)
                {
                    // No disposal implemented!
                    if (isDisposedFunc == null)
                    {
                        return 0;
                    }

                    return objects.Where(weak =>
                                             {
                                                 T fnp = weak.Target as T;
                                                 return fnp != null && isDisposedFunc(fnp);
                                             }).Count();
                }
            }
        }

        /// <summary>
        /// List of all living objects.
        /// </summary>
        public List<T> LivingObjects
        {
            get
            {
                lock (objectsLock)
                {
                    Cleanup();
                    return (from w in (from weak in objects
                                       select weak.Target as T).ToList()
                            where w != null
                            select w).ToList();
                }
            }
        }

        /// <summary>
        /// If only this flag is true then every 10 seconds the dead objects are collected.
        /// </summary>
        public bool IsGCOfDisposedObjectsByTimer { get; set; }

        public bool IsWriteDebug { get; set; }

        /// <summary>
        /// When notified that the object has been disposes checks whether its time for a memory collection and if so
        /// perform a collection.
        /// </summary>
        public void NotifyObjectDisposed()
        {
            SimpleTaskThreadPool.QueueUserWorkItem("LifetimeSurveyor.GC_Tick", () => GC_Tick());
        }
        #endregion

        #region Private properties

        private string name;
        
        private Timer debugTimer;

        private Func<T, string> toDebugStringFunc { get; set; }

        private Func<T, bool> isDisposedFunc { get; set; }

        private Func<int, bool> specialShallCollectFunc { get; set; }

        List<WeakReference> objects = new List<WeakReference>();
        private readonly object objectsLock = new object();
        #endregion

        #region Private methods

        /// <summary>
        /// Remove all weak references that point to objects that were already collected by the garbage collector.
        /// </summary>
        private void Cleanup()
        {
            lock (objectsLock)
            {
                var livingObjects = objects.Where(weak => weak.IsAlive).ToList();

                // If there are dead objects remove them.
                if (objects.Count() != livingObjects.Count())
                {
                    objects.Clear();
                    objects.AddRange(livingObjects);
                }
            }
        }

        private void DebugPlayers_Tick()
        {
            CleanupAndGC(IsGCOfDisposedObjectsByTimer || (specialShallCollectFunc != null));
        }

        private void GC_Tick()
        {
            // Let's be positive, giving the player some time to be totally removed from memory
            Thread.Sleep(3000);

            CleanupAndGC(true);
        }

        private void CleanupAndGC(bool shallDoGC)
        {
            // Remove all weak references that wrap objects that were already collected by the garbage collector.
            Cleanup();
            

            if (shallDoGC)
            {
                lock (objectsLock)
                {
                    if(DisposedObjectsCount > 0 || ((specialShallCollectFunc != null) && specialShallCollectFunc(LivingObjectsCount)))
                    {
                        var sw = System.Diagnostics.Stopwatch.StartNew();
                        GC.Collect();
                        sw.Stop();
                    }
                }
            }
        }
        #endregion
    }
}
