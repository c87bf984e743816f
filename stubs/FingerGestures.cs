// Replaces the gesture library's FingerGestures: a small replacement written from the game's calls (only the swipe directions).
using UnityEngine;

public class FingerGestures
{
    public enum SwipeDirection { None, Left, Right, Up, Down }
}
