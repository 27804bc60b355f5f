// Stand-in for NGUI 2.x widgets (UIWidget, UILabel, UISprite, UIFilledSprite, UITexture, UIAtlas): they keep their state; nothing is drawn.
using UnityEngine;

/// <summary>
/// Base of the drawn UI elements. Nothing is drawn here, so a widget only keeps what the game
/// sets: its tint and its place.
/// </summary>
public abstract class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// Tells the panel to rebuild the widget's geometry. Nothing is drawn here, so there is no
	/// geometry to rebuild.
	/// </summary>
	public virtual void MarkAsChanged()
	{
	}

	/// <summary>
	/// Puts the widget on whole pixels: position and size are rounded, with a size of at least 1.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Transform t = transform;
		Vector3 pos = t.localPosition;
		t.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
		Vector3 scale = t.localScale;
		t.localScale = new Vector3(Mathf.Max(1f, Mathf.Round(scale.x)), Mathf.Max(1f, Mathf.Round(scale.y)), scale.z);
		MarkAsChanged();
	}
}

/// <summary>
/// A line of text.
/// </summary>
public class UILabel : UIWidget
{
	public string text = "";
}

/// <summary>
/// A picture taken by name from an atlas.
/// </summary>
public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

/// <summary>
/// A sprite drawn only up to fillAmount (0 = empty, 1 = full).
/// </summary>
public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
}

/// <summary>
/// A widget that shows a whole texture. A texture set while a material is present goes into the
/// material, as the material is what draws it.
/// </summary>
public class UITexture : UIWidget
{
	public Material material;

	[SerializeField]
	Texture mTexture;

	public Texture mainTexture
	{
		get
		{
			if (material != null && material.mainTexture != null)
				return material.mainTexture;
			return mTexture;
		}
		set
		{
			mTexture = value;
			if (material != null)
				material.mainTexture = value;
			MarkAsChanged();
		}
	}
}

/// <summary>
/// A sheet of sprites. The game only hands atlases around by reference.
/// </summary>
public class UIAtlas : MonoBehaviour
{
}
