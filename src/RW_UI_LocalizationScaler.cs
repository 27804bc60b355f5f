using UnityEngine;

public class RW_UI_LocalizationScaler : MonoBehaviour
{
	/*Options: 
	 * af		Afrikaans
	 * az		Azerbaijani
	 * id		Indonesian
	 * ms		Malay
	 * ca		Catalan
	 * cs		Czech
	 * da		Danish
	 * de		German
	 * et		Estonian
	 * en		English
	 * es		Spanish
	 * eu		Basque
	 * fil		Filipino
	 * fr		French
	 * hr		Croatian
	 * it		Italian
	 * lv		Latvian
	 * lt		Lithuanian
	 * hu		Hungarian
	 * nl		Dutch
	 * no		Norwegian
	 * uz		Uzbek
	 * pl		Polish
	 * pt		Portuguese
	 * ro		Romanian
	 * sk		Slovak
	 * sl		Slovenian
	 * fi		Finnish
	 * sv		Swedish
	 * vi		Vietnamese
	 * tr		Turkish
	 * el		Greek
	 * be		Belarusian
	 * bg		Bulgarian
	 * mk		Macedonian
	 * mn		Mongolian
	 * ru		Russian
	 * sr		Serbian
	 * uk		Ukrainian
	 * iw		Hebrew
	 * ar		Arabic
	 * ur		Urdu
	 * hi		Hindi
	 * th		Thai
	 * ka		Georgian
	 * ko		Korean
	 * my		Myanmar
	 * xx		test language
*/
	public Vector3 NewLocalScale;
	public string[] Languages;
	
	
	/// <summary>
	/// Applies NewLocalScale when the current language appears in Languages; duplicate entries just
	/// set the same scale again.
	/// </summary>
	public void Start()
	{
		foreach(string lang in Languages)
		{
			if(lang == Localization.instance.currentLanguage)
			{
				RW_Log.Log("Languages:"+lang+" Current: "+Localization.instance.currentLanguage);
				this.transform.localScale = NewLocalScale;
			}
		}
	}
}
