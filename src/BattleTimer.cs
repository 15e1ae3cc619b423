/*
 * Shows a countdown on screen as a dialog. The constructor builds shadowed title and time texts
 * and a translucent background box under `_selfTransform`. `Start` places them according to the
 * title, writes the starting time and registers with `CoroutineProxy`. Each
 * `CoroutineProxyCallback` tick subtracts one and redraws the time. Once the time drops below
 * zero, the tick stops the timer and calls `TimeComplete` on the stored callback. `Stop` cancels
 * the proxy by its stored id, ends the warning effect and deactivates the object, and
 * `ReleaseSelf` stops a running timer before clearing every renderer.
 */
using UnityEngine;
using EasyMotion2D;

public class BattleTimer : Dialog, ICoroutineProxy
{
	/*======================================
		변수
	=======================================*/
	// 참조 객체
	private CameraUtil _cameraUtil = null;// 카메라 객체
	private BitmapFontTextRenderer _titleRenderer = null;
	private BitmapFontTextRenderer _titleShadowRenderer = null;
	private BitmapFontTextRenderer _timerRenderer = null;
	private BitmapFontTextRenderer _timerShadowRenderer = null;
	// 
	private float _currentTime = 0.0f;		// 현재 시간
	private SpriteRenderer _bgRenderer = null;
	IBattleTimerCallback _callback = null;	
	private bool _isRunning = false;
	private float _mainPosX = 0.0f;			// 메인 여는 X 좌표
	private float _mainPosXGap = 0.0f;		// 메인 여는 X 좌표의 간격
	private int _timerId = 0;
	private bool m_IsAllTime = false;

	/*======================================
		펑션
	=======================================*/
	// 생성자
	public BattleTimer(IBattleTimerCallback callback, string TimerName, bool isAllTime)
	{
		_selfTransform.localPosition = Vector3.zero;
		_selfTransform.name = TimerName;

		// 참조 객체들
		_cameraUtil = CameraUtil.instance;

		// 변수들
		_isRunning = false;
		m_IsAllTime = isAllTime;

		_callback = callback;
		// `_mainPosX` is the shared column: the title is anchored upper-right so it ends there,
		// and the timer is anchored upper-left so it starts there.
		_mainPosX = _cameraUtil.fixedHalfScreenWidth;
		// Offset used only when there is no title, to shift the timer and background left by a
		// quarter of half the screen width.
		_mainPosXGap = _cameraUtil.halfScreenWidth * 0.25f;

		// 타이틀 표시영역
		float titleMarginY = 160.0f;
		float titleShadowGap = 6.0f;

		Vector3 titlePosition = new Vector3(_mainPosX,
											_cameraUtil.screenHeight - titleMarginY,
											0.0f);		
			
		ShadowText titleText = new ShadowText(true,
											  titlePosition,
											  string.Empty,
											  "NanumMyungjo",
											  32.0f,
											  Color.white,
											  40,
											  SpriteRendererAnchor.UpperRight,											 
											  _selfTransform);

		_titleRenderer = titleText.GetTextRenderer();
		_titleShadowRenderer = titleText.GetShadowRenderer();

		// 타이머 텍스트
		Vector3 timerTextPosition = new Vector3(_mainPosX + titleShadowGap,
												_cameraUtil.screenHeight - titleMarginY,
												0.0f);
		
		ShadowText timerText = new ShadowText(true,
											  timerTextPosition,
											  string.Empty,
											  "NanumMyungjo",
											  32.0f,
											  Color.white,											  
											  40,
											  SpriteRendererAnchor.UpperLeft,											  
											  _selfTransform);

		_timerRenderer = timerText.GetTextRenderer();
		_timerShadowRenderer = timerText.GetShadowRenderer();

		// 배경
		float bgOriginX = _mainPosX + titleShadowGap;
		// Worked numbers: with a gap of 6 the box is 110 + 12 = 122 wide and 20 + 12 = 32 high,
		// starting 6 right of the column and 6 below the text top.
		float bgOriginY = _cameraUtil.screenHeight - titleMarginY - titleShadowGap;
		float bgWidth = 110.0f + (titleShadowGap * 2.0f);
		float bgHeight = 20.0f + (titleShadowGap * 2.0f);
		Rect rect = new Rect(bgOriginX, bgOriginY, bgWidth, bgHeight);

		CRBlankBox blankBox = new CRBlankBox(true,
											 rect,
											 new Color(0.0f, 0.0f, 0.0f, 0.4f),
											 41,
											 "BG",
											 _selfTransform);

		_bgRenderer = blankBox.render;
		_bgRenderer.anchor = SpriteRendererAnchor.UpperLeft;
	}

	// 스스로 해제
	public new void ReleaseSelf()
	{
		// A running timer is stopped first, so no tick or flash reaches the released texts.
		if (_isRunning)
		{
			Stop();
		}

		// 참조 객체들
		_cameraUtil = null;

		// 타이틀
		if (_titleRenderer != null)
		{
			_titleRenderer.Clear();
			_titleRenderer = null;
		}

		if (_titleShadowRenderer != null)
		{
			_titleShadowRenderer.Clear();
			_titleShadowRenderer = null;
		}
		
		// 타이머
		if (_timerRenderer != null)
		{
			_timerRenderer.Clear();
			_timerRenderer = null;
		}

		if (_timerShadowRenderer != null)
		{
			_timerShadowRenderer.Clear();
			_timerShadowRenderer = null;
		}

		// 배경
		if (_bgRenderer != null)
		{
			_bgRenderer.Clear();
			_bgRenderer = null;
		}

		_callback = null;

		base.ReleaseSelf();
	}

	// 진행중인지를 반환하는 함수
	public bool isRunning
	{
		get
		{
		return _isRunning;
		}
	}

	public bool isAllTime
	{
		get
		{
			return m_IsAllTime;
		}
	}

	// 현재 시간을 반환하는 함수
	public float currentTime
	{
		get
		{
		return _currentTime;
		}
	}	

	// 타이머를 시작하는 함수
	public void Start(string title, float duration, bool ViewFlag)
	{
		// A call while the timer is running is ignored, so the earlier duration and title stay.
		if(!_isRunning)
		{
			// An empty title makes the title texts transparent through `Show(false)`, and the
			// `else` branch moves the timer and background left by `_mainPosXGap`.
			if(title != string.Empty)
			{
				Show(true);

				Vector3 titlePosition = _titleRenderer.transform.position;
				Vector3 timerPosition = _timerRenderer.transform.position;
				Vector3 bgRenderPosition = _bgRenderer.transform.position;
				float gap = 6.0f;
				// With `"Arena2"` the title is still shown but set empty, and the timer and
				// background sit 50 left of the column.
				if(title == "Arena2")
				{
					title = string.Empty;
					timerPosition.x = _mainPosX - 50.0f;
					bgRenderPosition.x = _mainPosX - gap - 50.0f;
				}
				else
				{
					// In the normal case the `":  "` suffix is added and the timer x is reset to
					// exactly `_mainPosX`, dropping the constructor's offset of 6.
					title += ":  ";
					titlePosition.x = _mainPosX;
					timerPosition.x = _mainPosX;
					// The background starts 6 left of the timer, so its padding surrounds the time
					// text.
					bgRenderPosition.x = _mainPosX - gap;
				}			

				_titleRenderer.transform.position = titlePosition;
				_titleRenderer.text = title;				
				_titleShadowRenderer.text = title;

				_timerRenderer.transform.position = timerPosition;

				_bgRenderer.transform.position = bgRenderPosition;
			}
			else
			{
				Show(false);

				Vector3 timerPosition = _timerRenderer.transform.position;
				timerPosition.x = _mainPosX - _mainPosXGap;
				_timerRenderer.transform.position = timerPosition;

				float gap = 6.0f;
				Vector3 bgRenderPosition = _bgRenderer.transform.position;
				bgRenderPosition.x =_mainPosX - _mainPosXGap - gap;
				_bgRenderer.transform.position = bgRenderPosition;
			}

			// Ticks subtract whole units. For example, a duration of 10 reads 9 down to 0 over ten
			// ticks, and on the eleventh tick it reaches -1, which triggers completion.
			_currentTime = duration;
			string durationText = CommonMethod.FormatFloatTime(_currentTime, true, true);

			// `Hide` runs after `Show`, so with `ViewFlag` false the object stays active and keeps
			// ticking with every renderer at alpha 0.
			if(!ViewFlag)
			{
				Hide();
			}

			_timerRenderer.text = durationText;
			_timerShadowRenderer.text = durationText;

			_isRunning = true;

			// The returned id is kept so that `Stop` can cancel this exact registration.
			_timerId = CoroutineProxy.instance.StartCoroutineProxy("StartTimer",
																   1.0f,
																   true,
																   null,
																   this);

			// `Warning` reads the timer's color after `Show` or `Hide` has set its alpha, so the
			// effect gets that alpha as its second color.
			this.Warning();
		}
	}

	// 타이머를 중지하는 함수
	public void Stop()
	{
		_isRunning = false;

		CoroutineProxy.instance.StopCoroutineProxy(_timerId);

		ImageEffect.instance.StopTextWarn(_timerRenderer);

		// This deactivates the whole hierarchy; the next `Start` reactivates it through `Show`.
		_selfTransform.gameObject.SetActiveRecursively(false);
	}

	private void Warning()
	{
		TextWarningFXData data = new TextWarningFXData(_timerRenderer,
													   0.4f,
													   new Color(1.0f, 0.0f, 0.0f, 1.0f),
													   _timerRenderer.color,
													   true);

		ImageEffect.instance.TextWarningFX(data);
	}

	public void CoroutineProxyCallback(string methodName)
	{
		// Runs once per proxy callback; the `methodName` argument is not checked.
		_currentTime--;
		if(_currentTime < 0.0f)
		{
			// 시간 경과 조건에의해 중지
			Stop();

			_currentTime = 0.0f;
			// Without a callback the texts are not cleared, and in both cases the lines below then
			// write the formatted zero time.
			if(_callback != null)
			{
				_timerRenderer.text = string.Empty;
				_timerShadowRenderer.text = string.Empty;

				_callback.TimeComplete();
			}
		}

		string durationText = CommonMethod.FormatFloatTime(_currentTime, true, true);

		_timerRenderer.text = durationText;
		_timerShadowRenderer.text = durationText;
	}
	/// <summary>
	/// `Start` registers with null parameter data, and this overload does nothing.
	/// </summary>
	public void CoroutineProxyCallback(string methodName, object paramData)
	{
	}

	private void Show(bool showAll)
	{
		_selfTransform.gameObject.SetActiveRecursively(true);

		if(showAll)
		{
			_titleRenderer.color.a = 1.0f;
			_titleShadowRenderer.color.a = 1.0f;
		}
		else
		{
			_titleRenderer.color.a = 0.0f;
			_titleShadowRenderer.color.a = 0.0f;
		}

		_timerRenderer.color.a = 1.0f;
		_timerShadowRenderer.color.a = 1.0f;

		// Restores the same 0.4 alpha the constructor gives the background box.
		_bgRenderer.color.a = 0.4f;
	}

	/// <summary>
	/// This changes alpha only; the object stays active and the countdown continues.
	/// </summary>
	public void Hide()
	{
		_titleRenderer.color.a = 0.0f;
		_titleShadowRenderer.color.a = 0.0f;

		_timerRenderer.color.a = 0.0f;
		_timerShadowRenderer.color.a = 0.0f;

		_bgRenderer.color.a = 0.0f;
	}
}
