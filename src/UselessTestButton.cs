/*
 * Hooks a button's mouse events to one of two handlers. When MainInterface.ownsGame is set, a
 * click opens the UselessTest scene; otherwise the button is grayed out and a click opens
 * MainInterface's buy box. Both paths turn on mouse move capture in MouseEventProccessor.
 */
using SelbeRio.Events;
using SelbeRio.Interface.Navigation;
using SelbeRio.Interface;
using UnityEngine;

public class UselessTestButton : MonoBehaviour
{

    private MouseEventSystem mouseEventSystem;
    public void Start()
    {
        if (MainInterface.ownsGame)
        {
            mouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            mouseEventSystem.MouseEvent += doUselessTestClick;
        }
        else
        {
            gameObject.GetOrAddComponent<_2dxFX_GrayScale>();
            mouseEventSystem = gameObject.GetOrAddComponent<MouseEventSystem>();
            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            mouseEventSystem.MouseEvent += showBuyBox;
        }
    }


    public void doUselessTestClick(GameObject target, SelbeRio.Events.MouseEventType type)
    {
        // Other event types such as OVER or ENTER also reach this handler and are ignored; the
        // load is also skipped whenever sceneToLoad holds a non-empty string.
        if (type == SelbeRio.Events.MouseEventType.CLICK && Navigator.getInstance().sceneToLoad == string.Empty)
            Navigator.getInstance().LoadLevel("UselessTest");
    }
    private void showBuyBox(GameObject target, SelbeRio.Events.MouseEventType type)
    {
        if (type == SelbeRio.Events.MouseEventType.CLICK)
        {
            // Searches the scene for MainInterface on each click and passes the event arguments
            // through unchanged.
            FindObjectOfType<MainInterface>().showBuyBox(target, type);
        }
    }
}
