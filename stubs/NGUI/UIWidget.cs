// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): they hold their state, nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected Material mMat;
	protected bool mChanged = true;

	public Color color { get { return mColor; } set { mColor = value; mChanged = true; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; mChanged = true; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; mChanged = true; } }

	public virtual Material material { get { return mMat; } set { mMat = value; mChanged = true; } }

	public virtual Texture mainTexture
	{
		get { return mMat != null ? mMat.mainTexture : null; }
		set { if (mMat != null) mMat.mainTexture = value; mChanged = true; }
	}

	protected void Start()
	{
		OnStart();
	}

	/// <summary>
	/// Called from Start; subclasses put their set-up here.
	/// </summary>
	protected virtual void OnStart() { }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow }

	[SerializeField] protected string mText = "";
	[SerializeField] protected UIFont mFont;
	[SerializeField] protected Effect mEffectStyle = Effect.None;
	[SerializeField] protected Color mEffectColor = new Color(0f, 0f, 0f, 1f);
	[SerializeField] protected Vector2 mEffectDistance = new Vector2(1f, 1f);

	public virtual string text
	{
		get { return mText; }
		set
		{
			if (value == null) value = "";
			if (mText != value)
			{
				mText = value;
				mChanged = true;
			}
		}
	}

	public UIFont font { get { return mFont; } set { mFont = value; mChanged = true; } }

	public Effect effectStyle { get { return mEffectStyle; } set { mEffectStyle = value; mChanged = true; } }

	public Color effectColor { get { return mEffectColor; } set { mEffectColor = value; mChanged = true; } }

	public Vector2 effectDistance { get { return mEffectDistance; } set { mEffectDistance = value; mChanged = true; } }

	/// <summary>
	/// Size of the text in units of the label's scale: one unit per character (x, longest line) and per line (y).
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = (mText ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines)
				if (l.Length > longest) longest = l.Length;
			return new Vector2(longest, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;

	/// <summary>
	/// Part of the sprite shown, 0 to 1.
	/// </summary>
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); mChanged = true; }
	}
}

public class UITexture : UIWidget
{
	[SerializeField] protected Texture mTexture;
	[SerializeField] protected Shader mShader;

	/// <summary>
	/// The material's texture when it has one, else the texture given to the widget.
	/// </summary>
	public override Texture mainTexture
	{
		get { return mMat != null && mMat.mainTexture != null ? mMat.mainTexture : mTexture; }
		set
		{
			mTexture = value;
			if (mMat != null) mMat.mainTexture = value;
			mChanged = true;
		}
	}

	public Shader shader { get { return mMat != null ? mMat.shader : mShader; } }
}
