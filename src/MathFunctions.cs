using UnityEngine;

/* Easing functions used by the menus, the beats and the game's user interface
 * 
 * - SmoothPingPong eases a value back and forth between 0 and length
 * - SinerpValue gives the ease-out curve the timed lerps use
 * - ResetLerpTime starts a timed lerp over
 */

public static class MathFunctions
{
    // Goes from 0 to length and back, easing at both ends; one way takes length units of t.
    // For example, with a length of 1 it gives 0 at t = 0, 0.5 at t = 0.5 and 1 at t = 1.
    public static float SmoothPingPong(float t, float length)
    {
        return length * (0.5f - 0.5f * Mathf.Cos(Mathf.PI * t / length));
    }

    // sin(pi/2 * current/total): rises quickly at first and slows toward 1 as current nears total.
    public static float SinerpValue(float currentLerpTime, float totalLerpTime)
    {
        return Mathf.Sin(currentLerpTime / totalLerpTime * Mathf.PI * 0.5f);
    }

    public static float ResetLerpTime(float currentLerpTime)
    {
        return 0f;
    }
}
