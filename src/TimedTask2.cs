/*
 * Accumulates frame time toward a duration: callers call AddTime each frame, test IsTimeUp, and
 * call Reset to restart. The active flag is only stored and returned; the timer itself never
 * checks it.
 */
using UnityEngine;

public class TimedTask2 {
	private float duration;
	private float timeSum;
	private bool active = true;
	
	public TimedTask2(bool _active, float _duration) {
		active = _active;
		duration = _duration;
	}

	public void AddTime() {
		timeSum += Time.deltaTime;
	}

	public bool IsTimeUp() {
		if (timeSum >= duration) {
			return true;
		}
		else {
			return false;
		}
	}

	public void Reset() {
		timeSum = 0;
	}

	public void SetDuration(float _duration) {
		duration = _duration;
	}

	public float GetDuration() {
		return duration;
	}

	public float GetTime() {
		return timeSum;
	}

	public void SetActive(bool _active) {
		active = _active;
	}

	public bool GetActive() {
		return active;
	}
}
