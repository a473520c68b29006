using UnityEngine;
using UnityEngine.UI;

public class timer : MonoBehaviour
{
    public Text timertxt;
    float starttime;
    // Start is called before the first frame update
    void Start()
    {
        starttime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Time.time stops while timeScale is 0, so pauses are excluded.
        float time = Time.time - starttime;

        string mins = ((int)time / 60).ToString();
        // One decimal of seconds; 125.34 shows as 2:5.3.
        string secs = (time % 60).ToString("f1");

        timertxt.text = mins + ":" + secs;
    }
}
