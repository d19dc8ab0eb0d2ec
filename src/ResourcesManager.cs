/*
 * Classifies the device on each call from the current screen width: 1000 pixels or more is Tablet
 * and anything less is Phone, so 1024 gives Tablet and 800 gives Phone.
 */
using UnityEngine;

public static class ResourcesManager
{

    static DeviceTypes actualDeviceType;
    static string deviceSufix;

    static ResourcesManager()
    {
    }

    private static DeviceTypes getDeviceType()
    {
        if (Screen.width >= 1000)
            return DeviceTypes.Tablet;
        else
            return DeviceTypes.Phone;
        
    }    
    public static DeviceTypes GetDeviceType()
    {
        return getDeviceType();
    }

    public static float GetRatio()
    {
        return 0f;
    }




    
}
