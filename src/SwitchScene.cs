/*
 * On the object named SwitchScene, Start starts the menu flow and sets menu sounds. On any other
 * object it looks up the EventHandler on the object tagged Manager, which needs such an object to
 * exist. The trigger handlers only test for the Player tag.
 */
using UnityEngine;

public class SwitchScene : MonoBehaviour
{
    EventHandler eventHandler;

    void Start()
    {
        if (gameObject.name.Equals("SwitchScene"))
        {
            SingeltonBase<MenuManager>.Instance.StartMenu();
            SingeltonBase<SoundManager>.Instance.setGameLevelSounds(GameManager.SoundState.MENUSOUND);
        }
        else
        {
            eventHandler = GameObject.FindWithTag("Manager").GetComponent<EventHandler>();
        }

    }

    void OnTriggerEnter(Collider obj)
    {
        if (obj.CompareTag("Player"))
        {

        }

    }

    void OnTriggerExit(Collider obj)
    {
        
        if (obj.CompareTag("Player"))
        {

        }

    }
    


}
