using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HorizontalScroller : MonoBehaviour
{
    public float scrollMultiplier = 5f;

    //set these in scene
    public RectTransform[] options; // the options rendered in the UI
    private int startXPos; // the minimum x val to scroll (inclusive)

    public System.Action<int> onChangeCallback;
    private Button button;

    public int[] indices; // the indices of each option in the 'options' arr
    public float[] targetPositions; // the x pos of each option in the 'options' arr
    public float width;

    public int getCurrent()
    {
        return indices[1];
    }

    // Use this for initialization
    void Start()
    {
        button = GetComponent<Button>();

        //if width is unspecified use width of options[0]
        width = width == 0 ? options[0].sizeDelta.x : width;

        indices = new int[options.Length];
        indices[0] = indices.Length - 1;
        for (int i = 1; i < indices.Length; i++)
        {
            indices[i] = i - 1;
        }

        targetPositions = new float[indices.Length];

        for (int i = 0; i < targetPositions.Length; i++)
        {
            targetPositions[i] = (i - 1) * width;
        }

        instantSetTargetPos();
        updateLeftRightOnSelect();
    }

    private void updateLeftRightOnSelect()
    {
        if (button != null)
        {
            if (button.navigation.mode == Navigation.Mode.Explicit)
            {
                var navigation = new Navigation();
                navigation.mode = Navigation.Mode.Explicit;
                navigation.selectOnDown = button.navigation.selectOnDown;
                navigation.selectOnUp = button.navigation.selectOnUp;

                navigation.selectOnLeft = options[indices[0]].GetComponent<Button>();
                navigation.selectOnRight = options[indices[2]].GetComponent<Button>();

                button.navigation = navigation;
            }
        }
    }

    public void incrementTarget()
    {
        StopAllCoroutines();

        instantSetTargetPos();

        RectTransform removedOption = options[indices[0]];
        Vector3 selectorPositionX = new Vector3(
          targetPositions[targetPositions.Length - 1],
          removedOption.transform.localPosition.y,
          removedOption.transform.localPosition.z
        );
        removedOption.transform.localPosition = selectorPositionX;
        shiftArrayForward(indices);

        StartCoroutine(scrollAnimation(0));


        if (onChangeCallback != null)
        {
            onChangeCallback.Invoke(indices[1]);
        }

        updateLeftRightOnSelect();
    }

    public void decrementTarget()
    {
        StopAllCoroutines();

        instantSetTargetPos();

        var removedOption = options[indices[targetPositions.Length - 1]];
        Vector3 selectorPositionX = new Vector3(
          targetPositions[0],
          removedOption.transform.localPosition.y,
          removedOption.transform.localPosition.z
        );
        removedOption.transform.localPosition = selectorPositionX;

        shiftArrayBackwards(indices);

        StartCoroutine(scrollAnimation(2));
        if (onChangeCallback != null)
        {
            onChangeCallback.Invoke(indices[1]);
        }

        updateLeftRightOnSelect();
    }

    IEnumerator scrollAnimation(int previousIndex)
    {
        float distToTarget = startXPos - options[indices[1]].transform.localPosition.x;
        CanvasGroup cGroupPrev = options[indices[previousIndex]].GetComponent<CanvasGroup>();
        CanvasGroup cGroup = options[indices[1]].GetComponent<CanvasGroup>();

        if (cGroup)
            cGroup.alpha = 1f;

        float time = 1f;

        while (Mathf.Abs(distToTarget) > 0.1f)
        {
            scrollToTargetPosition(scrollMultiplier);
            distToTarget = startXPos - options[indices[1]].transform.localPosition.x;
            if (cGroupPrev)
                cGroupPrev.alpha = time;

            time -= Time.deltaTime * 4;

            yield return new WaitForEndOfFrame();
        }
        if (cGroupPrev)
            cGroupPrev.alpha = 0;

        scrollToTargetPosition(1000);
    }

    private void scrollToTargetPosition(float multiplier = 1.0f)
    {
        float distToTarget = startXPos - options[indices[1]].transform.localPosition.x;
        float adjustedSpeed = 125f / Mathf.Abs(distToTarget);

        for (int i = 0; i < indices.Length; i++)
        {
            RectTransform curRectTransform = options[indices[i]];
            float updatedPosX = Mathf.Lerp(
              curRectTransform.transform.localPosition.x,
              targetPositions[i],
              Time.deltaTime * multiplier * adjustedSpeed);

            Vector3 selectorPosition = new Vector3(
              updatedPosX,
              curRectTransform.transform.localPosition.y,
              curRectTransform.transform.localPosition.z
            );


            curRectTransform.transform.localPosition = selectorPosition;
        }
    }

    private void instantSetTargetPos()
    {
        for (int i = 0; i < indices.Length; i++)
        {
            RectTransform curRectTransform = options[indices[i]];

            Vector3 selectorPosition = new Vector3(
              targetPositions[i],
              curRectTransform.transform.localPosition.y,
              curRectTransform.transform.localPosition.z
            );

            curRectTransform.transform.localPosition = selectorPosition;
        }
    }


    /// index: the index of the target option to scroll to.
    // Assumes:
    // - 'startingPosition' is at center of scroll view.
    // - 'indices' contains only one instance of each index (no duplicates).
    // - indices array has an odd length
    public void setTarget(int index)
    {
        int currentIndex = System.Array.IndexOf(indices, index);

        if (currentIndex > 1)
        {
            incrementTarget();
        }
        else if (currentIndex < 1)
        {
            decrementTarget();
        }
    }

    private void shiftArrayForward(int[] array)
    {
        int arrayZero = array[0];
        for (int i = 0; i < array.Length - 1; i++)
        {
            array[i] = array[i + 1];
        }
        array[array.Length - 1] = arrayZero;
    }

    private void shiftArrayBackwards(int[] array)
    {
        int lastElement = array[array.Length - 1];
        for (int i = array.Length - 1; i > 0; i--)
        {
            array[i] = array[i - 1];
        }
        array[0] = lastElement;
    }
}
