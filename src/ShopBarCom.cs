/*
 * Snaps a horizontal scroll list of cars to one chosen car. The car is picked as the one nearest a
 * middle marker after a drag, or set directly with SetDefaultCar. Either path stores a target
 * normalized scroll position and sets canMove. Update then eases the ScrollRect there, snaps it,
 * shows only the chosen car's highlight image and invokes EndDragAc.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopBarCom : MonoBehaviour, IEndDragHandler
{
    private int currentCarId;
    public int GetCurrentCarId
    {
        get { return currentCarId; }
    }
    private float normalizedPercent;
    private ScrollRect scrollRect;
    private bool canMove = false;

    public List<GameObject> carPos;
    public Transform carMiddlePos;

    public System.Action EndDragAc;

    private void Start()
    {
        scrollRect = gameObject.GetComponent<ScrollRect>();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        currentCarId = 0;

        // The loop stops before the last entry of carPos, so that entry is never chosen. Ties keep
        // the earlier index.
        for (int i = 0; i < carPos.Count - 1; i++)
        {
            if (Mathf.Abs(carPos[i].transform.position.x - carMiddlePos.position.x) < Mathf.Abs(carPos[currentCarId].transform.position.x - carMiddlePos.position.x))
            {
                currentCarId = i;
            }
        }

        canMove = true;
        // With N entries, index i maps to i/(N-2). For 5 entries, car 3 maps to 1.0, the right end
        // of the scroll.
        normalizedPercent = currentCarId * 1f / (carPos.Count - 2);
    }

    public void SetDefaultCar(int id)
    {
        currentCarId = id;
        canMove = true;
        normalizedPercent = currentCarId * 1f / (carPos.Count - 2);
    }

    public void InitCarPos(List<GameObject> list, Transform carMiddlePos)
    {
        carPos = list;
        this.carMiddlePos = carMiddlePos;
    }

    void SetBottomPic()
    {
        for (int i = 0; i < carPos.Count; i++)
        {
            Image img = carPos[i].GetComponentInChildren<Image>();
            img.enabled = false;

            if (i == currentCarId)
            {
                img.enabled = true;
            }
        }
    }

    void Update()
    {
        if (canMove)
        {
            // Moves 20% of the remaining gap each frame, then snaps once within 0.1, so the ease
            // ends after a few frames.
            float value = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, normalizedPercent, 0.2f);

            scrollRect.horizontalNormalizedPosition = value;
            
            if (Mathf.Abs(scrollRect.horizontalNormalizedPosition - normalizedPercent) <= 0.1f)
            {
                scrollRect.horizontalNormalizedPosition = normalizedPercent;

                canMove = false;
                // The highlight and the callback only happen once the snap completes, not when the
                // drag ends.
                SetBottomPic();

                if (EndDragAc != null)
                    EndDragAc();
            }
        }
    }
}
