/*
 * Lets a UI rectangle be dragged with the mouse and mirrors its name, position, size, timing and
 * hand state into input fields. OnPointerDown records the offset from the pointer, so OnDrag moves
 * the rectangle without jumping to the cursor and then copies its local position and size into
 * Pos, Size and the fields. Clicking makes this rectangle GameData.currentRect and fills all eight
 * fields from its stored values.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RectDetail :MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IDragHandler, IPointerClickHandler
{
    private Vector2 offset;

    public string RectName;
    public Vector2 Pos;
    public Vector2 Size;
    public float StartTime;
    public float Duration;
    public int HandState;
    
    public InputField inputField_Name;
    public InputField inputField_PosX;
    public InputField inputField_PosY;
    public InputField inputField_SizeX;
    public InputField inputField_SizeY;
    public InputField inputFiled_StartTime;
    public InputField inputFiled_Duration;
    public InputField inputFiled_HandState;

    public void OnDrag(PointerEventData eventData)
    {        
        // transform.position is set from screen mouse coordinates plus the offset captured in
        // OnPointerDown.
        transform.position = Input.mousePosition + (Vector3)offset;
        

        // Pos is stored as the local position relative to the parent, not the screen position used
        // for dragging.
        Pos =GetComponent<RectTransform>().localPosition;

        Size = GetComponent<RectTransform>().sizeDelta;

        inputField_PosX.text =  Pos.x+"";
        inputField_PosY.text =  Pos.y + "";
        inputField_SizeX.text =  Size.x + "";
        inputField_SizeY.text =  Size.y + "";
    }

    #region 成员函数
    public void OnPointerClick(PointerEventData eventData)
    {
        // Marks this rectangle as the one being edited, so other code reading GameData.currentRect
        // sees the last one clicked.
        GameData.currentRect = this;

        inputField_Name.text = RectName;
        inputField_PosX.text = Pos.x + "";
        inputField_PosY.text = Pos.y + "";
        inputField_SizeX.text = Size.x + "";
        inputField_SizeY.text = Size.y + "";
        inputFiled_StartTime.text = StartTime + "";
        inputFiled_Duration.text = Duration +"";
        // StartTime, Duration and HandState are only shown here and are never updated by dragging.
        inputFiled_HandState.text = HandState +"";
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Records the offset between the object and the pointer at press time so the drag keeps
        // the grab point under the cursor.
        offset = (Vector2)(transform.position - Input.mousePosition); 
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debuger.Log ("Up");
    }
    
    #endregion

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
