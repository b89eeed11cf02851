/*
 * Fades a level button's Image from transparent to opaque after a one-second delay and makes the
 * Button interactable only once it is fully opaque; openButtonWithoutAnimation instead makes it
 * opaque and clickable on the next Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonFade : MonoBehaviour
{
    private float totalTime;
    private float animationDuration = 0.7f;
    private float delay = 1f;
    private float staticTransitionDelay = 1f;
    private Image image;
    public bool delayEnabled = true;
    private bool animationEnabled = true;

    void Awake()
    {
        image = GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        if (delayEnabled)
        {
            // The zero factor makes both branches give staticTransitionDelay, but the object's
            // name must still parse as an integer here or int.Parse throws.
            delay = 0f * (int.Parse(transform.name) - 1) + staticTransitionDelay;
        }
        else
        {
            delay = staticTransitionDelay;
        }
        GetComponent<Button>().interactable = false;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (totalTime > delay)
        {
            if (image.color.a < 1f)
            {
                // Alpha rises by deltaTime over 0.7 s, so the button turns interactable about 0.7
                // seconds after the delay.
                image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a + Time.deltaTime / animationDuration);
                if (image.color.a >= 1f)
                {
                    GetComponent<Button>().interactable = true;
                }
            }
        }
        if (!animationEnabled)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
            GetComponent<Button>().interactable = true;
            animationEnabled = true;
        }
        totalTime += Time.deltaTime;
    }

    public void openButtonWithoutAnimation()
    {
        animationEnabled = false;
    }
}
