/*
 * Shows a text message on a HUD TextMesh that fades in, holds, then fades out, using one coroutine
 * per TextMesh. The ShowMessage overloads fill in defaults (0.3 s fade-in, 2 s hold, 1 s fade-out,
 * default font), set the text, apply font properties and start the fade. Each running coroutine is
 * tracked in a dictionary, so a new message stops the old fade before starting its own. Awake must
 * have created that dictionary before any message is shown.
 */
using System.Collections;
using System.Collections.Generic;
using AwesomeEngine.Core.Managers;
using AwesomeEngine.Gui;
using AwesomeEngine.Gui.Hud.Parts;
using UnityEngine;

namespace OpenCity.Gui.Hud.Parts
{
public class MessageHudPart : HudPart
{
	/// <summary>
	/// Holds the running fade coroutine for each text mesh so a later call can stop it. The
	/// coroutine removes its own entry once it fades out completely.
	/// </summary>
	private Dictionary<TextMesh, IEnumerator> routinesByTextMesh;
	public TextMesh TextMedium;
	private void Awake()
	{
		routinesByTextMesh = new Dictionary<TextMesh, IEnumerator>();
	}
	public void ShowMessage(string text)
	{
		ShowMessage( text, 0.3f, 2.0f, 1.0f );
	}
	public void ShowMessage(string text, float fadeInTime, float stayTime, float fadeOutTime)
	{
		ShowMessage( text, fadeInTime, stayTime, fadeOutTime, FontProperties.Default );
	}
	public void ShowMessage(string text, float fadeInTime, float stayTime, float fadeOutTime, FontProperties fontProperties)
	{
		TextMedium.text = text;
		fontProperties.ApplyTo( TextMedium );
		StartAlphaChange( TextMedium, fadeInTime, stayTime, fadeOutTime );
	}
	public void StartAlphaChange(TextMesh tm, float fadeInTime, float stayTime, float fadeOutTime)
	{
		// Stop the old fade and reset alpha to 0 first, otherwise two coroutines would fight over
		// the same color and the new one would start from a partly visible state (or, after the
		// font colour was applied, from a fully visible one).
		if ( routinesByTextMesh.ContainsKey( tm ) )
		{
			IEnumerator routine = routinesByTextMesh[ tm ];
			StopCoroutine( routine );
		}
		SetAlpha( tm, 0.0f );
		IEnumerator newRoutine = UpdateAlpha( tm, fadeInTime, stayTime, fadeOutTime );
		StartCoroutine( newRoutine );
		// Stored under the mesh so the next StartAlphaChange for it finds and stops this
		// coroutine.
		routinesByTextMesh[ tm ] = newRoutine;
	}
	private IEnumerator UpdateAlpha(TextMesh tm, float fadeInTime, float stayTime, float fadeOutTime)
	{
		// Fade in
		float curTime = 0f;
		// Ends only when alpha is exactly 1, which the clamp gives once curTime reaches
		// fadeInTime. For example, with fadeInTime 0.3 and 60 fps frames, alpha rises by about
		// 0.056 per frame and reaches 1 after about 18 frames.
		while ( tm.color.a != 1.0f )
		{
			SetAlpha( tm, Mathf.Clamp( curTime / fadeInTime, 0.0f, 1.0f ) );
			curTime += Time.deltaTime;
			yield return null;
		}
		// Stay
		yield return new WaitForSeconds( stayTime );
		// Fade out
		curTime = 0f;
		// Mirrors the fade-in: alpha is 1 minus the clamped progress, so it lands on exactly 0
		// once curTime reaches fadeOutTime.
		while ( tm.color.a != 0.0f )
		{
			SetAlpha( tm, 1.0f - Mathf.Clamp( curTime / fadeOutTime, 0.0f, 1.0f ) );
			curTime += Time.deltaTime;
			yield return null;
		}
		// Only a fade that runs to the end removes its entry; a stopped one is replaced by
		// StartAlphaChange instead.
		routinesByTextMesh.Remove( tm );
	}
	private void SetAlpha(TextMesh target, float alpha)
	{
		// Color is a struct, so the alpha is changed on a copy and the whole colour is written
		// back.
		Color color = target.color;
		color.a = alpha;
		target.color = color;
	}
	private void OnEnable()
	{
		// Hides the text whenever the part is enabled, so nothing shows until a message fades it
		// in.
		SetAlpha( TextMedium, 0.0f );
	}
	public struct FontProperties
	{
		/// <summary>
		/// White text, font size 40, character size 0.25, centred on screen; FontStyle is left at
		/// its zero value, Normal.
		/// </summary>
		public static FontProperties Default = new FontProperties()
		{
			Color = Color.white,
			FontSize = 40,
			CharacterSize = 0.25f,
			ViewportPosition = new Vector2( 0.5f, 0.5f ),
		};
		public Color Color;
		public int FontSize;
		public FontStyle FontStyle;
		public float CharacterSize;
		public Vector2 ViewportPosition;
		/// <summary>
		/// Sets colour, size and style, then moves the mesh to the viewport point seen through the
		/// GUI camera. Because the colour includes alpha, the caller resets alpha afterwards.
		/// </summary>
		public void ApplyTo(TextMesh textMesh)
		{
			textMesh.color = Color;
			textMesh.fontSize = FontSize;
			textMesh.fontStyle = FontStyle;
			textMesh.characterSize = CharacterSize;
			GuiManager guiManager = Manager<GuiManager>.Instance;
			Camera guiCamera = guiManager.GuiCamera;
			// The Vector2 becomes a viewport point with z 0, so only x and y are used below and
			// the text keeps its own z.
			Vector3 viewportPosition = guiCamera.ViewportToWorldPoint( ViewportPosition );
			Vector3 position = textMesh.transform.position;
			position.x = viewportPosition.x;
			position.y = viewportPosition.y;
			textMesh.transform.position = position;
		}
	}
}
}
