/*
 * One boost slot in the shop, showing a title, the stored boost's icon and a delete button.
 * Pulsate resets a timer, and each update then scales the icon down to PulsateMinimumScale and
 * back once over PulsateTime seconds.
 */
using AwesomeEngine.Gui.Components;
using AwesomeEngine.Gui.Menu;
using OpenCity.Gameplay.Boosts;
using OpenCity.Management;
using UnityEngine;

namespace OpenCity.Gui.Menus.BoostShop
{
public class BoostSlotDisplay : GuiComponent
{
	public SpriteRenderer SpriteRendererTitle;
	public SpriteRenderer SpriteRenderereBackground;
	public SpriteRenderer SpriteRendererIcon;
	public Button Button;
	public float PulsateTime = 1.0f;
	public Vector3 PulsateMinimumScale = new Vector3( 0.8f, 0.8f, 0.8f );
	private const float pulsateFullWaveTime = 2.0f;
	public CarBoost CarBoost { get; private set; }
	private Vector3 startScale;
	private float currentPulsateTime;
	private void Awake()
	{
		startScale = SpriteRendererIcon.transform.localScale;
		// Starting the timer at the end of the wave means no pulse plays until Pulsate is called.
		currentPulsateTime = pulsateFullWaveTime;
	}
	public void SetCarBoost(CarBoost boost)
	{
		SpriteRendererIcon.sprite = boost.Icon;
		CarBoost = boost;
	}
	protected override void UpdateComponent()
	{
		// pulsate
		UpdatePulsate();
	}
	private void UpdatePulsate()
	{
		// Maps PulsateTime seconds onto a wave from 0 to 2. For example, PulsateTime 1 gives speed
		// 2, so the pulse ends after 1 second.
		float pulsateSpeed = pulsateFullWaveTime / PulsateTime;
		currentPulsateTime += Time.deltaTime;
		float pulsateTime = currentPulsateTime * pulsateSpeed;
		if ( pulsateTime <= pulsateFullWaveTime )
		{
			float pulsateValue = GetPulsateValue( pulsateTime );
			SpriteRendererIcon.transform.localScale = Vector3.Lerp( startScale, PulsateMinimumScale, pulsateValue );
		}
		else
		{
			// Once the wave is over, the icon stays at its original scale.
			SpriteRendererIcon.transform.localScale = startScale;
		}
	}
	private float GetPulsateValue(float time)
	{
		// The result is 0 at time 0, 1 at time 1 and 0 at time 2, so the icon shrinks fully and
		// then returns.
		return ( Mathf.Sin( -Mathf.PI / 2.0f + time * Mathf.PI )+ 1.0f) / 2.0f;
	}
	public void Pulsate()
	{
		currentPulsateTime = 0;
	}
}
}
