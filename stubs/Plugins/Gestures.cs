// Stands in for the gesture plug-in (IT_Gesture events, SwipeInfo, DragInfo, IT_Utility): the host raises the gestures.
using System;
using UnityEngine;

public class SwipeInfo
{
	public Vector2 startPoint;	// screen pixels
	public float angle;	// degrees counter-clockwise from right: 90 up, 180 left, 270 down

	public SwipeInfo() { }
	public SwipeInfo(Vector2 startPoint, float angle) { this.startPoint = startPoint; this.angle = angle; }
}

public class DragInfo
{
	public Vector2 pos;	// screen pixels
	public Vector2 delta;	// screen pixels since the last drag event

	public DragInfo() { }
	public DragInfo(Vector2 pos, Vector2 delta) { this.pos = pos; this.delta = delta; }
}

public static class IT_Gesture
{
	public static event Action<SwipeInfo> onSwipeE;
	public static event Action<DragInfo> onDraggingStartE;
	public static event Action<DragInfo> onDraggingE;
	public static event Action<DragInfo> onDraggingEndE;

	public static void raiseSwipe(SwipeInfo info)
	{
		Debug.Log("Gesture: swipe from " + info.startPoint + " at " + info.angle + " degrees");
		if (onSwipeE != null) onSwipeE(info);
	}

	public static void raiseDraggingStart(DragInfo info) { _raise("drag start", onDraggingStartE, info); }
	public static void raiseDragging(DragInfo info) { _raise("drag", onDraggingE, info); }
	public static void raiseDraggingEnd(DragInfo info) { _raise("drag end", onDraggingEndE, info); }

	static void _raise(string what, Action<DragInfo> handlers, DragInfo info)
	{
		Debug.Log("Gesture: " + what + " at " + info.pos + " by " + info.delta);
		if (handlers != null) handlers(info);
	}
}

public static class IT_Utility
{
	// The active object whose 2D box holds the screen point, seen through the main camera.
	public static GameObject GetHovered2DObject(Vector2 screenPos)
	{
		Vector2 point = Camera.main.ScreenToWorldPoint(screenPos);
		foreach (BoxCollider2D box in UnityEngine.Object.FindObjectsOfType<BoxCollider2D>())
			if (box.gameObject.activeInHierarchy && box.OverlapPoint(point)) return box.gameObject;
		return null;
	}
}
