/*
 * A non-generic, Serializable subclass of SerializableDictionary from int to float.
 */
using System;
using UnityEngine;

[Serializable]
public class DictionaryIntFloat:SerializableDictionary<int,float>
{
	
}
