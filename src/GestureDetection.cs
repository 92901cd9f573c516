/*
 * Polls Unity input once per frame and turns it into the static Gesture events. Every touch and
 * the left mouse button raise touch down, up or held events directly. Then a single event is
 * classified, from one touch or, when there are no touches, from the left or right mouse button,
 * and that event drives a small drag state machine. _lastPos, _dragged and _dragging persist
 * between frames, so movement across consecutive held frames raises drag events and the release
 * after a drag raises a drag end.
 */
using UnityEngine;

/// <summary>
/// 检测输入事件
/// </summary>
public class GestureDetection : MonoBehaviour
{

    /// <summary>
    /// Pointer position from the previous Down or On frame; drag delta is measured from it.
    /// </summary>
    Vector2 _lastPos;
    bool _dragging;
    bool _dragged;

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        GestureEvent newGestureEvent = new GestureEvent();

		if (Input.touchCount > 0)
		{
			// Each touch raises its own event, so with two fingers down the touch listeners are
			// called twice per frame.
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					Gesture.OnTouchDown(touch.position);
				}
				else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					Gesture.OnTouchUp(touch.position);
				}
				else
				{
					Gesture.OnTouch(touch.position);
				}
			}
		}

		if (Input.GetMouseButtonDown(0))
		{
			Gesture.OnTouchDown(Input.mousePosition);
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Gesture.OnTouchUp(Input.mousePosition);
		}
		else if (Input.GetMouseButton(0))
		{
			Gesture.OnTouch(Input.mousePosition);
		}

        // Only exactly one touch feeds the drag logic. With two or more touches no event is
        // classified, and the drag state stays as it was.
        if (Input.touchCount == 1)
        {
            Touch t = Input.touches[0];
            InputState state;
            if (t.phase == TouchPhase.Began)
            {
                state = InputState.Down;
            }
            else if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
            {
                state = InputState.Up;
            }
            else
            {
                state = InputState.On;
            }

            newGestureEvent = new GestureEvent(t.position, InputType.Touch, state);
        }
        else if (Input.touchCount == 0)//使用鼠标
        {
            // The left button takes priority. The right button is checked only when the left
            // button is not pressed, held or released this frame.
            if (Input.GetMouseButtonDown(0))
            {
                newGestureEvent = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.Down);
            }
            else if (Input.GetMouseButton(0))
            {
                newGestureEvent = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.On);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                newGestureEvent = new GestureEvent(Input.mousePosition, InputType.Mouse1, InputState.Up);
            }
            else if( Input.GetMouseButtonDown(1))
            {
                newGestureEvent = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.Down);
            }
            else if ( Input.GetMouseButton(1))
            {
                newGestureEvent = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.On);
            }
            else if ( Input.GetMouseButtonUp(1))
            {
                newGestureEvent = new GestureEvent(Input.mousePosition, InputType.Mouse2, InputState.Up);
            }
        }

        if (newGestureEvent.inputType != InputType.None)
        {
			if (newGestureEvent.inputState == InputState.Down)
			{
				_lastPos = newGestureEvent.pos;
				// Setting _dragged on Down means the very next held frame already measures
				// movement from the press position.
				_dragged = true;
			}
            if (InputState.On == newGestureEvent.inputState)
            {
                Vector2 pt = newGestureEvent.pos;
                // _dragged is false here when the previous held frame did not move. This frame
                // only re-arms it and records the position, so no drag event fires.
                if (!_dragged)
                {
                    _dragged = true;
                }
                else
                {

                    Vector2 detla = pt - _lastPos;

                    // magnitude is never negative, so this only tests for any movement. For
                    // example, a press at (100,100) followed by a hold at (110,100) gives a delta
                    // of (10,0) and raises a drag. A held frame that does not move clears
                    // _dragged, so the frame after it only re-arms.
                    if (Mathf.Abs(detla.magnitude) > 0)
                    {
                        _dragging = true;
                        //触发拖拽时间
                        //发送事件
                        int type = 0;
                        if(newGestureEvent.inputType == InputType.Mouse1)
                        {
                            type = 1;
                        }else if(newGestureEvent.inputType == InputType.Mouse2)
                        {
                            type = 2;
                        }
                        DragInfo info = new DragInfo(type, pt, detla);
                        Gesture.Dragging(info);
                    }
                    else
                    {
                        _dragged = false;
                    }
                }
                _lastPos = newGestureEvent.pos;
            }

            //如果正在拖拽中,则放开鼠标时发送拖拽事件
            if (InputState.Up == newGestureEvent.inputState)
            {
                // DraggingEnd fires only if at least one drag event was raised since the press.
                if (_dragging)
                {
                    _dragging = false;
                    Gesture.DraggingEnd(newGestureEvent.pos);
                }
                if (_dragged)
                {
                    _dragged = false;
                }
            }
        }
	}

   


}
