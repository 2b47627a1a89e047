/*
 * Makes every click of the attached Button play the "tap" sound through the Lua SoundManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using XLua;

[RequireComponent(typeof(Button))]
public class BtnClickSound : MonoBehaviour
{
	private void Awake()
	{
		Button component = GetComponent<Button>();
		if (component != null)
		{
			component.onClick.AddListener(onPlayBtnSounds);
		}
	}

	private void onPlayBtnSounds()
	{
		LuaManager.Instance.CallFunction("SoundManager.PlayComSound", "tap");
	}
}
