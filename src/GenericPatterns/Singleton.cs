/*
 * Lazily creates and caches one instance of T for each closed generic type, calling T's non-public
 * parameterless constructor through reflection.
 */
using System;
using System.Reflection;

namespace ObraTec.GenericPatterns
{
    public class Singleton<T> where T : class
    {
        private static volatile T _Instance;
        private static object _lock = new Object();

        public static T Instance
        {
            get
            {
                Type TargetType = typeof(T);

                bool LockTaken;
                ConstructorInfo CI = null;
                // Double-checked creation: the volatile field is checked again inside the lock,
                // so concurrent first reads create a single instance.
                if (TargetType.IsClass && object.Equals(_Instance, null))
                {
                    LockTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(_lock, ref LockTaken);
                        // Only non-public constructors are looked up, which is why DefaultLogger
                        // and WorkContext declare private ones. When T has no such constructor, CI
                        // is null and Instance returns null.
                        CI = TargetType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new System.Type[0], null);
                        if (CI != null && object.Equals(_Instance, null))
                            _Instance = (T)CI.Invoke(null);
                    }
                    finally
                    {
                        // LockTaken records whether Monitor.Enter actually took the lock, so Exit
                        // only runs for a lock this thread holds, even if Enter was interrupted by
                        // an exception.
                        if (LockTaken)
                            System.Threading.Monitor.Exit(_lock);
                    }
                }
                return _Instance;
            }
        }


    }
}
