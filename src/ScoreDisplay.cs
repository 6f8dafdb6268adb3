using UnityEngine;

public class ScoreDisplay : MonoBehaviour 
{
    #region EVENT_HANDLER
    private void Start()
    {
        iTween.Init(gameObject);

        GameDataController.Instance.eventInitializeGameSessionData += cbInitializeGameSessionData;

        if (GameDataController.Instance.wwGameData != null)
            Reset();
    }

    private void cbInitializeGameSessionData()
    {
        Reset();
    }
    #endregion EVENT_HANDLER

	public tk2dTextMesh scoreValue;
    public int curScore;
	public int targetScore;
	public int bestScore;
    public bool bestScoreReached;
    public tk2dFontData normalScoreFont;
    public tk2dFontData bestScoreFont;

	public const float SCORE_DISPLAY_COUNT_TIME = 0.25f;

    
	public void Reset()
	{
        bestScoreReached = false;
        curScore = GameDataController.Instance.wwGameData.current_round_score;
        bestScore = SaveData_Local_Controller.Instance.ceUserAccountData.user.best_score;
        targetScore = 0;
		scoreValue.text = curScore.ToString();
        scoreValue.Commit();
	}

    /// <summary>
    /// Updates the amount of score using iTween to give a countup effect
    /// </summary>
    /// <param name="deltaScore">Score to add.</param>
    public void UpdateTotalScore( int deltaScore )             
    {
        // With curScore 100 and deltaScore 50, the count runs from 100 to 150.
        targetScore = curScore + deltaScore;   // curent_round_score would (should) already be increment by the new score value

		// Stop any current countups still happening
		iTween.Stop(gameObject);

		// Apply the countup effect
		iTween.ValueTo(this.gameObject, iTween.Hash( "name", "iTweenCountUpScore", 
		                                             "from", curScore, 
													 "to", targetScore,
		                                             "time", SCORE_DISPLAY_COUNT_TIME * GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED, 
		                                             "easeType", iTween.EaseType.easeInOutSine,
		                                             "onupdate", "OnCountUpScore",
													 "oncomplete", "OnCountUpScoreLogicComplete"));
        
        // curScore jumps to the target at once. A second call mid-count therefore starts from 150,
        // and iTween.Stop cuts the running count short.
        curScore = targetScore;
    }


    public delegate void EventCountUpScoreLogicComplete_EventHandler();
    public event EventCountUpScoreLogicComplete_EventHandler eventCountUpScoreLogicComplete;

    #region CALLBACKS
    /// <summary>
	/// Event triggered when score is updated
	/// </summary>
	/// <param name="value">Current score being displayed</param>
	void OnCountUpScore( float value )
	{
        // Rounding up lets the last frames show the full target; 149.2 shows as 150.
        scoreValue.text = Mathf.CeilToInt(value).ToString();
        scoreValue.Commit();

        // bestScore follows the count once it passes the saved best. bestScoreReached stays true
        // until Reset.
        if (value > bestScore)
        {
            if (!bestScoreReached)
            {
                bestScoreReached = true;
            }

            bestScore = Mathf.CeilToInt(value);
        }
    }

	void OnCountUpScoreLogicComplete()
	{
		if (eventCountUpScoreLogicComplete != null)
		{
			eventCountUpScoreLogicComplete();
		}
	}
    #endregion CALLBACKS

}
