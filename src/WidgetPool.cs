/*
 * Exposes the Singleton<WidgetPool> instance's transform statically, looked up on each access.
 */
using DorbeDex.Garrerix;
using UnityEngine;

public class WidgetPool : Singleton<WidgetPool>
{
    public static Transform pool
    {
        get
        {
            return Singleton<WidgetPool>.instance.transform;
        }
    }

}
