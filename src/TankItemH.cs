/*
 * Makes an unlocked tank entry in a scroll list draggable: a press inside its touch area stops the
 * list's vertical scrolling, broadcasts the tank's name on SliderChangeTank and makes
 * moveTransform follow the pointer. Release snaps moveTransform back and restores scrolling.
 * SetData must supply the scroll view before a drag can begin.
 */
using UnityEngine;
using UnityEngine.UI;
using BridaRa;

public class TankItemH : MonoBehaviour
{
    public Transform selfTouchArea;
    private RectTransform _selfRectTransform;
    private bool _isTouchMove;
    public Transform moveTransform;
    public ScrollRect scrollRect;
    public string tankName;
    public bool isUnlock;

    public void SetData(ScrollRect scroll, string selfTankName, bool unlock)
    {
        scrollRect = scroll;
        tankName = selfTankName;
        isUnlock = unlock;
    }

    private void OnEnable()
    {
        // Clears any drag left over from before the object was disabled and puts the moving part
        // back at its rest position.
        _isTouchMove = false;
        moveTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// A drag cut short by hiding or destroying the item gives the list its scrolling back.
    /// </summary>
    private void OnDisable()
    {
        if (_isTouchMove)
        {
            scrollRect.vertical = true;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Cached once here; Update relies on it from the first frame, which runs after Start.
        _selfRectTransform = selfTouchArea.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Locked entries ignore input entirely.
        if (!isUnlock)
        {
            return;
        }
        
        if (Input.GetMouseButtonDown(0))
        {
            _isTouchMove = IsTouchAssignRect(_selfRectTransform);
            if (_isTouchMove)
            {
                scrollRect.vertical = false;
                EventManager.Broadcast(GameUIEvent.SliderChangeTank, tankName);
            }
        }

        if (_isTouchMove)
        {
            // Input.mousePosition is in screen pixels, so this follows the pointer only where
            // world and screen coordinates agree, as on a screen-space overlay canvas.
            moveTransform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (_isTouchMove)
            {
                _isTouchMove = false;
                moveTransform.localPosition = Vector3.zero;
                scrollRect.vertical = true;
            }
        }
    }
    
    private bool IsTouchAssignRect(RectTransform rect)
    {
        Vector3 [] fourCorners = new Vector3[4];
        rect.GetWorldCorners(fourCorners);
        Vector3 mousePosition = Input.mousePosition;
        // GetWorldCorners fills the corners clockwise from bottom-left, so index 0 is the minimum
        // corner and index 2 the maximum.
        return (mousePosition.x >= fourCorners[0].x && mousePosition.x <= fourCorners[2].x && mousePosition.y >= fourCorners[0].y && mousePosition.y <= fourCorners[2].y);
    }
}
