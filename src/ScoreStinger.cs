/*
 * Shows a floating "+points" popup for a scored word. Init stores the scores, writes the label
 * texts, picks perfect or plain mode and then calls StartAnimation. StartAnimation places the
 * popup, pops its scale, fades the visible labels and drifts it upward, and the final move's
 * completion stops all its tweens. The multiplier sprite is always hidden.
 */
using UnityEngine;

public class ScoreStinger : MonoBehaviour 
{
	// "PUBLIC" vars
	
	public string word = null;
	public int regularScore = 0;
	public int perfectScore = 0;
	public int multiplierScore = 0;
	
	public tk2dTextMesh pointLabel = null;
	public tk2dTextMesh pointLabelBackground = null;
	public tk2dTextMesh extraPointsLabel = null;
	public tk2dTextMesh extraPointsLabelBackground = null;
	public tk2dTextMesh perfectLabel = null;
	public tk2dSprite multiplierSprite = null;

	public Vector3 originalScale;
	
	// "PRIVATE" vars

	private bool _isPerfectScore = false;
	/// <summary>
	/// The perfect flag decides which label pair is shown and faded. The multiplier flag is set but
	/// only changes the label text.
	/// </summary>
	private bool _isMultiplierScore = false;
	
	#region MONOBEHAVIOUR_METHODS
	
	void Start () 
	{
		// Initialize ITween objects
		iTween.Init(gameObject);
	}
	
	#endregion
	
	#region PUBLIC_METHODS
	
	public void Init(string wordScored, int score, int pScore, int mScore)
	{
		word = wordScored;
		regularScore = score;
		perfectScore = pScore;
		multiplierScore = mScore;
		
		// originalScale is re-read from the current scale on every Init, so the pop is relative to
		// whatever scale the object has at that moment.
		originalScale = gameObject.transform.localScale;
		
		// Later calls overwrite earlier ones. For example, with score 10, pScore 0 and mScore 20,
		// both labels end up reading "+20". With neither bonus, the extra labels read "+-1" but
		// stay inactive.
		SetPointScore(regularScore.ToString(), "-1");
		
		if (perfectScore > 0)
		{
			SetPointScore(perfectScore.ToString(), perfectScore.ToString());
			_isPerfectScore = true;
		}
		else
		{
			_isPerfectScore = false;
		}
		
		if (multiplierScore > 0)
		{
			SetPointScore(multiplierScore.ToString(), multiplierScore.ToString());
			_isMultiplierScore = true;
		}
		else
		{
			_isMultiplierScore = false;
		}
		
		StartAnimation();
	}

	void StartAnimation()
	{		
		// Every run starts from this fixed local position at half the original scale, whatever
		// state an earlier animation left the object in.
		Vector3 curPosition = new Vector3(0.0f, 160.0f, -15.0f);
		gameObject.transform.localPosition = curPosition;
		
		Vector3 curScale = originalScale;
		curScale.y *= 0.5f;
		curScale.x *= 0.5f;
		gameObject.transform.localScale = curScale;
		
		pointLabel.gameObject.SetActiveRecursively(!_isPerfectScore);
		pointLabelBackground.gameObject.SetActiveRecursively(!_isPerfectScore);
		extraPointsLabel.gameObject.SetActiveRecursively(_isPerfectScore);
		extraPointsLabelBackground.gameObject.SetActiveRecursively(_isPerfectScore);
		multiplierSprite.gameObject.SetActiveRecursively(false);
		perfectLabel.gameObject.SetActiveRecursively(_isPerfectScore);
		
		// t is half of HUDEVENTMOVE_WORDSCORING × speed. For t = 0.25, the popup grows to 1.5×
		// over 0–0.25 s, shrinks back and fades over 0.25–0.5 s, and rises 50 units over 0.5–1.0
		// s.
		float timeDelay = GlobalReferences.HUDEVENTMOVE_WORDSCORING*GlobalReferences.WORDWAYS_GAMESIM_ANIMATION_SPEED/2.0f;

		curScale = originalScale;
		curScale.y *= 1.5f;
		curScale.x *= 1.5f;
		iTween.ScaleTo(gameObject, iTween.Hash("name", "wordScoring", "scale", curScale, "time", timeDelay, "easetype", iTween.EaseType.easeInQuad));
		iTween.ScaleTo(gameObject, iTween.Hash("name", "wordScoring", "scale", originalScale, "time", timeDelay, "delay", timeDelay, "easetype", iTween.EaseType.easeOutQuad));
		
		// The labels shown are the ones that fade: the extra-points labels with a perfect score,
		// the plain labels otherwise.
		if (_isPerfectScore == true)
		{
			iTween.ValueTo(extraPointsLabel.gameObject, iTween.Hash("name", "wordScoring", "from", 1.0f, "to", 0.0f, "time", timeDelay, "delay", timeDelay, "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
			iTween.ValueTo(extraPointsLabelBackground.gameObject, iTween.Hash("name", "wordScoring", "from", 1.0f, "to", 0.0f, "time", timeDelay, "delay", timeDelay, "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
		}
		else
		{
			iTween.ValueTo(pointLabel.gameObject, iTween.Hash("name", "wordScoring", "from", 1.0f, "to", 0.0f, "time", timeDelay, "delay", timeDelay, "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
			iTween.ValueTo(pointLabelBackground.gameObject, iTween.Hash("name", "wordScoring", "from", 1.0f, "to", 0.0f, "time", timeDelay, "delay", timeDelay, "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
		}
		
		if (_isPerfectScore == true)
		{
			iTween.ValueTo(perfectLabel.gameObject, iTween.Hash("name", "wordScoring", "from", 1.0f, "to", 0.0f, "time", timeDelay, "delay", timeDelay, "easetype", iTween.EaseType.easeInExpo, "onupdate", "OnUpdateTweenAlpha"));
		}
		
		curPosition.y += 50.0f;
		// The move is the last tween to finish (after 4t), so its oncomplete callback can stop
		// every tween on the object.
		iTween.MoveTo(gameObject, iTween.Hash("name", "wordScoring", "position", curPosition, "time", timeDelay*2.0f, "delay", timeDelay*2.0f, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "OnScoringAnimationComplete"));
	}
	
	public void OnScoringAnimationComplete()
	{
		// clear out itweens attached to word
		iTween.Stop(gameObject);
	}
	#endregion
	
	#region PRIVATE_METHODS
	void SetPointScore(string score, string extraPoints)
	{
		// Labels are committed once all four texts are set, so the text meshes rebuild with the
		// new strings.
		this.pointLabel.text = "+" + score;
		pointLabelBackground.text = "+" + score;
		
		extraPointsLabel.text = "+" + extraPoints;
		extraPointsLabelBackground.text = "+" + extraPoints;
		
		this.pointLabel.Commit();
		this.pointLabelBackground.Commit();
		
		this.extraPointsLabel.Commit();
		this.extraPointsLabelBackground.Commit();
	}
	#endregion
}
