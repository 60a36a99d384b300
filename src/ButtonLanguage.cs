/*
 * Holds two sprite names for a button; no behavior here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonLanguage : MonoBehaviour
{
	public string normalSpriteName;
	public string overSpriteName;
}
