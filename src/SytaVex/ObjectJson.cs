/*
 * Serializable wrappers that hold an array or a single value under a field named data, the second
 * with an int date.
 */
using System;
using UnityEngine;

namespace SytaVex {
	[Serializable]
	public class ObjectJson<T> 
	{
		public T[] data;
	}

	[Serializable]
	public class ObjectJsonObject<T> 
	{
		public T data;
		public int date;
	}

}
