// Stand-in for FingerGestures 3.x: the finger event and gesture objects its messages (OnFingerDown, OnPinch, OnTap…) carry; the host builds and sends them.
using UnityEngine;

public static class FingerGestures
{
	public class Finger
	{
		public int Index { get; set; }
		public Vector2 DeltaPosition { get; set; }
	}
}

public class FingerEvent
{
	public FingerGestures.Finger Finger { get; set; }
	public Vector2 Position { get; set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class FingerMotionEvent : FingerEvent
{
}

public class Gesture
{
	public Vector2 Position { get; set; }
}

public class PinchGesture : Gesture
{
	public float Delta { get; set; }
}

public class TapGesture : Gesture
{
}
