/*
 * Tracks stars taken in the current level through Messenger events. On finish it saves the level's
 * best count and a running total to PlayerPrefs and shows the result panel. CheckPoint snapshots
 * the stars taken so far. Restart brings back every taken star, then hides the snapshot again and
 * counts it, so stars taken before the last checkpoint stay taken.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

using UnityEngine;
using UnityEngine.SceneManagement;

public class StarManager : MonoBehaviour {

	int m_common_star = 0;

	const int MAX_STAR = 3;
	[SerializeField]
	int m_level_star = 0;

	[SerializeField]
	int m_take_star = 0;
	public int CurrNumberLevel { get; set; }
	string m_key_playerpref;

	PanelStar m_panel_star;

	List<StarScript> m_take_star_list = new List<StarScript>();
	List<StarScript> m_check_point_star_list = new List<StarScript>();
	CheckPoint m_curr_checkpoint;
	
	void Awake () { 
		// Keeps only the digits of the scene name, so "Level12" gives 12 and "1-2" also gives 12.
		// The name needs at least one digit.
		CurrNumberLevel = System.Convert.ToInt32(Regex.Replace(SceneManager.GetActiveScene().name, "[^\\d]+", string.Empty));
		m_key_playerpref = "StarLevel" + CurrNumberLevel.ToString();
		Debug.Log("Star=" + m_key_playerpref);
	}

	// Use this for initialization
	void Start () { 
		m_panel_star = transform.Find("Canvas/PanelLevelComplete").GetComponent<PanelStar>();
		
		if (PlayerPrefs.HasKey(m_key_playerpref))
		{
			m_level_star = PlayerPrefs.GetInt(m_key_playerpref);
		} 

		if (PlayerPrefs.HasKey("Star")){
			m_common_star = PlayerPrefs.GetInt("Star");
		}
		
	}

	void OnEnable () {
		Messenger<StarScript>.AddListener("TakeStar", TakeStar);
		Messenger.AddListener("Restart", Restart);
		Messenger.AddListener("Finish", FinishLevel);
		Messenger<CheckPoint>.AddListener("CheckPoint", CheckPointTake);
	}

	void OnDisable () {
		Messenger<StarScript>.RemoveListener("TakeStar", TakeStar);
		Messenger.RemoveListener("Restart", Restart);
		Messenger.RemoveListener("Finish", FinishLevel);
		Messenger<CheckPoint>.RemoveListener("CheckPoint", CheckPointTake);
	}
	
	void TakeStar(StarScript star){
		m_take_star++;
		m_take_star_list.Add(star);
	}

	void FinishLevel () {

		// The best count is saved only when this run beats it and the stored best is below 3. The
		// "Star" total rises by the gain over the old best. For example, best 1 and take 3 adds 2.
		if (m_level_star < m_take_star && m_level_star < MAX_STAR) {
			m_common_star += m_take_star - m_level_star;
			m_level_star = m_take_star;
            PlayerPrefs.SetInt(m_key_playerpref, m_level_star);
            PlayerPrefs.SetInt("Star", m_common_star);

            PlayerPrefs.Save();
		}


		// The panel shows this run's count, not the saved best.
		m_panel_star.Show(m_take_star, 0.5f);
	}
	
	
	void Restart () {		
		m_take_star = 0;

		m_panel_star.Hide(1);
		
		// Every taken star is reactivated first, then the list is rebuilt from the checkpoint
		// snapshot. For example, with 3 taken and 1 in the snapshot, the count becomes 1.
		foreach(StarScript star in m_take_star_list){
			star.gameObject.SetActive(true);
		}m_take_star_list.Clear();


		foreach (StarScript star in m_check_point_star_list){
			m_take_star ++;
			m_take_star_list.Add(star);
			star.gameObject.SetActive(false);
		}
	}

	void CheckPointTake(CheckPoint ch){
		if (m_curr_checkpoint != null){
			m_check_point_star_list.Clear();
		}

		m_curr_checkpoint = ch;
		// References are copied into the snapshot, so stars taken later are not included until the
		// next checkpoint.
		foreach (StarScript star in m_take_star_list){
			m_check_point_star_list.Add(star);
		}
	}
}
