/*
 * Fades a full-screen Image in or out over one second of scaled time and can run a callback when
 * the fade ends. SetFade stores the callback, stops any running fade and starts ShowImage or
 * HideImage. Those coroutines read the callback only when they finish, so the latest SetFade call
 * wins. Black snaps the image to opaque, and LevelManager pairs it with SetFade(false) to fade a
 * scene in from black.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : MonoBehaviour 
{
	public delegate void CallBack ();

	private Image m_image;
	private CallBack m_callback;
	private float m_alpha_fade = 1f;

	public float AlphaFade
	{
		get { return m_alpha_fade; }
		// Clamps into 0..1, so 1.5 stores 1 and -0.2 stores 0.
		set
		{
			// set limits
			if (value > 1)
			{
				value = 1;
			}
			if (value < 0)
			{
				value = 0;
			}
			// set value 
			m_alpha_fade = value;
		}
	}

	private void Awake ()
	{
		m_image = GetComponent<Image>();
		m_image.enabled = false;
	}

	public void Black()
	{
		m_image.enabled = true;
		Color color = m_image.color;
		color.a = 1;
		m_image.color = color;
	}

	public void SetFade(bool value)
	{
		m_callback = null;
		// Any fade in progress is cut short, and the new one starts from its own fixed start alpha
		// rather than from where the old one stopped.
		StopAllCoroutines();
		if (value)
		{
			StartCoroutine("ShowImage");
		}
		else
		{
			StartCoroutine("HideImage");
		}
	}

	public void SetFade(bool value, CallBack c)
	{
		m_callback = c;
		StopAllCoroutines();
		if (value)
		{
			StartCoroutine("ShowImage");
		}
		else
		{
			StartCoroutine("HideImage");
		}
	}

	private IEnumerator ShowImage() 
	{
		m_image.enabled = true;
        // Set colors
        Color colorStart = m_image.color;
		colorStart.a = 0;
		Color colorEnd = m_image.color;
		colorEnd.a = m_alpha_fade;
		// Loop color
		float ElapsedTime = 0.0f;
		float TotalTime = 1.0f;
		while (ElapsedTime < TotalTime) 
		{
			ElapsedTime += Time.deltaTime;
			// Time builds up from scaled deltaTime, so the fade stalls while timeScale is 0.
			// Color.Lerp clamps the fraction, so a last frame past one second lands exactly on
			// colorEnd.
			m_image.color = Color.Lerp (colorStart, colorEnd, (ElapsedTime / TotalTime));
			yield return null;
		}
		if(m_callback != null)
		{
			m_callback();
		}
	}

	private IEnumerator HideImage()
	{
		m_image.enabled = true;
		// Set colors
		Color colorStart = m_image.color;
		colorStart.a = m_alpha_fade;
		Color colorEnd = m_image.color;
		colorEnd.a = 0;
		// Loop color
		float ElapsedTime = 0.0f;
		float TotalTime = 1.0f;
		while (ElapsedTime < TotalTime) 
		{
			ElapsedTime += Time.deltaTime;
			m_image.color = Color.Lerp (colorStart, colorEnd, (ElapsedTime / TotalTime));
			yield return null;
		}
		m_image.enabled = false;
		if(m_callback != null)
		{
			m_callback();
		}
	}
}
