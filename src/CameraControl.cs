/*
 * Plays one of three camera shake animations at random through a static Animator reference that
 * Awake fills from this object's Animator, so Shake can be called without an instance.
 */
using UnityEngine;

public class CameraControl : MonoBase
{
    private static Animator thisAnimtor;

    
    private void Awake()
    {
        thisAnimtor = GetComponent<Animator>();
    }

    public static void Shake()
    {
        switch (Random.Range(0, 3))
        {
            case 0:
                thisAnimtor.SetTrigger("Shake1");
                break;
            case 1:
                thisAnimtor.SetTrigger("Shake2");
                break;
            case 2:
                thisAnimtor.SetTrigger("Shake3");
                break;
            default:
                break;
        }
    }
}
