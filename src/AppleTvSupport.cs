using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AppleTvSupport : MonoBehaviour
{
    public Button introPlayButton;
    public List<GameObject> levelButtons = new List<GameObject>();
    public GameObject creditPlayObject;
}
