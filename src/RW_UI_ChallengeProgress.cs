/*
 * Caches the challenge grouping chosen by index in Start, then every frame shows the saved
 * completed count for that grouping against its total number of challenges.
 */
using UnityEngine;

public class RW_UI_ChallengeProgress : MonoBehaviour {

	public int ChallengeGrouping;
	public UILabel ProgressLabel;
	
	private ChallengeGrouping grouping;
	
	void Start()
	{
		var gameData = RW_GameData.GameData;
		grouping = gameData.ChallengeGroupings[ChallengeGrouping];
	}
	
	void Update()
	{
		var format  = Localization.Localize ("Completed {0}/{1} Missions");
		ProgressLabel.text = string.Format(format,RW_AppStartup.AppStartup.Settings.ChallengeStatus[ChallengeGrouping],grouping.Challenges.Count);
	}
		
}
