/*
 * Holds the chosen dragon's attack sprites, name, stage, game type and joystick setting, and marks
 * itself DontDestroyOnLoad so these values persist across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragonSpecs : MonoBehaviour
{

    public Sprite attack1;
    public Sprite attack2;
    public Sprite attack3;
    public string nome;
    public string stage;
    public string gameType;
    public bool joystickMode = false;
    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    public void OnJoystickModeChange(bool value)
    {
        joystickMode = value;
    }
}
