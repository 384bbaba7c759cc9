/*
 * Keeps a stack of objects made by create_fn from one original. It builds count objects at
 * construction and builds another count whenever pop finds the stack empty; push returns objects
 * to the stack and refuses duplicates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CGameObjectpool<T> where T : class {
	public delegate T Func(T original);

	short	count;
	T		original;
	Func	create_fn;

	Stack<T> objects;

	public CGameObjectpool(short count, T original, Func fn) {
		this.count = count;
		this.create_fn = fn;
		this.original = original;
		objects = new Stack<T>(this.count);
		
		allocate();
	}

	void allocate() {
		for (int i = 0; i < count; i++)
			objects.Push(create_fn(original));
	}

	public T pop() {
		if (objects.Count <= 0)
			allocate();
		
		return objects.Pop();
	}

	public void push(T obj) {
		if (objects.Contains(obj)) {
			Debug.LogError("already exist!");
			return;
		}

		objects.Push(obj);
	}
}
