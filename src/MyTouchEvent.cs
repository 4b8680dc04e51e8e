/*
 * A UnityEvent whose listeners receive one Transform argument.
 */
using UnityEngine;
using UnityEngine.Events;

public class MyTouchEvent : UnityEvent<Transform>
{

}
