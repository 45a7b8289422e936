/*
 * Drives a Slider from a Health component's percentage, refreshing it whenever that health raises
 * onHealthChanged. The bar can be hidden by zeroing the alpha of both images.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class UIHealthBar : MonoBehaviour
{
	private Slider slider;

	[SerializeField] private Health health;
	[SerializeField] private Image foreground;
	[SerializeField] private Image background;

	/// <summary>
	/// Changes only image alpha; the slider value and the listener stay as they are.
	/// </summary>
	public void SetHidden(bool b)
	{
		if (b)
		{
			Color c = foreground.color;
			c.a = 0.0f;
			foreground.color = c;

			c = background.color;
			c.a = 0.0f;
			background.color = c;
		}
		else
		{
			Color c = foreground.color;
			c.a = 1.0f;
			foreground.color = c;

			c = background.color;
			c.a = 1.0f;
			background.color = c;
		}
	}

	public void SetHealth(Health newHealth)
	{
		// Unhooks the current health before switching, so the bar does not listen to two healths
		// at once.
		if (health)
		{
			health.onHealthChanged.RemoveListener(OnHealthChanged);
		}

		if (newHealth)
		{
			health = newHealth;
			health.onHealthChanged.AddListener(OnHealthChanged);
		}
	}

	private void Awake()
	{
		slider = GetComponent<Slider>();

		// Hooks a health assigned in the inspector; SetHealth removes the listener before adding
		// it, so it is not registered twice.
		if (health)
			SetHealth(health);
	}

	private void OnDestroy()
	{
		// Drops the listener so a health that outlives this bar no longer holds it.
		if (health)
		{
			health.onHealthChanged.RemoveListener(OnHealthChanged);
		}
	}

	private void OnHealthChanged(Health health, float delta, Projectile projectile, Actor who)
	{
		UpdateHud();
	}

	public void UpdateHud()
	{
		SetPercent(health.GetPercent());
	}

	public void SetPercent(float percent)
	{
		slider.value = percent;
	}

	public bool IsSet()
	{
		// Unity's object-to-bool conversion gives false when no health is assigned or it was
		// destroyed.
		return health;
	}
}
