/*
 * Keeps one lazily created instance for each type T, builds it through T's non-public constructor
 * by reflection under a lock, and lets callers drop it so that the next request builds a fresh
 * one.
 */
using System;

namespace LibGoogleTool
{
    /// <summary>
    /// シングルトンの基底クラス. T は private コンストラクタを持つ.
    /// </summary>
    public class SingletonBase<T> where T : class
    {
        private static T instance;
        private static readonly object lockObject = new object();

        /// <summary>
        /// 初回呼出で唯一のインスタンスを作り、以後はそれを返す.
        /// </summary>
        public static T GetInstance()
        {
            lock (lockObject) {
                if (instance == null) {
                    // Passing true lets Activator reach a private or protected parameterless
                    // constructor. A T without a parameterless constructor makes this throw
                    // MissingMethodException.
                    instance = (T)Activator.CreateInstance(typeof(T), true);
                }
                return instance;
            }
        }

        /// <summary>
        /// インスタンスを破棄し、次の GetInstance で作り直す.
        /// </summary>
        public static void ClearInstance()
        {
            lock (lockObject) {
                // References already handed out stay usable; only later GetInstance calls get a
                // new object.
                instance = null;
            }
        }
    }
}
