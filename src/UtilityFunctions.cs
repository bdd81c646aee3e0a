/*
 * Holds a class of string constants naming tags and objects, plus static helpers for rotation and
 * range math. The helpers read no shared state. They find the shortest per-axis angle change
 * between two rotations, map a value linearly between ranges, and turn a transform a fraction of
 * the way toward a target each call.
 */
using UnityEngine;

/// <summary>
/// The string values do not always match the identifiers, so compare against the value. For
/// example, pointsOfInterest is "POI" and TweetPopUp is "TweetPopup".
/// </summary>
public class Tags
{
    public const string joystick = "Joystick";
    public const string referrer = "Referrer";
    public const string dogDialoguePanel = "DogDialoguePanel";

    // World
    public const string pointsOfInterest = "POI";
    public const string mainCamera = "MainCamera";
    public const string cameraPositions = "CameraPositions";
    public const string player = "Player";
    public const string defaultPosition = "DefaultPosition";
    public const string playerDetectionSphere = "PlayerDetectionSphere";
    public const string quest = "Quest";
    public const string target = "Target";
    public const string lbl_HintCount = "lbl_HintCount";
    public const string BuyMoreHint = "BuyMoreHint";
    public const string enemy = "Enemy";
    public const string man = "Man";
    public const string hud = "Hud";
    public const string triggerSensitive = "TriggerSensitive";
    public const string challengeStartCounter = "ChallengeStartCounter";

    public const string questPickPanel = "QuestPickPanel";
    public const string lbl_QuestDescription = "lbl_QuestDescription";

    // Hud
    public const string hudTime = "lbl_TimeHUD";
    public const string hudGems = "lbl_GemsHUD";
    public const string playerHealthBar = "PlayerHealthBar";
    public const string enemyHealthBar = "EnemyHealthBar";
    public const string coinsWonPanel = "CoinsWonPanel";
    public const string xpWonPanel = "XPWonPanel";
    public const string bgTime = "bg_Time";
    public const string bg_Event = "bg_Event";
    public const string lbl_EventDescription = "lbl_EventDescription";
    public const string btn_Hint = "btn_Hint";

    public const string AlignedArrow = "AlignedArrow";

    // Questgivers
    public const string questGivers = "QuestGivers";

    // Terrain
    public const string terrain = "Terrain";

    // Sleeping
    public const string sleepingArea = "SleepingArea";
    public const string eatingArea = "EatingArea";
    public const string spawnPositions = "SpawnPositions";

    // Tutorial Area
    public const string tutorialArea = "TutorialArea";

    // Challenge Areas
    public const string challengeAreas = "ChallengeAreas";

    // Food
    public const string food = "Food";
    public const string PickedMeat = "PickedMeat";

    // Managers
    public const string manager = "Manager";
    public const string TweetField = "TweetField";
    public const string TweetPopUp = "TweetPopup";
    public const string buyMoreSpell = "BuyMoreSpell";

    //Menus:
    public const string PlayerSelectionMenu = "PlayerSelectionMenu";
    public const string lbl_CoinsPriceSS = "lbl_CoinsPriceSS";
    public const string lbl_GemssPriceSS = "lbl_GemsPriceSS";
    public const string lbl_CoinsSelectionMenu = "lbl_CoinsSelectionMenu";
    public const string lbl_GemsSelectionMenu = "lbl_GemsSelectionMenu";

    public const string QuestComplete = "QuestComplete";
    public const string MainMenu = "MainMenu";
    public const string BuyPopup = "BuyPopup";

}

/// <summary>
/// Derives from MonoBehaviour, but every member is static, so callers use the class name and need
/// no component instance.
/// </summary>
public class UtilityFunctions : MonoBehaviour
{
    // Calculates the Euler angles change between two Quaternions "from" and "to"
    public static Vector3 eulerAnglesBetween(Quaternion from, Quaternion to)
    {
        // Unity reports each Euler component in 0 to 360, so the raw difference lies between -360
        // and 360. Example: from y 350 to y 10 gives 340, and the check below turns it into -20,
        // the shorter turn.
        Vector3 delta = to.eulerAngles - from.eulerAngles;

        // Eliminate wraparound effect for each axis
        if (delta.x > 180)
        {
            delta.x -= 360;
        }
        else if (delta.x < -180)
        {
            delta.x += 360;
        }

        // The same wrap rule is applied to y and then z; each axis is handled independently.
        if (delta.y > 180)
        {
            delta.y -= 360;
        }
        else if (delta.y < -180)
        {
            delta.y += 360;
        }

        if (delta.z > 180)
        {
            delta.z -= 360;
        }
        else if (delta.z < -180)
        {
            delta.z += 360;
        }

        return delta;
    }

    // Maps a value linearly from one range to another
    public static float scale(float OldMin, float OldMax, float NewMin, float NewMax, float OldValue)
    {
        float OldRange = (OldMax - OldMin);
        float NewRange = (NewMax - NewMin);
        // No clamping is done, so inputs outside the old range extrapolate. scale(0,10,0,100,5)
        // gives 50, and an OldValue of 20 gives 200. OldMin equal to OldMax makes the divisor
        // zero, yielding infinity or NaN under float rules.
        float NewValue = (((OldValue - OldMin) * NewRange) / OldRange) + NewMin;

        return (NewValue);
    }

    // Made to rotate any object towards any target with any specified speed
    public static void lookAtTarget(Transform obj, Transform target, float rotateSpeed)
    {
        Quaternion lookPos = Quaternion.LookRotation(target.position - obj.position);
        // Roll is discarded, so the object keeps only pitch and yaw and does not tilt sideways.
        lookPos = Quaternion.Euler(lookPos.eulerAngles.x, lookPos.eulerAngles.y, 0);
        // Slerp clamps t to 0..1, so each call covers a fraction of the remaining angle. With
        // speed 5 and deltaTime 0.02, that is 10 percent, so it must be called every frame to
        // converge.
        obj.rotation = Quaternion.Slerp(obj.rotation, lookPos, Time.deltaTime * rotateSpeed);
    }
    public static void lookAtTargetHorizontal(Transform obj, Transform target, float rotateSpeed)
    {
        Quaternion lookPos = Quaternion.LookRotation(target.position - obj.position);
        // Pitch is also dropped here, so the object only turns about the vertical axis and stays
        // upright even when the target is above or below it.
        lookPos = Quaternion.Euler(0, lookPos.eulerAngles.y, 0);
        obj.rotation = Quaternion.Slerp(obj.rotation, lookPos, Time.deltaTime * rotateSpeed);
    }
}
