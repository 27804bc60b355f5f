/*
 * Widgets are created by the widget manager, which sets the group index and manager before Start
 * runs. Start records the resting position, loads the group's current challenge if Setup has not
 * run, and slides in from the right when the widget replaces an earlier one. DoTransitionOff
 * slides it left by a screen width; when that ends it asks the challenge manager to replace the
 * challenge, has the manager build a fresh widget for the same group and destroys itself, and the
 * fresh widget's SwapCompleted then lets the manager move on.
 */
using UnityEngine;

/// <summary>
/// Challenge widget is a UI element that displays the current challenge of the group it corresponds to
/// 
/// It has a set of objects corresponding to ranks, of which only the one for the challenge's rank is shown and triggered
/// 
/// Challenge widget also transitions itself off and on screen when its challenge is replaced
/// </summary>
public class RW_UI_ChallengeWidget : MonoBehaviour {

	public int ChallengeGroupIndex;

	public UILabel DescriptionLabel;
	
	public GameObject[] RankObjectWidgets;

	public RW_UI_ChallengeWidgetManager WidgetManager;
	
	public GameObject ProgressUI;
	public UIFilledSprite ProgressBar;
	
	private TweenPosition positionTweener;
	private Vector3 initialPosition;
	public static float TransitionLength = 0.5f;
	
	private RW_ChallengeBase challenge;
	
	public bool DebugMe;

	public event SwapCompletedHandler SwapCompleted;

	/// <summary>
	/// True only for a completed challenge, or for any challenge while DebugMe is set; the manager
	/// uses it to pick which widgets to trigger.
	/// </summary>
	public bool NeedsUpdating
	{
		get{ return challenge != null && ( DebugMe || challenge.Completed); }
	}

	[HideInInspector]
	public bool TransitionFromOffscreen;


	void Start () {
		initialPosition = transform.localPosition;
		if(!setup) Setup();
		if(TransitionFromOffscreen)
		{
			TransitionOn();
		}
	}
	
	private void OnFinishedTransitioningOff(UITweener tween)
	{
		// Unsubscribed first so this handler runs only once per transition.
		positionTweener.onFinished -= OnFinishedTransitioningOff;			
		
		if( challenge != null && RW_ChallengeManager.Instance != null )
		{
			RW_ChallengeManager.Instance.ReplaceChallenge(challenge);
			Setup();
		}
		
		// The manager builds the replacement widget, dropping its subscription to this one's
		// SwapCompleted, before this object is destroyed.
		WidgetManager.ReplaceWidget(ChallengeGroupIndex);
		Destroy(gameObject);
	}
	
	private void OnFinishedTransitioningOn( UITweener tween )
    {
        positionTweener.onFinished -= OnFinishedTransitioningOn;
        positionTweener = null;
        
        if( SwapCompleted != null )
        {
            SwapCompleted();    
        }
    }
	
	private void TransitionOff()
	{		
		Vector3 targetPosition = new Vector3(transform.localPosition.x - Screen.width, transform.localPosition.y, transform.localPosition.z);
		positionTweener = TweenPosition.Begin( gameObject,  TransitionLength, targetPosition );
        positionTweener.onFinished += OnFinishedTransitioningOff;
	}
	
	private void TransitionOn()
	{
		// Starts one screen width to the right of the resting spot, keeping the current y and z,
		// then tweens back to initialPosition.
		transform.localPosition = new Vector3(initialPosition.x + Screen.width, transform.localPosition.y, transform.localPosition.z);
		positionTweener = TweenPosition.Begin(gameObject, TransitionLength, initialPosition);
        positionTweener.onFinished += OnFinishedTransitioningOn;
	}
	
	private bool setup;
	
	public void Setup()
	{
		if( RW_ChallengeManager.Instance == null )
			return;
	
		// Pulls the group's current challenge by ChallengeGroupIndex; while no challenge manager
		// exists it returns early and setup stays false.
		challenge = RW_ChallengeManager.Instance.CurrentChallenges[ChallengeGroupIndex];
		Setup (challenge);
	}
	
    public void Setup(RW_ChallengeBase challengeIn )
    {
        challenge = challengeIn;
		
     	if( challenge == null )
        {
            DescriptionLabel.text = Localization.Localize("No Mission Available");
            return;
        }
		if( ProgressUI != null )
		{
			if(challenge.Data.ReportsProgress)
			{
				ProgressUI.SetActive(true);
				// Cast before dividing so progress is fractional, e.g. 3 of 4 gives 0.75 rather
				// than integer 0.
				ProgressBar.fillAmount = (float)challenge.CurrentProgress / challenge.MaxProgress;
			}
			else
			{
				ProgressUI.SetActive(false);	
			}
		}
		
		
		DescriptionLabel.text = Localization.Localize(challenge.Text);

        // RankPoints counts from 1, so a challenge worth 2 points shows RankObjectWidgets[1] and
        // hides the rest.
        int rank = challenge.RankPoints() - 1;

        for( int index = 0 ; index < RankObjectWidgets.Length ; index++ )
        {
           	RankObjectWidgets[index].SetActive(rank == index);
            RankObjectWidgets[index].GetComponent<RW_UI_RankGrenadeManager>().WidgetManager = WidgetManager;    
        }
		
		setup = true;
    }
	
	public void Trigger()
	{
		if( NeedsUpdating)
		{
			int rank = challenge.RankPoints() - 1;
			// A rank past the end of the array logs a warning instead of triggering a rank object.
			if(rank < RankObjectWidgets.Length)
			{
				RankObjectWidgets[rank].SendMessage("OnNextGrenade");
			}
			else
			{
				RW_Log.Warning("Rank Points awarded are larger than maximum widget supports!");
			}
		}
	}

	public void DoTransitionOff()
	{
		TransitionOff();
	}
	
	public	void OnRefresh()
	{
		if(challenge != null && ProgressUI != null && challenge.Data.ReportsProgress)
		{
			ProgressUI.SetActive(true);
			ProgressBar.fillAmount = (float)challenge.CurrentProgress / challenge.MaxProgress;
		}
	}

	public delegate void SwapCompletedHandler();

}
