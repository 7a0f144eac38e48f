/*
 * Shares objects among callers by counting handles. TryGet and GetOrCreate hand out a matching
 * cached object and count one more handle, and GetOrCreate calls the constructor when nothing
 * matches. Each Release drops one handle, and when the count reaches zero the release callback
 * runs and the entry is removed. All list access happens under one lock, and the constructor,
 * predicates and callback run while it is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Oblafen.Collections;

public class ObjectCache<T> where T: class
{
    private readonly Lock locker;
    private readonly List<ObjectItem> objects;
    private readonly Action<T> release;

    private class ObjectItem(T obj)
    {
        public T Object { get; } = obj;

        public int HandlesCount { get; set; }
    }

    public ObjectCache(Action<T> release)
    {
        locker = new();
        objects = [];
        this.release = release;
    }

    public bool TryGet(Func<T, bool> matchPredicate, out T? obj)
    {
        using (locker.EnterScope())
        {
            // The first entry whose object satisfies the predicate is used. A hit counts as a new
            // handle that needs a matching Release.
            var item = objects.FirstOrDefault(x => matchPredicate(x.Object));
            if (item is not null)
            {
                item.HandlesCount++;
                obj = item.Object;
                return true;
            }

            obj = default;
            return false;
        }
    }

    public T GetOrCreate(Func<T> constructor, Func<T, bool> matchPredicate)
    {
        using (locker.EnterScope())
        {
            var objectItem = objects.FirstOrDefault(x => matchPredicate(x.Object));
            if (objectItem is not null)
            {
                objectItem.HandlesCount++;
                return objectItem.Object;
            }

            var newObject = new ObjectItem(constructor());
            // A new entry starts at one handle, owned by this caller.
            newObject.HandlesCount++;
            objects.Add(newObject);

            return newObject.Object;
        }
    }

    public void Release(Func<T, bool> matchPredicate)
    {
        using (locker.EnterScope())
        {
            var objectItem = objects.FirstOrDefault(x => matchPredicate(x.Object));
            if (objectItem is null)
            {
                // Releasing an object that is not cached does nothing.
                return;
            }

            objectItem.HandlesCount--;
            if (objectItem.HandlesCount ==0)
            {
                release(objectItem.Object);
                objects.Remove(objectItem);
            }
        }
    }

    public void Release(T obj)
    {
        using (locker.EnterScope())
        {
            // Matches by reference, since T is a class, unlike the predicate overload.
            var objectItem = objects.FirstOrDefault(x => x.Object == obj);
            if (objectItem is null)
            {
                return;
            }

            objectItem.HandlesCount--;
            if (objectItem.HandlesCount == 0)
            {
                release(objectItem.Object);
                objects.Remove(objectItem);
            }
        }
    }
}
