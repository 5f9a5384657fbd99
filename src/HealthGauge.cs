using UnityEngine;

// Health bar over an enemy, trap or boss: the bar's x scale shows the share of health that remains.
public class HealthGauge : MonoBehaviour
{
	public Transform gaugeBar;

	Vector3 _fullScale;

	void Awake()
	{
		if(gaugeBar == null)
		{
			gaugeBar = transform;
		}
		_fullScale = gaugeBar.localScale;
	}

	// maxHealth 10, currentHealth 6, damage 4 leaves 2: the bar shows 0.2 of its length.
	public void HealthDamage(float maxHealth, float currentHealth, float damage)
	{
		float remain = 0f;
		if(maxHealth > 0f)
		{
			remain = Mathf.Max(0f, Mathf.Min(1f, (currentHealth - damage) / maxHealth));
		}
		gaugeBar.localScale = new Vector3(_fullScale.x * remain, _fullScale.y, _fullScale.z);
	}
}
