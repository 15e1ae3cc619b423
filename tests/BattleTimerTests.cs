/*
 * Each test builds a fresh engine and a BattleTimer, then reads the renderers of its three child
 * objects to check the title, time, colours and layout while EngineHost.RunFrames advances time. A
 * Callback counts TimeComplete calls, so the tests can check that completion happens exactly once.
 * At 30 frames a second, 29 frames leave the shown second unchanged and the thirtieth lowers it by
 * one.
 */
using EasyMotion2D;
using UnityEngine;
using Xunit;

// The battle scene's countdown, run on the stand-in's frames (30 a second).
public class BattleTimerTests
{
	/// <summary>
	/// Counts TimeComplete calls so the tests can tell a missing completion from a repeated one.
	/// </summary>
	private class Callback : IBattleTimerCallback
	{
		public int completed;

		public void TimeComplete()
		{
			completed++;
		}
	}

	private Callback _callback;
	private BattleTimer _timer;
	private BitmapFontTextRenderer _title;
	private BitmapFontTextRenderer _time;
	private SpriteRenderer _box;

	// A fresh engine and a timer: children are the title, the time and the box, in that order.
	private void Make()
	{
		TestHost.Fresh();
		_callback = new Callback();
		_timer = new BattleTimer(_callback, "Timer", false);
		// GameObject.Find only sees active root objects, so the timer must make an active,
		// parentless object named by its second argument.
		Transform self = GameObject.Find("Timer").transform;
		// These children are reached by index, so the tests depend on the timer adding them in
		// this order.
		_title = self.GetChild(0).GetComponent<BitmapFontTextRenderer>();
		_time = self.GetChild(1).GetComponent<BitmapFontTextRenderer>();
		_box = self.GetChild(2).GetComponent<SpriteRenderer>();
	}

	// Runs one second less a frame with the time unchanged, then the last frame.
	private void Second(string before, string after)
	{
		EngineHost.RunFrames(29);
		Assert.Equal(before, _time.text);
		EngineHost.RunFrames(1);
		Assert.Equal(after, _time.text);
	}

	[Fact]
	public void CountdownTicksEachSecondAndCompletesOnceAtZero()
	{
		Make();
		// The title gets a colon and two spaces, and 3 seconds are shown as minutes and seconds,
		// "00:03".
		_timer.Start("Wave", 3, true);
		Assert.Equal("Wave:  ", _title.text);
		Assert.Equal("00:03", _time.text);

		Second("00:03", "00:02");
		Second("00:02", "00:01");
		Second("00:01", "00:00");
		// Reaching 00:00 does not end the countdown: the callback waits one more second, until
		// frame 120.
		Assert.True(_timer.isRunning);
		Assert.Equal(0, _callback.completed);

		EngineHost.RunFrames(30);
		Assert.False(_timer.isRunning);
		Assert.Equal(1, _callback.completed);
		Assert.Equal(0.0f, _timer.currentTime);
		Assert.Equal("00:00", _time.text);
		// At completion the time object is deactivated while its text keeps "00:00".
		Assert.False(_time.gameObject.active);

		// Three more seconds give no second call, so completion fires once.
		EngineHost.RunFrames(90);
		Assert.Equal(1, _callback.completed);
	}

	[Fact]
	public void StopBeforeTheEndEndsTicksAndFlashWithoutCompletion()
	{
		Make();
		_timer.Start("Wave", 3, true);
		Second("00:03", "00:02");

		_timer.Stop();
		// 150 frames is well past frame 90, when a 3-second count with one second left would have
		// completed, yet after Stop nothing changes.
		EngineHost.RunFrames(150);
		Assert.Equal("00:02", _time.text);
		Assert.Equal(2.0f, _timer.currentTime);
		Assert.Equal(0, _callback.completed);
		Assert.Equal(Color.white, _time.color);
	}

	[Fact]
	public void ReleaseWhileRunningEndsTheTicks()
	{
		Make();
		_timer.Start("Wave", 3, true);
		// 120 frames covers the whole countdown plus its final second, so any tick left running
		// would show in isRunning.
		_timer.ReleaseSelf();
		EngineHost.RunFrames(120);
		Assert.False(_timer.isRunning);
	}

	[Fact]
	public void TimeFlashesRedWhileRunningAndTakesBackItsColourWhenStopped()
	{
		Make();
		Color red = new Color(1.0f, 0.0f, 0.0f, 1.0f);
		_timer.Start("Wave", 30, true);
		// The flash starts red and toggles every 12 frames: white at frame 12, red again at frame
		// 24.
		Assert.Equal(red, _time.color);
		EngineHost.RunFrames(12);
		Assert.Equal(Color.white, _time.color);
		EngineHost.RunFrames(12);
		Assert.Equal(red, _time.color);

		_timer.Stop();
		// Stop restores white at once, and the flash stays off afterwards.
		Assert.Equal(Color.white, _time.color);
		EngineHost.RunFrames(24);
		Assert.Equal(Color.white, _time.color);
	}

	[Fact]
	public void EmptyTitleShowsOnlyTheTimeMovedLeft()
	{
		Make();
		_timer.Start(string.Empty, 75, true);
		// With an empty title only the time and a box at 0.4 alpha show; the box sits 6 units left
		// of the time, 354 against 360, and 75 seconds read "01:15".
		Assert.Equal(0.0f, _title.color.a);
		Assert.Equal(1.0f, _time.color.a);
		Assert.Equal(0.4f, _box.color.a);
		Assert.Equal(360.0f, _time.transform.position.x);
		Assert.Equal(354.0f, _box.transform.position.x);
		Assert.Equal("01:15", _time.text);
	}

	[Fact]
	public void Arena2ShowsNoTitleAndMovesTimeAndBoxLeft()
	{
		Make();
		_timer.Start("Arena2", 3, true);
		// Arena2 gets no title text, and the same 6-unit gap puts the box at 424 when the time is
		// at 430.
		Assert.Equal(string.Empty, _title.text);
		Assert.Equal(430.0f, _time.transform.position.x);
		Assert.Equal(424.0f, _box.transform.position.x);
	}

	[Fact]
	public void HiddenTimerStaysHiddenAndStillCountsDown()
	{
		Make();
		_timer.Start("Wave", 3, false);
		// Frame 30 falls in a red phase of the flash.
		Second("00:03", "00:02");
		// Even on a red flash frame all three alphas stay zero, so the flash changes colour
		// without revealing a hidden timer.
		Assert.Equal(0.0f, _title.color.a);
		Assert.Equal(0.0f, _time.color.a);
		Assert.Equal(0.0f, _box.color.a);
	}

	[Fact]
	public void SecondStartWhileRunningChangesNothing()
	{
		Make();
		_timer.Start("Wave", 3, true);
		// A second Start while running is ignored: the title stays "Wave" and the count goes on
		// from 3, not 9.
		_timer.Start("Boss", 9, true);
		Assert.Equal("Wave:  ", _title.text);
		Second("00:03", "00:02");
		Second("00:02", "00:01");
	}

	[Fact]
	public void StartAfterStopShowsTheTimerAgain()
	{
		Make();
		_timer.Start("Wave", 3, false);
		_timer.Stop();
		// A restart after Stop reactivates the time object, shows the title again and counts from
		// the new 5 seconds.
		_timer.Start("Wave", 5, true);
		Assert.True(_time.gameObject.active);
		Assert.Equal(1.0f, _title.color.a);
		Second("00:05", "00:04");
	}
}
