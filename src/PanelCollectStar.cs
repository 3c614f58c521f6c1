/*
 * Tells the player how many more stars are needed. It slides a panel in from the left over a
 * fading backdrop, and out to the right when the back button is pressed. CheckCollectStar decides
 * whether enough stars were collected. Showing and hiding each run a 0.5 second fade coroutine and
 * a 0.5 second slide coroutine side by side. The panel is deactivated only when its slide-out
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelCollectStar : MonoBehaviour {

	public delegate void Callback_v2();

	Text m_text;
	Button m_button_back;
	Image m_img_fade;

	Transform m_panel;
	Vector3 m_hide_position = new Vector3(2000, 0, 0);
	Vector3 m_start_position = new Vector3(-2000, 0, 0);

	public float m_alpha_fade = 1;
	
	/// <summary>
	/// Percent of the maximum stars required to pass.
	/// </summary>
	int m_procent_pass_star = 70;

	void Awake () {
		m_text = transform.Find("Panel/TextStarNeed").GetComponent<Text>();
		m_button_back = transform.Find("Panel/ButtonBack").GetComponent<Button>();
		m_img_fade = transform.Find("Fade").GetComponent<Image>();
		m_img_fade.gameObject.SetActive(false);
		m_panel = transform.Find("Panel");
		m_panel.gameObject.SetActive(false);

		m_button_back.onClick.AddListener( () => {
			// The panel stays active while sliding out, so it is hidden again only if pressed
			// after the slide ends.
			if (m_panel.gameObject.activeSelf){
				HidePanel();
			}
		} );
	}

	/// <summary>
	/// The integer math truncates. With a maximum of 10, 7 stars are needed. Collecting 5 gives
	/// residue_star 2 and returns false, while 8 clamps the residue to 0 and returns true.
	/// </summary>
	public bool CheckCollectStar(int collect_star, int max_star, out int residue_star){
		int star_need = max_star * m_procent_pass_star/100;
		residue_star = star_need - collect_star;

		if (residue_star <= 0){
			residue_star = 0;
			return true;
		}
		return false;
	}

	public void ShowPanel(int need_collect_star){
		
		m_text.text = need_collect_star.ToString();
		
		StartCoroutine(ShowFade());
		m_panel.gameObject.SetActive(true);
		StartCoroutine(MovePanel(m_start_position, new Vector3(0, 0, 0), m_panel));
	}

	public void HidePanel(){
		StartCoroutine(HideFade());
		StartCoroutine(MovePanel(new Vector3(0,0,0), m_hide_position, m_panel, delegate () {
			m_panel.gameObject.SetActive(false);
		}));

	}

	IEnumerator ShowFade(){
		m_img_fade.gameObject.SetActive(true);
		m_img_fade.enabled = true;
		// Both colors keep the image's current RGB, so only alpha animates from 0 to m_alpha_fade.
		Color ColorA = m_img_fade.color;
		ColorA.a = 0;
		
		Color ColorB = m_img_fade.color;
		ColorB.a = m_alpha_fade;
					
		float ElapsedTime = 0f;
		float TotalTime = 0.5f;
		while(ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			// The last frame can push t past 1, but Color.Lerp clamps it, so the alpha ends
			// exactly at the target.
			m_img_fade.color = Color.Lerp(ColorA, ColorB, (ElapsedTime / TotalTime));
			
			yield return null;
		}
	}

	IEnumerator HideFade() {
		m_img_fade.enabled = true;

		Color ColorA = m_img_fade.color;
		ColorA.a = m_alpha_fade;
		
		Color ColorB = m_img_fade.color;
		ColorB.a = 0;
					
		float ElapsedTime = 0f;
		float TotalTime = 0.5f;
		while(ElapsedTime < TotalTime) {
			ElapsedTime += Time.deltaTime;
			m_img_fade.color = Color.Lerp(ColorA, ColorB, (ElapsedTime / TotalTime));
			yield return null;
		}
		
		// Disabling the image at the end stops the invisible backdrop from staying active.
		m_img_fade.enabled = false;
		m_img_fade.gameObject.SetActive(false);
	}

	/// <summary>
	/// Vector3.Lerp clamps t, so the panel lands exactly on pos_move before the optional callback
	/// runs.
	/// </summary>
	IEnumerator MovePanel(Vector3 pos_start, Vector3 pos_move, Transform panel, Callback_v2 callback = null){
		
		float ElapsedTime = 0f;
		float TotalTime = 0.5f;
		
		while(ElapsedTime < TotalTime){
			ElapsedTime += Time.deltaTime;
			panel.localPosition = Vector3.Lerp(pos_start, pos_move, (ElapsedTime / TotalTime));
			yield return null;
		}
		
		if (callback != null) callback();
		
	}
}
