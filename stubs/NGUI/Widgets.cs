// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UI2DSprite, UITexture) and UIPanel: nothing is
// drawn; each keeps what the scripts set.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Center }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { color.a = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Snaps the widget to whole pixels; a subclass first takes the size of what it shows.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
		base.MakePixelPerfect();
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
