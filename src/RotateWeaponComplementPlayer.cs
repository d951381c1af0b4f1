/*
 * Each physics step places a weapon object and a complement object around the ball this component
 * sits on, aiming them along the joystick input from BallController.instance rather than a
 * velocity. Any nonzero horizontal or vertical input counts as a direction, with no dead zone;
 * when both are exactly zero, the last stored angle is reused. SetWeaponComplement must run before
 * the first FixedUpdate. The player number used for the size check comes from BallController, not
 * from a field.
 */
using UnityEngine;

public class RotateWeaponComplementPlayer : MonoBehaviour
{
    private GameObject ballTarget;
    private GameObject weapon;
    private GameObject complement;

    private float lastValidAngle;
    private float radius;
    private Vector3 weaponPosition;
    private Vector3 complementPosition;
    private Quaternion weaponRotation;
    private Quaternion complementRotation;

    public void SetAngle(int angleP)
    {
        lastValidAngle = angleP;
    }

    public void SetWeaponComplement(GameObject weaponP, GameObject complementP, Vector3 weaponPositionP, Vector3 complementPositionP, Quaternion weaponRotationP, Quaternion complementRotationP, float radiusP, float lastValidAngleP)
    {
        ballTarget = this.gameObject;
        weapon = weaponP;
        complement = complementP;
        weaponPosition = weaponPositionP;
        complementPosition = complementPositionP;
        weaponRotation = weaponRotationP;
        complementRotation = complementRotationP;
        radius = radiusP;
        lastValidAngle = lastValidAngleP;
    }

    public void FixedUpdate()
    {
        if((BallController.instance.joystick.Horizontal != 0f) || (BallController.instance.joystick.Vertical != 0f)){
            // Horizontal is negated before Atan2. Input (-1, 0) gives 0 degrees and puts the
            // weapon at z plus radius; input (0, 1) gives 90 and puts it at x plus radius.
            float angle = Mathf.Atan2(BallController.instance.joystick.Vertical, BallController.instance.joystick.Horizontal * -1) * 180f / Mathf.PI;
            
            // Restoring the stored rotation first keeps each step's yaw at the stored yaw plus the
            // angle plus 90, instead of letting it accumulate.
            weapon.transform.rotation = weaponRotation;
            weapon.transform.eulerAngles = new Vector3(weapon.transform.eulerAngles.x, weapon.transform.eulerAngles.y + angle + 90, weapon.transform.eulerAngles.z);
            weapon.transform.position = new Vector3(ballTarget.transform.position.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad), ballTarget.transform.position.y, ballTarget.transform.position.z + radius * Mathf.Cos(angle * Mathf.Deg2Rad));
            
            complement.transform.rotation = complementRotation;
            complement.transform.eulerAngles = new Vector3(complement.transform.eulerAngles.x, complement.transform.eulerAngles.y + angle + 90, complement.transform.eulerAngles.z);
            // The complement keeps a fixed offset from the ball; only its yaw follows the input.
            complement.transform.position = ballTarget.transform.position + complementPosition;
            
            // GetPlayerNum is called for both the check and the lift. The complement is raised by
            // GetComplementSize only when CanUseChangeSize returns false.
            if(!ChangeSize.instance.CanUseChangeSize(BallController.instance.GetPlayerNum())){
                complement.transform.position = new Vector3(complement.transform.position.x, complement.transform.position.y+ChangeSize.instance.GetComplementSize(BallController.instance.GetPlayerNum()), complement.transform.position.z);
                weapon.transform.position = new Vector3(weapon.transform.position.x, weapon.transform.position.y, weapon.transform.position.z);
            }
            
            // Remembered so that releasing the joystick leaves the items facing the last input
            // direction.
            lastValidAngle = angle;

            return;
        }

        weapon.transform.rotation = weaponRotation;
        weapon.transform.eulerAngles = new Vector3(weapon.transform.eulerAngles.x, weapon.transform.eulerAngles.y + lastValidAngle + 90, weapon.transform.eulerAngles.z);
        weapon.transform.position = new Vector3(ballTarget.transform.position.x + radius * Mathf.Sin(lastValidAngle * Mathf.Deg2Rad), ballTarget.transform.position.y, ballTarget.transform.position.z + radius * Mathf.Cos(lastValidAngle * Mathf.Deg2Rad));
        
        complement.transform.rotation = complementRotation;
        complement.transform.eulerAngles = new Vector3(complement.transform.eulerAngles.x, complement.transform.eulerAngles.y + lastValidAngle + 90, complement.transform.eulerAngles.z);
        complement.transform.position = ballTarget.transform.position + complementPosition;
        
        if(!ChangeSize.instance.CanUseChangeSize(BallController.instance.GetPlayerNum())){
            complement.transform.position = new Vector3(complement.transform.position.x, complement.transform.position.y+ChangeSize.instance.GetComplementSize(BallController.instance.GetPlayerNum()), complement.transform.position.z);
            weapon.transform.position = new Vector3(weapon.transform.position.x, weapon.transform.position.y, weapon.transform.position.z);
        }
    }
}
