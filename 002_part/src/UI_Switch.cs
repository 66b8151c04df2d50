/*
 * Shows SwitchOn for true and SwitchOff for false, hiding the other; either one may be left unset.
 */
using UnityEngine;

public class UI_Switch : MonoBehaviour
{
    public GameObject SwitchOn;
    public GameObject SwitchOff;

    public void SetValue(bool iOnOff)
    {
        if (this.SwitchOn != null)
        {
            this.SwitchOn.SetActive(iOnOff);
        }

        if (this.SwitchOff != null)
        {
            this.SwitchOff.SetActive(!iOnOff);
        }
    }
}
