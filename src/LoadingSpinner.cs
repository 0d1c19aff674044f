/*
 * Spins the object continuously at spinningSpeed per second, accumulating the angle passed to
 * Rotation2D.
 */
using UnityEngine;

public class LoadingSpinner : MonoBehaviour
{

    public float spinningSpeed;

    private float angle;

    void Start () {

    }
	
    void Update()
    {

        angle += spinningSpeed * Time.deltaTime;
        transform.Rotation2D(angle);

    }
}
