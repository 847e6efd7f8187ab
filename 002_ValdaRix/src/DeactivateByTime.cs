/*
 * Each time the component is enabled, it deactivates its game object through WaitAndDo, passing
 * LifeTime.
 */
using ValdaRix.Extensions;
using UnityEngine;

public class DeactivateByTime : MonoBehaviour
{
    public float LifeTime = 1f;

    public void OnEnable()
    {
        this.WaitAndDo(LifeTime, () => gameObject.SetActive(false));
    }
}
