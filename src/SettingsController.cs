using UnityEngine;

public class SettingsController : MonoBehaviour
{
    public GameObject LanguagePanel;
    public GameObject CloseLanguagePanelButton;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// The language panel and its close button are always shown and hidden together.
    /// </summary>
    public void OpenLanguagePanel()
    {
        LanguagePanel.SetActive(true);
        CloseLanguagePanelButton.SetActive(true);
    }

    public void CloseLanguagePanel()
    {
        LanguagePanel.SetActive(false);
        CloseLanguagePanelButton.SetActive(false);
    }
}
