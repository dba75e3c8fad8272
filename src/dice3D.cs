using UnityEngine;

/// <summary>
/// The rolling dice. While isAnimate is on, the dice waits for a tap and pulses its size, as a
/// movable piece does; once the roll starts it rests at maxScale.
/// </summary>
public class dice3D : MonoBehaviour
{
    public bool isAnimate;
    public float maxScale = 1f;
    float angle;

    void Update()
    {
        if (isAnimate)
        {
            angle += 5;
            angle %= 180;
            float b = Mathf.Sin(Mathf.Deg2Rad * angle) * 0.4f;
            transform.localScale = Vector3.one * (b + 0.8f) * maxScale;
        }
        else
        {
            angle = 0;
            transform.localScale = Vector3.one * maxScale;
        }
    }
}
