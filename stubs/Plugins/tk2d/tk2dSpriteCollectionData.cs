// Stand-in for tk2d's sprite collection: the game names the type only (tk2dRuntime.ISpriteCollectionForceBuild).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}
