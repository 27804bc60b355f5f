/*
 * At start, shows or hides each artifact sprite from the level's saved artifact flags; flags past
 * the last sprite are ignored.
 */
using UnityEngine;

public class RW_UI_LevelSelectArtifacts : MonoBehaviour 
{
	public UISprite[] sprites;
	public RW_LevelInformation levelInfo;
	
	public void Start () 
	{
		bool[] artifacts = RW_AppStartup.AppStartup.Settings.GetArtifactsForLevel(levelInfo.InternalName);
		
		for(int i=0; i<artifacts.Length; i++)
		{
			if(i < sprites.Length)
			{
				sprites[i].gameObject.SetActive(artifacts[i]);
			}
		}
	}
}
