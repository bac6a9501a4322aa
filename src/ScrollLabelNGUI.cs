/*
 * Shows a pooled floating text label: Init sets its text, colour, screen position and timer, then
 * Update moves it and sets its alpha every frame until lifeTime passes and End returns it to the
 * pool. Init relies on Awake having already found the child UILabel and the UIObject.
 */
using UnityEngine;

public class ScrollLabelNGUI : MonoBehaviour
{
	private UILabel label;

	private UIObject uiObject;

	private float timer;

	private float lifeTime;

	private float curspeed;

	private Vector2 trajectory;

	private float scrollSpeed = 1.5f;

	private float holdTime = 0.5f;

	private float fadeTime = 0.2f;

	private void Awake()
	{
		label = GetComponentInChildren<UILabel>();
		uiObject = GetComponent<UIObject>();
	}

	private void Update()
	{
		timer += Time.deltaTime;
		// With holdTime 0.5 and fadeTime 0.2, fade is 2.5 at the start, 1 at 0.3 s and 0 at 0.5 s;
		// speed stays at scrollSpeed until fade drops below 1, then follows fade.
		float fade = (holdTime - timer) / fadeTime;
		curspeed = ((fade < 1f) ? fade : curspeed);
		float x = ((trajectory != default(Vector2)) ? (trajectory.x * Time.deltaTime) : 0f);
		float y = ((trajectory != default(Vector2)) ? (curspeed * trajectory.y * Time.deltaTime) : (curspeed * Time.deltaTime));
		transform.Translate(new Vector3(x, y));
		label.color = new Color(label.color.r, label.color.g, label.color.b, fade);
		if (timer > lifeTime)
		{
			End();
		}
	}

	public void Init(string text, Vector3 pos, Color col = default(Color), Vector2 _trajectory = default(Vector2), bool scaleEffect = true)
	{
		trajectory = _trajectory;
		label.text = text;
		// A default Color (all zero) stands for no colour given, so white is used.
		label.color = ((col == default(Color)) ? Color.white : col);
		transform.position = UIManager.Instance.WorldToNGUI(pos);
		lifeTime = holdTime + fadeTime;
		curspeed = scrollSpeed;
		Restart();
		if (scaleEffect)
		{
			// Adds 0.5 to each axis of the starting scale over 0.1 s, then takes it away over 0.1
			// s.
			uiObject.SetScaleEffect(0.1f, 0.5f);
		}
	}

	private void End()
	{
		PoolManager.ReturnInstance(this);
	}

	private void Restart()
	{
		timer = 0f;
	}
}
