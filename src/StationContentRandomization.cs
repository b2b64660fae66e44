/*
 * Stores which randomizableObjects are active as an int: a marker bit 1 followed by one bit per
 * object, with the first object in the highest bit after the marker. For three objects that are
 * on, off, on, the string is "1101", which gives 13. The marker keeps leading off-objects from
 * being lost.
 */
using UnityEngine;


using System;
using System.Collections.Generic;

public class StationContentRandomization : MonoBehaviour 
{
	public int seed;
	public int type; //0 = exterior, 1 = interior, 2 = containment for trash (see trash scipt), 3 = reservoir
	public GameObject[] randomizableObjects;
	public int GetSeedFromObjects()
	{
		string binaryString = "1";
		for (int i = 0; i < randomizableObjects.Length; i++) 
		{
			binaryString += (randomizableObjects[i].activeSelf)? "1" : "0";
			
		}
		return Convert.ToInt32(binaryString, 2);
	}
	public void SetObjectsFromSeed(int seedA)
	{
		string binaryString = Convert.ToString(seedA, 2);
		seed = seedA;
		// Drops the marker bit; objects beyond the remaining bits are switched off.
		binaryString = binaryString.Remove(0, 1);
		for (int i = 0; i < randomizableObjects.Length; i++) 
		{
			if(i < binaryString.Length)
			{
				randomizableObjects[i].SetActive(binaryString[i] == '1');
			}
			else
			{
				randomizableObjects[i].SetActive(false);
			}
		}
	}
	public bool isObjectActive(int seedA, int i)
	{
		
		string binaryString = Convert.ToString(seedA, 2);
		binaryString = binaryString.Remove (0, 1);
		if (i >= binaryString.Length) 
		{
			return false;
		}
		return  (binaryString [i] == '1');
	}
	public void RandomizeObjects()
	{
		List<GameObject> rObj = new List<GameObject>();
		for (int i = 0; i < randomizableObjects.Length; i++) 
		{
			randomizableObjects[i].SetActive(false);
			rObj.Add(randomizableObjects[i]);
		}
		int minRange = (int)(randomizableObjects.Length * .5f);
		int maxRange = randomizableObjects.Length;
		// Unity's int Range excludes its maximum, so 5 objects activate 2 to 4 of them.
		int rObjToActivate = UnityEngine.Random.Range(minRange, maxRange);
		for (int i = 0; i < rObjToActivate; i++) 
		{
			
			int random = UnityEngine.Random.Range(0, rObj.Count);
			rObj[random].SetActive(true);
			rObj.RemoveAt(random);
		}
		seed = GetSeedFromObjects();
	}
}
