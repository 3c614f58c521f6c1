/*
 * Runs a closing screen that starts black, fades in and starts the "Music_1" track. Its back
 * button fades the screen out and then loads the "menu" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Congratulation : MonoBehaviour {
	
	FadeImage m_fade_image;
	Button m_button_back;

	void Awake () {
		m_fade_image = transform.Find("ImageFade").GetComponent<FadeImage>();
		m_button_back = transform.Find("ButtonBack").GetComponent<Button>();

		m_button_back.onClick.AddListener( () => {
			// The scene load is passed as the fade-out callback, so the screen is covered before
			// the menu scene replaces this one.
			m_fade_image.SetFade(true, delegate () {
				SceneManager.LoadScene("menu");
			} );
		} );
	}
	
	void Start () {
		m_fade_image.Black();
		m_fade_image.SetFade(false);
		
		Singleton<SoundManager>.Instance.PlayMusic("Music_1", true);
	}
	
	
}
