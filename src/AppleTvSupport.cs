/*
 * Moves the Unity event system's UI selection to a level button; level numbers start at 1, so
 * level 1 selects index 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AppleTvSupport : MonoBehaviour
{
    public Button introPlayButton;
    public List<GameObject> levelButtons = new List<GameObject>();
    public GameObject creditPlayObject;

    public void atvSelectLevel(int level)
    {
        EventSystem.current.SetSelectedGameObject(levelButtons[level - 1]);
    }
}
