/*
 * Animates the trigger, the object tagged tr, while it is pressed. A click raycast that hits it
 * rotates it to -animationValue degrees about z, or, for the non-rotating type, slides it
 * animationValue to the left; releasing returns it. An optional second trigger rotates alongside.
 * Awake publishes animationValue through the static rotateOkEndFloat, which Repertir reads in
 * Start for the revolver trigger pose. Input is ignored while building, while item panels are
 * showing or while the menu is on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateOk : MonoBehaviour
{
    static bool isOptions=false;

    private bool isTouching;
    private bool lockedTouch;
    Transform from;
    Transform to;
    Quaternion rotateTo;
    Quaternion rotateToSecTr;
    Quaternion rotateFrom;
    Vector3 startPos;
    Vector3 EndPos;
    public static float rotateOkEndFloat;
    public bool isRotateType=true;
    public float animationValue = 14f;
    [SerializeField]
    float secondTriggerRotValue = -12.75f;

    private GameObject triggerGm;
    [SerializeField]
    bool hasSecondTrigger;
    [SerializeField]
    GameObject secondTrigger;


    void Awake()
    {
        triggerGm =GameObject.FindGameObjectWithTag("tr");
        rotateOkEndFloat = animationValue;
        isTouching = false;
        rotateFrom.eulerAngles = new Vector3(0, 0, 0);
        // Example: animationValue 14 gives a 14-unit offset for the sliding type and a -14 degree
        // rotateTo for the rotating type.
        startPos = new Vector3(triggerGm.transform.localPosition.x - animationValue, triggerGm.transform.localPosition.y, triggerGm.transform.localPosition.z);
        EndPos = triggerGm.transform.localPosition;
        rotateTo.eulerAngles = new Vector3(0, 0, -animationValue);
        rotateToSecTr.eulerAngles = new Vector3(0, 0, secondTriggerRotValue);
    }
    void Update()
    {
        if (BuildController.instance.isBuilding)
        {
            return;
        }

        if (BuildController.instance.isItemsShowing)
        {
            return;
        }
        if (BuildController.instance.isItemsExtraShowing)
        {
            return;
        }
        if (MenuScript.instance.isOn)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100.0f) && hit.transform == triggerGm.transform)
            {
                isTouching = true;
                // The press animation runs only while touch is unlocked; rotations take 0.07
                // seconds and the slide 0.05.
                if (!lockedTouch)
                {
                    if (isRotateType)
                    {
                        StartCoroutine(RotateObject(triggerGm.transform, triggerGm.transform.localRotation, rotateTo, 0.07f));

                        if (hasSecondTrigger)
                        {
                            StartCoroutine(RotateObject(secondTrigger.transform, secondTrigger.transform.localRotation, rotateToSecTr, 0.07f));
                        }
                    }
                    else { StartCoroutine(okTranslate(triggerGm.transform, EndPos, startPos, 0.05f)); }
                }
            }
        } 

        // A release only counts when the press began on the trigger.
        if (Input.GetMouseButtonUp(0)&& isTouching)
        {
            FinishHim();

            isTouching = false;
        }
        
    }

    void FinishHim()
    {
        if (isRotateType)
        {
            // The return starts from the current rotation, so a release before the press animation
            // ends turns back from wherever the trigger is, over 0.1 seconds.
            rotateFrom = triggerGm.transform.localRotation;
            StartCoroutine(RotateObject(triggerGm.transform, rotateFrom, Quaternion.identity, 0.1f));

            if (hasSecondTrigger)
            {
                StartCoroutine(RotateObject(secondTrigger.transform, secondTrigger.transform.localRotation, Quaternion.identity, 0.1f));
            }
        }
        else { StartCoroutine(okTranslate(triggerGm.transform, startPos,EndPos, 0.1f)); }


    }
    IEnumerator RotateObject(Transform thisTransform, Quaternion startPos, Quaternion endPos, float time)
    { 
        var i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate * 1; // speed of movement
            thisTransform.localRotation = Quaternion.Lerp(startPos, endPos, i); // for Lerp use: select start and end positions + time
            yield return null; // wait for next frame
        }
        // Touch unlocks and rotateFrom returns to identity after every rotation.
        lockedTouch = false;
        rotateFrom.eulerAngles = new Vector3(0, 0, 0);
    }

    IEnumerator okTranslate(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
        var i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate * 1; // speed of movement
            thisTransform.localPosition = Vector3.Lerp(startPos, endPos, i); // for Lerp use: select start and end positions + time
            yield return null; // wait for next frame
        }
        lockedTouch = false;
    }
}
