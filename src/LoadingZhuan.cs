/*
 * Spins its object 8 degrees about its z axis every frame, so the spin speed follows the frame
 * rate.
 */
using UnityEngine;

public class LoadingZhuan : MonoBehaviour
{
    Transform m_selfTransform;
    float m_RotSpeed = 8f;
    void Start()
    {
        m_selfTransform = transform;
    }

    void Update()
    {
        m_selfTransform.Rotate(Vector3.forward * m_RotSpeed);
    }

}
