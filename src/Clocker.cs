/*
 * A countdown timer that its owner advances by calling Update once per frame, since it does not
 * tick on its own. It runs for the trigger seconds and then either ends, firing the end callback,
 * or, when looping, fires the loop callback every loopTime seconds. A looping clocker with
 * totalLoopCount 0 never stops by itself. Pause and Continue only toggle whether Update does
 * anything, while End and Cancel stop it and clear IsRetain.
 */
using UnityEngine.Events;
using UnityEngine;

public class Clocker
{
	private bool _IsLoop;

	private ulong _NowLoopCount;

	private ulong _TotalLoopCount;

	private float _RunningSecond;

	private float _TriggerSecond;

	private float _TriggerLoopSecond;

	private UnityAction _EndCallback;

	private UnityAction<ulong> _LoopCallback;

	private bool _IsRetain = true;

	private string _KeyWord = string.Empty;

	private bool _IsOpen = true;

	private float _LoopTime = 1f;

	public bool IsRetain
	{
		get
		{
			return _IsRetain;
		}
	}

	public string Keyword
	{
		get
		{
			return _KeyWord;
		}
	}

	public float RunningSecond
	{
		get
		{
			return _RunningSecond;
		}
		set
		{
			_RunningSecond = value;
		}
	}

	/// <summary>
	/// Can go negative, because the frame that crosses the trigger leaves RunningSecond up to one
	/// deltaTime past it.
	/// </summary>
	public float RemainTime
	{
		get
		{
			return _TriggerSecond - _RunningSecond;
		}
	}

	public Clocker(string keyword, float second, UnityAction endCallback, bool isLoop = false, UnityAction<ulong> loopCallback = null, ulong totalLoopCount = 0, float loopTime = 0)
	{
		_IsLoop = isLoop;
		_TotalLoopCount = totalLoopCount;
		_KeyWord = keyword;
		_TriggerSecond = second;
		_LoopCallback = loopCallback;
		_EndCallback = endCallback;
		_LoopTime = loopTime;
	}

	public void Update()
	{
		if (_IsOpen)
		{
			if (_RunningSecond < _TriggerSecond)
			{
				_RunningSecond += Time.deltaTime;
			}
			else if (_IsLoop)
			{
				_TriggerLoopSecond += Time.deltaTime;
				if (_LoopCallback == null)
				{
					LogUtil.error("Loop clocker 'LoopCallBack' function can not be empty!");
				}
				else if (_TotalLoopCount == 0)
				{
					// _RunningSecond stays at the trigger, so every later frame reaches this branch
					// and _TriggerLoopSecond grows by each frame's time.
					_RunningSecond = _TriggerSecond;
					if (_TriggerLoopSecond >= _LoopTime)
					{
						_TriggerLoopSecond = 0f;
						_LoopCallback(_NowLoopCount);
					}
				}
				else if (_TotalLoopCount != 0 && _NowLoopCount < _TotalLoopCount - 1)
				{
					_RunningSecond = _TriggerSecond;
					if (_TriggerLoopSecond >= _LoopTime)
					{
						_TriggerLoopSecond = 0f;
						_NowLoopCount++;
						_LoopCallback(_NowLoopCount);
					}
				}
				else
				{
					End();
				}
			}
			else
			{
				End();
			}
		}
	}

	public void End()
	{
		if (_EndCallback != null)
		{
			_EndCallback();
		}
		_IsOpen = false;
		_IsRetain = false;
	}

	public void Cancel()
	{
		_IsOpen = false;
		_IsRetain = false;
	}

	public void Pause()
	{
		_IsOpen = false;
	}

	public void Continue()
	{
		_IsOpen = true;
	}
}
