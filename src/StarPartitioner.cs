/*
 * Orders star pieces into a sequence paired with keys 0 to 8, which is logged as a music sequence.
 * Stars are grouped by piece x and by piece y, and the grouping with more distinct values is
 * serialized group by group, in order of first appearance.
 */
using System;
using System.Collections;
using UnityEngine;
public class StarPartitioner {
	
	public StarPartitioner() {}
	
	/// <summary>
	/// Ties go to the x grouping. Results are appended to the caller's lists, which stay
	/// index-aligned.
	/// </summary>
	public static void partitionIntoLists(ArrayList stars, ArrayList outputObjs, ArrayList outputKeys) {
		Hashtable hpartitions = new Hashtable();
		Hashtable vpartitions = new Hashtable();
		ArrayList hkeys = new ArrayList();
		ArrayList vkeys = new ArrayList();
		
		bool isHpartition = true;
		partitionStars(stars, hpartitions, vpartitions, hkeys, vkeys);
		Hashtable bigPartition = hpartitions;
		ArrayList bigKey = hkeys;
		if (hpartitions.Keys.Count < vpartitions.Keys.Count) {
			bigPartition = vpartitions;
			bigKey = vkeys;
			isHpartition = false;
		}
		
		PartitionSerializer(bigPartition, bigKey, isHpartition, outputObjs, outputKeys);
	}
	
	public static void partitionStars (ArrayList stars, Hashtable hpartitions, Hashtable vpartitions, ArrayList hkeys, ArrayList vkeys) {
		// Keys are boxed ints, which Hashtable compares by value; hkeys and vkeys record the order
		// in which each value first appears.
		foreach (GameObject star in stars) {
			piece pc = star.GetComponent<piece>();
			if(!hpartitions.Contains(pc.x)) {
				hpartitions[pc.x] = new ArrayList();
				hkeys.Add(pc.x);
			}
			((ArrayList)hpartitions[pc.x]).Add(star);
			if(!vpartitions.Contains(pc.y)) {
				vpartitions[pc.y] = new ArrayList();
				vkeys.Add(pc.y);
			}
			((ArrayList)vpartitions[pc.y]).Add(star);
		}
	}
	
	public static void PartitionSerializer(Hashtable partition, ArrayList keys, bool isHPartition, ArrayList outputObjs, ArrayList outputKeys) {
		foreach (int k in keys) {
			ArrayList stars = (ArrayList) partition[k];
			// A lone star keeps its group value, raised by one modulo 9 if it equals the last key
			// written, so an 8 after an 8 becomes 0.
			if (stars.Count == 1) {
				int key = k;
				if (outputKeys.Count > 0 && (int) outputKeys[outputKeys.Count - 1] == key) {
					key = key + 1;
					key %= 9;
				}
				outputKeys.Add(key);
				outputObjs.Add(stars[0]);
			} else {
				// Stars in a group share the coordinate, so i spreads them out: for x = 3, three
				// stars and a previous key of 5, the keys become 3, then 3 raised to 4, then 3 + 1
				// = 4 raised to 5.
				int i = 0;
				foreach(GameObject star in stars) {
					int key = 0;
					if (isHPartition) {
						key = star.GetComponent<piece>().x;
					} else {
						key = star.GetComponent<piece>().y;
					}
					key = key + i;
					key %= 9;
					if (outputKeys.Count > 0 && (int) outputKeys[outputKeys.Count - 1] == key) {
						++i;
						key = key + 1;
						key %= 9;
					}
					outputKeys.Add(key);
					outputObjs.Add(star);
				}
			}
		}
		string output = string.Empty;
		foreach (int i in outputKeys) {
			output = output + i.ToString() + " ";
		}
		
		Logger.Log("music sequence is " + output);
	}
}
