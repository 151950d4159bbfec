// Stand-in for NGUI's BetterList<T>.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	/// <summary>
	/// Private here; NGUI's BetterList exposes buffer as a public field.
	/// </summary>
	T[] buffer = new T[0];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length)
			Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		return Array.IndexOf(buffer, item, 0, size) >= 0;
	}

	public void Clear()
	{
		size = 0;
	}

	public T[] ToArray()
	{
		T[] result = new T[size];
		Array.Copy(buffer, result, size);
		return result;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++)
			yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
