using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An on-screen button that is held down. A pointer down sets both flags and a pointer up clears
/// them; IngameManager reads isClick_Jump on the gas button and isClick_Fire on the fire button.
/// </summary>
public class GameButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool isClick_Jump;
    public bool isClick_Fire;

    public void OnPointerDown(PointerEventData eventData)
    {
        isClick_Jump = true;
        isClick_Fire = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isClick_Jump = false;
        isClick_Fire = false;
    }
}
