/*
 * Callbacks a touch-aware object receives: touch start, touch end and back press.
 */
using UnityEngine;

public interface ITouchListener
{
	void TouchStarted(TouchController.TouchObject touch);
	void TouchEnded(TouchController.TouchObject touch);
    void BackPressed();
}
