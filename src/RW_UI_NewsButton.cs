/*
 * Mirrors the shared NewsIsNew flag onto the indicator every frame, toggling the indicator only
 * when the two differ.
 */
using UnityEngine;

public class RW_UI_NewsButton : MonoBehaviour {
    public GameObject NewIndicator;
    
    public void Awake() {
        NewIndicator.SetActive(false);
    }

    public void Update() {
        if (RW_NewsFetcher.NewsIsNew == true && !NewIndicator.activeInHierarchy) {
            NewIndicator.SetActive(true);
        } else if (RW_NewsFetcher.NewsIsNew == false && NewIndicator.activeInHierarchy) {
            NewIndicator.SetActive(false);
        }
    }
}
