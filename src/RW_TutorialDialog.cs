/*
 * A single on-screen tutorial dialog, tracked in CurrentDialog, that can pause the game through
 * RW_WorldLoad.IsPaused. Instantiate replaces any current dialog, builds a new one from the
 * TutorialDialog resource under the UI camera, and applies the pause type. OnDestroy undoes the
 * pause and clears the static reference. OnDialogDismissed destroys the dialog once the input
 * delay has passed.
 */
using UnityEngine;

public class RW_TutorialDialog : MonoBehaviour
{
    public enum PauseType
    {
        None,
        WithOKDialog,
        Indefinite,
        ForShortTime,
    }


    /// <summary>
    /// Real-time seconds after creation during which OnDialogDismissed ignores input.
    /// </summary>
    public static readonly float InputIgnoreDelay = .45f;

    public static RW_TutorialDialog CurrentDialog;

    public UILabel TutorialLabel;
    public UITexture TutorialTexture;
    public PauseType pauseType;
    public GameObject PauseRoot;
    public float TimeCreated;

    public static RW_TutorialDialog Instantiate(string text, Texture texture, PauseType pauseType)
    {
        // Destroy takes effect at the end of the frame, so the old dialog's OnDestroy runs after
        // CurrentDialog already points at the new one. The check there keeps it from clearing the
        // new reference.
        if (CurrentDialog != null)
        {
            Destroy(CurrentDialog.gameObject);
        }

        // A null text only removes the existing dialog and returns null.
        if (text == null)
        {
            return null;
        }

        UICamera uiCamera = FindObjectOfType(typeof(UICamera)) as UICamera;
        GameObject dialogObject = RW_ResourceLoader.Instance.InstantiateResource("TutorialDialog");
        RW_TutorialDialog dialog = dialogObject.GetComponent<RW_TutorialDialog>();

        dialog.TutorialLabel.text = text;
        dialog.transform.parent = uiCamera.transform;

        // Must be set before DialogCreated, which reads it to decide on pausing.
        dialog.pauseType = pauseType;

        dialog.TutorialTexture.mainTexture = texture;
        
        CurrentDialog = dialog;

        dialog.DialogCreated();

        UIAnchor anchor = dialog.GetComponent<UIAnchor>();
        anchor.uiCamera = uiCamera.camera;

        return dialog;
    }

    public static void ClearDialog()
    {
        if (CurrentDialog != null)
        {
            Destroy(CurrentDialog.gameObject);
        }
    }

    private void DialogCreated()
    {
        TimeCreated = Time.realtimeSinceStartup;

        // Each pausing type adds one to the pause count, which OnDestroy releases once. PauseRoot
        // is shown only for WithOKDialog and ForShortTime.
        switch (pauseType)
        {
            case PauseType.None:
                PauseRoot.SetActive(false);
                break;
            case PauseType.WithOKDialog:
                RW_WorldLoad.IsPaused = true;
                PauseRoot.SetActive(true);
                break;
            case PauseType.Indefinite:
                PauseRoot.SetActive(false);
                RW_WorldLoad.IsPaused = true;
                break;
            case PauseType.ForShortTime:
                RW_WorldLoad.IsPaused = true;
                PauseRoot.SetActive(true);
                break;
        }
    }

    private void OnDestroy()
    {
        if (pauseType != PauseType.None)
        {
            RW_WorldLoad.IsPaused = false;
        }

        if (CurrentDialog == this)
        {
            CurrentDialog = null;
        }
    }

    private void OnDialogDismissed(GameObject sender)
    {
        // Uses real time because Time.timeScale is 0 while paused; for example, if the dialog was
        // created at 10.00, a tap at 10.30 is ignored and a tap at 10.45 or later closes it.
        if (Time.realtimeSinceStartup >= TimeCreated + InputIgnoreDelay)
        {
            Destroy(gameObject);
        }
    }
}
