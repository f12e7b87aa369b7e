using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Joystick button 0 starts the match like the Play button.
        if (Input.GetKeyDown("joystick button 0"))
        {
            onButonPlayClick();
        }
    }

    public void onButonPlayClick()
    {        
        // Scene "01" must be in the build settings.
        SceneManager.LoadScene("01");
    }
}
