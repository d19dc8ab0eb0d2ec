/*
 * A GameResource with an added integer Version property.
 */
using UnityEngine;

public class DownloadInfo : GameResource {

    public DownloadInfo() {
    
    }

    public int Version {
        get;
        set;
    }



}
