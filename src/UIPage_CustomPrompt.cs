/*
 * A modal prompt page with a title, a description and up to two buttons, accept and decline, whose
 * texts and layout come from its UIPageData_CustomPrompt. Start hooks the Button_NGUI click
 * events, and Initialize copies the data's texts into the labels and shows or hides each button by
 * button_arrangement. A click records its type, raises the base click event, runs callback or
 * errback and pops the page on the data's camera. Once hiding finishes, OnHideCompleteEvent opens
 * any web link stored for the clicked button.
 */
using UnityEngine;
using System;

public class UIPage_CustomPrompt : UIPage
{
    [SerializeField] private UILabel label_accept;
    [SerializeField] private UILabel label_decline;
    [SerializeField] private UILabel label_title;
    [SerializeField] private UILabel label_description;

    [SerializeField] private UIButton accept_ui_button;
    [SerializeField] private UIButton decline_ui_button;

    /// <summary>
    /// Start and the visibility properties skip a button left unassigned.
    /// </summary>
    [SerializeField] public Button_NGUI accept_button;
    [SerializeField] public Button_NGUI decline_button;

    public bool target_accept_button;
    public bool target_decline_button;

    /// <summary>
    /// Set by the click handlers and cleared in OnHideCompleteEvent, so they are true only between
    /// a click and the end of the hide.
    /// </summary>
    private bool accepted = false;
    private bool declined = false;

    /// <summary>
    /// callback runs on accept and errback on decline, after the click event and before the page is
    /// popped; a null value is skipped.
    /// </summary>
    public Action callback = null;
    public Action errback = null;

    /// <summary>
    /// The getter reads the button's collider and returns false when no button is assigned; the
    /// setter passes the value to Util's collision toggle on the button's GameObject.
    /// </summary>
    public bool accept_enabled
    {
        get { return accept_button != null && accept_button.collider.enabled; }
        set
        {
            if (value)
            {
				Util.Instance.EnableGameObjectCollision( accept_button.gameObject, true );
            }
            else
            {
				Util.Instance.EnableGameObjectCollision( accept_button.gameObject, false );
			}
        }
    }

    /// <summary>
    /// The setter shows or hides the accept button together with all its children; a prompt laid
    /// out without the button has nothing to show.
    /// </summary>
    public bool accept_visible
    {
        get { return accept_button != null && accept_button.gameObject.active; }
        set
        {
            if (accept_button == null)
            {
                return;
            }
            if (value)
            {
				Util.Instance.ActivateNGUIGameObjectAndChildren( accept_button.gameObject );
            }
            else
            {
				Util.Instance.DeactivateNGUIGameObjectAndChildren( accept_button.gameObject );
            }
        }
    }

    /// <summary>
    /// Same as accept_enabled, for the decline button.
    /// </summary>
    public bool decline_enabled
    {
        get { return decline_button != null && decline_button.collider.enabled; }
        set
        {
            if (value)
            {
				Util.Instance.EnableGameObjectCollision( decline_button.gameObject, true );
            }
            else
            {
				Util.Instance.EnableGameObjectCollision( decline_button.gameObject, false );
			}
        }
    }

    /// <summary>
    /// Mirrors accept_visible for the decline button: a null button makes the getter false and the
    /// setter do nothing.
    /// </summary>
    public bool decline_visible
    {
        get { return decline_button != null && decline_button.gameObject.active; }
        set
        {
            if (decline_button == null)
            {
                return;
            }
            if (value)
            {
				Util.Instance.ActivateNGUIGameObjectAndChildren( decline_button.gameObject );
            }
            else
            {
				Util.Instance.DeactivateNGUIGameObjectAndChildren( decline_button.gameObject );
			}
        }
    }

    /// <summary>
    /// These read and write the label text directly, with no copy kept on the page.
    /// </summary>
    public string accept
    {
        get { return label_accept.text; }
        set { label_accept.text = value; }
    }
    public string decline
    {
        get { return label_decline.text; }
        set { label_decline.text = value; }
    }
    public string title
    {
        get { return label_title.text; }
        set { label_title.text = value; }
    }
    public string description
    {
        get { return label_description.text; }
        set { label_description.text = value; }
    }

	/// <summary>
	/// Handlers are added before base.Start, and Start runs once per object, so each button gets
	/// one subscription.
	/// </summary>
	protected override void Start()
	{
		if( accept_button != null )
		{
			accept_button.onButtonClick += new Button_NGUI.OnButtonClick_EventHandler( cbAcceptClicked );
		}
		if( decline_button != null )
		{
			decline_button.onButtonClick += new Button_NGUI.OnButtonClick_EventHandler( cbDeclineClicked );
		}
		base.Start();
	}
	
    /// <summary>
    /// The cast throws if the page was given another data type; texts are set before the
    /// arrangement is applied and before base.Initialize.
    /// </summary>
    public override void Initialize()
    {
        var typed_data = ((UIPageData_CustomPrompt)uiPageData);

        label_title.text = typed_data.title;
        label_description.text = typed_data.description;
        accept = typed_data.accept;
        decline = typed_data.decline;

        InitializeButtonArrangement();

        base.Initialize();
    }

    public override void WriteToData(string jsonData)
    {
    }

    /// <summary>
    /// Ok and Yes show accept only, Skip shows decline only, OkCancel, YesNo and SkipOk show both,
    /// and None hides both; any other value leaves the buttons as they were. Captions come from the
    /// data, not from the arrangement.
    /// </summary>
    public void InitializeButtonArrangement()
    {
        var typed_data = ((UIPageData_CustomPrompt)uiPageData);

        switch (typed_data.button_arrangement)
        {
            case GlobalReferences.UIPageButtonArrangement.Arrangement_None:
                accept_visible = false;
                decline_visible = false;
                break;

            case GlobalReferences.UIPageButtonArrangement.Arrangement_Ok:
                accept_visible = true;
                decline_visible = false;
                break;

            case GlobalReferences.UIPageButtonArrangement.Arrangement_OkCancel:
                accept_visible = true;
                decline_visible = true;
                break;

            case GlobalReferences.UIPageButtonArrangement.Arrangement_Yes:
                accept_visible = true;
                decline_visible = false;
                break;

            case GlobalReferences.UIPageButtonArrangement.Arrangement_YesNo:
                accept_visible = true;
                decline_visible = true;
                break;

            case GlobalReferences.UIPageButtonArrangement.Arrangement_Skip:
                accept_visible = false;
                decline_visible = true;
                break;

            case GlobalReferences.UIPageButtonArrangement.Arrangement_SkipOk:
                accept_visible = true;
                decline_visible = true;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// The link and title are stored on the page data and acted on only after the page finishes
    /// hiding following an accept click.
    /// </summary>
    public virtual void SetAcceptLink( string title, string link )
    {
        var typed_data = ((UIPageData_CustomPrompt)uiPageData);
        typed_data.accept_web_link = link;
        typed_data.accept_web_title = title;
    }

    public virtual void SetDeclineLink( string title, string link )
    {
        var typed_data = ((UIPageData_CustomPrompt)uiPageData);
        typed_data.decline_web_link = link;
        typed_data.decline_web_title = title;
    }

    /// <summary>
    /// lastClickType is set before OnButtonClickedEvent so listeners and the later
    /// OnHideCompleteEvent see eClick_Ok; callback runs before PopUIPage.
    /// </summary>
    protected virtual void cbAcceptClicked()
    {
        Util.Instance.DebugLog(">>UIDIALOG<< OnAcceptClicked" + this.name, Color.magenta);
        accepted = true;

        lastClickType = UIPage.eButtonClick.eClick_Ok;
        OnButtonClickedEvent();

        if (callback != null)
        {
            callback();
        }
        UIPage_Controller.ins.PopUIPage(uiPageData.cameraType);
    }

    /// <summary>
    /// Mirrors cbAcceptClicked with eClick_Close and errback, so the hide step picks the decline
    /// link.
    /// </summary>
    protected virtual void cbDeclineClicked()
    {
        Util.Instance.DebugLog(">>UIDIALOG<< OnDeclineClicked" + this.name, Color.magenta);
        declined = true;

        lastClickType = UIPage.eButtonClick.eClick_Close;
        OnButtonClickedEvent();

        if (errback != null)
        {
            errback();
        }
        UIPage_Controller.ins.PopUIPage(uiPageData.cameraType);
    }

    public override void OnHideCompleteEvent()
    {
        // OPEN THE URL
        var typed_data = ((UIPageData_CustomPrompt)uiPageData);
        // Only the link for the last click type is opened, and a link equal to string.Empty is
        // skipped.
        if (lastClickType == eButtonClick.eClick_Ok &&
            typed_data.accept_web_link != string.Empty)
        {
            Application.OpenURL(typed_data.accept_web_link);
        }
        else if (lastClickType == eButtonClick.eClick_Close &&
                typed_data.decline_web_link != string.Empty)
        {
            Application.OpenURL(typed_data.decline_web_link);
        }

        base.OnHideCompleteEvent();
        // Cleared after the base hide handling, ready for the next showing.
        accepted = false;
        declined = false;
    }
}
