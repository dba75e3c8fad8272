/*
 * Runs a prize wheel: Start picks a random slot and target rotation, spin hides the button and
 * sets isSpin, and Update eases the wheel toward the target each frame. On landing, number 0
 * grants a free spin by re-rolling a slot; any other number shows its coin prize and the claim
 * control. claimPrize re-rolls, credits the stored prize through UI_ManagerSnake's API_Manager and
 * deactivates this object.
 */
using System;
using UnityEngine;
using UnityEngine.UI; 

public enum PGManagerSnakeState { Init, Idle = Init, Move, FinishedMove, Wait, GameOver};
//! \class Spinner
public class Spinner : MonoBehaviour
{
    public Transform wheel;                 //!< wheel
    public GameObject spinBtn;              //!< spin button  
    private Int32 number = 0;               //!< spin number
    private Int32 index = 0;                //!< index
    private Int32 ValuePrize = 0;           //!< valueprize
    private Boolean isSpin = false;         //!< isSpin boolean
    private Vector3 newAngles;              //!< current angle
    private Vector3 targetAngle;            //!< target angle
    public Text dailyText;                  //!< daily text
    public Text lowerText;                  //!< lower text
    public Text claim;                      //!< claim text
    /// <summary>
    /// numbrs and value are parallel arrays indexed by the same slot; index 0 holds number 0, the
    /// free-spin slot.
    /// </summary>
    private Int32[] numbrs    ={ 0,1,2,5,7,10,11,11};           //!< number
    private Int32[] value     ={ 0,100,800,300,500,1000,200,200 }; //!< values
    private void Start()
    {
        index = UnityEngine.Random.Range(0, numbrs.Length);
        number = numbrs[index];
        newAngles = Vector3.zero;
        wheel.eulerAngles = newAngles;
        // Three full turns plus 30 degrees per slot number, e.g. number 5 gives 1080 + 150 = 1230
        // degrees.
        targetAngle = new Vector3(0, 0, 1080 + number * 30);
    }

    private void Update()
    {
        if (isSpin)
        {
            // Lerping by deltaTime covers a fraction of the remaining distance each frame, so the
            // wheel slows as it nears the target.
            newAngles = Vector3.Lerp(newAngles, targetAngle, Time.deltaTime);
            wheel.eulerAngles = newAngles;
            if (Mathf.CeilToInt(newAngles.z) == (Int32)targetAngle.z)
            {
                if (number == 0)
                {
                    spinBtn.SetActive(true);
                    // Integer Range excludes its upper bound and starts at 1 here, so the re-roll
                    // never picks the free-spin slot again.
                    index = UnityEngine.Random.Range(1, numbrs.Length);
                    number = numbrs[index];
                    newAngles = Vector3.zero;
                    wheel.eulerAngles = Vector3.zero;
                    targetAngle = new Vector3(0, 0, 1080 + number * 30);
                    dailyText.text = "You Got Free Spin";
                    lowerText.text = "Tap Spin";
                }
                else
                {
                    Debug.Log(number);
                    dailyText.text = "You Got " + value[index] + " coins.";
                    ValuePrize = value[index];
                    claim.gameObject.SetActive(true);
                }

                isSpin = false;
            }
        }

    }

    public void spin(GameObject spinObj)
    {
        spinObj.SetActive(false);
        isSpin = true;
        dailyText.text = string.Empty;
        lowerText.text = string.Empty;
    }

    public void claimPrize()
    {
        claim.gameObject.SetActive(false);
        spinBtn.SetActive(true);
        index = UnityEngine.Random.Range(1, numbrs.Length);
        number = numbrs[index];
        newAngles = Vector3.zero;
        wheel.eulerAngles = Vector3.zero;
        targetAngle = new Vector3(0, 0, 1080 + number * 30);
        dailyText.text = "Your Spin is ready";
        lowerText.text = "Tap Spin";
        FindObjectOfType<UI_ManagerSnake>().API_Manager.updateGold(ValuePrize);
        gameObject.SetActive(false);
    }
}
