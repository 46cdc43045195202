/*
 * Pads a horizontal scroll list so that the first and last tiles can sit centred in the viewport.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CenterAligner : MonoBehaviour
{
    [SerializeField] RectTransform samplePrefab;
    [SerializeField] HorizontalLayoutGroup horizontalLayoutGroup;

    IEnumerator Start()
    {
        // Waits one frame so the viewport rect has its laid-out size.
        yield return null;

        var scrollRect = GetComponent<ScrollRect>();

        // Example: a viewport 800 wide with tiles 200 wide gives 400 - 100 = 300 on each side,
        // truncated to int.
        float padding = scrollRect.viewport.rect.width / 2 -
            samplePrefab.GetComponent<LayoutElement>().preferredWidth / 2;
        horizontalLayoutGroup.padding.left = (int)padding;
        horizontalLayoutGroup.padding.right = (int)padding;
    }
}
