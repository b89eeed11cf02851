/*
 * Serializable level data: number, die and finish counts, rotation, position, string rows, width
 * and height.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class LevelDO {

	public int levelNumber;
	public int dieCount;
	public int finishCount;
	public float rotationY;
	public Vector3 position;
	public List<LevelRowDO> level;

	// set from level after loading
	public int width;
	public int height;
}
