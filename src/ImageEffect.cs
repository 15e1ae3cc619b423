using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EasyMotion2D;

/// <summary>
/// Screen and sprite effects: black-out, moves, text flashes. Each effect is a coroutine on this
/// object; it runs while it is the one held for its target, so a new effect on the same target or
/// a Stop call ends it.
/// </summary>
public class ImageEffect : MonoBehaviour
{
	private static ImageEffect _instance = null;

	private SpriteRenderer _blackCover = null;
	// The effect running on each target.
	private Dictionary<Object, object> _moves = new Dictionary<Object, object>();
	private Dictionary<Object, object> _fades = new Dictionary<Object, object>();
	private Dictionary<Object, object> _textWarns = new Dictionary<Object, object>();

	#region properties
	public static ImageEffect instance
	{
		get
		{
			if( _instance == null )
			{
				GameObject go = new GameObject("ImageEffect", typeof(ImageEffect));
				DontDestroyOnLoad(go);
				_instance = go.GetComponent<ImageEffect>();
			}
			return _instance;
		}
	}
	#endregion

	#region public methods
	/// <summary>
	/// Fades the black screen cover from its alpha to alpha over duration (0: at once). The cover
	/// is made once per camera, on the camera so it follows the view.
	/// </summary>
	public void ScreenBlackOut(float duration, float alpha)
	{
		Transform parent = (Camera.main != null) ? Camera.main.transform : transform;
		if( _blackCover == null || _blackCover.transform.parent != parent )
		{
			if( _blackCover != null )
			{
				Destroy(_blackCover.gameObject);
			}
			GameObject cover = new GameObject("ScreenBlackOut", typeof(SpriteRenderer));
			cover.transform.parent = parent;
			cover.transform.localPosition = Vector3.zero;
			_blackCover = cover.GetComponent<SpriteRenderer>();
			_blackCover.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		}

		object fade = new object();
		_fades[_blackCover] = fade;
		StartCoroutine(Fade(_blackCover, duration, alpha, fade));
	}

	public void MoveTo(IEMoveData data)
	{
		// The town's title slide still runs after entering a building destroyed the title.
		if( data.target == null )
		{
			return;
		}
		_moves[data.target] = data;
		StartCoroutine(Move(data));
	}

	public void StopMoving(Transform target)
	{
		_moves.Remove(target);
	}

	public void StopFade(SpriteRenderer renderer)
	{
		_fades.Remove(renderer);
	}

	public void TextWarningFX(TextWarningFXData data)
	{
		_textWarns[data.renderer] = data;
		StartCoroutine(TextWarn(data));
	}

	/// <summary>
	/// Ends the flash and gives the text its org colour back.
	/// </summary>
	public void StopTextWarn(BitmapFontTextRenderer renderer)
	{
		object data;
		if( _textWarns.TryGetValue(renderer, out data) )
		{
			_textWarns.Remove(renderer);
			Tint(renderer, ((TextWarningFXData)data).orgColor);
		}
	}
	#endregion

	#region private methods
	private static bool IsRunning(Dictionary<Object, object> effects, Object target, object effect)
	{
		object current;
		return effects.TryGetValue(target, out current) && current == effect;
	}

	// The flash changes the colour only: a hidden text (alpha 0) stays hidden.
	private static void Tint(SpriteRenderer renderer, Color color)
	{
		color.a = renderer.color.a;
		renderer.color = color;
	}

	IEnumerator Fade(SpriteRenderer renderer, float duration, float alpha, object fade)
	{
		float from = renderer.color.a;
		float time = 0.0f;
		while( IsRunning(_fades, renderer, fade) )
		{
			if( time >= duration )
			{
				renderer.color.a = alpha;
				_fades.Remove(renderer);
				yield break;
			}

			renderer.color.a = Mathf.Lerp(from, alpha, time / duration);
			time += Time.deltaTime;
			yield return null;
		}
	}

	IEnumerator Move(IEMoveData data)
	{
		yield return new WaitForSeconds(data.delay);

		Transform target = data.target;
		Vector3 from = data.isLocal ? target.localPosition : target.position;
		float time = 0.0f;
		while( IsRunning(_moves, target, data) )
		{
			time += Time.deltaTime;
			Vector3 position = (time >= data.duration) ? data.destination : Vector3.Lerp(from, data.destination, time / data.duration);
			if( data.isLocal )
			{
				target.localPosition = position;
			}
			else
			{
				target.position = position;
			}

			if( time >= data.duration )
			{
				_moves.Remove(target);
				if( data.callback != null )
				{
					data.callback.CompleteMoving(data.param);
				}
				yield break;
			}

			yield return null;
		}
	}

	IEnumerator TextWarn(TextWarningFXData data)
	{
		bool isWarn = true;
		while( IsRunning(_textWarns, data.renderer, data) )
		{
			Tint(data.renderer, isWarn ? data.warnColor : data.orgColor);

			// Without loop the flash ends after one warn and back.
			if( !isWarn && !data.loop )
			{
				_textWarns.Remove(data.renderer);
				yield break;
			}

			isWarn = !isWarn;
			yield return new WaitForSeconds(data.interval);
		}
	}
	#endregion
}
