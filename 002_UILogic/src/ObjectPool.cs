using System.Collections.Generic;

namespace ResourceManagement
{
    /// <summary>
    /// Keeps plain objects for reuse: New hands back a stored one or makes one, Store keeps one.
    /// </summary>
    public class ObjectPool<T> where T : class, new()
    {
        private Stack<T> mPool;

        public ObjectPool(int capacity)
        {
            mPool = new Stack<T>(capacity);
        }

        public T New()
        {
            return mPool.Count > 0 ? mPool.Pop() : new T();
        }

        public void Store(T obj)
        {
            if (obj != null)
            {
                mPool.Push(obj);
            }
        }
    }
}
