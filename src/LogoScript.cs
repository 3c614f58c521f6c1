/*
 * Sets the SoundManager fade speed to 3 on wake and loads the menu scene when go_to_main_menu is
 * called.
 */
using UnityEngine;

public class LogoScript : MonoBehaviour {
	// Use this for initialization
	private void Awake ()
	{
		Singleton<SoundManager>.Instance.fadeSpeed = 3.0f;
	}
	
	private void Start () {
	}

	public void go_to_main_menu()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene ("menu");
	}
}
