/*
 * Steps a blur effect up to fifty iterations, then hides the menu; it can also quit the
 * application.
 */
using System.Collections;
using UnityEngine;

public class Menu : MonoBehaviour {

    BlurEffect blur;


	void Start ()
    {

        blur = GetComponent<BlurEffect>();
	}
	

    public IEnumerator StartGame()
    {
        // Adds one iteration per physics step; a blur already at fifty or more hides the menu at
        // once.
        while (blur.iterations < 50)
        {
            blur.iterations++;
            yield return new WaitForFixedUpdate();

        }
        this.gameObject.SetActive(false);
    }

    public void QuitGame()
    {
        Application.Quit();
    }

}
