/*
 * Escape toggles a pause menu. Pausing shows the UI, sets Time.timeScale to 0 and sets the static
 * Gameispause flag that charactercon reads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class pausemenu : MonoBehaviour
{
    public static bool Gameispause = false;
    public GameObject pausemenuUI;
    void Start()
    {
        pausemenuUI.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
       // Update still runs when timeScale is 0, so Escape can unpause.
       if (Input.GetKeyDown(KeyCode.Escape))
        {
            if(Gameispause)
            {
                resume();
            }
            else
            {
                pause();
            }
        }
    }

    public void resume()
    {
        pausemenuUI.SetActive(false);
        Time.timeScale = 1f;
        Gameispause = false;
    }

    public void pause()
    {
        pausemenuUI.SetActive(true);
        Time.timeScale = 0f;
        Gameispause = true;
    }

    public void retry()
    {
        // timeScale and the static flag persist across scene loads, so both are reset before
        // reloading.
        Time.timeScale = 1f;
        Gameispause = false;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void quit()
    {
        Application.Quit();
    }
}
