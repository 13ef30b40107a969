/*
 * Spins this transform about its local Y axis at rotateRate degrees per second. The Unit comes
 * from TDSUtility.GetUnitOfParentTransform in Awake, and rotation is skipped while that unit is
 * stunned; with no unit, it always rotates.
 */
using UnityEngine;
using TDSTK;

public class UnitPartRotate : MonoBehaviour
{
    private Transform _thisT;
    public float rotateRate = 90f; //每秒多少度

    //所属的Unit
    public Unit unit;

    void Awake()
    {
        _thisT = transform;
        // Overwrites any Unit assigned in the inspector.
        unit = TDSUtility.GetUnitOfParentTransform(_thisT);
    }

    void Update()
    {
        if (unit != null)
        {
            //战局眩晕中不旋转
            if (unit.IsStunned())
            {
                return;
            }
        }
        _thisT.Rotate(Vector3.up*Time.deltaTime * rotateRate, Space.Self);
    }
}
