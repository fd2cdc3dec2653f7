/*
 * Shows one end-of-game statistic as an animated fill bar set against a per-level best kept in
 * PlayerPrefs. Start picks the statistic from the first set flag, reads the stored best under a
 * key built from the loaded level name, and works out the current value. If the current value
 * beats the best, Start saves it as the new best and sets the target fill and text width.
 * FixedUpdate waits aniDelay seconds after isStarted, grows the fill toward the target while
 * counting the label up, then writes the exact value and shows the record objects if a record was
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class finishBarController : MonoBehaviour {

	/// <summary>
	/// Set to true at the end of Start, so FixedUpdate captures its start time only after the
	/// targets are ready.
	/// </summary>
	public bool isStarted = false;
	/// <summary>
	/// Seconds after the captured start time before the fill begins to grow.
	/// </summary>
	public float aniDelay = 0f;

	/// <summary>
	/// Start and FixedUpdate test these flags in this order in if/else chains, so only the first
	/// true flag takes effect.
	/// </summary>
	public bool isLettersUsed = false;
	public bool isBestWord = false;
	public bool isAccuracy = false;
	public bool isAvgWordLength = false;
	public bool isSecondsPerWord = false;

	public Image fillIMG;
	public Text actualTXT;
	public RectTransform actualTxtRT;
	public Text maxTXT;

	public GameObject newRecordGO;
	public GameObject particlesGO;

	/// <summary>
	/// Time.time when the animation started; zero means it has not been captured yet, which is why
	/// FixedUpdate compares it with 0.
	/// </summary>
	private float startedTimer = 0.0f;
	/// <summary>
	/// Target fill, current over best (best over current for seconds per word), or 1 when a new
	/// record is set.
	/// </summary>
	private float maxFillAmount = 0f;

	private bool aniFinished = false;

	private float maxValue = 0f;
	private float actualValue = 0f;

	private float actualTxtMaxWidth = 0f;

	private bool isNewRecord = false;
	private bool doAnimate = true;



	// Use this for initialization
	void Start () {

		startedTimer = 0f;
		isNewRecord = false;
		maxFillAmount = 1;
		actualTXT.text = "0";
		actualTxtRT.sizeDelta = new Vector2(41.7f, 22.5f);

		if(isLettersUsed){
			// GetInt gives 0 for a missing key, and 0 counts as no stored best, so a first game
			// always sets the record.
			maxValue = PlayerPrefs.GetInt(Application.loadedLevelName+"_maxLettersUsed");
			maxTXT.text = maxValue.ToString();
			
			if(maxValue == 0f || GameData.GAME_letterUseCount > maxValue){
				maxValue = GameData.GAME_letterUseCount;
				maxFillAmount = 1f;
				isNewRecord = true;
				PlayerPrefs.SetInt(Application.loadedLevelName+"_maxLettersUsed",GameData.GAME_letterUseCount);
				actualTxtMaxWidth = 202f;
			} else {
				// maxValue is a float, so this divides in floating point: 30 letters against a
				// best of 40 gives 0.75 and a width of 151.5.
				maxFillAmount = GameData.GAME_letterUseCount/maxValue;
				actualTxtMaxWidth = 202f * maxFillAmount;
				if(actualTxtMaxWidth < 41.7f){
					actualTxtMaxWidth = 41.7f;
				}
			}

			// With no letters used the bar keeps its initial fill and shows zero instead of
			// animating.
			if(GameData.GAME_letterUseCount == 0){
				doAnimate = false;
				actualTXT.text = "0";
				maxTXT.text = maxValue.ToString();
			}
			
		} else if(isBestWord) {
			maxValue = PlayerPrefs.GetInt(Application.loadedLevelName+"_maxBestWordLength");
			maxTXT.text = maxValue.ToString();
			
			if(maxValue == 0f || GameData.GAME_longestWordCount > maxValue){
				maxValue = GameData.GAME_longestWordCount;
				maxFillAmount = 1f;
				isNewRecord = true;
				PlayerPrefs.SetInt(Application.loadedLevelName+"_maxBestWordLength",GameData.GAME_longestWordCount);
				actualTxtMaxWidth = 202f;
			} else {
				maxFillAmount = GameData.GAME_longestWordCount/maxValue;
				actualTxtMaxWidth = 202f * maxFillAmount;
				if(actualTxtMaxWidth < 41.7f){
					actualTxtMaxWidth = 41.7f;
				}
			}

			// Skips the animation only when the game had no input at all, neither found words nor
			// failed inputs.
			if(GameData.GAME_wordInputFails == 0 && GameData.GAME_wordsFound == 0){
				doAnimate = false;
				actualTXT.text = "0";
				maxTXT.text = maxValue.ToString();
			}
			
		} else if(isAccuracy) {
			maxValue = PlayerPrefs.GetInt(Application.loadedLevelName+"_maxAccuracy");
			maxTXT.text = maxValue.ToString();
			
			// Failed inputs as a percentage of found words, taken from 100: 2 fails and 10 words
			// give 80. Without a found word there is no accuracy and no record.
			actualValue = 100 - Mathf.RoundToInt( (float)GameData.GAME_wordInputFails / ( (float)GameData.GAME_wordsFound) * 100f );
			
			if(GameData.GAME_wordsFound > 0 && (maxValue == 0f || actualValue > maxValue)){
				maxValue = actualValue;
				maxFillAmount = 1f;
				isNewRecord = true;
				PlayerPrefs.SetInt(Application.loadedLevelName+"_maxAccuracy",Mathf.RoundToInt(actualValue));
				actualTxtMaxWidth = 202f;
			} else {
				// An accuracy of 80 against a stored 90 gives a target fill of about 0.89.
				maxFillAmount = actualValue/maxValue;
				actualTxtMaxWidth = 202f * maxFillAmount;
				if(actualTxtMaxWidth < 41.7f){
					actualTxtMaxWidth = 41.7f;
				}
			}

			if(GameData.GAME_wordsFound == 0){
				doAnimate = false;
				actualTXT.text = "0%";
				maxTXT.text = maxValue.ToString()+"%";
			}
			
		} else if(isAvgWordLength) {
			maxValue = PlayerPrefs.GetFloat(Application.loadedLevelName+"_maxAvgWordLength");
			maxTXT.text = maxValue.ToString("F1");
			
			// Averages over found words plus failed inputs: a sum of 50 over 10 found and 2 failed
			// gives about 4.17.
			actualValue = (float)GameData.GAME_wordLengthSum / ( (float)GameData.GAME_wordsFound + (float)GameData.GAME_wordInputFails );
			

			// A stored NaN or infinity is treated like a missing record and overwritten; a game
			// without any input has no average and sets no record.
			if(GameData.GAME_wordsFound + GameData.GAME_wordInputFails > 0 && (maxValue == 0f || float.IsNaN(maxValue) || float.IsInfinity(maxValue) || actualValue > maxValue)){
				maxValue = actualValue;
				maxFillAmount = 1f;
				isNewRecord = true;
				PlayerPrefs.SetFloat(Application.loadedLevelName+"_maxAvgWordLength",actualValue);
				actualTxtMaxWidth = 202f;
			} else {
				maxFillAmount = actualValue/maxValue;
				actualTxtMaxWidth = 202f * maxFillAmount;
				if(actualTxtMaxWidth < 41.7f){
					actualTxtMaxWidth = 41.7f;
				}
			}

			if(GameData.GAME_wordsFound == 0){
				doAnimate = false;
				actualTXT.text = "0.0";
				// Keeps a negative stored value from being shown as the best.
				if(maxValue < 0f){
					maxValue = 0f;
				}
				maxTXT.text = maxValue.ToString("F1");
			}
			
		} else if(isSecondsPerWord) {
			maxValue = PlayerPrefs.GetFloat(Application.loadedLevelName+"_maxSecondsPerWord");
			maxTXT.text = maxValue.ToString("F1");
			
			if(Application.loadedLevelName == "stages"){
				// Stages time is the game length constant times the level reached, spread over the
				// words found.
				actualValue = (float)(Defines.STAGES_GAME_LENGTH * PlayerData.data.STAGES_level) / GameData.GAME_wordsFound;
			} else if(Application.loadedLevelName == "timed") {
				actualValue = (float)Defines.TIMED_GAME_LENGTH / GameData.GAME_wordsFound;
			}
			

			// Fewer seconds per word is better, so a record here means a lower value than the
			// stored one. Without a found word there is no value and no record.
			if(GameData.GAME_wordsFound > 0 && (maxValue == 0f || actualValue < maxValue)){
				maxValue = actualValue;
				maxFillAmount = 1f;
				isNewRecord = true;
				PlayerPrefs.SetFloat(Application.loadedLevelName+"_maxSecondsPerWord",actualValue);
				actualTxtMaxWidth = 202;
			} else {
				// The ratio is inverted because lower is better: a best of 2.0 and a current 4.0
				// give a fill of 0.5.
				maxFillAmount = maxValue/actualValue;
				actualTxtMaxWidth = 202f * maxFillAmount;
				if(actualTxtMaxWidth < 41.7f){
					actualTxtMaxWidth = 41.7f;
				}
			}

			if(GameData.GAME_wordsFound == 0){
				doAnimate = false;
				actualTXT.text = "0.0";
				maxTXT.text = maxValue.ToString("F1");
			}
			
		}

		// Every bar starts at 0.2; when the target is at or below that, the grow branch never runs
		// and the finishing branch fires at once.
		fillIMG.fillAmount = 0.2f;


		isStarted = true;

	}
	
	void FixedUpdate () {

		if(isStarted && startedTimer == 0){
			startedTimer = Time.time;
		}

		if(doAnimate && !aniFinished){

			if(startedTimer != 0 && !aniFinished && (startedTimer + aniDelay) < Time.time && fillIMG.fillAmount < maxFillAmount){
				
				// Adds Time.deltaTime on each tick, so going from 0.2 to 1 takes about 0.8 seconds
				// and the last step can overshoot the target.
				fillIMG.fillAmount += Time.deltaTime*(1);
				
				// The label width follows the fill, with 34 as the minimum width.
				float newTxtWidth = 202f * fillIMG.fillAmount;
				if(newTxtWidth < 34f){
					newTxtWidth = 34f;
				}
				actualTxtRT.sizeDelta = new Vector2(newTxtWidth,22.5f);
				if(isLettersUsed){
					// Counts the label up in proportion to the fill, so it reaches the full value
					// when the fill reaches 1.
					float actualTxtNum = GameData.GAME_letterUseCount * fillIMG.fillAmount;
					actualTXT.text = Mathf.Round(actualTxtNum).ToString();
				} else if(isBestWord){
					float actualTxtNum = GameData.GAME_longestWordCount * fillIMG.fillAmount;
					actualTXT.text = Mathf.Round(actualTxtNum).ToString();
				} else if(isAccuracy){
					float actualTxtNum = actualValue * fillIMG.fillAmount;
					actualTXT.text = Mathf.Round(actualTxtNum).ToString()+"%";
				} else if(isAvgWordLength){
					float actualTxtNum = actualValue * fillIMG.fillAmount;
					actualTXT.text = actualTxtNum.ToString("F1");
				} else if(isSecondsPerWord){
					float actualTxtNum = actualValue * fillIMG.fillAmount;
					actualTXT.text = actualTxtNum.ToString("F1");
				}
				
			} else if(startedTimer != 0 && fillIMG.fillAmount >= maxFillAmount && !aniFinished){
				aniFinished = true;
				if(isLettersUsed){
					actualTXT.text = GameData.GAME_letterUseCount.ToString();
				} else if(isBestWord){
					actualTXT.text = GameData.GAME_longestWordCount.ToString();
				} else if(isAccuracy){
					actualTXT.text = actualValue.ToString()+"%";
				} else if(isAvgWordLength){
					actualTXT.text = actualValue.ToString("F1");
				} else if(isSecondsPerWord){
					actualTXT.text = actualValue.ToString("F1");
				}
			}

			// The activeSelf check makes the record banner and particles switch on only once,
			// after the fill has finished.
			if(isNewRecord && aniFinished && !newRecordGO.activeSelf){
				newRecordGO.SetActive(true);
				particlesGO.SetActive(true);
			}

		}

	
	}

}
