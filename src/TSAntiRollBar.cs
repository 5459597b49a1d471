/*
 * Each physics step pushes the two wheels opposite ways in proportion to their compression
 * difference, resisting roll.
 */
using UnityEngine;

public class TSAntiRollBar : MonoBehaviour {
    public TSSimpleCar_Wheel wheel1;
    public TSSimpleCar_Wheel wheel2;
    public float coefficient = 6000f;

    void FixedUpdate() {
        float A = (wheel1.compression - wheel2.compression) * coefficient;

        wheel1.AntiRollBarForce = A;
        wheel2.AntiRollBarForce = -A;
    }
}
