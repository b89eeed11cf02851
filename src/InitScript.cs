using UnityEngine;
using System;

public class InitScript : MonoBehaviour {

	/**
     * textures
     */
    private UnityEngine.Object[] textures;


    PrefabObjects prefabObjects = new PrefabObjects();

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
}
