/*
 * Shows or hides this panel by scaling its object to one or zero, and sets TimeManager.scale to 0
 * or 1 to match. Escape toggles it, and its buttons can quit or open a link.
 */
using UnityEngine;

public class BackPressedControl : MonoBehaviour
{
    public GameObject blackSprite;
    public string url;
    
    public bool inshow = false;
    public bool convertBlackColor = true;
    // Use this for initialization
    void Start()
    {
        // When convertBlackColor is off, the black sprite's renderer is switched off. When it is
        // on, the renderer keeps its scene setting.
        if (!convertBlackColor)
        {
            blackSprite.GetComponent<Renderer>().enabled = convertBlackColor;
        }

        // Play begins with the panel hidden and time scale 1.
        Hide();
    }

    // Update is called once per frame
    void Update()
    {
        if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
        {
            Toggle ();
        }
    }

    public void Toggle()
    {
      if (inshow) 
      {
        Hide ();
      } 
      else 
      {
        Show ();
      }
    }

    public void Show()
    {
        inshow = true;
        TimeManager.scale = 0;
        this.gameObject.transform.localScale = Vector3.one;
    }

    public void Hide()
    {
        inshow = false;
        TimeManager.scale = 1;
        this.gameObject.transform.localScale = Vector3.zero;
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void moreGames()
    {
        // Nothing opens when url is empty.
        if (!url.Equals (string.Empty)) {
            Application.OpenURL (url);
        }
    }
}
