/*
 * Button handlers that load the next scene in build order or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class playandquit : MonoBehaviour
{
    public void nextlvl()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
    public void quit()
    {
        Application.Quit();
    }
}
