/*
 * Contract for ray hit testing, touch-phase handling and a depth value.
 */
using UnityEngine;

public interface UIEvent {
	bool Contains(Ray ray);
	bool SetEvent(TouchPhase touchPhase, Ray ray);
	int GetDepth();
}
