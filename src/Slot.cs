using UnityEngine;
using UnityEngine.EventSystems;

public class Slot : MonoBehaviour, IDropHandler
{
    public int slotID;
    public bool cipherSlot;
    public bool answerSlot;

    public int originalCipherID;
    public int cipherID;
    public int originalAnswerID;
    public int answerID;

    //Letter panel slots take a fresh copy of their letter block once theirs has left
    public GameObject letterBlock;

    void Update()
    {
        if (letterBlock != null && transform.childCount == 0)
        {
            Instantiate(letterBlock, transform);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (transform.childCount == 0)
        {
            DragHandler.itemBeingDragged.transform.SetParent(transform);
        }
    }
}
