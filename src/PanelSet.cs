/*
 * Settings panel that fills a sound toggle and a sensitivity slider from player data. Sound is
 * saved through SystemManager on each toggle change. Sensitivity is written only when the panel is
 * disabled.
 */
using UnityEngine;

public class PanelSet : PanelBasic
{
	private UIToggle toggleSound;
	private UISlider sliderSensitivity;
	
	public override void DoInit()
	{
		toggleSound = GameTools.GetComponent<UIToggle>(gameObject, "Main/Toggle_Sound");
		sliderSensitivity = GameTools.GetComponent<UISlider>(gameObject, "Main/Slider_Sensitivity");

		EventDelegate.Add(toggleSound.onChange, OnToggleSound);
	}
	
	public override void DoShow()
	{
		Debug.Log("     sound: " + SystemManager.GetPlayerData().soundValue);
		toggleSound.value = SystemManager.GetPlayerData().soundValue;
		sliderSensitivity.value = SystemManager.GetPlayerData().sensitivity;
	}
	
	public override void Back()
	{
		UIManager.GetInstance().ShowMainPanel();
	}
	
	private void OnToggleSound()
	{
		SystemManager.SetSoundValue(toggleSound.value);
	}
	
	private void OnSliderSensitivity()
	{
		SystemManager.SetSensitivity(sliderSensitivity.value);
	}
	
	/// <summary>
	/// The slider has no change handler, so its value is saved only here, each time this component
	/// is disabled.
	/// </summary>
	private void OnDisable()
	{
		OnSliderSensitivity();
	}
}
