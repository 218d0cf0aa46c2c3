/*
 * Lets a UI block be dragged between Slot parents and gives it a numeric value for the cipher
 * puzzle. OnEnable records the starting Slot, and that slot's slotID becomes blockID. While
 * dragging, the block follows the pointer through the main camera. On release it is sent home,
 * reset in place or destroyed, depending on the Slot it is parented to at that moment.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Static, so only one block across all instances counts as being dragged at a time.
    /// </summary>
    public static GameObject itemBeingDragged;
    public Vector2 itemBeingDraggedLocation;
    public Vector2 startPosition;
    public Transform startParent;

    public int blockID;

    public int blockValue;
    public bool encryptionPuzzle;

    public void OnBeginDrag(PointerEventData eventData)
    {
        itemBeingDragged = gameObject;
        startPosition = transform.position;

        // With raycasts no longer blocked by the dragged block, pointer events reach whatever lies
        // beneath it, such as a slot.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Ray mousePos = Camera.main.ScreenPointToRay(eventData.position);

        // Takes the ray origin's x and y as the world point under the pointer; assigning a Vector2
        // sets z to 0.
        transform.position = new Vector2(mousePos.origin.x, mousePos.origin.y);
        itemBeingDraggedLocation = transform.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        itemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // A non-answer slot whose ID differs from the block's sends it back to its original parent
        // and position.
        if (this.transform.parent.GetComponent<Slot>().answerSlot == false && this.blockID != this.transform.parent.GetComponent<Slot>().slotID)
        {
            this.transform.parent = startParent;
            this.transform.position = startPosition;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else if (startParent.childCount < 1)
        {
            this.transform.position = this.startPosition;
            GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    private void OnEnable()
    {
        startParent = transform.parent;
        blockID = startParent.GetComponent<Slot>().slotID;
    }
    void Start()
    {
        CalculateBlockValue();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void CalculateBlockValue()
    {
        // Cipher blocks are skipped and keep whatever blockValue they already hold.
        if (this.GetComponent<BlockType>().cipherBlock == false)
        {
            if (this.GetComponent<BlockType>().Letter == true)
            {
				if (encryptionPuzzle == false)
				{
					blockValue = this.GetComponent<BlockType>().blockLetter.GetHashCode() + CheckAnswer.Instance.cipherKey;
					// One wrap of 26 is applied, e.g. 24 + 5 = 29 becomes 3.
					if (blockValue > 26)
					{
						blockValue -= 26;
					}
				}
				else
				{
					blockValue = this.GetComponent<BlockType>().blockLetter.GetHashCode(); 
					if (blockValue > 26)
					{
						blockValue -= 26;
					}
				}
			}
            else
            {
                blockValue = this.GetComponent<BlockType>().blockNumber.GetHashCode() + CheckAnswer.Instance.cipherKey;
                if (blockValue > 26)
                {
                    blockValue -= 26;
                }
            }
        }
    }
}
