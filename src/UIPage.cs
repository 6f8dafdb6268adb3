using UnityEngine;
using System.Collections;

/// <summary>
/// Base page that slides or pops in and out. On completion it logs Open or Closed analytics and
/// raises events, and hiding always destroys the page.
/// </summary>
public class UIPage : MonoBehaviour {
	
	public UIPageData uiPageData;
	protected const float tween_time = 0.25f;
	
	public enum eButtonClick {
		eClick_Close,
		eClick_Ok
	};
	
	// Events.
	public delegate void OnDisplayComplete_EventHandler(UIPage thisDialog);
	public  event OnDisplayComplete_EventHandler onDisplayComplete;
	public delegate void OnHideComplete_EventHandler(UIPage thisDialog);
	public  event OnHideComplete_EventHandler onHideComplete;
	public delegate void OnButtonClicked_EventHandler(UIPage thisDialog, UIPage.eButtonClick clickType);
	public  event OnButtonClicked_EventHandler onButtonClicked;
	
	
	// Menu properties.
	public UIPage.eButtonClick lastClickType;
	public string uiPageName;
	public bool logMenuEvents = true;
	public bool reset_button_labels = true;
	public GameObject pageRoot;
	public GameObject backgroundCollider;
	protected TweenPosition tween_position;
	protected TweenScale tween_scale;
	
	protected bool initialized = false;
	
	
	protected virtual void Awake() {
	}
	
	
	/// <summary>
	/// Use this for initialization
	/// </summary>
	protected virtual void Start () {
	
	}
	
	
	protected virtual void Cleanup () {
	
	}
	
	
	public virtual void Initialize() {
		initialized = true;
	}
	
	
	public virtual void WriteToData(string jsonData) {
		
	}
	
	
	/// <summary>
	/// Update is called once per frame
	/// </summary>
	protected virtual void Update () {
		
	}
	
	
	/// <summary>
	/// Called when [enable dialog].
	/// </summary>
	/// <param name="enable">If set to <c>true</c> [enable].</param>
	public virtual void EnableDialog(bool enable) {
		if(pageRoot != null) {
			pageRoot.active = enable;
		}
	}
	
	
	/// <summary>
	/// Called when [enable each time].
	/// </summary>
	protected virtual void OnEnable () {	
		EnableBackgroundCollider(true);
		

		if(pageRoot != null) {
			// refresh the panel at this page's root
			UIPanel panel = pageRoot.GetComponent<UIPanel>();
			// The panel is refreshed so NGUI redraws widgets after the page becomes active again.
			if (panel) {
				panel.Refresh();
			}
		}
	}
	
	
	/// <summary>
	/// Called when the dis.
	/// </summary>
	protected virtual void OnDisable() {
		// pageRoot is used without a null check here, unlike in EnableDialog.
		StopTweens();
		pageRoot.transform.localScale = Vector3.one;
		EnableBackgroundCollider(false);
	}
	
	
	/// <summary>
	/// Enables the background collider.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> [enable].</param>
	protected virtual void EnableBackgroundCollider(bool enable) {
		if(backgroundCollider != null) {
			backgroundCollider.active = enable;
		}
	}
	
	
	/// <summary>
	/// Stops the tweens.
	/// </summary>
	protected virtual void StopTweens() {
		// coTweenDisplayPopup is started by name, so it stops here; the others are started by
		// method reference, which string StopCoroutine does not stop.
		StopCoroutine("coTweenDisplay");
		StopCoroutine("coTweenDisplayPopup");
		StopCoroutine("coTweenHidePopup");
		StopCoroutine("coTweenHideTransition");
		
		if(tween_position != null) {
			tween_position.Stop();
			tween_position = null;
		}
		
		if(tween_scale != null) {
			tween_scale.Stop();
			tween_scale = null;
		}
	}
	
	
	/// <summary>
	/// Displays the transition.
	/// </summary>
	/// <param name="originalPos">Original pos.</param>
	/// <param name="targetPos">Target pos.</param>
	public virtual void DisplayTransition(Vector3 originalPos, Vector3 targetPos) {
		EnableDialog(true);
		StartCoroutine(coTweenDisplay(originalPos, targetPos));
	}
	
	
	/// <summary>
	/// Displays the pop up.
	/// </summary>
	/// <param name="originalPos">Original pos.</param>
	public virtual void DisplayPopUp(Vector3 originalPos) {
		EnableDialog(true);
		StartCoroutine("coTweenDisplayPopup", originalPos);
	}
	
	
	public virtual void ShowPopUp(Vector3 originalPos) {
		EnableDialog(true);
		// Instant show with no tween; the display-complete event fires synchronously.
		pageRoot.transform.localPosition = originalPos;
		pageRoot.transform.localScale = Vector3.one;
		
		OnDisplayCompleteEvent();
	}
	
	
	/// <summary>
	/// Coroutine - coTweenDisplay
	/// </summary>
	/// <returns>The tween display.</returns>
	/// <param name="originalPos">Original position.</param>
	/// <param name="targetPos">Target position.</param>
	IEnumerator coTweenDisplay(Vector3 originalPos, Vector3 targetPos) {
		pageRoot.transform.localPosition = originalPos;
		pageRoot.transform.localScale = Vector3.one;
		
		tween_position = TweenPosition.Begin(pageRoot, tween_time, targetPos);
		
		yield return new WaitForSeconds(tween_time);
		
		OnDisplayCompleteEvent();
	}
	
	
	/// <summary>
	/// Coroutine - coTweenDisplayPopup
	/// </summary>
	/// <returns>The tween display popup.</returns>
	/// <param name="originalPos">Original position.</param>
	IEnumerator coTweenDisplayPopup(Vector3 originalPos) {
		pageRoot.transform.localPosition = originalPos;
		// Popups grow from 0.2 to full scale, matching the 0.2 that coTweenHidePopup shrinks back
		// to.
		pageRoot.transform.localScale = Vector3.one * 0.2f;

		tween_scale = TweenScale.Begin(pageRoot, tween_time, Vector3.one);
		
		yield return new WaitForSeconds(tween_time);
		
		OnDisplayCompleteEvent();
	}
	
	
	/// <summary>
	/// Hides the transition.
	/// </summary>
	/// <param name="originalPos">Original pos.</param>
	/// <param name="targetPos">Target pos.</param>
	public virtual void HideTransition(Vector3 originalPos, Vector3 targetPos) {
		StopTweens();
		StartCoroutine(coTweenHideTransition(originalPos, targetPos));
	}
	
	
	/// <summary>
	/// Hides the transition popup.
	/// </summary>
	/// <param name="originalPos">Original pos.</param>
	public virtual void HideTransitionPopup(Vector3 originalPos) {
		StopTweens();
		StartCoroutine(coTweenHidePopup(originalPos));
	}


	/// <summary>
	/// Hides the popup.
	/// </summary>
	/// <param name="originalPos">Original pos.</param>
	public virtual void HidePopup(Vector3 originalPos) {
		StopTweens();

		pageRoot.transform.localScale = Vector3.one;
		pageRoot.transform.localPosition = originalPos;
		
		OnHideCompleteEvent();
	}
	
	
	/// <summary>
	/// Coroutine - coTweenHideTransition
	/// </summary>
	/// <returns>The tween hide transition.</returns>
	/// <param name="originalPos">Original position.</param>
	/// <param name="targetPos">Target position.</param>
	IEnumerator coTweenHideTransition(Vector3 originalPos, Vector3 targetPos) {
		pageRoot.transform.localPosition = originalPos;
		
		tween_position = TweenPosition.Begin(pageRoot, tween_time, targetPos);
		
		yield return new WaitForSeconds(tween_time);
		
		OnHideCompleteEvent();
	}
	
	
	/// <summary>
	/// Coroutine - coTweenHidePopup
	/// </summary>
	/// <returns>The tween hide popup.</returns>
	/// <param name="originalPos">Original position.</param>
	IEnumerator coTweenHidePopup(Vector3 originalPos) {
		pageRoot.transform.localPosition = originalPos;
		
		// The shrink time scales with the current size, so a popup caught at half scale shrinks in
		// 0.125 s. The completion wait is still the full tween_time.
		float amountScaled = pageRoot.transform.localScale.x / 1.0f;
		tween_scale = TweenScale.Begin(pageRoot, tween_time * amountScaled, Vector3.one * 0.2f);
		
		yield return new WaitForSeconds(tween_time);
		
		OnHideCompleteEvent();
	}
	
	
	/// <summary>
	/// Called when [display complete event].
	/// </summary>
	public virtual void OnDisplayCompleteEvent() {
		if(logMenuEvents) {
			Analytics_Controller.Instance.OnEventMenuAction(uiPageName, "Open");
		}
		
		if(onDisplayComplete != null) {
			onDisplayComplete(this);
		}
	}
	
	
	/// <summary>
	/// Called when [hide complete event].
	/// </summary>
	public virtual void OnHideCompleteEvent() {
		Util.Instance.DebugLog(">>UIPage<< OnHideCompleteEvent", 14);
		
		// Listeners run before the page is destroyed, so they can still read its state, but they
		// must not keep a reference to it.
		EnableDialog(false);
		
		if(logMenuEvents) {
			Analytics_Controller.Instance.OnEventMenuAction(uiPageName, "Closed");
		}
		
		if(onHideComplete != null) {
			onHideComplete(this);
		}
	
		// DestroyImmediate removes the object at once, within this call, so no code may use this
		// page after the hide event.
		DestroyImmediate(gameObject);
	}
	
	
	/// <summary>
	/// Called when [button clicked event].
	/// </summary>
	public virtual void OnButtonClickedEvent() {
		if(onButtonClicked != null) {
			onButtonClicked(this,lastClickType);
		}
	}
}
