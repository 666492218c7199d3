using UnityEngine;

/// <summary>
/// Moves the object by accelerometer or axis input.
/// </summary>
public class TestAccelaration : MonoBehaviour
{
    public float speed=2.0f;
    public bool simulateAccelerometer = true;

    void Start()
    {
    }

    void Update()
    {
        Vector3 dir = Vector3.zero;

        // we assume that device is held parallel to the ground
        // and Home button is in the right hand

        // remap device acceleration axis to game coordinates:
        //  1) XY plane of the device is mapped onto XZ plane
        //  2) rotated 90 degrees around Y axis
        if (simulateAccelerometer)
        {
            // Axes are in -1..1, matching a device tilt range.
            dir.x = Input.GetAxis("Horizontal");
            dir.z = Input.GetAxis("Vertical");
        }
        else
        {
            dir.x = Input.acceleration.x;
            dir.z = Input.acceleration.y;

            // clamp acceleration vector to the unit sphere
            if (dir.sqrMagnitude > 1)
            {
                dir.Normalize();
            }
        }

        // Make it move 10 meters per second instead of 10 meters per frame...
        dir *= Time.deltaTime;

        // Move object
        transform.Translate(dir*speed);
    }
}
