/*
 * Generic object pool on a stack. The constructor fills it with count objects from the factory,
 * pop refills it with another batch of count when it is empty, and push returns an object for
 * reuse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool<T> where T : class {
    /// <summary>
    /// 팩토리 메쏘드를 정의.
    /// </summary>
    /// <returns></returns>
    public delegate T Func();

    /// <summary>
    /// Size of the initial fill and of every refill batch.
    /// </summary>
    private short count;
    private Func create_fn;
    private Stack<T> objects;

    public ObjectPool(short count, Func fn)
    {
        this.count = count;
        create_fn = fn;
        objects = new Stack<T>(this.count);

        allocate();
    }

    /// <summary>
    /// num 만큼의 객체를 미리 생성한다.
    /// </summary>
    private void allocate()
    {
        for (int i = 0; i < count; ++i) {
            objects.Push(create_fn());
        }
    }

    public T pop()
    {
        // When empty, a full new batch is created. With count 0 nothing is added, and Stack.Pop
        // throws on the empty stack.
        if (objects.Count <= 0) {
            allocate();
        }
        return objects.Pop();
    }

    public void push(T obj)
    {
        // No check for null or for an object pushed twice, so the stack can grow past count.
        objects.Push(obj);
    }
}
