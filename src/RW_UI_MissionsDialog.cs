/*
 * Builds the missions list on wake. For each challenge group it adds a header, then one cell per
 * challenge, stacking them downward by a running offset. A group's saved ChallengeStatus counts
 * its finished challenges, and that count decides which cells show as completed and which one is
 * active.
 */
using UnityEngine;
using System;

public class RW_UI_MissionsDialog : MonoBehaviour {
	
	public GameObject HeaderPrefab;
	public GameObject CellPrefab;
	
	public GameObject GridObject;
	
	/// <summary>
	/// Holds the Y position for the next child; each header takes 67 units and each cell 65.
	/// </summary>
	float currentOffset;

    void Awake() {
        currentOffset = -10.0f;

        for (int ii=0; ii<RW_GameData.GameData.ChallengeGroupings.Count; ii++) {
            int challengeStatus = RW_AppStartup.AppStartup.Settings.ChallengeStatus[ii];

            CreateHeader("Header_" + ii, RW_GameData.GameData.ChallengeGroupings[ii].Title);
            
            for (int jj=0; jj < RW_GameData.GameData.ChallengeGroupings[ii].Challenges.Count; jj++) {
                var key = String.Format("{0}_{1}", ii, challengeStatus);
                // The same progress string, keyed by group and status, goes to every cell in the
                // group; only the cell at index status is active and not completed, so only it
                // shows progress.
                string progressJSON = RW_AppStartup.AppStartup.Settings.ChallengeProgress[key];
                // With status 2, cells 0 and 1 are completed and active, cell 2 is active only,
                // and later cells are inactive.
                CreateCell("Cell_" + jj, RW_GameData.GameData.ChallengeGroupings[ii].Challenges[jj], jj <= challengeStatus-1, jj <= challengeStatus, progressJSON);
            }
        }
    }
    
	void Start() {
    }
	
	void Update() {
		
	}
	
	GameObject CreateHeader(string name, string description) {
		GameObject go = NGUITools.AddChild(GridObject.gameObject, HeaderPrefab);
		go.name = name;
		
		UILabel titleLabel = go.GetComponentInChildren<UILabel>();
		titleLabel.text = description;
		
		go.transform.localPosition = new Vector3(0.0f, currentOffset, 0.0f);
		currentOffset -= 67;
		
		return go;
	}
	
	GameObject CreateCell(string name, ChallengeData challengeData, bool completed, bool active, string progress = "") {
		GameObject go = NGUITools.AddChild(GridObject.gameObject, CellPrefab);
        RW_UI_MissionWidget widget = go.GetComponentInChildren<RW_UI_MissionWidget>();
        widget.SetupForMissionUI(challengeData, completed, active, progress);

		go.transform.localPosition = new Vector3(0.0f, currentOffset, 0.0f);
		currentOffset -= 65;
		
		return go;
	}

    public void OnClose(GameObject sender) {
        Destroy(gameObject);
    }
}
