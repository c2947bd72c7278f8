/*
 * Switches the main menu between its main and options panels and turns menu clicks into quitting
 * or opening a link. Awake publishes the instance for other scripts. Start shows the main panel,
 * hides options and asks SteamCloudSave to load.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

    public static MainMenuManager instance;
    public RectTransform mainMenuRect;
    public RectTransform optionsMenuRect;

    private void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        mainMenuRect.gameObject.SetActive(true);
        optionsMenuRect.gameObject.SetActive(false);

        SteamCloudSave.instance.load();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlayClick()
    {
        // Play hides both panels, so neither menu stays visible.
        mainMenuRect.gameObject.SetActive(false);
        optionsMenuRect.gameObject.SetActive(false);
    }

    public void OptionClick()
    {
        mainMenuRect.gameObject.SetActive(false);
        optionsMenuRect.gameObject.SetActive(true);
    }

    public void ExitClick()
    {
        Application.Quit();
    }

    public void backMainMenuClick()
    {
        mainMenuRect.gameObject.SetActive(true);
        optionsMenuRect.gameObject.SetActive(false);
    }

    public void socialClick(string URL)
    {
        Application.OpenURL(URL);
    }
}
