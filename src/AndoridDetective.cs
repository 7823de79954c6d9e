/*
 * Maps the exact screen width to a resolution style from 0 to 8 and a scale factor, both kept in
 * static fields. Awake sets both values and keeps a single persistent instance: the first becomes
 * current and survives scene loads, and later copies destroy their own GameObject. Start then
 * repeats the same mapping.
 */
using UnityEngine;

public class AndoridDetective : MonoBehaviour {

    public static AndoridDetective current;
    /// <summary>
    /// 0 to 7 for the eight listed widths in ascending order; 8 for any other width.
    /// </summary>
    public static int myResolutionStyle;
    /// <summary>
    /// Narrower screens get larger factors, so width times factor stays near 640 to 720: 320 times
    /// 2 is 640, 720 times 0.92 is 662.4, 1200 times 0.6 is 720.
    /// </summary>
    public static float scaleRatio;

    void Awake()
    {
        // Only exact widths match; a width of 768, for example, falls through to style 8 with
        // factor 1.
        if (Screen.width == 320)
        {
            myResolutionStyle = 0;
            scaleRatio = 2f;
        }
        else if (Screen.width == 480)
        {
            myResolutionStyle = 1;
            scaleRatio = 1.33f;
        }
        else if (Screen.width == 540)
        {
            myResolutionStyle = 2;
            scaleRatio = 1.2f;
        }
        else if (Screen.width == 600)
        {
            myResolutionStyle = 3;
            scaleRatio = 1.1f;
        }
        else if (Screen.width == 720)
        {
            myResolutionStyle = 4;
            scaleRatio = 0.92f;
        }
        else if (Screen.width == 800)
        {
            myResolutionStyle = 5;
            scaleRatio = 0.8f;
        }
        else if (Screen.width == 1080)
        {
            myResolutionStyle = 6;
            scaleRatio = 0.61f;
        }
        else if (Screen.width == 1200)
        {
            myResolutionStyle = 7;
            scaleRatio = 0.6f;
        }
        else
        {
            myResolutionStyle = 8;
            scaleRatio = 1f;
        }
#region singleton
        // The width mapping above has already run before this check, even on a copy that is about
        // to destroy itself.
        if (current != null && current != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            current = this;
        }
#endregion
    }
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        // Same table as in Awake, so both blocks must be edited together to keep the values in
        // sync.
        if (Screen.width == 320)
        {
            myResolutionStyle = 0;
            scaleRatio = 2f;
        }
        else if (Screen.width == 480)
        {
            myResolutionStyle = 1;
            scaleRatio = 1.33f;
        }
        else if (Screen.width == 540)
        {
            myResolutionStyle = 2;
            scaleRatio = 1.2f;
        }
        else if (Screen.width == 600)
        {
            myResolutionStyle = 3;
            scaleRatio = 1.1f;
        }
        else if (Screen.width == 720)
        {
            myResolutionStyle = 4;
            scaleRatio = 0.92f;
        }
        else if (Screen.width == 800)
        {
            myResolutionStyle = 5;
            scaleRatio = 0.8f;
        }
        else if (Screen.width == 1080)
        {
            myResolutionStyle = 6;
            scaleRatio = 0.61f;
        }
        else if (Screen.width == 1200)
        {
            myResolutionStyle = 7;
            scaleRatio = 0.6f;
        }
        else
        {
            myResolutionStyle = 8;
            scaleRatio = 1f;
        }
    }
}
