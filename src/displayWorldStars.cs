/*
 * Fills its own Text with one world's saved star count out of 45. Once the player's total stars
 * pass that world's threshold, it also hides that world's cover object. Which world applies is
 * chosen by the boolean flags set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class displayWorldStars : MonoBehaviour {
	public bool isBeginner;
	public bool isStudent;
	public GameObject studentCoverGO;
	public bool isTeacher;
	public GameObject teacherCoverGO;
	public bool isProfessional;
	public GameObject professionalCoverGO;
	public bool isWordMania;
	public GameObject wordmaniaCoverGO;
	void Start () {
		if (isBeginner == true) {
			gameObject.GetComponent<Text>().text=PlayerPrefs.GetInt("WorldStars_Beginner")+"/45";
		}
		// Student needs at least 40 stars, and each later world needs 40 more: 80, 120 and 160.
		if (isStudent == true && PlayerData.data.PLAYER_stars > 39) {
			studentCoverGO.SetActive(false);
			gameObject.GetComponent<Text>().text=PlayerPrefs.GetInt("WorldStars_Student")+"/45";
		}
		if (isTeacher == true && PlayerData.data.PLAYER_stars > 79) {
			teacherCoverGO.SetActive(false);
			gameObject.GetComponent<Text>().text=PlayerPrefs.GetInt("WorldStars_Teacher")+"/45";
		}
		if (isProfessional == true && PlayerData.data.PLAYER_stars > 119) {
			professionalCoverGO.SetActive(false);
			gameObject.GetComponent<Text>().text=PlayerPrefs.GetInt("WorldStars_Professional")+"/45";
		}
		if (isWordMania == true && PlayerData.data.PLAYER_stars > 159) {
			wordmaniaCoverGO.SetActive(false);
			gameObject.GetComponent<Text>().text=PlayerPrefs.GetInt("WorldStars_WordMania")+"/45";
		}
	}
}
