/*
 * Each physics step places a weapon object and a complement object around the ball this component
 * sits on, aiming them along the rigidbody's horizontal velocity. When neither x nor z velocity
 * exceeds 0.1 in magnitude, the last stored angle is reused instead. SetWeaponComplement must run
 * before the first FixedUpdate, since it supplies every object, rotation and the rigidbody read
 * there. SetAngle can override the remembered angle at any time.
 */
using UnityEngine;

public class RotateWeaponComplementOthers : MonoBehaviour
{
    private GameObject ballTarget;
    private GameObject weapon;
    private GameObject complement;
    private Rigidbody rigid;

    private int playerNum;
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

    public void SetWeaponComplement(GameObject weaponP, GameObject complementP, Vector3 weaponPositionP, Vector3 complementPositionP, Quaternion weaponRotationP, Quaternion complementRotationP, Rigidbody rigidP, int playerNumP, float radiusP, float lastValidAngleP)
    {
        ballTarget = this.gameObject;
        weapon = weaponP;
        complement = complementP;
        weaponPosition = weaponPositionP;
        complementPosition = complementPositionP;
        weaponRotation = weaponRotationP;
        complementRotation = complementRotationP;
        rigid = rigidP;
        playerNum = playerNumP;
        radius = radiusP;
        lastValidAngle = lastValidAngleP;
    }

    public void FixedUpdate()
    {
        Vector3 speedNormalized = rigid.velocity;
        // The dead zone checks x and z separately and ignores y: velocity (0.05, 3, 0.05) counts
        // as still, while (0.2, 0, 0) counts as moving.
        if(((speedNormalized.x > 0.1f) || (speedNormalized.x < -0.1f)) || ((speedNormalized.z > 0.1f) || (speedNormalized.z < -0.1f))){
            speedNormalized = speedNormalized.normalized;
            // The x component is negated before Atan2 and the result is converted to degrees.
            // Velocity (-1, 0, 0) gives Atan2(0, 1) = 0, and (0, 0, 1) gives 90.
            float angle = Mathf.Atan2(rigid.velocity.z, rigid.velocity.x * -1) * 180f / Mathf.PI;
            
            // Resetting to the stored rotation before adding to the yaw stops the offset piling up
            // across steps; the yaw ends up as the stored yaw plus the angle plus 90.
            weapon.transform.rotation = weaponRotation;
            weapon.transform.eulerAngles = new Vector3(weapon.transform.eulerAngles.x, weapon.transform.eulerAngles.y + angle + 90, weapon.transform.eulerAngles.z);
            // The weapon circles the ball at the ball's height with the given radius: at angle 0
            // it sits at z plus radius, and at 90 it sits at x plus radius.
            weapon.transform.position = new Vector3(ballTarget.transform.position.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad), ballTarget.transform.position.y, ballTarget.transform.position.z + radius * Mathf.Cos(angle * Mathf.Deg2Rad));
            
            complement.transform.rotation = complementRotation;
            complement.transform.eulerAngles = new Vector3(complement.transform.eulerAngles.x, complement.transform.eulerAngles.y + angle + 90, complement.transform.eulerAngles.z);
            // The complement follows the ball by a fixed offset that does not rotate with the
            // angle; only its orientation turns.
            complement.transform.position = ballTarget.transform.position + complementPosition;
            
            // When CanUseChangeSize is false for this player, the complement is lifted by
            // GetComplementSize for the same player.
            if(!ChangeSize.instance.CanUseChangeSize(playerNum)){
                complement.transform.position = new Vector3(complement.transform.position.x, complement.transform.position.y+ChangeSize.instance.GetComplementSize(playerNum), complement.transform.position.z);
                weapon.transform.position = new Vector3(weapon.transform.position.x, weapon.transform.position.y, weapon.transform.position.z);
            }
            
            // Stored so that the still branch below keeps this facing.
            lastValidAngle = angle;

            return;
        }

        weapon.transform.rotation = weaponRotation;
        weapon.transform.eulerAngles = new Vector3(weapon.transform.eulerAngles.x, weapon.transform.eulerAngles.y + lastValidAngle + 90, weapon.transform.eulerAngles.z);
        weapon.transform.position = new Vector3(ballTarget.transform.position.x + radius * Mathf.Sin(lastValidAngle * Mathf.Deg2Rad), ballTarget.transform.position.y, ballTarget.transform.position.z + radius * Mathf.Cos(lastValidAngle * Mathf.Deg2Rad));
        
        complement.transform.rotation = complementRotation;
        complement.transform.eulerAngles = new Vector3(complement.transform.eulerAngles.x, complement.transform.eulerAngles.y + lastValidAngle + 90, complement.transform.eulerAngles.z);
        complement.transform.position = ballTarget.transform.position + complementPosition;
        
        if(!ChangeSize.instance.CanUseChangeSize(playerNum)){
            complement.transform.position = new Vector3(complement.transform.position.x, complement.transform.position.y+ChangeSize.instance.GetComplementSize(playerNum), complement.transform.position.z);
            weapon.transform.position = new Vector3(weapon.transform.position.x, weapon.transform.position.y, weapon.transform.position.z);
        }
    }
}
