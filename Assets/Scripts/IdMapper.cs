/*
 * Turns the inspector's per-platform id rows into a lookup from the shared id to the Android id;
 * the other platform fields are not read.
 */
using UnityEngine;
using System.Collections.Generic;

public class IdMapper 
{
	[System.Serializable]
	public class IdPair
	{
		public string id;
		public string id_ios;
		public string id_android;
		public string id_amazon;
		public string id_wphone;
	}
	
	public static Dictionary<string, string> MapIds(IdPair[] ids)
	{
		Dictionary<string, string> mappedIds = new Dictionary<string, string>();
		
		foreach (IdPair idPair in ids)
		{
			// Dictionary.Add throws on a repeated id, and a null ids array makes the loop throw.
			mappedIds.Add(idPair.id, idPair.id_android);
		}
		
		return mappedIds;
	}
}
