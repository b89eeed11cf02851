/*
 * Loads prefabs from Resources/Prefabs by short names that match the cube codes in level files,
 * such as "o" or "tm", plus a level-number prefab and a star prefab. Each call goes back to
 * Resources.Load with the GameObject type; nothing is cached here, and a missing prefab yields
 * null.
 */
using UnityEngine;

public class PrefabObjects {

    public Object getPlayerObject() {
        return Resources.Load("Prefabs/p", typeof(GameObject));
    }

    public Object getOriginalObject() {
        return Resources.Load("Prefabs/o", typeof(GameObject));
    }

    public Object getFinishObject() {
        return Resources.Load("Prefabs/f", typeof(GameObject));
    }

    public Object getDoubleObject() {
        return Resources.Load("Prefabs/d", typeof(GameObject));
    }

    public Object getBridgeObject() {
        return Resources.Load("Prefabs/b", typeof(GameObject));
    }

    public Object getBridgeCreatedObject() {
        return Resources.Load("Prefabs/bc", typeof(GameObject));
    }

    public Object getLockObject() {
        return Resources.Load("Prefabs/l", typeof(GameObject));
    }

    public Object getNewSectionObject() {
        return Resources.Load("Prefabs/n", typeof(GameObject));
    }

    public Object getTransferObject() {
        return Resources.Load("Prefabs/t", typeof(GameObject));
    }

    public Object getTransferDestinationObject() {
        return Resources.Load("Prefabs/td", typeof(GameObject));
    }

    public Object getRemoveBoxObject() {
        return Resources.Load("Prefabs/rm", typeof(GameObject));
    }

    public Object getTimerObject() {
        return Resources.Load("Prefabs/tm", typeof(GameObject));
    }

	public Object getLevelNumberObject() {
		return Resources.Load("Prefabs/levelnumber", typeof(GameObject));
	}

	public Object getStarObject() {
		return Resources.Load("Prefabs/starprefab", typeof(GameObject));
	}
}
