using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An on-screen button that is held down. A pointer down sets both flags and a pointer up clears
/// them; IngameManager reads isClick_Jump on the gas button and isClick_Gas on the fire button.
/// </summary>
public class GameButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isClick_Jump;
    public bool isClick_Gas;

    public void OnPointerDown(PointerEventData eventData)
    {
        isClick_Jump = true;
        isClick_Gas = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isClick_Jump = false;
        isClick_Gas = false;
    }
}
