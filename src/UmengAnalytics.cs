/*
 * Declares an empty component with no fields or behaviour.
 */
using FrameWork;
using UnityEngine;

public class UmengAnalytics : MonoBehaviour
{
  
}
