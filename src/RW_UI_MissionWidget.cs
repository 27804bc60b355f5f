/*
 * Fills in one mission row: its localized description, an optional progress bar, a rank icon or
 * completed check, and grey tints for inactive rows. Progress is read by building, through
 * reflection, the challenge object named by ChallengeClass and handing it the saved progress
 * string.
 */
using System;
using UnityEngine;

public class RW_UI_MissionWidget : MonoBehaviour {
    public int ChallengeGroupIndex;
    
    public UILabel DescriptionLabel;
    public GameObject[] RankObjectWidgets;
    public GameObject CompletedCheck;
    
    public GameObject ProgressUI;
    public UIFilledSprite ProgressBar;
    
    public void SetupForMissionUI(ChallengeData challengeData, bool completed, bool active, string progress = "") {
        // A null challenge only sets the placeholder text and leaves every other widget as it was.
        if (challengeData == null) {
            DescriptionLabel.text = Localization.Localize("No Mission Available");
            return;
        }
        
        if (ProgressUI != null) {
            if (challengeData.ReportsProgress && !completed && active) {
                // If this challenge reports progress, show it.
                object[] parameters = {challengeData};
                // ChallengeClass must name a type that Type.GetType can resolve and that has a
                // constructor taking the ChallengeData; the saved string is assigned before the
                // progress values are read.
                Type challengeType = Type.GetType(challengeData.ChallengeClass);
                RW_ChallengeBase theChallenge = Activator.CreateInstance(challengeType, parameters) as RW_ChallengeBase;
                theChallenge.SerializedString = progress;
                
                ProgressUI.SetActive(true);
                // The float cast avoids integer division, so 3 of 4 gives 0.75.
                ProgressBar.fillAmount = theChallenge.CurrentProgress / (float)theChallenge.MaxProgress;
            } else {
                ProgressUI.SetActive(false);
            }
        }
        
        DescriptionLabel.text = Localization.Localize(challengeData.Description);
        
        if (active) {
            DescriptionLabel.color = Color.white;
        } else {
            DescriptionLabel.color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
        }

        // DifficultyRank counts from 1, so rank 2 lights RankObjectWidgets[1]. Completion sets -1,
        // so no rank icon matches and only the check shows.
        int whichDifficulty = challengeData.DifficultyRank - 1;
        if (completed) {
            CompletedCheck.SetActive(true);
            whichDifficulty = -1;
        } else {
            CompletedCheck.SetActive(false);
        }

        for (int i=0; i<RankObjectWidgets.Length; i++) {
            RankObjectWidgets[i].SetActive(whichDifficulty == i);
        }
        
        // Every child sprite, including the rank icons and the check, is tinted to match the row's
        // active state.
        UISprite[] spritesInChildren = GetComponentsInChildren<UISprite>();
        foreach (UISprite s in spritesInChildren) {
            if (active) {
                s.color = Color.white;
            } else {
                s.color = new Color(0.6f, 0.6f, 0.6f, 1.0f);
            }
        }
    }
}
