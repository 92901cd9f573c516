/*
 * Static event hub for pointer input. GestureDetection, which this component requires on the same
 * object, calls the static raise methods each frame, and any code can subscribe to the static
 * events. Each raise method checks its event for null first, so raising with no subscribers does
 * nothing. GestureEvent carries one frame's classified input, and DragInfo carries a drag's source
 * type, position and movement since the last frame.
 */
using UnityEngine;

[RequireComponent(typeof(GestureDetection))]
public class Gesture : MonoBehaviour  {


    public static Gesture gesture = null;

	

    //拖拽事件
    public delegate void DraggingHandler(DragInfo dragInfo);
    public static event DraggingHandler onDraggingEvent;

    public delegate void DraggingEndHandler(Vector2 pos);
    public static event DraggingEndHandler onDraggingEndEvent;
    public delegate void TouchHandler(Vector2 pos);
    public static event TouchHandler onTouch;

    public delegate void TouchDownHandler(Vector2 pos);
    public static event TouchDownHandler onTouchDown;

    public delegate void TouchUpHandler(Vector2 pos);
    public static event TouchUpHandler onTouchUp;

    public static void Dragging(DragInfo dragInfo)
    {
        if (onDraggingEvent != null)
        {
            onDraggingEvent(dragInfo);
        }
    }

	public static void DraggingEnd(Vector2 pos)
	{
		if (onDraggingEndEvent != null)
		{
			onDraggingEndEvent(pos);
		}
    }
    public static void OnTouch(Vector2 pos)
    {
        if (onTouch != null)
        {
            onTouch(pos);
        }
    }
    public static void OnTouchDown(Vector2 pos)
    {
        if (onTouchDown != null)
        {
            onTouchDown(pos);
        }
    }
    public static void OnTouchUp(Vector2 pos)
    {
        if (onTouchUp != null)
        {
            onTouchUp(pos);
        }
    }

}

public class GestureEvent
{
    public InputType inputType;//自定义的手势类型  
    public InputState inputState;//自定义的手势行为  
    public Vector2 pos;//触控点的位置  

    public GestureEvent()
    {
        // Built as a placeholder each frame. inputType keeps the enum's default value, and the
        // position is set to -999,-999, outside the screen.
        pos = new Vector3(-999, -999);
    }

    public GestureEvent(Vector3 p, InputType type, InputState state)
    {
        pos = p;
        inputType = type;
        inputState = state;
    }
}



public class DragInfo
{
    /// <summary>
    /// GestureDetection sets this to 0 for touch, 1 for the left mouse button and 2 for the right.
    /// </summary>
    public int type = -1;
    public Vector2 pos;//触控点的位置  
    /// <summary>
    /// GestureDetection fills this with the current position minus the previous frame's position,
    /// in screen pixels.
    /// </summary>
    public Vector2 delta;//方向参数 

    public DragInfo(int type, Vector2 pos, Vector2 delta)
    {
        this.type = type;
        this.pos = pos;
        this.delta = delta;
    }
}
