/*
 * At Start, asks SimplePool to preload each listed prefab the given number of times. Entries with
 * no prefab or a count below 1 are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

public class PreloadPool : MonoBehaviour
{

	[System.Serializable]
	public class Pair {
		public GameObject m_object;
        public int m_count = 1;
	}

	public List<Pair> m_list_preload = new List<Pair>();
	// Use this for initialization
	void Start () {
		foreach(Pair pair in m_list_preload){
			if ((pair.m_object != null) && (pair.m_count > 0)){
				SimplePool.Preload(pair.m_object, pair.m_count);
			}
		}		
	}

	
}
