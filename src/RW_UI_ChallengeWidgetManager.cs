using UnityEngine;

/// <summary>
/// Widget manager for controlling state of the mission details UI
/// The main job of the widget manager is to process the current challenges from the challenge manager
/// 
/// Once every challenge is processed, the manager will inform any object that might need to know the challenges are finished
/// </summary>
public class RW_UI_ChallengeWidgetManager : MonoBehaviour {
	
	/// <summary>
	/// The manager handles one widget at a time. A widget that is triggered swaps itself out, and
	/// the finished swap moves the manager on to the next widget.
	/// </summary>
	public delegate void ChallengeWidgetManagerDoneHandler();

	public event ChallengeWidgetManagerDoneHandler	 ChallengeWidgetsUpdated;
		
	public GameObject eventReceiver;
	public string callWhenFinished;
	
	/// <summary>
	/// Tranforms for each object that will be awarded Challenge points
	/// </summary>
	public GameObject[] widgetTransforms;
	public GameObject widgetPrefab;

	
	public bool ShouldUpdateWidgets = true;
	
    /// <summary>
    /// Weather challenge checkmarks should be shown or not
    /// </summary>
    public bool shouldShowProgress = true;
	
	/// <summary>
	/// Determine if the dismiss button should be shown
	/// </summary>
	public bool ShowDismissButton;
	public GameObject DismissButton;
	public string dismissMessage;
	
	public bool DebugMe = true;
	
	private int currentlyUpdatingWidget ;
	
	private RW_UI_ChallengeWidget[] widgets;
	
	/// <summary>
	/// Grenade aim target
	/// </summary>
	public Vector3 AimTarget
	{
		get{ return GetComponentInChildren<RW_UI_RankPoints>().AimTarget; }
	}
	
	/// <summary>
	/// Turn off the dismiss button and setup the widgets
	/// </summary>
	void Awake()
	{
		EnableButton(false);
		// The index starts at -1 so the first NextWidget call begins at widget 0.
		currentlyUpdatingWidget = -1;
		widgets = new RW_UI_ChallengeWidget[widgetTransforms.Length];
		for( int index = 0 ; index < widgetTransforms.Length ; index++)
		{
			
			SetupWidget(index, false);
		}
		
	}
	
	/// <summary>
	/// Instantiate the widget prefab and add then to our tranform slot
	/// </summary>
	/// <param name="widgetGroup">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="replace">
	/// A <see cref="System.Boolean"/>
	/// </param>
	private void SetupWidget(int widgetGroup, bool replace)
	{
		var widget = Instantiate(widgetPrefab) as GameObject;
		
  		var challengeWidget = widget.GetComponent<RW_UI_ChallengeWidget>();
  		challengeWidget.ChallengeGroupIndex = widgetGroup;
  		challengeWidget.DebugMe = DebugMe;
  		challengeWidget.WidgetManager = this;
  		// A replacement widget slides in from off screen. The widgets made in Awake show up in
  		// place.
  		challengeWidget.TransitionFromOffscreen = replace;
  		
  		challengeWidget.SwapCompleted += SwapCompletedHandler;
  		
  		widgets[widgetGroup] = challengeWidget;
  		
  		// The position is set before parenting, and the scale is reset afterwards, so the widget
  		// sits on the slot in world space with unit local scale.
  		widget.transform.position = widgetTransforms[widgetGroup].transform.position;
  		widget.transform.parent =  widgetTransforms[widgetGroup].transform;
  		widget.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Fetch a new challenge from the master challenge system
	/// </summary>
	/// <param name="widgetGroup">
	/// Needed so we know which group to replace
	/// </param>
	public void ReplaceWidget( int widgetGroup )
	{	
		// Unsubscribing from the widget being replaced keeps its handler from firing twice during
		// the swap.
		if(widgets[widgetGroup] != null )
		{
			widgets[widgetGroup].SwapCompleted -= SwapCompletedHandler;
		}
		
		SetupWidget(widgetGroup, true);
	}
	
	public void Trigger()
	{
		ShowChallengesComplete();
	}

	/// <summary>
	/// Advance to the next widget and determine if all the widgets are finished
	/// </summary>
	private void NextWidget()
	{			
		
		// NextWidget goes forward past the widget that just finished. It stops at the first widget
		// that needs updating and picks up again when that widget's swap completes.
		currentlyUpdatingWidget++;
		
		if(ShouldUpdateWidgets)
		{
			while( currentlyUpdatingWidget < widgets.Length )
			{
				var widget = widgets[currentlyUpdatingWidget];
				
				if( widget.NeedsUpdating )
				{
					widget.Trigger();
					return;
				}
				currentlyUpdatingWidget++;
			}
		}
		// This runs once no widget is left to update, or right away when ShouldUpdateWidgets is
		// false.
		if (ChallengeWidgetsUpdated != null)
		{
			ChallengeWidgetsUpdated();
		}
		if( eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished) )
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Handler for when the a widget has finished updating and a new challenge has been added
	/// </summary>
	private void SwapCompletedHandler()
	{
		NextWidget();
	}
	
	/// <summary>
	/// Toggle the buttons visibility which indicates weather widgets have finished updating
	/// </summary>
	public void EnableButton(bool enable)
	{
		ShowDismissButton = enable;
		if(DismissButton != null)
		{
			DismissButton.SetActive(enable);
		}
	}

    /// <summary>
    /// Start processing the widgets if progress should be shown
    /// </summary>
    public void ShowChallengesComplete()
    {
        if (shouldShowProgress)
        {
            NextWidget();
        }
    }
	
	public void OnClose(GameObject sender)
	{
		if( eventReceiver != null && !string.IsNullOrEmpty(dismissMessage) )
		{
			eventReceiver.SendMessage(dismissMessage, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}

	public void OnDestroy()
	{
		// Unsubscribes so the destroyed manager can't be called back by widgets that outlive it.
		for(int index = 0 ; index < widgets.Length ; index++)
		{
			if(widgets[index] != null)
			{
				widgets[index].SwapCompleted -= SwapCompletedHandler;
			}
		}
	}
}
