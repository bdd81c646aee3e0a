// Stand-in for the iTween tween library: PunchScale only. A small working tween: the object's scale swings
// by a decaying punch over the given time and ends where it began.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 startScale;
	Vector3 amount;
	float duration;
	float elapsed;

	public static void PunchScale(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.GetComponent<iTween>();
		if (tween == null)
		{
			tween = target.AddComponent<iTween>();
			tween.startScale = target.transform.localScale;
		}
		tween.amount = amount;
		tween.duration = time;
		tween.elapsed = 0f;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			transform.localScale = startScale;
			Destroy(this);
			return;
		}
		float progress = elapsed / duration;
		// Two swings, each smaller than the last.
		transform.localScale = startScale + amount * (Mathf.Sin(progress * 4f * 3.14159265f) * (1f - progress));
	}
}
