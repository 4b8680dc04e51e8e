/*
 * A UnityEvent subclass whose listeners receive a Transform.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

public class UnityEventWithTransform : UnityEvent<Transform>{

}
